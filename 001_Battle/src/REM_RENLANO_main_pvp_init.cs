/*
 * Parses the pvp/init reply text into typed sections. After the base envelope is read, each
 * section present under the data key is wrapped in its REM_DATA type, while constitution_data
 * stays raw JsonData. Sections absent from the reply, or all of them when the process did not
 * succeed, stay null, so callers check each field before using it.
 */
using LitJson;

/// <summary>
/// Reply to pvp/init: the league sections, each optional.
/// </summary>
public class REM_RENLANO_main_pvp_init : REM_RENLANO_Base
{
	public REM_DATA_pvp_event_info pvp_event_info;
	public REM_DATA_pvp_user_info pvp_user_info;
	public REM_DATA_ranking_end_data ranking_end_data;
	public REM_DATA_log_data log_data;
	public REM_DATA_history_data history_data;
	public REM_DATA_break_info break_info;
	public JsonData constitution_data;

	public REM_RENLANO_main_pvp_init():base()
	{
	}

	public bool Init( string jsonString )
	{
		JsonData j = JsonMapper.ToObject(jsonString);
		if(false == Init(j))
		{
			return false;
		}

		// A reply that parsed but reports failure still returns true. The caller tells it apart
		// with isProcessSuccess and finds no sections.
		if(isProcessSuccess() == true)
		{
			JsonData d = j[REM_TYPESTRING_DATA];
			if(JsonDataContainsKey(d, "pvp_event_info"))
			{
				this.pvp_event_info = new REM_DATA_pvp_event_info(d["pvp_event_info"]);
			}
			if(JsonDataContainsKey(d, "pvp_user_info"))
			{
				this.pvp_user_info = new REM_DATA_pvp_user_info(d["pvp_user_info"]);
			}
			if(JsonDataContainsKey(d, "ranking_end_data"))
			{
				this.ranking_end_data = new REM_DATA_ranking_end_data(d["ranking_end_data"]);
			}
			if(JsonDataContainsKey(d, "log_data"))
			{
				this.log_data = new REM_DATA_log_data(d["log_data"]);
			}
			if(JsonDataContainsKey(d, "history_data"))
			{
				this.history_data = new REM_DATA_history_data(d["history_data"]);
			}
			if(JsonDataContainsKey(d, "break_info"))
			{
				this.break_info = new REM_DATA_break_info(d["break_info"]);
			}
			if(JsonDataContainsKey(d, "constitution_data"))
			{
				this.constitution_data = d["constitution_data"];
			}
		}

		return true;
	}
}
