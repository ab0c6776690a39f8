using LitJson;

/// <summary>
/// Reply to unit/set_already_read: envelope only.
/// </summary>
public class REM_RENLANO_main_unit_setalreadyread : REM_RENLANO_Base
{
	public REM_RENLANO_main_unit_setalreadyread():base()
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
