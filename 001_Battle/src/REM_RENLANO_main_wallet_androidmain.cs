using LitJson;

/// <summary>
/// Reply to wallet/android_main (settle a paid purchase): the envelope, with user_info after the
/// diamonds are added.
/// </summary>
public class REM_RENLANO_main_wallet_androidmain : REM_RENLANO_Base
{
	public bool Init( string jsonString )
	{
		return Init(JsonMapper.ToObject(jsonString));
	}
}
