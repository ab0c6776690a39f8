// Stand-in web API's title and My page paths: tutorial name entry (refused when empty or holding a word of state "ng_words"), tutorial progress (the ended tutorials' ids, state "tutorials_ended"), login with its bonus flag, support points and notices (state "login"), My page counts and banners (state "banners"), table CRC check.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		// main/character/tutorial_name_set: user_name → user_info; control_code 4 is the game's "name refused, enter again".
		static JsonData CharacterTutorialNameSet(string path, Dictionary<string, string> fields, ServerState st)
		{
			string name;
			fields.TryGetValue("user_name", out name);
			name = (name ?? "").Trim();
			if (name.Length == 0) return Error("E0004001", 4, "Name", "Enter a name.");
			foreach (JsonData w in st.Data["ng_words"])
				if (name.IndexOf((string)w, StringComparison.OrdinalIgnoreCase) >= 0) return Error("E0004002", 4, "Name", "This name contains a word that cannot be used.");
			st.Data["user"]["name"] = name;
			JsonData d = Obj();
			d["user_info"] = st.Data["user"];
			return d;
		}

		// main/character/tutorial_progress: tutorialId, a tutorial the player has ended, is kept (once) in "tutorials_ended".
		static JsonData CharacterTutorialProgress(string path, Dictionary<string, string> fields, ServerState st)
		{
			if (!fields.TryGetValue("tutorialId", out string id) || !int.TryParse(id, out int tutorial)) return Error("E0004003", 0, "Error", "No tutorial id.");
			if (!Has(st.Data, "tutorials_ended")) st.Data["tutorials_ended"] = Arr();
			foreach (JsonData t in st.Data["tutorials_ended"]) if ((int)t == tutorial) return Obj();
			st.Data["tutorials_ended"].Add(tutorial);
			return Obj();
		}

		// main/character/login: the first login of a day raises the login day count; the notices go out as dialog_data.
		static JsonData CharacterLogin(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData login = st.Data["login"], user = st.Data["user"];
			string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
			bool first = (string)login["last_day"] != today;
			if (first) { login["last_day"] = today; user["total_login_day"] = (int)user["total_login_day"] + 1; }
			JsonData d = Obj(), bonus = Obj(), support = Obj(), limited = Obj();
			bonus["first_login"] = first ? 1 : 0;
			support["total_point"] = login["support_point"];
			support["support_request_num"] = login["support_request_num"];
			limited["list_count"] = 0;
			limited["login_bonus_list"] = Arr();
			d["login_bonus"] = bonus;
			d["support_data"] = support;
			d["limited_login_bonus"] = limited;
			d["directory_list"] = st.Data["directory"];
			d["server_time"] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			d["user_info"] = user;
			d["dialog_data"] = login["notices"];
			return d;
		}

		// main/extension/get_mypage_info: friend requests, unreceived presents and quests ready to receive (state 2); banner images from the file area.
		static JsonData ExtensionGetMypageInfo(string path, Dictionary<string, string> fields, ServerState st)
		{
			int presents = 0, quests = 0;
			foreach (JsonData p in st.Data["presents"]) if ((int)p["received"] == 0) presents++;
			foreach (JsonData q in st.Data["quests"]) if ((int)q["state"] == 2) quests++;
			JsonData d = Obj(), banners = Arr();
			foreach (JsonData b in st.Data["banners"])
			{
				JsonData c = JsonMapper.ToObject(b.ToJson());
				c["banner_image"] = st.FilesUrl + "/" + (string)b["banner_image"];
				banners.Add(c);
			}
			d["friend_count"] = st.Data["friend_requests"].Count;
			d["present_count"] = presents;
			d["receivable_quest_count"] = quests;
			d["rotating_banner"] = banners;
			return d;
		}

		// main/resource/check_crc_resources: file_list, crc_list, size_list as comma lists of the same length.
		static JsonData ResourceCheckCrcResources(string path, Dictionary<string, string> fields, ServerState st)
		{
			string[] files = (fields.TryGetValue("file_list", out string f) ? f : "").TrimEnd(',').Split(',');
			string[] crcs = (fields.TryGetValue("crc_list", out string c) ? c : "").TrimEnd(',').Split(',');
			if (files.Length != crcs.Length) return Error("E0005001", 0, "Error", "Table check lists differ in length.");
			return Obj();
		}
	}
}
