using System.IO;

namespace DBaccessor
{
	// One SkillType record (8 bytes), fields in file order; a string field holds the offset of its text.
	public struct SKILLTYPE
	{
		public int ࢁ;
		public int ࡥ;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			ࢁ = r.ReadInt32();
			ࡥ = r.ReadInt32();
		}
	}
}
