/*
 * Parses the login response. After the base Init, a successful response builds the login bonus,
 * support data, directory list and limited login bonus from their keys under "data". It also reads
 * server_time. Each key is required on success and is read outside the base try, so a missing one
 * throws to the caller.
 */
using LitJson;

/// <summary>
/// ログイン処理
/// main/character/login
/// </summary>
public class REM_RENLANO_main_character_login : REM_RENLANO_Base
{
    public REM_DATA_login login;
    public REM_DATA_support_point support_data;
    public REM_DATA_limited_login_bonus limited_login_bonus;
    public REM_DATA_DIRECTORY directory;
    /// <summary>
    /// Filled by an int cast, so the JSON value must be an integer; it stays 0 after a failed call.
    /// </summary>
    public int server_time;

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
            login = new REM_DATA_login(data[REM_TYPESTRING_DATA]["login_bonus"]);
            support_data = new REM_DATA_support_point(data[REM_TYPESTRING_DATA]["support_data"]);
            directory = new REM_DATA_DIRECTORY(data[REM_TYPESTRING_DATA]["directory_list"]);
            limited_login_bonus = new REM_DATA_limited_login_bonus(data[REM_TYPESTRING_DATA]["limited_login_bonus"]);
            server_time = (int)data[REM_TYPESTRING_DATA]["server_time"];
        }
        return true;
    }
}
