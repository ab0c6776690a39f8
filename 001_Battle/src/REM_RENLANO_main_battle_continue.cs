/*
 * Parses the response to a battle-suspend call. The base Init handles the common envelope, then,
 * only on success, the integer continue_key is read from "data". On failure continue_key stays 0.
 */
using LitJson;

/// <summary>
/// バトル中断（MWFに中断しましたを通知）
/// main/battle/contine
/// </summary>
public class REM_RENLANO_main_battle_continue : REM_RENLANO_Base
{
    // 中断ID
    public int continue_key;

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
            continue_key = (int)data[REM_TYPESTRING_DATA]["continue_key"];
        }
        return true;
    }
}
