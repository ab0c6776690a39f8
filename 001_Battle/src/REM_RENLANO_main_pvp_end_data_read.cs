using LitJson;

/// <summary>
/// Reply to pvp/end_data_read: envelope only.
/// </summary>
public class REM_RENLANO_main_pvp_end_data_read : REM_RENLANO_Base
{
	public REM_RENLANO_main_pvp_end_data_read():base()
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
