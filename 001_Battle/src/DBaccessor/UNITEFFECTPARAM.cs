using System.IO;

namespace DBaccessor
{
	// One UnitEffectParam record (16 bytes), fields in file order; a string field holds the offset of its text.
	public struct UNITEFFECTPARAM
	{
		public int unitCategory;
		public int effectID;
		public int nodeName;
		public int Follow;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			unitCategory = r.ReadInt32();
			effectID = r.ReadInt32();
			nodeName = r.ReadInt32();
			Follow = r.ReadInt32();
		}
	}
}
