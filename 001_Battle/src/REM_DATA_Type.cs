/// <summary>
/// String keys naming data fields, held as constants so each reader uses one spelling. Most keys
/// are snake_case and equal the constant name in lower case; a few differ in case style or text,
/// noted on those lines. Two constants share the value "token". The keys cover versions, units and
/// decks, stages and missions, events, gacha, battle results, presents, login bonuses, matching,
/// guilds and quests.
/// </summary>
public static class REM_DATA_Type
{
    public const string TYPE    = "type";
    public const string STATE   = "state";
    /// <summary>
    /// These three version keys have the same text as the version keys in RQM_DATA_Type.
    /// </summary>
    public const string APPLICATION_VERSION = "application_version";
    public const string RESOURCE_VERSION    = "resource_version"   ;
    public const string SERVER_VERSION      = "server_version"     ;
    public const string UNIT_LIST           = "unit_list"          ;
    public const string DECK_DATA           = "deck_data";
    public const string UNIQUE_UNIT_ID_LIST = "unique_unit_id_list";
    public const string BUILDUP_UNIT        = "buildup_unit";
    public const string GREAT_SUCCESS       = "great_success";
    public const string EVOLUTION_UNIT      = "evolution_unit";
    public const string SUPPORT_LIST        = "support_list";
    /// <summary>
    /// The identifier has a lower-case l, but the value is the plain "stage_list".
    /// </summary>
    public const string STAGE_lIST          = "stage_list";
    public const string STAGE_ID            = "stage_id";
    public const string START_DATE          = "start_date";
    public const string END_DATE            = "end_date";
    public const string EVENT_DATA          = "event_data";
    public const string BANNER_DATA         = "banner_data";
    public const string TEXT                = "text";
    public const string BANNER_ATLAS        = "banner_atlas";
    public const string PLAY_MODE           = "play_mode";
    public const string RESOURCE            = "resource";
    public const string MISSION_DATA        = "mission_data";
    public const string MISSION_ID          = "mission_id";
    public const string USER_INFO           = "user_info";
    public const string EVOLUTION_MATERIAL  = "evolution_material";
    public const string VERSION_LIST        = "version_list";
    public const string GET_UNIT            = "get_unit";
    public const string GACHA_LIST          = "gacha_list";
    /// <summary>
    /// The constant name has a GACHA_ prefix the key lacks; the key is just "tab_list".
    /// </summary>
    public const string GACHA_TAB_LIST      = "tab_list";
    public const string RESULT_ID           = "result_id";
    public const string BATTLE_DATA         = "battle_data";
    public const string CONTINUE_KEY        = "continue_key";
    public const string RESULT_UNIT         = "result_unit";
    public const string RESULT_DROP         = "result_drop";
    public const string RESULT_USER         = "result_user";
    /// <summary>
    /// The value is camelCase "bridgeTransId", unlike the snake_case keys around it.
    /// </summary>
    public const string BRIDGE_TRANS_ID     = "bridgeTransId";
    public const string RESULT_FIRST_MEETING_BONUS = "result_first_meeting_bonus";
    public const string RESULT_FIRST_MISSION_CLEAR_BONUS = "result_first_mission_clear_bonus";
    public const string TARGET_UNIT         = "target_unit";
    public const string BEFORE              = "before";
    public const string AFTER               = "after";
    public const string PRESENT_LIST        = "present_list";
    public const string DIRECTORY_LIST      = "directory_list";
    /// <summary>
    /// ID is the bare "id"; DIRECTORY_ID is the prefixed form.
    /// </summary>
    public const string ID = "id";
    public const string DIRECTORY_ID = "directory_id";
    public const string OPEN_STATE = "open_state";
    public const string MODIFIED = "modified";
    public const string LOGIN_BONUS = "login_bonus";
    public const string SUPPORT_DATA = "support_data";
    public const string FIRST_LOGIN = "first_login";
    public const string TOTAL_POINT = "total_point";
    public const string SUPPORT_REQUEST_NUM = "support_request_num";
    public const string LIMITED_LOGIN_BONUS = "limited_login_bonus";
    public const string LOGIN_BONUS_ID = "login_bonus_id";
    public const string LOGIN_COUNT = "login_count";
    public const string LOGIN_BONUS_LIST = "login_bonus_list";
    public const string REWARD_MESSAGE = "reward_message";
    public const string DIALOG_DATA = "dialog_data";
    public const string BIRTHDAY = "birthday";
    public const string CHARGE_MONTH = "charge_month";
    /// <summary>
    /// camelCase key "resultCode"; the constant name does not show that.
    /// </summary>
    public const string RESULT_CODE = "resultCode";
    /// <summary>
    /// Name and value differ: the key is only "password".
    /// </summary>
    public const string FRIEND_ROOM_PASSWORD = "password";
    /// <summary>
    /// Same value as ENTER_ROOM_TOKEN, so the two constants are interchangeable wherever they are
    /// compared or looked up.
    /// </summary>
    public const string CREATE_ROOM_TOKEN = "token";
    public const string ENTER_ROOM_TOKEN = "token";
    /// <summary>
    /// These three matching keys are camelCase, with "PUID" and "Ip" in mixed case as written.
    /// </summary>
    public const string MATCHING_PUID = "matchingPUID";
    public const string MATCHING_IP = "matchingIp";
    public const string MATCHING_PORT = "matchingPort";
    /// <summary>
    /// Keys return to snake_case from here to the end of the class.
    /// </summary>
    public const string IS_ALIVE = "is_alive";
    public const string MEMBER_LIST = "member_list";
    /// <summary>
    /// APPLIED_MEMBER_LIST and MEMBER_LIST differ only by the applied_ prefix.
    /// </summary>
    public const string APPLIED_MEMBER_LIST = "applied_member_list";
    public const string POSITION = "position";
    public const string MY_GUILD_INFO = "my_guild_info";
    public const string GUILD_INFO_LIST = "guild_info_list";
    public const string LOG_LIST = "log_list";
    public const string LOG_CHARACTER_LIST = "log_character_list";
    public const string HISTORY_LOG_LIST = "history_log_list";
    public const string PVP_LOG_LIST = "pvp_log_list" ;
    public const string CHAT_MESSAGE_LIST = "chat_message_list";
    public const string QUEST_LIST = "quest_list";
}
