/// <summary>
/// Slash-separated request path strings, grouped in nested static classes so that a reference reads
/// like its own text, e.g. WWWRequestTypeDef.main.battle.start_single holds
/// "main/battle/start_single". Class and constant names are lower case to mirror the path segments.
/// Most constants repeat their enclosing class names as the leading segments; where the name and
/// the text differ, the line says so. The classes hold only constants, so there is no state and no
/// order of calls.
/// </summary>
public static class WWWRequestTypeDef
{

    /// <summary>
    /// All groups sit under main, and most values begin "main/"; the matching group is the
    /// exception.
    /// </summary>
    public static class main
    {

        /// <summary>
        /// Application-level calls: fetching app data and an authorization check.
        /// </summary>
        public static class appli
        {

            public const string get = "main/appli/get";

            public const string check_auth = "main/appli/check_auth";
        }

        /// <summary>
        /// Battle lifecycle paths: start, data fetch, continue, clear, field, end and its
        /// acknowledgement.
        /// </summary>
        public static class battle
        {

            /// <summary>
            /// start_single and start_multi differ only in the last segment, as do clear_single and
            /// clear_multi.
            /// </summary>
            public const string start_single = "main/battle/start_single";

            public const string start_multi = "main/battle/start_multi";

            public const string get_data = "main/battle/get_data";

            /// <summary>
            /// Named action_continue because continue is a C# keyword; the path segment is just
            /// "continue".
            /// </summary>
            public const string action_continue = "main/battle/continue";

            public const string clear_single = "main/battle/clear_single";

            public const string clear_multi = "main/battle/clear_multi";

            /// <summary>
            /// Name and path segment share the spelling feild, so callers and the path text match.
            /// </summary>
            public const string feild = "main/battle/feild";

            public const string end = "main/battle/end";

            public const string end_ok = "main/battle/end_ok";
        }

        /// <summary>
        /// Character group: user info, evolution materials, unit box, login, AP, naming and
        /// tutorial progress.
        /// </summary>
        public static class character
        {

            public const string get_user_info = "main/character/get_user_info";

            public const string get_evo_material = "main/character/get_evo_material";

            public const string exchange_evo_material = "main/character/exchange_evo_material";

            public const string extension_unit_box = "main/character/extension_unit_box";

            public const string login = "main/character/login";

            public const string loading_ap = "main/character/loading_ap";

            public const string set_user_name = "main/character/set_user_name";

            public const string tutorial_progress = "main/character/tutorial_progress";

            public const string tutorial_name_set = "main/character/tutorial_name_set";

            public const string get_event = "main/character/get_event";
        }

        /// <summary>
        /// Holds a single path, for my-page info.
        /// </summary>
        public static class extension
        {

            public const string get_mypage_info = "main/extension/get_mypage_info";
        }

        /// <summary>
        /// Friend and blacklist operations; add_blacklist and add_blacklist_user are distinct
        /// paths.
        /// </summary>
        public static class friend
        {

            public const string apply_friend = "main/friend/apply_friend";

            public const string permit_friend = "main/friend/permit_friend";

            public const string reject_friend = "main/friend/reject_friend";

            public const string reject_all_friend = "main/friend/reject_all_friend";

            public const string remove_friend = "main/friend/remove_friend";

            public const string get_friend_list = "main/friend/get_friend_list";

            public const string get_applied_friend = "main/friend/get_applied_friend";

            public const string get_applied_friend_count = "main/friend/get_applied_friend_count";

            public const string get_invite_code = "main/friend/get_invite_code";

            public const string get_character_from_invite_code = "main/friend/get_character_from_invite_code";

            public const string add_blacklist = "main/friend/add_blacklist";

            public const string add_blacklist_user = "main/friend/add_blacklist_user";

            public const string remove_blacklist = "main/friend/remove_blacklist";
        }

        /// <summary>
        /// get_list appears in both gacha and quest; the enclosing class tells them apart, e.g.
        /// "main/gacha/get_list" versus "main/quest/get_list".
        /// </summary>
        public static class gacha
        {

            public const string get_list = "main/gacha/get_list";

            /// <summary>
            /// request_tutorial and get_tutorial_list are tutorial variants of request and
            /// get_list.
            /// </summary>
            public const string request = "main/gacha/request";

            public const string request_tutorial = "main/gacha/request_tutorial";

            public const string get_tutorial_list = "main/gacha/get_tutorial_list";
        }

        /// <summary>
        /// Guild group, the largest here: membership, roles, settings, logs and chat.
        /// </summary>
        public static class guild
        {

            public const string get_my_guild = "main/guild/get_my_guild";

            public const string create_guild = "main/guild/create_guild";

            public const string search_guild = "main/guild/search_guild";

            public const string apply_guild = "main/guild/apply_guild";

            public const string leave_guild = "main/guild/leave_guild";

            public const string disband_guild = "main/guild/disband_guild";

            public const string get_applied_member_list = "main/guild/get_applied_member_list";

            public const string permit_application = "main/guild/permit_application";

            public const string reject_application = "main/guild/reject_application";

            public const string change_guild_name = "main/guild/change_guild_name";

            public const string change_guild_policy = "main/guild/change_guild_policy";

            public const string change_guild_permission_system = "main/guild/change_guild_permission_system";

            public const string change_guild_description = "main/guild/change_guild_description";

            public const string get_guild_member_list = "main/guild/get_guild_member_list";

            /// <summary>
            /// appoint_submaster and dismiss_submaster form a pair on one role.
            /// </summary>
            public const string appoint_submaster = "main/guild/appoint_submaster";

            public const string dismiss_submaster = "main/guild/dismiss_submaster";

            public const string get_history_log = "main/guild/get_history_log";

