// Stand-in web API's battle-result paths (main/battle/end, end_ok): the result of the battle that start_single began
// ("stage_battle": its result id, mission and support player), from the mission's rewards in state "mission_rewards"
// (user_exp, unit_exp, money, drop, first_clear): the primary deck's units gain exp and levels, the user exp and rank,
// the drops and a first clear's bonus go to the items; "battle_end" keeps the ended result ids and the cleared missions.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		static JsonData BattleEndState(ServerState st)
		{
			if (!Has(st.Data, "battle_end"))
			{
				JsonData b = Obj(); b["ended"] = Arr(); b["cleared_missions"] = Arr();
				st.Data["battle_end"] = b;
			}
			return st.Data["battle_end"];
		}

		static bool Contains(JsonData list, int v) { foreach (JsonData x in list) if ((int)x == v) return true; return false; }

		static JsonData Copy(JsonData d) { return JsonMapper.ToObject(d.ToJson()); }

		// {result_id}: only the battle start_single began last, once.
		static JsonData BattleEnd(string path, Dictionary<string, string> fields, ServerState st)
		{
			int id = ResultId(fields);
			JsonData battle = st.Data["stage_battle"], ended = BattleEndState(st);
			if (id < 0 || id != (int)battle["next_result_id"] - 1 || Contains(ended["ended"], id)) return Error("E0000403", 0, "Error", "No such battle.");
			ended["ended"].Add(id);
			int missionId = (int)battle["mission_id"];
			JsonData reward = Has(st.Data, "mission_rewards") && Has(st.Data["mission_rewards"], missionId.ToString()) ? st.Data["mission_rewards"][missionId.ToString()] : Obj();

			JsonData unitsBefore = Arr(), unitsAfter = Arr();
			JsonData user = st.Data["user"];
			JsonData deck = st.Data["decks"][(int)user["primary_deck"] - 1]["unique_unit_id_list"];
			foreach (JsonData uid in deck)
			{
				JsonData u = Unit(st, (int)uid);
				if (u == null) continue;
				unitsBefore.Add(Copy(u));
				int unitId = (int)u["unit_id"], level = (int)u["level"], exp = (int)u["exp"] + Int(reward, "unit_exp");
				int max = Math.Max(1, Int(Row(st, "UnitParam", unitId), "levelMax"));
				while (level < max && exp >= ExpToLevel(st, unitId, level + 1)) { exp -= ExpToLevel(st, unitId, level + 1); level++; }
				u["level"] = level; u["exp"] = exp;
				unitsAfter.Add(Copy(u));
			}

			JsonData userBefore = Copy(user);
			int rank = (int)user["rank"], userExp = (int)user["exp"] + Int(reward, "user_exp");
			while (Int(Row(st, "UserParam", rank + 1), "exMax") > 0 && userExp >= Int(Row(st, "UserParam", rank), "exMax")) rank++;
			if (rank > (int)user["rank"]) user["ap"] = Math.Max((int)user["ap"], Int(Row(st, "UserParam", rank), "apMax"));
			user["rank"] = rank; user["exp"] = userExp;
			user["money"] = (int)user["money"] + Int(reward, "money");

			JsonData drops = Arr();
			if (Has(reward, "drop")) foreach (JsonData d in reward["drop"]) { drops.Add(Copy(d)); AddItem(st, d); }
			JsonData first = DropItem(0, 0, 0);
			if (!Contains(ended["cleared_missions"], missionId))
			{
				ended["cleared_missions"].Add(missionId);
				if (Has(reward, "first_clear")) { first = Copy(reward["first_clear"]); AddItem(st, first); }
			}

			JsonData friends = Arr();
			JsonData support = Has(battle, "support_character_id") ? FriendUser(st, (int)battle["support_character_id"], null, 0) : null;
			if (support != null) friends.Add(FriendUserRecord(st, support));

			JsonData res = Obj();
			JsonData unit = Obj(); unit["before"] = unitsBefore; unit["after"] = unitsAfter; res["result_unit"] = unit;
			JsonData drop = Obj(); drop["challenge"] = Arr(); drop["charisma"] = Arr(); drop["drop"] = drops; res["result_drop"] = drop;
			JsonData u2 = Obj(); u2["before"] = userBefore; u2["after"] = Copy(user); u2["friend"] = friends; res["result_user"] = u2;
			JsonData meet = Obj(); meet["first_meeting_num"] = 0; meet["get_diagram"] = 0; res["result_first_meeting_bonus"] = meet;
			res["result_first_mission_clear_bonus"] = first;
			res["user_info"] = user;	// the client keeps the user of every reply (new rank and exp in the header)
			return res;
		}

		// {result_id}: the co-op lobby's end of an ended battle; the user, units and medals after it (REM_RENLANO_main_battle_endok).
		static JsonData BattleEndOk(string path, Dictionary<string, string> fields, ServerState st)
		{
			if (!Contains(BattleEndState(st)["ended"], ResultId(fields))) return Error("E0000403", 0, "Error", "No such battle.");
			JsonData d = Obj();
			d["user_info"] = st.Data["user"];
			d["unit_list"] = st.Data["units"];
			d["evolution_material"] = Medals(st);
			return d;
		}

		static JsonData DropItem(int type, int id, int amount) { JsonData d = Obj(); d["type"] = type; d["id"] = id; d["amount"] = amount; return d; }

		// An item drop ({type 1, id, amount}) is added to the user's items ({id, amount}).
		static void AddItem(ServerState st, JsonData drop)
		{
			if ((int)drop["type"] != 1) return;
			foreach (JsonData it in st.Data["items"])
				if ((int)it["id"] == (int)drop["id"]) { it["amount"] = (int)it["amount"] + (int)drop["amount"]; return; }
			JsonData n = Obj(); n["id"] = (int)drop["id"]; n["amount"] = (int)drop["amount"];
			st.Data["items"].Add(n);
		}
	}
}
