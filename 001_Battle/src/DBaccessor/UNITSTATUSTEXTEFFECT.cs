using System.IO;

namespace DBaccessor
{
	// One UnitStatusTextEffect record (16 bytes), fields in file order; a string field holds the offset of its text.
	public struct UNITSTATUSTEXTEFFECT
	{
		public int fontEffectSpriteName;
		public int fettleIconSpriteName;
		public float toggleTimer;
		public int dispOrder;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			fontEffectSpriteName = r.ReadInt32();
			fettleIconSpriteName = r.ReadInt32();
			toggleTimer = r.ReadSingle();
			dispOrder = r.ReadInt32();
		}
	}
}
