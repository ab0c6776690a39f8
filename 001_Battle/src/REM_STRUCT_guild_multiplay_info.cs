using LitJson;

public class REM_STRUCT_guild_multiplay_info
{
	//	ミッションID ミッションID
	public int mission_id;
	//	マルチパスワード パスワード
	public int password;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public REM_STRUCT_guild_multiplay_info()
	{
	
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public REM_STRUCT_guild_multiplay_info(JsonData data)
	{
		// Both keys must be present as ints.
		Init(data);
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init(JsonData stData) 
	{
		mission_id = (int)stData[ "mission_id" ];
		password = (int)stData[ "password" ];
	}

	/// <summary>
	/// 出力
	/// </summary>
	public JsonData ExportJsonData()
	{
		JsonData data = new JsonData();
		
        // The exported key names mirror those in Init, so the output can be read back in.
        Common.JsonParser.SetDataToJsonData(ref data, "mission_id", mission_id );
		Common.JsonParser.SetDataToJsonData(ref data, "password", password );
		return data;
	}
}
