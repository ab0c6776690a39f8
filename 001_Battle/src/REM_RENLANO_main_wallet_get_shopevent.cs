using LitJson;

/// <summary>
/// Reply to wallet/get_shopevent: callers read only the envelope.
/// </summary>
public class REM_RENLANO_main_wallet_get_shopevent : REM_RENLANO_Base
{
	public REM_RENLANO_main_wallet_get_shopevent():base()
	{
	}

	public bool Init( string jsonString )
	{
		JsonData j = JsonMapper.ToObject(jsonString);
		if(false == Init(j))
		{
			return false;
		}

		return true;
	}
}
