/*
 * Parses the pvp/start reply, keeping constitution_data as raw JsonData for its caller to read.
 */
using LitJson;

/// <summary>
/// Reply to pvp/start: the opponent's map layout.
/// </summary>
public class REM_RENLANO_main_pvp_start : REM_RENLANO_Base
{
	public JsonData constitution_data;

	public REM_RENLANO_main_pvp_start():base()
	{
	}

	public bool Init( string jsonString )
	{
		JsonData j = JsonMapper.ToObject(jsonString);
		if(false == Init(j))
		{
			return false;
		}

		// The field is left null when the process failed or the key is missing, and Init still
		// returns true.
		if(isProcessSuccess() == true)
		{
			JsonData d = j[REM_TYPESTRING_DATA];
			if(JsonDataContainsKey(d, "constitution_data"))
			{
				this.constitution_data = d["constitution_data"];
			}
		}

		return true;
	}
}