            public const string get_pvp_log = "main/guild/get_pvp_log";

            public const string discharge_member = "main/guild/discharge_member";

            public const string change_master = "main/guild/change_master";

            public const string invite_character = "main/guild/invite_character";

            /// <summary>
            /// Chat sends are split by content: text, stamp, and multiplay invite.
            /// </summary>
            public const string send_chat_message_text = "main/guild/send_chat_message_text";

            public const string send_chat_message_stamp = "main/guild/send_chat_message_stamp";

            public const string get_chat_message = "main/guild/get_chat_message";

            public const string send_chat_invite_to_multiplay = "main/guild/send_chat_invite_to_multiplay";
        }

        /// <summary>
        /// Nested in main, yet every value starts "messi/test/" rather than "main/matching/".
        /// </summary>
        public static class matching
        {
            /// <summary>
            /// These constants are column-aligned; the spaces before the semicolons are layout
            /// only.
            /// </summary>
            public const string pre_create_room                     = "messi/test/pre_create_room"                  ;
            public const string pre_enter_room                      = "messi/test/pre_enter_room"                   ;
            public const string set_member_collect_status           = "messi/test/set_member_collect_status"        ;
            public const string set_unit                            = "messi/test/set_unit"                         ;
            public const string continue_battle                     = "messi/test/continue_battle"                  ;
            public const string get_battle_room_health              = "messi/test/get_battle_room_health"           ;
            public const string check_matching_room_valid           = "messi/test/check_matching_room_valid"        ;
        }

        /// <summary>
        /// Mission paths fetch stage and support lists.
        /// </summary>
        public static class mission
        {

            public const string get_stage_list = "main/mission/get_stage_list";

            public const string get_support_list = "main/mission/get_support_list";
        }

        /// <summary>
        /// Present box: list, received list, receive one or all, add, and count.
        /// </summary>
        public static class present
        {

            public const string get_present_list = "main/present/get_present_list";

            public const string get_received_list = "main/present/get_received_list";

            public const string receive_present = "main/present/receive_present";

            public const string receive_all_present = "main/present/receive_all_present";

            public const string add_present = "main/present/add_present";

            public const string get_present_count = "main/present/get_present_count";
        }

        /// <summary>
        /// PvP paths cover init, matchmaking, start, end, logs, replay, exhibition, attack recovery
        /// and rematch.
        /// </summary>
        public static class pvp
        {

            public const string init = "main/pvp/init";

            public const string set_data = "main/pvp/set_data";

            public const string get_match = "main/pvp/get_match";

            public const string start = "main/pvp/start";

            /// <summary>
            /// pvp.end and battle.end share the segment name; only the group segment differs.
            /// </summary>
            public const string end = "main/pvp/end";

            public const string get_log_list = "main/pvp/get_log_list";

            public const string free_match = "main/pvp/free_match";

            public const string get_replay = "main/pvp/get_replay";

            public const string get_exhibition_match = "main/pvp/get_exhibition_match";

            public const string recovery_attack_num = "main/pvp/recovery_attack_num";

            public const string end_data_read = "main/pvp/end_data_read";

            public const string check_constitution_data = "main/pvp/check_constitution_data";

            public const string get_rematch = "main/pvp/get_rematch";
        }

        /// <summary>
        /// Quest list, rewards and status updates.
        /// </summary>
        public static class quest
        {

            public const string get_list = "main/quest/get_list";

            public const string receive_reward = "main/quest/receive_reward";

            public const string update_quest_status = "main/quest/update_quest_status";

            public const string receive_all_reward = "main/quest/receive_all_reward";
        }

        /// <summary>
        /// Resource version checks and CRC checks.
        /// </summary>
        public static class resource
        {
            public const string check_version = "main/resource/check_version";

            public const string get_version_list = "main/resource/get_version_list";

            public const string check_crc_resources = "main/resource/check_crc_resources";
        }

        /// <summary>
        /// Unit and deck management, plus directory paths.
        /// </summary>
        public static class unit
        {
            public const string get_unit_list = "main/unit/get_unit_list";

            public const string get_deck_data = "main/unit/get_deck_data";

            public const string set_deck_data = "main/unit/set_deck_data";

            public const string set_primary_deck = "main/unit/set_primary_deck";

            public const string buildup = "main/unit/buildup";

            public const string evolution = "main/unit/evolution";

            public const string sale = "main/unit/sale";

            public const string set_already_read = "main/unit/set_already_read";

            public const string buildup_weapon = "main/unit/buildup_weapon";

            /// <summary>
            /// Named unit_lock because lock is a C# keyword; the path segment is "lock".
            /// </summary>
            public const string unit_lock = "main/unit/lock";

            /// <summary>
            /// Name and path differ: the constant ends in _list, but the path ends in
            /// get_directory.
            /// </summary>
            public const string get_directory_list = "main/unit/get_directory";

            /// <summary>
            /// Likewise maps to "main/unit/update_directory", without _list.
            /// </summary>
            public const string update_directory_list = "main/unit/update_directory";
        }

        /// <summary>
        /// Wallet paths: separate before and main steps for Android and iOS, plus birthday, diamond
        /// and shop event calls.
        /// </summary>
        public static class wallet
        {

            /// <summary>
            /// Each platform has a _before and a _main path.
            /// </summary>
            public const string android_before = "main/wallet/android_before";

            public const string android_main = "main/wallet/android_main";

            public const string ios_before = "main/wallet/ios_before";

            public const string ios_main = "main/wallet/ios_main";

            public const string set_birthday = "main/wallet/set_birthday";

            public const string get_birthday = "main/wallet/get_birthday";

            public const string get_diamond_info = "main/wallet/get_diamond_info";

            public const string get_shopevent = "main/wallet/get_shopevent";
        }
    }
}
