/*
 * Parses only the common envelope of the AP recovery response. The success branch reads nothing
 * extra, so any data comes from the base Init.
 */
using LitJson;

/// <summary>
/// AP回復タイム更新
/// main/character/loading_ap
/// </summary>
public class REM_RENLANO_main_character_loading_ap : REM_RENLANO_Base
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
        
        if (isProcessSuccess() == true)
        {
		}

        return true;
    }
}
