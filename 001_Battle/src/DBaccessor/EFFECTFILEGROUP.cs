using System.IO;

namespace DBaccessor
{
	// One EffectFileGroup record (8 bytes), fields in file order; a string field holds the offset of its text.
	public struct EFFECTFILEGROUP
	{
		public int groupId;
		public int packFileName;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			groupId = r.ReadInt32();
			packFileName = r.ReadInt32();
		}
	}
}
