/*
 * Holds one guild member's profile, filled from a JSON object and written back out under the same
 * key names, so Init and ExportJsonData round-trip each other. Init reads every key without
 * presence checks and builds leader through UnitDataInfo.UnitClassData.setJson. The parameterless
 * constructor leaves leader null, so ExportJsonData needs Init, or a leader set by hand, first.
 */
using LitJson;

/// <summary>
/// ユーザー情報
/// </summary>
public class REM_STRUCT_guild_member
{
	public int character_id;

    public string name;

    public int rank;

	public int position;

	public int pvp_class;

    public int pvp_trophy;

	public int invite_code;

    // ユーザー参加日
    public int join_date;

	/// <summary>
	/// 最終ログイン
	/// </summary>
	public int lastdate;

    /// <summary>
    /// リーダー
    /// </summary>
    public UnitDataInfo.UnitClassData leader;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public REM_STRUCT_guild_member()
	{
	
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public REM_STRUCT_guild_member(JsonData data)
	{
		// Delegates to Init, so a missing key or a wrong type throws from the constructor.
		Init(data);
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init(JsonData stData) 
	{
		character_id = (int)stData[ "character_id" ];
		name = (string)stData[ "name" ];
		rank = (int)stData[ "rank" ];
		position = (int)stData[ "position" ];
        pvp_class = (int)stData[ "pvp_class" ];
        pvp_trophy = (int)stData[ "pvp_trophy" ];
		invite_code = (int)stData[ "invite_code" ];
        join_date = (int)stData["join_date"];
		lastdate = (int)stData[ "lastdate" ];

        // Each Init call makes a new leader object, replacing any earlier one, before filling it
        // from the nested "leader" JSON.
        leader = new UnitDataInfo.UnitClassData();
        leader.setJson(stData["leader"]);
	}

	/// <summary>
	/// 出力
	/// </summary>
	public JsonData ExportJsonData()
	{
		JsonData data = new JsonData();
		
        Common.JsonParser.SetDataToJsonData(ref data, "character_id", character_id );
		Common.JsonParser.SetDataToJsonData(ref data, "name", name );
        Common.JsonParser.SetDataToJsonData(ref data, "rank", rank );
        Common.JsonParser.SetDataToJsonData(ref data, "position", position );
        Common.JsonParser.SetDataToJsonData(ref data, "pvp_class", pvp_class );
        Common.JsonParser.SetDataToJsonData(ref data, "pvp_trophy", pvp_trophy);
        Common.JsonParser.SetDataToJsonData(ref data, "invite_code", invite_code );
        Common.JsonParser.SetDataToJsonData(ref data, "join_date", join_date);
		Common.JsonParser.SetDataToJsonData(ref data, "lastdate", lastdate );
        // leader is nested as its own exported JSON object. A null leader throws here.
        Common.JsonParser.SetDataToJsonData(ref data, "leader", leader.ExportJsonData());

		return data;
	}
}
