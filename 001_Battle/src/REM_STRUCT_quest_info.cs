using LitJson;

public class REM_STRUCT_quest_info
{
	//	クエストID	クエストID
	public int quest_id;
	//	クエスト状態 1:達成していない 2:達成済み（報酬を受取る事ができる） 3:報酬受取済み
	public int state;
	//	演出用フラグ 1:新規達成演出する 0以外:演出しない
	public int is_new;
	//	不足表示設定 1:表示する 0以外:表示しない
	public int show_shortage;
	//	不足値 ゴール達成に対しての不足値（非表示の場合は0）
	public int shortage;
	//	目標値 該当クエストの目標値
	public int goal_amount;
	//	達成期限 期限付きクエストの場合、達成期限（通常は0）
	public int end_date;
	//	表示順(達成優先用) 表示順
	public int disp_order;
	//	報酬受取日 報酬受取を行った日時あるいは0
	public int receive_date;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public REM_STRUCT_quest_info()
	{
	
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public REM_STRUCT_quest_info(JsonData data)
	{
		// All nine keys are required as ints; a missing one throws.
		Init(data);
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init(JsonData stData) 
	{
		// クエストID
		quest_id = (int)stData[ "quest_id" ];
		
		// クエスト状態
		state = (int)stData[ "state" ];
		
		// 演出用フラグ
		is_new = (int)stData[ "is_new" ];
		
		// 不足表示設定 1:表示する 0以外:表示しない
		show_shortage = (int)stData[ "show_shortage" ];
		
		// 不足値
		shortage = (int)stData[ "shortage" ];
		
		// 目標値
		goal_amount = (int)stData[ "goal_amount" ];
		
		// 達成期限
		end_date = (int)stData[ "end_date" ];
		
		// 表示順(達成優先用)
		disp_order = (int)stData[ "disp_order" ];
		
		// 報酬受取日
		receive_date = (int)stData[ "receive_date" ];
	}

	/// <summary>
	/// 出力
	/// </summary>
	public JsonData ExportJsonData()
	{
		JsonData data = new JsonData();
		
		// クエストID
        Common.JsonParser.SetDataToJsonData(ref data, "quest_id", quest_id );
		
		// クエスト状態
        Common.JsonParser.SetDataToJsonData(ref data, "state", state );
		
		// 演出用フラグ
        Common.JsonParser.SetDataToJsonData(ref data, "is_new", is_new );
		
		// 不足表示設定 1:表示する 0以外:表示しない
        Common.JsonParser.SetDataToJsonData(ref data, "show_shortage", show_shortage );
		
		// 不足値
        Common.JsonParser.SetDataToJsonData(ref data, "shortage", shortage );
		
		// 目標値
        Common.JsonParser.SetDataToJsonData(ref data, "goal_amount", goal_amount );
		
		// 達成期限
        Common.JsonParser.SetDataToJsonData(ref data, "end_date", end_date );
		
		// 表示順(達成優先用)
        Common.JsonParser.SetDataToJsonData(ref data, "disp_order", disp_order );
		
		// 報酬受取日
        Common.JsonParser.SetDataToJsonData(ref data, "receive_date", receive_date );

		return data;
	}
}
