/*
 * Parses the battle-end acknowledgement. After the base Init, a successful response rebuilds
 * user_info, unit_list and evo_material from "data". The base Init may already have built them
 * from the same keys; these lines replace them and, unlike the base, require all three keys.
 */
using LitJson;

/// <summary>
/// バトル終了（受取完了）
/// main/battle/endok
/// </summary>
public class REM_RENLANO_main_battle_endok : REM_RENLANO_Base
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
            user_info = new REM_DATA_user_info(data[REM_TYPESTRING_DATA]["user_info"]);
            unit_list = new REM_DATA_unit_list(data[REM_TYPESTRING_DATA]["unit_list"]);
            evo_material = new REM_DATA_evo_material(data[REM_TYPESTRING_DATA]["evolution_material"]);
        }
        return true;
    }
}
