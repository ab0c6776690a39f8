using LitJson;

/// <summary>
/// Reply to wallet/get_diamond_info: the paid diamonds held (under diamond_info, as in gacha/request).
/// </summary>
public class REM_RENLANO_main_wallet_get_diamond_info : REM_RENLANO_Base
{
	public int hasPaidCoins;

	public REM_RENLANO_main_wallet_get_diamond_info():base()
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
			this.hasPaidCoins = (int)d["diamond_info"]["hasPaidCoins"];
		}

		return true;
	}
}
