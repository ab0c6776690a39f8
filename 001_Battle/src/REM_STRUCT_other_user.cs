/*
 * Holds another player's profile with a leader unit, read from JSON by Init and written back by
 * ExportJsonData. friend_point maps to the JSON key "friend_pt" in both directions, so exported
 * data can be read back by Init. LeaderData returns the leader field as it is, which is null until
 * Init runs.
 */
using LitJson;

/// <summary>
/// ユーザー情報
/// </summary>
public class REM_STRUCT_other_user
{

	public int character_id;

	public int rank;

	public string name;

	public int is_friend;

	/// <summary> 使用容量(成功率)
	/// バトル終了時の更新時書き込み（コンテニューは下げない）　
	/// </summary>
	public int mission_use;

	// 最終ログイン
	public int lastdate;

	// 友情ポイント
	public int friend_point;

	/// <summary>
	/// リーダー
	/// </summary>
	public UnitDataInfo.UnitClassData leader;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public REM_STRUCT_other_user()
	{
	
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public REM_STRUCT_other_user(JsonData data)
	{
		// Delegates to Init, so any missing key throws from the constructor.
		Init(data);
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init(JsonData stData) 
	{
		character_id = (int)stData[ "character_id" ];

		rank = (int)stData[ "rank" ];

		name = (string)stData[ "name" ];

		is_friend = (int)stData[ "is_friend" ];

		mission_use = (int)stData[ "mission_use" ];

		// 最終ログイン
		lastdate = (int)stData[ "lastdate" ];

		// 友情ポイント
		friend_point = (int)stData[ "friend_pt" ];

		// Each Init makes a fresh leader before filling it from the nested "leader" object.
		leader = new UnitDataInfo.UnitClassData();
		leader.setJson(stData["leader"]);

	}
	public UnitDataInfo.UnitClassData LeaderData()
	{
		return leader;
	}

	/// <summary>
	/// 出力
	/// </summary>
	public JsonData ExportJsonData()
	{
		JsonData data = new JsonData();
		
		Common.JsonParser.SetDataToJsonData( ref data, "character_id", character_id );
		
		Common.JsonParser.SetDataToJsonData( ref data, "rank", rank );
		
		Common.JsonParser.SetDataToJsonData( ref data, "name", name );

		Common.JsonParser.SetDataToJsonData( ref data, "is_friend", is_friend );

		Common.JsonParser.SetDataToJsonData( ref data, "mission_use", mission_use );

		// 最終ログイン
		Common.JsonParser.SetDataToJsonData( ref data, "lastdate", lastdate );

		// 友情ポイント
		Common.JsonParser.SetDataToJsonData( ref data, "friend_pt", friend_point );
		
		// Throws if leader is null, as it is after the parameterless constructor alone.
		Common.JsonParser.SetDataToJsonData( ref data, "leader", leader.ExportJsonData() );

		return data;
	}
}
