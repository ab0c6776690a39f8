/*
 * Parses only the reply's envelope through the base Init and reads no data section, so the result
 * comes from the base fields alone.
 */
using LitJson;

/// <summary>
/// Reply to resource/check_crc_resources: envelope only.
/// </summary>
public class REM_RENLANO_main_resource_check_crc_resources : REM_RENLANO_Base
{
	public REM_RENLANO_main_resource_check_crc_resources():base()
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
