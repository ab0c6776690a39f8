/*
 * Parses the response that supplies app-wide settings: the access and resource URLs, web-view
 * URLs, integer flags, a notice text and the refund page URL. The base Init parses the common
 * envelope first. Only when isProcessSuccess holds are these keys read, each without a presence
 * check, so every one must exist on a successful response. These reads sit outside the base try,
 * so a missing key or a wrong type throws to the caller.
 */
using LitJson;

/// <summary>
/// 本アプリ情報取得
/// main/appli/get
/// </summary>
public class REM_RENLANO_main_appli_get : REM_RENLANO_Base
{
    public string access_url;
    public string resource_url;
    public string info;
    public string tokutei;
    public string help;
    public string credit;
    public string pvp_reward;// PVP情報配布報酬URL
    public string pvp_ranking;// PVPランキングURL
    public string pvp_rule;// PVPルールURL
    public string bridge;// ブリッジシステムURL
	public string succession;           // 引継ぎURL
	public string settlement;	        // 決済システムURL

	public int flg_smartbeat;// SmartBeat利用フラグ
	public int env_examination;			// 環境診断認証フラグ

	public int free_scenario;           // フリーシナリオ存在フラグ

	public int wallet_state;            // 決済処理実行中フラグ

	public int server_state;            // 稼働状況
    
	public string tag_name;					// 告知文言

    public int friend_id;                   // 友情ポイント付与加算数

    public int diamond_paid;                // 有償石加算

	public string refund_url;				// サポートページへ移動するURL

    /// <summary>
    /// Read as a JSON boolean, unlike the integer flags around it.
    /// </summary>
    public bool use_matching_port;

    /// <summary>
    /// data 取得
    /// </summary>
    public bool Init( string responseText )
    {
        JsonData data = JsonMapper.ToObject( responseText );
        if( Init(data) == false )
        {
            return false;
        }
        
        // On failure every field here keeps its default: null for strings, 0 for ints and false
        // for use_matching_port.
        if (isProcessSuccess() == true)
        {
            // access_url and resource_url sit directly under "data". All ten web-view URLs below
            // come from the nested "webview_url" object, which must be present.
            access_url = (string)data[REM_TYPESTRING_DATA]["access_url"];
            resource_url = (string)data[REM_TYPESTRING_DATA]["resource_url"];
			//各画面のWebview系URL
			info = (string)data[REM_TYPESTRING_DATA]["webview_url"]["info"];
			tokutei = (string)data[REM_TYPESTRING_DATA]["webview_url"]["tokutei"];
			help = (string)data[REM_TYPESTRING_DATA]["webview_url"]["help"];
			credit = (string)data[REM_TYPESTRING_DATA]["webview_url"]["credit"];
            pvp_reward = (string)data[REM_TYPESTRING_DATA]["webview_url"]["pvp_reward"];
            pvp_ranking = (string)data[REM_TYPESTRING_DATA]["webview_url"]["pvp_ranking"];
            pvp_rule = (string)data[REM_TYPESTRING_DATA]["webview_url"]["pvp_rule"];
            bridge = (string)data[REM_TYPESTRING_DATA]["webview_url"]["bridge"];
			succession = (string)data[REM_TYPESTRING_DATA]["webview_url"]["succession"];
			settlement = (string)data[REM_TYPESTRING_DATA]["webview_url"]["settlement"];

			flg_smartbeat = (int)data[REM_TYPESTRING_DATA]["flg_smartbeat"];

			env_examination = (int)data[REM_TYPESTRING_DATA]["env_examination"];
            // The cast needs a JSON true or false value; a 0 or 1 number here throws.
            use_matching_port = (bool)data[REM_TYPESTRING_DATA]["use_matching_port"];
			free_scenario = (int)data[REM_TYPESTRING_DATA]["free_scenario"];

			wallet_state = (int)data[REM_TYPESTRING_DATA]["wallet_state"];

			server_state = (int)data[REM_TYPESTRING_DATA]["server_state"];
			
			tag_name = (string)data[REM_TYPESTRING_DATA]["tag_name"];

			refund_url = (string)data[REM_TYPESTRING_DATA]["refund_url"];

            // friend_id and diamond_paid are the last two required integers. An absent or
            // non-integer value throws here after the earlier fields are already set.
            friend_id = (int)data[REM_TYPESTRING_DATA]["friend_id"];

            diamond_paid = (int)data[REM_TYPESTRING_DATA]["diamond_paid"];
        }
        return true;
    }
}
