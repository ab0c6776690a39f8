/*
 * Parses the battle data response: the common envelope through the base Init and, only on success,
 * a battle_data object built from the required "battle_data" key. On failure battle_data stays
 * null.
 */
using LitJson;

/// <summary>
/// ステージ稼働状況取得
/// main/battle/getdata
/// </summary>
public class REM_RENLANO_main_battle_getdata : REM_RENLANO_Base
{
    public REM_DATA_battle_data battle_data;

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
            battle_data = new REM_DATA_battle_data(data[REM_TYPESTRING_DATA]["battle_data"]);
        }
        return true;
    }
}
