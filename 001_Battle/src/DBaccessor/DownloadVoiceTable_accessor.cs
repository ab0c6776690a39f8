namespace DBaccessor
{
	public class DownloadVoiceTable_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// Loaded with the other tables, but no game code reads its records.
			return _attach_header(data, "DownloadVoiceTable_accessor", 4);
		}
	}
}
