using LitJson;

/// <summary>
/// Reply to unit/buildup_weapon: the unit before and after (unit_list and user_info come in the envelope).
/// </summary>
public class REM_RENLANO_main_unit_buildup_weapon : REM_RENLANO_Base
{
	public REM_DATA_buildup_weapon buildup_unit;

	public REM_RENLANO_main_unit_buildup_weapon():base()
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
			if(JsonDataContainsKey(d, "buildup_unit"))
			{
				this.buildup_unit = new REM_DATA_buildup_weapon(d["buildup_unit"]);
			}
		}

		return true;
	}
}
