namespace DBaccessor
{
	public class HealBoxType_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// Loaded with the other tables, but no game code reads its records.
			return _attach_header(data, "HealBoxType_accessor", 4);
		}
	}
}
