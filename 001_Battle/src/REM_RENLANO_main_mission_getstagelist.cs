using LitJson;

/// <summary>
/// ステージ一覧
/// main/mission/get_stage_list: the stages with their missions, and the solo and multi mode banners.
/// </summary>
public class REM_RENLANO_main_mission_getstagelist : REM_RENLANO_Base
{
	public REM_DATA_stage_list stage_list;
	public REM_STRUCT_banner_data banner_data_solo;
	public REM_STRUCT_banner_data banner_data_multi;

	public bool Init( string responseText )
	{
		JsonData data = JsonMapper.ToObject( responseText );
		Init( data );
		if( isProcessSuccess() )
		{
			stage_list			= new REM_DATA_stage_list( data[REM_TYPESTRING_DATA][REM_DATA_Type.STAGE_lIST] );
			banner_data_solo	= new REM_STRUCT_banner_data( data[REM_TYPESTRING_DATA]["banner_data_solo"] );
			banner_data_multi	= new REM_STRUCT_banner_data( data[REM_TYPESTRING_DATA]["banner_data_multi"] );
		}
		return true;
	}
}
