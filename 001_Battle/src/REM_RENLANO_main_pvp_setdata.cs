using LitJson;

/// <summary>
/// Reply to pvp/set_data: envelope only.
/// </summary>
public class REM_RENLANO_main_pvp_setdata : REM_RENLANO_Base
{
	public REM_RENLANO_main_pvp_setdata():base()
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
