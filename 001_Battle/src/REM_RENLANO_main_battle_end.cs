/*
 * Parses the battle-end response. After the base Init, a successful response yields five result
 * objects built from keys under "data": units, drops, user, first-meeting bonus and
 * first-mission-clear bonus. The five keys are read without presence checks and outside any try,
 * so each must exist on success. On failure the fields stay null.
 */
using LitJson;

/// <summary>
/// バトル終了報酬
/// main/battle/end
/// </summary>
public class REM_RENLANO_main_battle_end : REM_RENLANO_Base
{
    public REM_DATA_battle_result_unit result_unit;
    public REM_DATA_battle_result_drop result_drop;
	public REM_DATA_battle_result_user result_user;
	public REM_DATA_battle_first_meeting_bonus result_first_meeting_bonus;
	public REM_DATA_battle_first_mission_clear_bonus result_first_mission_clear_bonus;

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
            result_unit = new REM_DATA_battle_result_unit(data[REM_TYPESTRING_DATA]["result_unit"]);
            result_drop = new REM_DATA_battle_result_drop(data[REM_TYPESTRING_DATA]["result_drop"]);
            result_user = new REM_DATA_battle_result_user(data[REM_TYPESTRING_DATA]["result_user"]);
			result_first_meeting_bonus = new REM_DATA_battle_first_meeting_bonus(data[REM_TYPESTRING_DATA]["result_first_meeting_bonus"]);
            result_first_mission_clear_bonus = new REM_DATA_battle_first_mission_clear_bonus(data[REM_TYPESTRING_DATA]["result_first_mission_clear_bonus"]);
        }
        
        return true;
    }
}
