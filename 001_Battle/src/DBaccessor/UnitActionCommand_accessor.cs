namespace DBaccessor
{
	public class UnitActionCommand_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// Loaded with the other tables, but no game code reads its records.
			return _attach_header(data, "UnitActionCommand_accessor", 4);
		}
	}
}
