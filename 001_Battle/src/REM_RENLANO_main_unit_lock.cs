using LitJson;

/// <summary>
/// Reply to unit/lock: the unit list comes in the envelope.
/// </summary>
public class REM_RENLANO_main_unit_lock : REM_RENLANO_Base
{
	public REM_RENLANO_main_unit_lock():base()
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
