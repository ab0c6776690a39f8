using System.IO;

namespace DBaccessor
{
	// One UIMessageTable record (20 bytes), fields in file order; a string field holds the offset of its text.
	public struct UIMESSAGETABLE
	{
		public int message_ofs;
		public int header_ofs;
		public int btnL_Text_ofs;
		public int btnR_Text_ofs;
		public int btnC_Text_ofs;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			message_ofs = r.ReadInt32();
			header_ofs = r.ReadInt32();
			btnL_Text_ofs = r.ReadInt32();
			btnR_Text_ofs = r.ReadInt32();
			btnC_Text_ofs = r.ReadInt32();
		}
	}
}
