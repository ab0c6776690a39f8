using LitJson;

/// <summary>
/// 限定ログインボーナス構造体
/// </summary>
public class REM_STRUCT_limited_login_data
{
    // ログインボーナスID
    public int login_bonus_id;

    // ログイン回数
    public int login_count;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public REM_STRUCT_limited_login_data(JsonData data)
    {
        Init(data);
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init(JsonData pm_data)
    {
        // Both keys must be present as ints, or the cast throws.
        login_bonus_id = (int)pm_data["login_bonus_id"];
        login_count = (int)pm_data["login_count"];
    }
}
