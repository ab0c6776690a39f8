// Stand-in web API's PvP paths (main/pvp/*): the league info and reports, matching and rematch against the state's opponents,
// the attack count (use, recovery over time, buy-back for diamonds), attack start and end (trophies, record, log, replay),
// the battle log and replays, the own defence map. State key "pvp".
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		public const string ErrorPvP = "E0590001";
		const int PvPNoAttackCount = 19;		// control code: the client offers the buy-back

		static JsonData PvP(ServerState st) { return st.Data["pvp"]; }
		static int PvPNow() { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

		// The stored count plus whole recovery periods since the last attack (as the client counts), at most the maximum.
		static int PvPAttackCount(JsonData info, int recoverySeconds)
		{
			int num = (int)info["attack_num"], max = (int)info["attack_max"];
			if (num >= max) return max;
			int periods = (PvPNow() - (int)info["last_attack_time"]) / recoverySeconds;
			return Math.Min(max, num + Math.Max(0, periods));
		}

		// Uses one attack; false when none is left.
		static bool PvPUseAttack(ServerState st)
		{
			JsonData p = PvP(st), info = p["user_info"];
			int count = PvPAttackCount(info, (int)p["recovery_seconds"]);
			if (count <= 0) return false;
			info["attack_num"] = count - 1;
			info["last_attack_time"] = PvPNow();
			return true;
		}

		static JsonData PvPOpponent(ServerState st)
		{
			JsonData p = PvP(st);
			return p["opponents"][(int)p["opponent_index"] % p["opponents"].Count];
		}

		static JsonData PvPMatching(JsonData o)
		{
			JsonData m = Obj();
			foreach (string k in new[] { "name", "trophy", "defense_count", "defense_win", "draw_unit_id", "win_trophy_num", "lose_trophy_num" }) m[k] = o[k];
			return m;
		}

		static JsonData PvPError(int controlCode, string message) { return Error(ErrorPvP, controlCode, "PvP", message); }

		static JsonData PvPInit(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData p = PvP(st), d = Obj();
			d["pvp_event_info"] = p["event_info"];
			d["pvp_user_info"] = p["user_info"];
			d["history_data"] = p["history_data"];
			d["constitution_data"] = p["constitution_data"];
			// reports since the last visit are shown once; the league end stays until end_data_read
			foreach (string k in new[] { "log_data", "break_info" })
				if (Has(p, k)) { d[k] = p[k]; ((System.Collections.IDictionary)p).Remove(k); }
			if (Has(p, "ranking_end_data")) d["ranking_end_data"] = p["ranking_end_data"];
			return d;
		}

		static JsonData PvPGetMatch(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData d = Obj();
			d["pvp_matching_data"] = PvPMatching(PvPOpponent(st));
			return d;
		}

		// A pass costs an attack and moves on to the next opponent.
		static JsonData PvPGetRematch(string path, Dictionary<string, string> fields, ServerState st)
		{
			if (!PvPUseAttack(st)) return PvPError(PvPNoAttackCount, "No attacks left.");
			JsonData p = PvP(st), d = Obj();
			p["opponent_index"] = (int)p["opponent_index"] + 1;
			d["pvp_matching_data"] = PvPMatching(PvPOpponent(st));
			d["pvp_user_info"] = p["user_info"];
			return d;
		}

		static JsonData PvPRecoveryAttackNum(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData p = PvP(st), user = st.Data["user"];
			int cost = (int)p["repair_diamond"];
			if ((int)user["diamond"] < cost) return PvPError(0, "Not enough diamonds.");
			user["diamond"] = (int)user["diamond"] - cost;
			p["user_info"]["attack_num"] = p["user_info"]["attack_max"];
			JsonData d = Obj();
			d["attack_num"] = p["user_info"]["attack_max"];
			d["user_info"] = user;
			return d;
		}

		// The attack: one attack used, the opponent's defence layout.
		static JsonData PvPStart(string path, Dictionary<string, string> fields, ServerState st)
		{
			if (!PvPUseAttack(st)) return PvPError(PvPNoAttackCount, "No attacks left.");
			JsonData o = PvPOpponent(st), d = Obj();
			d["constitution_data"] = o["constitution_data"];
			return d;
		}

		static JsonData PvPResultUser(string name, int leader, int baseTrophy, int change)
		{
			JsonData r = Obj();
			r["name"] = name; r["leader_unit_id"] = leader; r["base_trophy"] = baseTrophy; r["get_trophy_num"] = change; r["achievement_bonus"] = 0;
			return r;
		}

		// issue_flg 1 = won: the opponent's win trophies are added, else its loss trophies taken; the record and log follow.
		// Each side's base_trophy is its count after the battle (the result screen counts up to it), get_trophy_num the change.
		static JsonData PvPEnd(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData p = PvP(st), o = PvPOpponent(st), info = p["user_info"], now = p["history_data"]["league_history"];
			bool win = fields.TryGetValue("issue_flg", out string flg) && flg == "1";
			int change = win ? (int)o["win_trophy_num"] : -(int)o["lose_trophy_num"];
			info["trophy"] = Math.Max(0, (int)info["trophy"] + change);
			now["attack_count"] = (int)now["attack_count"] + 1;
			if (win) now["attack_win"] = (int)now["attack_win"] + 1;
			JsonData log = Obj(), enemy = Obj();
			foreach (string k in new[] { "name", "trophy", "defense_win", "leader_unit_id" }) enemy[k] = o[k];
			enemy["attack_num"] = 0; enemy["attack_win"] = 0; enemy["defense_num"] = o["defense_count"];
			int id = p["logs"].Count + 1;
			log["match_id"] = id; log["replay_id"] = id; log["match_target_id"] = 0; log["replay_target_id"] = 0;
			log["log_type"] = 1; log["battle_flg"] = win ? 1 : 2; log["issue_flg"] = 0; log["enemy_data"] = enemy;
			log["time"] = PvPNow(); log["get_trophy_num"] = change;
			log["replay_data"] = fields.TryGetValue("replay_data", out string replay) && replay.Length > 0 ? JsonMapper.ToObject(replay) : null;
			p["logs"].Add(log);
			JsonData d = Obj();
			d["player_data"] = PvPResultUser((string)st.Data["user"]["name"], (int)p["leader_unit_id"], (int)info["trophy"], change);
			d["enemy_data"] = PvPResultUser((string)o["name"], (int)o["leader_unit_id"], Math.Max(0, (int)o["trophy"] - change), -change);
			d["issue_flg"] = 0;
			return d;
		}

		static JsonData PvPEndDataRead(string path, Dictionary<string, string> fields, ServerState st)
		{
			((System.Collections.IDictionary)PvP(st)).Remove("ranking_end_data");
			return Obj();
		}

		static JsonData PvPGetLogList(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData list = Arr();
			foreach (JsonData log in PvP(st)["logs"])
			{
				JsonData e = Obj();
				foreach (string k in log.Keys) if (k != "replay_data") e[k] = log[k];
				list.Add(e);
			}
			JsonData d = Obj();
			d["pvp_log_list"] = list;
			return d;
		}

		static JsonData PvPGetReplay(string path, Dictionary<string, string> fields, ServerState st)
		{
			int id = fields.TryGetValue("replay_log_id", out string v) ? int.Parse(v) : 0;
			foreach (JsonData log in PvP(st)["logs"])
				if ((int)log["replay_id"] == id && log["replay_data"] != null)
				{
					JsonData d = Obj();
					d["replay_data"] = log["replay_data"];
					return d;
				}
			return PvPError(0, "No such replay.");
		}

		static JsonData PvPSetData(string path, Dictionary<string, string> fields, ServerState st)
		{
			if (!fields.TryGetValue("constitution_data", out string map)) return PvPError(0, "No map.");
			PvP(st)["constitution_data"] = JsonMapper.ToObject(map);
			return Obj();
		}
	}
}
