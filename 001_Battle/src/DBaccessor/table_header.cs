using System.Runtime.InteropServices;

namespace DBaccessor
{
	/// <summary>
	/// The 52-byte header at offset 0 of every table file. The *_start values are absolute byte
	/// offsets in the file; tablename and groupname are offsets of ANSI names inside the text area.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct table_header
	{
		public uint table_number;
		public uint table_recordsize;
		public uint textarea_start;
		public uint textarea_size;
		public uint tabledata_start;
		public uint tabledata_size;
		public uint reltable_start;
		public uint reltable_num;
		public uint keytable_start;
		public uint tablename;
		public uint groupname;
		public uint reference;
		public uint relocated;
	}
}
