// Stand-in web API's quest and present paths (main/quest/*, main/present/*): the lists kept in state "quests" and "presents"; receiving adds the reward to the user ("user" currencies, "items", "units").
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		static int Now() { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

		// Reward item types as Common.Item.Converter names them: 1, 4, 5 and 10 are counters of the user, 2 an item, 3 a unit, 6 a notice.
		static readonly Dictionary<int, string> Currencies = new Dictionary<int, string> { [1] = "money", [4] = "diamond", [5] = "friend_pt", [10] = "elixir" };

		static void Give(ServerState st, int type, int id, int num)
		{
			if (Currencies.TryGetValue(type, out string key)) { st.Data["user"][key] = (int)st.Data["user"][key] + num; return; }
			if (type == 2)
			{
				foreach (JsonData it in st.Data["items"])
					if ((int)it["item_id"] == id) { it["num"] = (int)it["num"] + num; return; }
				JsonData n = Obj(); n["item_id"] = id; n["num"] = num;
				st.Data["items"].Add(n);
			}
			else if (type == 3)
			{
				JsonData units = st.Data["units"];
				for (int i = 0; i < num; i++)
				{
					int uid = 0;
					foreach (JsonData u in units) uid = Math.Max(uid, (int)u["id"]);
					JsonData n = Obj();
					if (units.Count > 0) foreach (string k in units[0].Keys) n[k] = 0;
					n["id"] = uid + 1; n["unit_id"] = id; n["level"] = 1; n["skill_level"] = 1; n["weapon_level"] = 1; n["is_new"] = 1;
					units.Add(n);
				}
			}
		}

		// ---- main/quest/*: every reply carries the whole "quest_list"; state 1 open, 2 cleared (reward waiting), 3 received.
		static JsonData QuestList(ServerState st, bool user)
		{
			JsonData d = Obj();
			d["quest_list"] = st.Data["quests"];
			if (user) d["user_info"] = st.Data["user"];
			return d;
		}

		static JsonData QuestGetList(string path, Dictionary<string, string> fields, ServerState st) { return QuestList(st, false); }

		static bool ReceiveQuest(ServerState st, JsonData q)
		{
			if ((int)q["state"] != 2) return false;
			JsonData r = q["reward"];
			Give(st, (int)r["type"], (int)r["item_id"], (int)r["item_num"]);
			q["state"] = 3; q["is_new"] = 0; q["receive_date"] = Now();
			return true;
		}

		// {quest_id}: that quest's reward, when it is cleared and not yet received.
		static JsonData QuestReceiveReward(string path, Dictionary<string, string> fields, ServerState st)
		{
			int id = Field(fields, "quest_id");
			foreach (JsonData q in st.Data["quests"])
				if ((int)q["quest_id"] == id)
					return ReceiveQuest(st, q) ? QuestList(st, true) : Error("E0700002", 0, "Quest", "The reward of quest " + id + " cannot be received.");
			return Error("E0700001", 0, "Quest", "No quest " + id + ".");
		}

		static JsonData QuestReceiveAllReward(string path, Dictionary<string, string> fields, ServerState st)
		{
			foreach (JsonData q in st.Data["quests"]) ReceiveQuest(st, q);
			return QuestList(st, true);
		}

		// {quest_type_id}: the client reports that it did what the open quests of this type ask; they become cleared.
		static JsonData QuestUpdateStatus(string path, Dictionary<string, string> fields, ServerState st)
		{
			int type = Field(fields, "quest_type_id");
			foreach (JsonData q in st.Data["quests"])
				if ((int)q["quest_type_id"] == type && (int)q["state"] == 1) { q["state"] = 2; q["shortage"] = 0; q["is_new"] = 1; }
			return QuestList(st, false);
		}

		// ---- main/present/*: every reply carries the whole "present_list" (received ones have "received" set).
		static JsonData PresentList(ServerState st, bool user)
		{
			JsonData d = Obj();
			d["present_list"] = st.Data["presents"];
			if (user) d["user_info"] = st.Data["user"];
			return d;
		}

		static JsonData PresentGetList(string path, Dictionary<string, string> fields, ServerState st) { return PresentList(st, false); }

		static bool ReceivePresent(ServerState st, JsonData p)
		{
			if ((int)p["received"] != 0) return false;
			Give(st, (int)p["type"], (int)p["item_id"], (int)p["item_num"]);
			p["received"] = Now();
			return true;
		}

		// {present_uid}
		static JsonData PresentReceive(string path, Dictionary<string, string> fields, ServerState st)
		{
			int uid = Field(fields, "present_uid");
			foreach (JsonData p in st.Data["presents"])
				if ((int)p["id"] == uid)
					return ReceivePresent(st, p) ? PresentList(st, true) : Error("E0600002", 0, "Present", "Present " + uid + " is already received.");
			return Error("E0600001", 0, "Present", "No present " + uid + ".");
		}

		static JsonData PresentReceiveAll(string path, Dictionary<string, string> fields, ServerState st)
		{
			foreach (JsonData p in st.Data["presents"]) ReceivePresent(st, p);
			return PresentList(st, true);
		}

		// {type, item_id, item_num, main_message_id, replacement_word_1..3}: a new present, created now.
		static JsonData PresentAdd(string path, Dictionary<string, string> fields, ServerState st)
		{
			int uid = 0;
			foreach (JsonData p in st.Data["presents"]) uid = Math.Max(uid, (int)p["id"]);
			JsonData n = Obj();
			n["id"] = uid + 1; n["type"] = Field(fields, "type"); n["item_id"] = Field(fields, "item_id"); n["item_num"] = Field(fields, "item_num");
			n["main_message"] = "message " + Field(fields, "main_message_id"); n["created"] = Now(); n["received"] = 0; n["period"] = 0;
			st.Data["presents"].Add(n);
			return PresentList(st, false);
		}
	}
}
