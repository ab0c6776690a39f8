/*
 * Reads the pvp/end reply once the base Init has taken the common part. Only on a successful reply
 * are the two user results built, each when its key is present, and issue_flg read.
 */
using LitJson;

/// <summary>
/// Reply to pvp/end: both players' results and the reward issue flag.
/// </summary>
public class REM_RENLANO_main_pvp_end : REM_RENLANO_Base
{
	public REM_DATA_pvp_end_user_result player_data;
	public REM_DATA_pvp_end_user_result enemy_data;
	public int issue_flg;

	public REM_RENLANO_main_pvp_end():base()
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
			if(JsonDataContainsKey(d, "player_data"))
			{
				this.player_data = new REM_DATA_pvp_end_user_result(d["player_data"]);
			}
			if(JsonDataContainsKey(d, "enemy_data"))
			{
				this.enemy_data = new REM_DATA_pvp_end_user_result(d["enemy_data"]);
			}
			this.issue_flg = (int)d["issue_flg"];
		}

		// Returns true even when the server reported failure; the fields then keep their defaults.
		return true;
	}
}
