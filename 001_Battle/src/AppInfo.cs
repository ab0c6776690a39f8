/// <summary>
/// Global application info, filled by NHandleAppInfo from the server response. Values live only in
/// static fields for the whole process.
/// </summary>
public static class AppInfo {

    /// <summary>
    /// アクセスURL
    /// </summary>
    public static string access_url;
    /// <summary>
    /// リソースURL
    /// </summary>
    public static string resource_url;
    /// <summary>
    /// インフォメーションURL
    /// </summary>
    public static string info;
    /// <summary>
    /// 特定商取引法表記URL
    /// </summary>
    public static string tokutei;
    /// <summary>
    /// ヘルプURL
    /// </summary>
    public static string help;
    /// <summary>
    /// クレジットURL
    /// </summary>
    public static string credit;
    /// <summary>
    /// 報酬URL
    /// </summary>
    public static string pvp_reward;
    /// <summary>
    /// ランキングURL
    /// </summary>
    public static string pvp_ranking;
    /// <summary>
    /// ルールURL
    /// </summary>
    public static string pvp_rule;
    /// <summary>
    /// 搬入出URL
    /// </summary>
    public static string bridge;

    /// <summary>
    /// 引き継ぎURL
    /// </summary>
    public static string succession;

    /// <summary>
    /// 資金決済URL
    /// </summary>
    public static string shikinKessai;

	/// <summary>
	/// アプデURL
	/// </summary>
	public static string appupdate;

	/// <summary>
	/// メンテURL
	/// </summary>
	public static string maintenance;

	/// <summary>
	/// スマートビートを利用するか
	/// </summary>
	public static bool use_smartbeat;

	/// <summary>
	/// アプリ審査フラグ
	/// </summary>
	public static bool app_examination = true;

	/// <summary>
	/// アプリ起動後初回通信
	/// </summary>
	public static bool app_wakeup = true;

	/// <summary>
	/// マッチングポートを使用するか
	/// </summary>
	public static bool use_matching_port;

    /// <summary>
    /// サービス利用停止フラグ
    /// </summary>
    public static bool app_endService;

	/// <summary>
	/// 課金停止フラグ
	/// </summary>
	public static bool app_endPurchase;

    /// <summary>
    ///  フリーストーリー開放フラグ
    /// </summary>
    public static bool app_FreeScenarioOpen;

    /// <summary>
    /// フレンドID
    /// </summary>
    public static int friendId;

    /// <summary>
    /// 有償ダイヤ｜消費数
    /// </summary>
    public static int paidDiaNum;

    /// <summary>
    /// 払い戻しURL
    /// </summary>
    public static string refundURL = "";

	/// <summary>
	/// タグ名(ないかもしれない)
	/// </summary>
	public static string tagName = "";

	/// <summary>
	/// 通信結果
	/// </summary>
	public static NetworkManager.ResultData NetResult;

	/// <summary>
	/// Resets the URLs and flags. Review mode resets to true, the same as its field default. Friend
	/// ID, paid count, refund URL, tag name and the result are not reset here.
	/// </summary>
	public static void Initialize() {
		access_url = "";
		resource_url = "";
		info = "";
		tokutei = "";
		help = "";
		credit = "";
		pvp_reward = "";
		pvp_ranking = "";
		pvp_rule = "";
		bridge = "";
        succession = "";
		shikinKessai = "";
		appupdate = "";
		maintenance = "";
		use_smartbeat = false;
		app_examination = true;
		use_matching_port = false;
        app_endService = false;
        app_endPurchase = false;
        app_FreeScenarioOpen = false;
    }
}
