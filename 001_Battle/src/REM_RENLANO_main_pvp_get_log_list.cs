/*
 * Reads the pvp/get_log_list reply and, only on a successful reply, builds one REM_DATA_pvp_log
 * per array element, in order.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Reply to pvp/get_log_list: the defence battle logs.
/// </summary>
public class REM_RENLANO_main_pvp_get_log_list : REM_RENLANO_Base
{
	public List<REM_DATA_pvp_log> pvp_log_list;

	public REM_RENLANO_main_pvp_get_log_list():base()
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
			if(JsonDataContainsKey(d, "pvp_log_list"))
			{
				// Without the key, the list stays null rather than empty.
				this.pvp_log_list = new List<REM_DATA_pvp_log>();
				for(int i = 0; i < d["pvp_log_list"].Count; i++)
				{
					this.pvp_log_list.Add(new REM_DATA_pvp_log(d["pvp_log_list"][i]));
				}
			}
		}

		return true;
	}
}
