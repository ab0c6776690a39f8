using System.IO;

namespace DBaccessor
{
	// One ScenaripParam record (12 bytes), fields in file order; a string field holds the offset of its text.
	public struct SCENARIPPARAM
	{
		public int value;
		public int stringVal;
		public int paramLbl;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			value = r.ReadInt32();
			stringVal = r.ReadInt32();
			paramLbl = r.ReadInt32();
		}
	}
}
