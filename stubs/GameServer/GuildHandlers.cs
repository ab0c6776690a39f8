// Stand-in web API's guild paths (main/guild/*): the guilds in state "guild" (guilds[] with members {character_id, position
// 1 master / 2 sub-master / 3 member, join_date}, applied ids, chat, history), players from "user" and "other_users".
// The own state: 0 no guild, 1 applied to a guild, 2 member.
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		public const string ErrorGuild = "E1200001";

		static JsonData GuildError(string message) { return Error(ErrorGuild, 0, "Regiment", message); }

		static int GuildMe(ServerState st) { return (int)st.Data["user"]["character_id"]; }

		static int GuildInt(Dictionary<string, string> f, string key) { return f.TryGetValue(key, out string v) && int.TryParse(v, out int n) ? n : 0; }

		static string GuildStr(Dictionary<string, string> f, string key) { return f.TryGetValue(key, out string v) ? v.Trim() : ""; }

		static IEnumerable<JsonData> Guilds(ServerState st) { foreach (JsonData g in st.Data["guild"]["guilds"]) yield return g; }

		static JsonData GuildMember(JsonData g, int id)
		{
			foreach (JsonData m in g["members"]) if ((int)m["character_id"] == id) return m;
			return null;
		}

		static bool GuildApplied(JsonData g, int id)
		{
			foreach (JsonData a in g["applied"]) if ((int)a == id) return true;
			return false;
		}

		static JsonData GuildOf(ServerState st, int id)
		{
			foreach (JsonData g in Guilds(st)) if (GuildMember(g, id) != null) return g;
			return null;
		}

		// The array without the entries that match.
		static JsonData GuildWithout(JsonData arr, System.Func<JsonData, bool> drop)
		{
			JsonData r = Arr();
			foreach (JsonData e in arr) if (!drop(e)) r.Add(e);
			return r;
		}

		// A player as member records carry it (the own user or one of other_users).
		static JsonData GuildPlayer(ServerState st, int id, int position, int joinDate)
		{
			JsonData p = Obj();
			p["character_id"] = id;
			JsonData leader = null;
			if (id == GuildMe(st))
			{
				JsonData u = st.Data["user"];
				p["name"] = u["name"]; p["rank"] = u["rank"]; p["invite_code"] = st.Data["friend_invite_code"]; p["lastdate"] = Now();
				foreach (JsonData unit in st.Data["units"]) { leader = unit; break; }
			}
			else
			{
				foreach (JsonData u in st.Data["other_users"])
					if ((int)u["character_id"] == id) { p["name"] = u["name"]; p["rank"] = u["rank"]; p["invite_code"] = u["invite_code"]; p["lastdate"] = u["lastdate"]; leader = u["leader"]; }
			}
			p["position"] = position; p["pvp_class"] = 0; p["pvp_trophy"] = 0; p["join_date"] = joinDate;
			p["leader"] = leader;
			return p;
		}

		static JsonData GuildMembers(ServerState st, JsonData g)
		{
			JsonData list = Arr();
			foreach (JsonData m in g["members"]) list.Add(GuildPlayer(st, (int)m["character_id"], (int)m["position"], (int)m["join_date"]));
			return list;
		}

		// guild_my_info; guild_info adds guild_id.
		static JsonData GuildInfo(ServerState st, JsonData g, bool withId)
		{
			JsonData i = Obj();
			if (withId) i["guild_id"] = g["guild_id"];
			foreach (string k in new[] { "guild_name", "policy", "permission_system", "description" }) i[k] = g[k];
			i["number_of_members"] = g["members"].Count;
			i["guild_lastdate"] = g["lastdate"];
			JsonData master = null;
			foreach (JsonData m in g["members"]) if ((int)m["position"] == 1) master = GuildPlayer(st, (int)m["character_id"], 1, 0);
			JsonData mc = Obj();
			mc["name"] = master["name"]; mc["rank"] = master["rank"]; mc["lastdate"] = master["lastdate"]; mc["leader"] = master["leader"];
			i["master_character"] = mc;
			return i;
		}

		// state, position, my_guild_info (state 1: the guild applied to), member_list (state 2).
		static JsonData GuildSnapshot(ServerState st)
		{
			int me = GuildMe(st);
			JsonData d = Obj();
			JsonData g = GuildOf(st, me);
			if (g != null)
			{
				d["state"] = 2; d["position"] = GuildMember(g, me)["position"];
				d["my_guild_info"] = GuildInfo(st, g, false); d["member_list"] = GuildMembers(st, g);
				return d;
			}
			d["state"] = 0; d["position"] = 0;
			foreach (JsonData a in Guilds(st))
				if (GuildApplied(a, me)) { d["state"] = 1; d["my_guild_info"] = GuildInfo(st, a, false); }
			return d;
		}

		static void GuildLog(ServerState st, JsonData g, int id, string text)
		{
			JsonData p = GuildPlayer(st, id, 0, 0);
			JsonData log = Obj();
			log["log_format"] = 1; log["log_parameter"] = text; log["character_id"] = id; log["user_name"] = p["name"];
			log["unit_id"] = p["leader"] != null ? p["leader"]["unit_id"] : (JsonData)0; log["created"] = Now();
			g["history"].Add(log);
			g["lastdate"] = Now();
		}

		// The own guild where the own position is at most maxPosition (1 master only, 2 with sub-masters), else null.
		static JsonData GuildOwn(ServerState st, int maxPosition)
		{
			JsonData g = GuildOf(st, GuildMe(st));
			return g != null && (int)GuildMember(g, GuildMe(st))["position"] <= maxPosition ? g : null;
		}

		static JsonData GuildGetMy(string path, Dictionary<string, string> f, ServerState st) { return GuildSnapshot(st); }

		// main/guild/create_guild: the own user becomes its master; a name is needed.
		static JsonData GuildCreate(string path, Dictionary<string, string> f, ServerState st)
		{
			int me = GuildMe(st);
			string name = GuildStr(f, "guild_name");
			if (name.Length == 0) return GuildError("Enter a regiment name.");
			if (GuildOf(st, me) != null) return GuildError("You are already in a regiment.");
			foreach (JsonData a in Guilds(st)) a["applied"] = GuildWithout(a["applied"], e => (int)e == me);
			JsonData g = Obj();
			g["guild_id"] = st.Data["guild"]["next_guild_id"];
			st.Data["guild"]["next_guild_id"] = (int)g["guild_id"] + 1;
			g["guild_name"] = name; g["policy"] = GuildInt(f, "policy"); g["permission_system"] = GuildInt(f, "permission_system");
			g["description"] = GuildStr(f, "description"); g["lastdate"] = Now();
			JsonData m = Obj(); m["character_id"] = me; m["position"] = 1; m["join_date"] = Now();
			g["members"] = Arr(); g["members"].Add(m);
			g["applied"] = Arr(); g["chat"] = Arr(); g["history"] = Arr();
			st.Data["guild"]["guilds"].Add(g);
			GuildLog(st, g, me, "founded the regiment");
			return GuildSnapshot(st);
		}

		// main/guild/search_guild: name and master name as parts, policy and permission 0 = any.
		static JsonData GuildSearch(string path, Dictionary<string, string> f, ServerState st)
		{
			string name = GuildStr(f, "guild_name").ToLowerInvariant(), master = GuildStr(f, "master_name").ToLowerInvariant();
			int policy = GuildInt(f, "policy"), perm = GuildInt(f, "permission_system");
			JsonData list = Arr();
			foreach (JsonData g in Guilds(st))
			{
				JsonData info = GuildInfo(st, g, true);
				if (!((string)g["guild_name"]).ToLowerInvariant().Contains(name)) continue;
				if (!((string)info["master_character"]["name"]).ToLowerInvariant().Contains(master)) continue;
				if ((policy != 0 && (int)g["policy"] != policy) || (perm != 0 && (int)g["permission_system"] != perm)) continue;
				list.Add(info);
			}
			JsonData d = Obj();
			d["guild_info_list"] = list;
			return d;
		}

		// main/guild/apply_guild: permission 1 lets the player in at once, any other waits for the master.
		static JsonData GuildApply(string path, Dictionary<string, string> f, ServerState st)
		{
			int me = GuildMe(st), id = GuildInt(f, "guild_id");
			if (GuildOf(st, me) != null) return GuildError("You are already in a regiment.");
			JsonData target = null;
			foreach (JsonData g in Guilds(st))
			{
				g["applied"] = GuildWithout(g["applied"], e => (int)e == me);
				if ((int)g["guild_id"] == id) target = g;
			}
			if (target == null) return GuildError("This regiment no longer exists.");
			if ((int)target["permission_system"] == 1) GuildJoin(st, target, me);
			else target["applied"].Add(me);
			return GuildSnapshot(st);
		}

		static void GuildJoin(ServerState st, JsonData g, int id)
		{
			JsonData m = Obj(); m["character_id"] = id; m["position"] = 3; m["join_date"] = Now();
			g["members"].Add(m);
			GuildLog(st, g, id, "joined the regiment");
		}

		// main/guild/leave_guild: a member's; the master disbands instead.
		static JsonData GuildLeave(string path, Dictionary<string, string> f, ServerState st)
		{
			int me = GuildMe(st);
			JsonData g = GuildOf(st, me);
			if (g == null) return GuildError("You are not in a regiment.");
			if ((int)GuildMember(g, me)["position"] == 1) return GuildError("The master cannot leave the regiment.");
			GuildLog(st, g, me, "left the regiment");
			g["members"] = GuildWithout(g["members"], m => (int)m["character_id"] == me);
			return Obj();
		}

		// main/guild/disband_guild: the master's; the guild is gone.
		static JsonData GuildDisband(string path, Dictionary<string, string> f, ServerState st)
		{
			JsonData g = GuildOwn(st, 1);
			if (g == null) return GuildError("Only the master can disband the regiment.");
			st.Data["guild"]["guilds"] = GuildWithout(st.Data["guild"]["guilds"], e => (int)e["guild_id"] == (int)g["guild_id"]);
			return Obj();
		}

		// main/guild/change_guild_name, _description, _policy, _permission_system: the master's; the one field.
		static JsonData GuildChange(string path, Dictionary<string, string> f, ServerState st)
		{
			JsonData g = GuildOwn(st, 1);
			if (g == null) return GuildError("Only the master can change the regiment.");
			if (path.EndsWith("_name"))
			{
				if (GuildStr(f, "guild_name").Length == 0) return GuildError("Enter a regiment name.");
				g["guild_name"] = GuildStr(f, "guild_name");
			}
			else if (path.EndsWith("_description")) g["description"] = GuildStr(f, "description");
			else if (path.EndsWith("_policy")) g["policy"] = GuildInt(f, "policy");
			else g["permission_system"] = GuildInt(f, "permission_system");
			GuildLog(st, g, GuildMe(st), "changed the regiment's settings");
			return GuildSnapshot(st);
		}

		static JsonData GuildAppliedList(ServerState st, JsonData g)
		{
			JsonData list = Arr();
			foreach (JsonData a in g["applied"]) list.Add(GuildPlayer(st, (int)a, 0, 0));
			JsonData d = Obj();
			d["applied_member_list"] = list;
			return d;
		}

		// main/guild/get_applied_member_list, permit_application, reject_application: master and sub-masters.
		static JsonData GuildApplications(string path, Dictionary<string, string> f, ServerState st)
		{
			JsonData g = GuildOwn(st, 2);
			if (g == null) return GuildError("Only the master and sub-masters answer applications.");
			if (!path.EndsWith("get_applied_member_list"))
			{
				int id = GuildInt(f, "target_character_id");
				if (!GuildApplied(g, id)) return GuildError("No such application.");
				g["applied"] = GuildWithout(g["applied"], e => (int)e == id);
				if (path.EndsWith("permit_application") && GuildOf(st, id) == null) GuildJoin(st, g, id);
			}
			return GuildAppliedList(st, g);
		}

		// main/guild/appoint_submaster, dismiss_submaster, discharge_member, change_master: the master's, on a member.
		static JsonData GuildMemberChange(string path, Dictionary<string, string> f, ServerState st)
		{
			JsonData g = GuildOwn(st, 1);
			int id = GuildInt(f, "target_character_id");
			JsonData m = g != null ? GuildMember(g, id) : null;
			if (m == null || id == GuildMe(st)) return GuildError("Only the master can change another member.");
			int pos = (int)m["position"];
			if (path.EndsWith("appoint_submaster")) { if (pos != 3) return GuildError("Not a member."); m["position"] = 2; }
			else if (path.EndsWith("dismiss_submaster")) { if (pos != 2) return GuildError("Not a sub-master."); m["position"] = 3; }
			else if (path.EndsWith("discharge_member")) g["members"] = GuildWithout(g["members"], e => (int)e["character_id"] == id);
			else { m["position"] = 1; GuildMember(g, GuildMe(st))["position"] = 2; return GuildSnapshot(st); }
			JsonData d = Obj();
			d["member_list"] = GuildMembers(st, g);
			return d;
		}

		// main/guild/get_chat_message, send_chat_message_text (type 1), send_chat_message_stamp (type 2),
		// send_chat_invite_to_multiplay (type 3, with the room): the whole chat.
		static JsonData GuildChat(string path, Dictionary<string, string> f, ServerState st)
		{
			int me = GuildMe(st);
			JsonData g = GuildOf(st, me);
			if (g == null) return GuildError("You are not in a regiment.");
			if (!path.EndsWith("get_chat_message"))
			{
				bool stamp = path.EndsWith("_stamp"), invite = path.EndsWith("_multiplay");
				if (stamp ? GuildInt(f, "stamp") <= 0 : !invite && GuildStr(f, "text").Length == 0) return GuildError("Nothing to send.");
				JsonData p = GuildPlayer(st, me, 0, 0);
				JsonData msg = Obj();
				msg["message_id"] = st.Data["guild"]["next_message_id"];
				st.Data["guild"]["next_message_id"] = (int)msg["message_id"] + 1;
				msg["state"] = 0; msg["type"] = stamp ? 2 : invite ? 3 : 1;
				msg["text"] = stamp ? "" : GuildStr(f, "text"); msg["stamp"] = stamp ? GuildInt(f, "stamp") : 0;
				msg["multiplay_info"] = null;
				if (invite) { JsonData room = Obj(); room["mission_id"] = GuildInt(f, "mission_id"); room["password"] = GuildInt(f, "password"); msg["multiplay_info"] = room; }
				msg["character_id"] = me; msg["user_name"] = p["name"];
				msg["unit_id"] = p["leader"] != null ? p["leader"]["unit_id"] : (JsonData)0; msg["created"] = Now();
				g["chat"].Add(msg);
			}
			JsonData d = Obj();
			d["chat_message_list"] = g["chat"];
			return d;
		}

		// main/guild/invite_character: a known player who is in no guild.
		static JsonData GuildInvite(string path, Dictionary<string, string> f, ServerState st)
		{
			int id = GuildInt(f, "target_character_id");
			if (GuildOwn(st, 2) == null || GuildOf(st, id) != null || GuildPlayer(st, id, 0, 0)["leader"] == null) return GuildError("This player cannot be invited.");
			return Obj();
		}

		// main/guild/get_history_log: the guild's history; get_pvp_log: the PvP battles of its members (state "pvp" logs, the
		// player's own: log_format 1 attack, 2 defence), one line each: the opponent, won or lost, the trophies.
		static JsonData GuildLogs(string path, Dictionary<string, string> f, ServerState st)
		{
			int me = GuildMe(st);
			JsonData g = GuildOf(st, me);
			if (g == null) return GuildError("You are not in a regiment.");
			JsonData d = Obj();
			if (!path.EndsWith("get_pvp_log"))
			{
				d["history_log_list"] = g["history"];
				return d;
			}
			JsonData list = Arr(), p = GuildPlayer(st, me, 0, 0);
			foreach (JsonData b in PvP(st)["logs"])
			{
				JsonData log = Obj();
				log["log_format"] = b["log_type"];
				log["log_parameter"] = ((int)b["log_type"] == 2 ? "Defended against " : "Attacked ") + (string)b["enemy_data"]["name"] + ": "
					+ ((int)b["battle_flg"] == 1 ? "won" : "lost") + " (" + ((int)b["get_trophy_num"]).ToString("+0;-0;0") + " trophies)";
				log["character_id"] = me; log["user_name"] = p["name"];
				log["unit_id"] = p["leader"] != null ? p["leader"]["unit_id"] : (JsonData)0; log["created"] = b["time"];
				list.Add(log);
			}
			d["pvp_log_list"] = list;
			return d;
		}
	}
}
