/*
 * Reads the pvp/get_match reply; pvp_matching_data is built only on a successful reply that has
 * the key, and otherwise stays null.
 */
using LitJson;

/// <summary>
/// Reply to pvp/get_match: the opponent found.
/// </summary>
public class REM_RENLANO_main_pvp_get_match : REM_RENLANO_Base
{
	public REM_DATA_pvp_matching_data pvp_matching_data;

	public REM_RENLANO_main_pvp_get_match():base()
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
			if(JsonDataContainsKey(d, "pvp_matching_data"))
			{
				this.pvp_matching_data = new REM_DATA_pvp_matching_data(d["pvp_matching_data"]);
			}
		}

		return true;
	}
}
