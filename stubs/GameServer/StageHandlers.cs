// Stand-in web API's handlers for the stage select (main/mission stage and support lists, main/battle/start_single): answers from
// state "stages" (stages with their missions, 1 released / 2 locked), "stage_banners" (the solo and multi mode banners),
// "stage_battle" (the next result id and continue key), "other_users" and "user"; a mission's AP cost from MissionBattleParam.
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		// main/mission/get_stage_list: every stage as the state holds it, and the mode banners.
		static JsonData MissionGetStageList(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData d = Obj();
			d["stage_list"] = st.Data["stages"];
			d["banner_data_solo"] = st.Data["stage_banners"]["solo"];
			d["banner_data_multi"] = st.Data["stage_banners"]["multi"];
			return d;
		}

		// main/mission/get_support_list: the other players, each with its leader.
		static JsonData MissionGetSupportList(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData list = new JsonData();
			list.SetJsonType(JsonType.Array);
			foreach (JsonData u in st.Data["other_users"]) list.Add(FriendUserRecord(st, u));
			JsonData d = Obj();
			d["support_list"] = list;
			return d;
		}

		// main/battle/start_single: a released mission of a released stage; its AP is taken. Too little AP is refused with
		// error "11" (app_result REM_APPRESULT_ERROR_LACKAP) and the user's data.
		static JsonData BattleStartSingle(string path, Dictionary<string, string> fields, ServerState st)
		{
			int missionId = fields.TryGetValue("mission_id", out string m) && int.TryParse(m, out int n) ? n : 0;
			if (!StageMissionReleased(st, missionId)) return Error("E0000601", 0, "Error", "This mission cannot be played.");
			JsonData user = st.Data["user"];
			int cost = TableInt(st, "MissionBattleParam", missionId, "APValue");
			if ((int)user["ap"] < cost)
			{
				JsonData e = Error("11", 0, "Error", "Not enough AP.");
				e["app_result"] = 11;
				e["user_info"] = user;
				return e;
			}
			user["ap"] = (int)user["ap"] - cost;
			JsonData battle = st.Data["stage_battle"];
			int resultId = (int)battle["next_result_id"];
			battle["next_result_id"] = resultId + 1;
			battle["mission_id"] = missionId;
			battle["support_character_id"] = fields.TryGetValue("support_character_id", out string sup) && int.TryParse(sup, out int supId) ? supId : 0;   // for main/battle/end (ResultHandlers)
			JsonData d = UserReply(st);
			d["result_id"] = resultId;
			d["continue_key"] = (int)battle["continue_key"];
			return d;
		}

		static bool StageMissionReleased(ServerState st, int missionId)
		{
			foreach (JsonData stage in st.Data["stages"])
				if ((int)stage["state"] == 1)
					foreach (JsonData mission in stage["mission_data"])
						if ((int)mission["mission_id"] == missionId) return (int)mission["state"] == 1;
			return false;
		}
	}
}
