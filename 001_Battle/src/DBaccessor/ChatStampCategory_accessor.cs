namespace DBaccessor
{
	public class ChatStampCategory_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// Loaded with the other tables, but no game code reads its records.
			return _attach_header(data, "ChatStampCategory_accessor", 4);
		}
	}
}
