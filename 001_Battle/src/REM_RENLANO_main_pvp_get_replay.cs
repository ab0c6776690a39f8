/*
 * Reads the pvp/get_replay reply and keeps replay_data as the raw, unconverted JsonData node. It
 * stays null on failure or when the key is absent.
 */
using LitJson;

/// <summary>
/// Reply to pvp/get_replay: the replay record.
/// </summary>
public class REM_RENLANO_main_pvp_get_replay : REM_RENLANO_Base
{
	public JsonData replay_data;

	public REM_RENLANO_main_pvp_get_replay():base()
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
			if(JsonDataContainsKey(d, "replay_data"))
			{
				this.replay_data = d["replay_data"];
			}
		}

		return true;
	}
}
