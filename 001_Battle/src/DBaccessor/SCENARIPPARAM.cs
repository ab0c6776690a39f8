using System.IO;

namespace DBaccessor
{
	// One ScenaripParam record (12 bytes), fields in file order; a string field holds the offset of its text.
	public struct SCENARIPPARAM
	{
		public int sjk;
		public int sjl;
		public int ࡥ;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			sjk = r.ReadInt32();
			sjl = r.ReadInt32();
			ࡥ = r.ReadInt32();
		}
	}
}
