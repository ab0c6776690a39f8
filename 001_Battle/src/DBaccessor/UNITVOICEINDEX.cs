using System.IO;

namespace DBaccessor
{
	// One UnitVoiceIndex record (4 bytes), fields in file order; a string field holds the offset of its text.
	public struct UNITVOICEINDEX
	{
		public int sqd;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			sqd = r.ReadInt32();
		}
	}
}
