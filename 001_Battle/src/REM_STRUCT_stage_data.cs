using System.Collections.Generic;
using LitJson;

/// <summary>
/// ステージ情報
/// </summary>
public class REM_STRUCT_stage_data {
	/// <summary>
	/// ステージID
	/// </summary>
	public int stage_id;
	/// <summary>
	/// 解放 1 ロック 2
	/// </summary>
	public int state;

	/// <summary>
	/// 期限切れ時間(unix) 期限付きミッションでない場合は0
	/// </summary>
	public int end_date;

	/// <summary>
	///	イベント情報 ステージにイベントが設定されていない場合はnull
	/// </summary>
	public REM_STRUCT_stage_event_data event_data;

	/// <summary>
	/// 複数
	/// ミッション情報
	/// </summary>
	public List<REM_STRUCT_mission_data> mission_data;

	/// <summary>
	/// バナー情報
	/// </summary>
	public REM_STRUCT_banner_data banner_data;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public REM_STRUCT_stage_data(JsonData data){
		Init(data);
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init(JsonData stData) {
		stage_id = (int)stData ["stage_id"];
		state = (int)stData ["state"];
		end_date = (int)stData ["end_date"];

		// event_data is built only when the value is a JSON object; a null or non-object value
		// leaves the field null.
		if (stData ["event_data"] != null && stData ["event_data"].IsObject == true) {
			event_data = new REM_STRUCT_stage_event_data (stData ["event_data"]);
		}


		// The list is replaced on every Init, so repeated calls do not append.
		mission_data = new List<REM_STRUCT_mission_data> ();
		// "mission_data" must exist; a missing key throws, and an empty array gives an empty list.
		for (int i = 0; i < stData["mission_data"].Count; ++i) {
			REM_STRUCT_mission_data mission = new REM_STRUCT_mission_data(stData ["mission_data"][i]);
			mission_data.Add (mission);
		}

		// banner_data stays null unless the value is a JSON object.
		if (stData ["banner_data"] != null && stData ["banner_data"].IsObject == true) {
			banner_data = new REM_STRUCT_banner_data (stData ["banner_data"]);
		}
	}
}
