using LitJson;

/// <summary>
/// Reply to unit/set_deck_data: envelope only.
/// </summary>
public class REM_RENLANO_main_unit_setdeckdata : REM_RENLANO_Base
{
	public REM_RENLANO_main_unit_setdeckdata():base()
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
