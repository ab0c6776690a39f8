/*
 * Parses the single-play start response and returns whether the start succeeded. Success reads
 * result_id and continue_key and returns true. Any failure returns false. When error_code is the
 * string "11", user_info is also built from "data", because the base Init builds nested objects
 * only on success.
 */
using LitJson;

/// <summary>
/// シングル開始
/// main/battle/startsingle
/// </summary>
public class REM_RENLANO_main_battle_startsingle : REM_RENLANO_Base
{
    // 戦闘結果ID
    public int result_id;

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
            // Both IDs are required on success. These reads are outside the base try, so a missing
            // key throws to the caller.
            result_id = (int)data[REM_TYPESTRING_DATA]["result_id"];
            continue_key = (int)data[REM_TYPESTRING_DATA]["continue_key"];

			// ゲームシステム的の実行成功
            return true;
        }
        else if (error_code == "11")
        {
			// ゲームシステム的の実行失敗
            user_info = new REM_DATA_user_info(data[REM_TYPESTRING_DATA]["user_info"]);
        }

		// ゲームシステム的の実行失敗
        return false;
    }
}
