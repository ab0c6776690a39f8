using LitJson;

/// <summary>
/// ミッション情報
/// </summary>
public class REM_STRUCT_mission_data
{
    public int mission_id;

    /// <summary>
    /// 解放 1 ロック 2
    /// </summary>
    public int state;

    public string multi_host_message;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public REM_STRUCT_mission_data(JsonData data)
    {
        Init(data);
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init(JsonData stData)
    {
        // Every key must be present with a matching type; a missing message throws rather than
        // giving null.
        mission_id = (int)stData["mission_id"];
        state = (int)stData["state"];
        multi_host_message = (string)stData["multi_host_message"];
    }
}
