// Stand-in web API's gacha paths (main/gacha/*, main/wallet/get_diamond_info): the tabs and gachas of state "gacha"; a draw takes the
// button's cost in diamonds and picks get_num units from the gacha's "pool" with the state's seeded random (with the unit box already
// over its size, a draw answers app_result 10, unit count over); the tutorial draw runs once.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		static JsonData GachaGetList(string path, Dictionary<string, string> f, ServerState st)
		{
			JsonData d = Obj();
			d["tab_list"] = st.Data["gacha"]["tabs"];
			return d;
		}

		// gacha_id, button_id: the button's cost in diamonds, its get_num units from the pool.
		static JsonData GachaRequest(string path, Dictionary<string, string> f, ServerState st)
		{
			int gachaId = int.Parse(f["gacha_id"]), buttonId = int.Parse(f["button_id"]);
			JsonData gacha = null, button = null;
			foreach (JsonData tab in st.Data["gacha"]["tabs"])
				foreach (JsonData g in tab["gacha_list"])
					if ((int)g["id"] == gachaId) gacha = g;
			foreach (string b in new[] { "button1", "button2" })
				if (gacha != null && Has(gacha[b], "id") && (int)gacha[b]["id"] == buttonId) button = gacha[b];
			if (button == null) return Error("E0000400", 0, "Error", "Unknown gacha");
			JsonData user = st.Data["user"];
			int cost = (int)button["cost"], count = (int)button["get_num"];
			if ((int)user["diamond"] < cost) return Error("E0000201", 0, "Error", "Not enough diamonds.");
			if (st.Data["units"].Count > (int)user["max_unit"]) { JsonData full = Error("E0000202", 0, "Error", "The unit box is full."); full["app_result"] = 10; return full; }
			user["diamond"] = (int)user["diamond"] - cost;
			JsonData d = Obj();
			d["get_unit"] = DrawUnits(st, gacha["pool"], count);
			JsonData dia = Obj();
			dia["hasCoins"] = (int)user["diamond"]; dia["hasPaidCoins"] = 0; dia["hasFreeCoins"] = (int)user["diamond"];
			d["diamond_info"] = dia;
			return d;
		}

		static JsonData GachaGetTutorialList(string path, Dictionary<string, string> f, ServerState st)
		{
			JsonData t = st.Data["gacha"]["tutorial"], d = Obj();
			d["finish_gacha_flag"] = (int)t["done"];
			d["tab_list"] = t["tabs"];
			return d;
		}

		// The tutorial's free draw from its first gacha's pool, once.
		static JsonData GachaRequestTutorial(string path, Dictionary<string, string> f, ServerState st)
		{
			JsonData t = st.Data["gacha"]["tutorial"];
			if ((int)t["done"] != 0) return Error("E0000203", 0, "Error", "The tutorial gacha was drawn already.");
			JsonData gacha = t["tabs"][0]["gacha_list"][0];
			t["done"] = 1;
			JsonData d = Obj();
			d["get_unit"] = DrawUnits(st, gacha["pool"], (int)gacha["button1"]["get_num"]);
			d["directory_list"] = st.Data["directory"];
			return d;
		}

		static JsonData WalletGetDiamondInfo(string path, Dictionary<string, string> f, ServerState st)
		{
			JsonData d = Obj(), dia = Obj();
			int diamond = (int)st.Data["user"]["diamond"];
			dia["hasCoins"] = diamond; dia["hasPaidCoins"] = 0; dia["hasFreeCoins"] = diamond;
			d["diamond_info"] = dia;
			return d;
		}

		// count units picked from pool (unit ids) with the state's seed, added to the box; is_book_add when new to the directory.
		static JsonData DrawUnits(ServerState st, JsonData pool, int count)
		{
			JsonData g = st.Data["gacha"], got = Arr();
			Random random = new Random((int)g["seed"]);
			g["seed"] = random.Next();
			int next = 1;
			foreach (JsonData u in st.Data["units"]) next = Math.Max(next, (int)u["id"] + 1);
			for (int i = 0; i < count; i++)
			{
				int unitId = (int)pool[random.Next(pool.Count)];
				JsonData u = Obj();
				u["id"] = next++; u["unit_id"] = unitId; u["level"] = 1;
				foreach (string k in new[] { "exp", "hp_bonus", "atk_bonus", "atk_ratio", "def_ratio", "critical_ratio", "charisma", "lock", "time" }) u[k] = 0;
				u["skill_level"] = 1; u["weapon_level"] = 1; u["is_new"] = 1;
				st.Data["units"].Add(u);
				JsonData reply = JsonMapper.ToObject(u.ToJson());
				reply["is_book_add"] = OpenDirectory(st, unitId, 2) ? 1 : 0;
				got.Add(reply);
			}
			return got;
		}
	}
}
