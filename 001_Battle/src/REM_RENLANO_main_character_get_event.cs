/*
 * Parses the event-list response. The text goes through JsonMapper, then through the base Init,
 * and the method returns false only when that base step fails.
 */
using System.Collections.Generic;
using LitJson;
using REM.SECURE;
using REM.COMMON;

public class REM_RENLANO_main_character_get_event : REM_RENLANO_Base
{
	public List<REM_STRUCT_event_data> event_data;
	
	public REM_RENLANO_main_character_get_event():base()
	{
	}

	public bool Init( string jsonString )
	{
		JsonData j = JsonMapper.ToObject(jsonString);
		if(false == Init(j))
		{
			return false;
		}

		// On a failed process event_data is left as before, which is null on a fresh object, yet
		// Init still returns true.
		if( isProcessSuccess() == true )
		{
			this.event_data = new List<REM_STRUCT_event_data>();
			// A value under event_data that is not an array leaves the list empty instead of
			// throwing.
			if(j[REM_TYPESTRING_DATA]["event_data"].IsArray)
			{
				for(int i = 0; i < j[REM_TYPESTRING_DATA]["event_data"].Count;i++)
				{
					this.event_data.Add(new REM_STRUCT_event_data(j[REM_TYPESTRING_DATA]["event_data"][i]));
				}
			}
		}
		return true;
	}
}
