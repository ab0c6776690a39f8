/*
 * Parses only the common envelope of the tutorial name response. Callers judge the result with
 * isProcessSuccess.
 */
using LitJson;

/// <summary>
/// チュートリアル名称登録
/// main/character/tutorial_name_set
/// </summary>
public class REM_RENLANO_main_character_tutorial_name_set : REM_RENLANO_Base
{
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
        return true;
    }
}
