using LitJson;

/// <summary>
/// Reply to wallet/get_birthday and set_birthday: the birthday and the month's charge.
/// </summary>
public class REM_RENLANO_main_wallet_getbirthday : REM_RENLANO_Base
{
	public string birthday;
	public int charge_month;

	public REM_RENLANO_main_wallet_getbirthday():base()
	{
	}

	public bool Init( string jsonString )
	{
		JsonData j = JsonMapper.ToObject(jsonString);
		if(false == Init(j))
		{
			return false;
		}

		if(isProcessSuccess() == true)
		{
			JsonData d = j[REM_TYPESTRING_DATA];
			this.birthday = d["birthday"] == null ? null : (string)d["birthday"];
			this.charge_month = (int)d["charge_month"];
		}

		return true;
	}
}
