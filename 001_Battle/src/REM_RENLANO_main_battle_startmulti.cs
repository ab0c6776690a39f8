/*
 * Parses the multiplayer-start response and, unlike most endpoints here, returns whether the start
 * succeeded. Success reads continue_key and returns true. Any failure returns false. When
 * error_code is the string "11", user_info is rebuilt from "data", because the base Init builds it
 * only on success.
 */
using LitJson;

/// <summary>
/// マルチ開始
/// main/battle/startmulti
/// </summary>
public class REM_RENLANO_main_battle_startmulti : REM_RENLANO_Base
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
