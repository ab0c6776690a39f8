using System.IO;

namespace DBaccessor
{
	// One SkillType record (8 bytes), fields in file order; a string field holds the offset of its text.
	public struct SKILLTYPE
	{
		public int isCure;
		public int limitCount;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			isCure = r.ReadInt32();
			limitCount = r.ReadInt32();
		}
	}
}
