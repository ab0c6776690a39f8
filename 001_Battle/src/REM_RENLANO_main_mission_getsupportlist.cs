using LitJson;

/// <summary>
/// サポート一覧
/// main/mission/get_support_list: the players whose leaders may be taken along as support.
/// </summary>
public class REM_RENLANO_main_mission_getsupportlist : REM_RENLANO_Base
{
	public REM_DATA_support_list support_list;

	public bool Init( string responseText )
	{
		JsonData data = JsonMapper.ToObject( responseText );
		Init( data );
		if( isProcessSuccess() )
		{
			support_list = new REM_DATA_support_list( data[REM_TYPESTRING_DATA][REM_DATA_Type.SUPPORT_LIST] );
		}
		return true;
	}
}
