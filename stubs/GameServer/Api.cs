// Stand-in web API's dispatch: one handler per API path, registered in Api.Handlers, wrapped in the REM_RENLANO_Base reply envelope.
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	// Returns the reply's "data" object (payload); Api.Call adds the success codes unless the handler set an error.
	public delegate JsonData Handler(string path, Dictionary<string, string> fields, ServerState state);

	public static partial class Api
	{
		public static readonly Dictionary<string, Handler> Handlers = new Dictionary<string, Handler>
		{
			["main/appli/get"] = AppliGet,
			["main/character/tutorial_name_set"] = CharacterTutorialNameSet, ["main/character/tutorial_progress"] = CharacterTutorialProgress, ["main/character/login"] = CharacterLogin, ["main/extension/get_mypage_info"] = ExtensionGetMypageInfo, ["main/resource/check_crc_resources"] = ResourceCheckCrcResources,
			["main/character/get_user_info"] = CharacterGetUserInfo,
			["main/wallet/get_birthday"] = WalletGetBirthday, ["main/wallet/set_birthday"] = WalletSetBirthday, ["main/wallet/get_shopevent"] = WalletGetShopEvent, ["main/wallet/android_before"] = WalletAndroidBefore, ["main/wallet/android_main"] = WalletAndroidMain, ["main/character/loading_ap"] = CharacterLoadingAp, ["main/character/extension_unit_box"] = CharacterExtensionUnitBox,
			["main/unit/get_unit_list"] = UnitGetUnitList, ["main/unit/get_deck_data"] = UnitGetDeckData, ["main/unit/set_deck_data"] = UnitSetDeckData, ["main/unit/set_primary_deck"] = UnitSetPrimaryDeck, ["main/unit/buildup"] = UnitBuildup, ["main/unit/evolution"] = UnitEvolution, ["main/unit/sale"] = UnitSale, ["main/unit/set_already_read"] = UnitSetAlreadyRead, ["main/unit/get_directory"] = UnitGetDirectory, ["main/character/get_evo_material"] = CharacterGetEvoMaterial, ["main/character/exchange_evo_material"] = CharacterExchangeEvoMaterial,
			["main/unit/lock"] = UnitLock, ["main/unit/buildup_weapon"] = UnitBuildupWeapon,
			["main/friend/get_invite_code"] = FriendGetInviteCode, ["main/friend/get_applied_friend_count"] = FriendGetAppliedCount, ["main/friend/get_character_from_invite_code"] = FriendGetCharacterFromInviteCode, ["main/friend/get_friend_list"] = FriendGetFriendList, ["main/friend/get_applied_friend"] = FriendGetApplied, ["main/friend/apply_friend"] = FriendApply, ["main/friend/permit_friend"] = FriendAnswer, ["main/friend/reject_friend"] = FriendAnswer, ["main/friend/remove_friend"] = FriendRemove,
			["main/mission/get_stage_list"] = MissionGetStageList, ["main/mission/get_support_list"] = MissionGetSupportList, ["main/battle/start_single"] = BattleStartSingle,
			["main/battle/clear_single"] = BattleClearSingle, ["main/battle/clear_multi"] = BattleClearSingle, ["main/battle/feild"] = BattleFeild, ["main/battle/continue"] = BattleContinue,
			["main/battle/end"] = BattleEnd, ["main/battle/end_ok"] = BattleEndOk,
			["main/pvp/init"] = PvPInit, ["main/pvp/get_match"] = PvPGetMatch, ["main/pvp/get_rematch"] = PvPGetRematch, ["main/pvp/recovery_attack_num"] = PvPRecoveryAttackNum, ["main/pvp/start"] = PvPStart, ["main/pvp/end"] = PvPEnd, ["main/pvp/end_data_read"] = PvPEndDataRead, ["main/pvp/get_log_list"] = PvPGetLogList, ["main/pvp/get_replay"] = PvPGetReplay, ["main/pvp/set_data"] = PvPSetData,
			["main/quest/get_list"] = QuestGetList,
			["main/quest/update_quest_status"] = QuestUpdateStatus,
			["main/quest/receive_reward"] = QuestReceiveReward,
			["main/quest/receive_all_reward"] = QuestReceiveAllReward,
			["main/present/get_present_list"] = PresentGetList,
			["main/present/receive_present"] = PresentReceive,
			["main/present/receive_all_present"] = PresentReceiveAll,
			["main/present/add_present"] = PresentAdd,
			["main/gacha/get_list"] = GachaGetList, ["main/gacha/request"] = GachaRequest, ["main/gacha/get_tutorial_list"] = GachaGetTutorialList, ["main/gacha/request_tutorial"] = GachaRequestTutorial, ["main/wallet/get_diamond_info"] = WalletGetDiamondInfo,
			["main/guild/get_my_guild"] = GuildGetMy, ["main/guild/create_guild"] = GuildCreate, ["main/guild/search_guild"] = GuildSearch, ["main/guild/apply_guild"] = GuildApply, ["main/guild/leave_guild"] = GuildLeave, ["main/guild/disband_guild"] = GuildDisband, ["main/guild/change_guild_name"] = GuildChange, ["main/guild/change_guild_description"] = GuildChange, ["main/guild/change_guild_policy"] = GuildChange, ["main/guild/change_guild_permission_system"] = GuildChange, ["main/guild/get_applied_member_list"] = GuildApplications, ["main/guild/permit_application"] = GuildApplications, ["main/guild/reject_application"] = GuildApplications, ["main/guild/appoint_submaster"] = GuildMemberChange, ["main/guild/dismiss_submaster"] = GuildMemberChange, ["main/guild/discharge_member"] = GuildMemberChange, ["main/guild/change_master"] = GuildMemberChange, ["main/guild/get_chat_message"] = GuildChat, ["main/guild/send_chat_message_text"] = GuildChat, ["main/guild/send_chat_message_stamp"] = GuildChat, ["main/guild/send_chat_invite_to_multiplay"] = GuildChat, ["main/guild/invite_character"] = GuildInvite, ["main/guild/get_history_log"] = GuildLogs, ["main/guild/get_pvp_log"] = GuildLogs,
			["messi/test/pre_create_room"] = MatchingPreCreateRoom, ["messi/test/pre_enter_room"] = MatchingPreEnterRoom, ["messi/test/check_matching_room_valid"] = MatchingCheckRoomValid, ["messi/test/set_member_collect_status"] = MatchingSetMemberCollectStatus, ["messi/test/set_unit"] = MatchingSetUnit, ["messi/test/continue_battle"] = MatchingContinueBattle, ["messi/test/get_battle_room_health"] = MatchingGetBattleRoomHealth,
		};

		public const string ErrorNone = "E0000000";

		public static JsonData Call(string path, Dictionary<string, string> fields, ServerState state)
		{
			Handler h;
			JsonData data;
			if (!Handlers.TryGetValue(path, out h)) data = Error("E0000404", 0, "Error", "Unknown API: " + path);
			else
			{
				try { data = h(path, fields, state); }
				catch (Exception e) { Console.WriteLine("GameServer: " + path + ": " + e); data = Error("E9999999", -1, "Error", e.Message); }
			}
			if (!Has(data, "error_code")) { data["error_code"] = ErrorNone; data["control_code"] = 0; data["header"] = ""; data["message"] = ""; }
			if (!Has(data, "app_result")) { data["app_result"] = 1; data["app_result_message"] = ""; }
			JsonData reply = Obj();
			reply["access"] = path;
			reply["renlano_error_code"] = "0";
			reply["data"] = data;
			return reply;
		}

		// An error reply's data: isProcessSuccess() is false for it (error_code not E0000000, app_result 0).
		public static JsonData Error(string errorCode, int controlCode, string header, string message)
		{
			JsonData d = Obj();
			d["error_code"] = errorCode; d["control_code"] = controlCode; d["header"] = header; d["message"] = message;
			d["app_result"] = 0; d["app_result_message"] = message;
			return d;
		}

		public static JsonData Obj() { JsonData d = new JsonData(); d.SetJsonType(JsonType.Object); return d; }
		public static JsonData Arr() { JsonData d = new JsonData(); d.SetJsonType(JsonType.Array); return d; }
		public static bool Has(JsonData d, string key) { return d != null && d.IsObject && ((IDictionary)d).Contains(key); }
	}
}
