using LitJson;

/// <summary>
/// ステージのイベント情報
/// </summary>
public class REM_STRUCT_stage_event_data {
	/// <summary>
	/// イベント種別
	/// ID	名称
	/// 200	常設イベント
	/// 201	共通イベント
	/// 202	期間限定イベント
	/// </summary>
	public int type;

	/// <summary>
	/// 次期間開始時刻
	/// 次の期間に切り替わるタイミング(unix)
	/// </summary>
	public int end_date;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public REM_STRUCT_stage_event_data(JsonData data){
		// Both keys must be present as ints, or the cast throws.
		Init(data);
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init(JsonData stData) {
		type = (int)stData ["type"];
		end_date = (int)stData ["end_date"];
	}
}
