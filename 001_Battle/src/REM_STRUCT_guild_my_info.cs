/*
 * Holds the player's own guild summary, read from JSON by Init and written back by ExportJsonData
 * with the same key names. The guild master is a nested REM_STRUCT_guild_master built from
 * "master_character" and exported through its own ExportJsonData. Every key is read without a
 * presence check, so each must exist.
 */
using LitJson;

public class REM_STRUCT_guild_my_info
{
	//	ギルド名 ギルド名 実際表示する際は、HTMLタグ(<など)のエスケープを行ってください
	public string guild_name;
	//	加入ポリシー 加入ポリシー
	public int policy;
	//	権限体系 0:ユーザー選択式 1:固定権限（隊長 or メンバー）
	public int permission_system;
	//	加入者一言 ギルドの一言 実際表示する際は、HTMLタグ(<など)のエスケープを行ってください
	public string description;
	//	現在の人数 ギルドの現在の人数
	public int number_of_members;
	//	最終挑戦日時 ギルドの最終挑戦日時
	public int guild_lastdate;
	//	ギルドマスター ギルドマスター
	public REM_STRUCT_guild_master master_character;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public REM_STRUCT_guild_my_info()
	{
	
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public REM_STRUCT_guild_my_info(JsonData data)
	{
		// Delegates to Init, so a missing key or a wrong type throws from the constructor.
		Init(data);
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init(JsonData data) 
	{
		guild_name = (string)data[ "guild_name" ];
		policy = (int)data[ "policy" ];
		permission_system = (int)data[ "permission_system" ];
		description = (string)data[ "description" ];
		number_of_members = (int)data[ "number_of_members" ];
		guild_lastdate = (int)data[ "guild_lastdate" ];
		// Each Init builds a new master object from the nested JSON, replacing any earlier one.
		master_character = new REM_STRUCT_guild_master(data[ "master_character" ]);
	}

	/// <summary>
	/// 出力
	/// </summary>
	public JsonData ExportJsonData()
	{
		JsonData data = new JsonData();
		
        Common.JsonParser.SetDataToJsonData(ref data, "guild_name", guild_name );
		Common.JsonParser.SetDataToJsonData(ref data, "policy", policy );
		Common.JsonParser.SetDataToJsonData(ref data, "permission_system", permission_system );
		Common.JsonParser.SetDataToJsonData(ref data, "description", description );
		Common.JsonParser.SetDataToJsonData(ref data, "number_of_members", number_of_members );
		Common.JsonParser.SetDataToJsonData(ref data, "guild_lastdate", guild_lastdate );
		// Needs master_character to be set, which the parameterless constructor does not do, so
		// call Init before exporting.
		Common.JsonParser.SetDataToJsonData(ref data, "master_character", master_character.ExportJsonData() );

		return data;
	}
}
