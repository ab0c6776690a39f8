namespace DBaccessor
{
	public class LoginBonusReardList_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// Loaded with the other tables, but no game code reads its records.
			return _attach_header(data, "LoginBonusReardList_accessor", 4);
		}
	}
}
