namespace DBaccessor
{
	public class DownloadTipsTable_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// Loaded with the other tables, but no game code reads its records.
			return _attach_header(data, "DownloadTipsTable_accessor", 4);
		}
	}
}
