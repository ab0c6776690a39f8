using LitJson;

/// <summary>
/// 本アプリ実行環境認証チェック
/// main/appli/check_auth
/// </summary>
public class REM_RENLANO_main_appli_check_auth : REM_RENLANO_Base
{
    /// <summary>
    /// data 取得
    /// </summary>
    public bool Init( string responseText )
    {
        // A reply that is not valid JSON throws here, before the base Init and its catch are
        // reached.
        JsonData data = JsonMapper.ToObject( responseText );
        // The base Init never returns false, so this branch is never taken.
        if( Init(data) == false )
        {
            return false;
        }
        return true;
    }
}
