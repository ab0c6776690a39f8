using LitJson;

/// <summary>
/// ユーザー名登録
/// main/character/setusername
/// </summary>
public class REM_RENLANO_main_character_setusername : REM_RENLANO_Base
{

    /// <summary>
    /// data 取得
    /// </summary>
    public bool Init( string responseText )
    {
        // Only the shared base fields are read from this reply.
        JsonData data = JsonMapper.ToObject( responseText );
        if( Init(data) == false )
        {
            return false;
        }
        return true;
    }
}
