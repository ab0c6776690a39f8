using LitJson;

/// <summary>
/// ユーザー情報取得
/// main/character/getuserinfo
/// </summary>
public class REM_RENLANO_main_character_getuserinfo : REM_RENLANO_Base
{

    /// <summary>
    /// data 取得
    /// </summary>
    public bool Init( string responseText )
    {
        // The user info, if present, is filled by the base Init when the reply succeeds.
        JsonData data = JsonMapper.ToObject( responseText );
        if( Init(data) == false )
        {
            return false;
        }
        return true;
    }
}
