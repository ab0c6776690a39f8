// Stand-in web API's handlers for the shop (main/wallet birthday, shop event and purchase, main/character AP refill and unit
// box extension): answers from state "user" and "shop"; prices, costs and limits from the master tables (data/tables).
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		// A master-table row by id (rows with "#": n sit at n, the others follow the one before); null when absent.
		static JsonData TableRow(ServerState st, string table, int id)
		{
			JsonData rows = JsonMapper.ToObject(File.ReadAllText(Path.Combine(st.DataDir, "tables", table + ".json")))["rows"];
			for (int i = 0, at = 0; i < rows.Count; i++, at++)
			{
				if (Has(rows[i], "#")) at = (int)rows[i]["#"];
				if (at == id) return rows[i];
			}
			return null;
		}

		static int TableInt(ServerState st, string table, int id, string field)
		{
			JsonData row = TableRow(st, table, id);
			return Has(row, field) ? (int)row[field] : 0;
		}

		static JsonData Shop(ServerState st) { return st.Data["shop"]; }

		static JsonData UserReply(ServerState st)
		{
			JsonData d = Obj();
			d["user_info"] = st.Data["user"];
			return d;
		}

		// main/wallet/get_birthday (and the reply to set_birthday): the registered "YYYY-MM" (null before registration) and this month's charge.
		static JsonData WalletGetBirthday(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData d = Obj();
			d["birthday"] = Shop(st)["birthday"];
			d["charge_month"] = (int)Shop(st)["charge_month"];
			return d;
		}

		static JsonData WalletSetBirthday(string path, Dictionary<string, string> fields, ServerState st)
		{
			string b;
			if (!fields.TryGetValue("birthday", out b) || b.Length != 7 || b[4] != '-') return Error("E0000101", 0, "Error", "Invalid birthday.");
			Shop(st)["birthday"] = b;
			return WalletGetBirthday(path, fields, st);
		}

		// main/wallet/get_shopevent: a running campaign is app_result 1 with its text; none is app_result 0 (still no error).
		static JsonData WalletGetShopEvent(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData d = Obj();
			string ev = Shop(st)["event"] == null ? null : (string)Shop(st)["event"];
			d["app_result"] = ev != null ? 1 : 0;
			d["app_result_message"] = ev ?? "";
			return d;
		}

		// main/character/loading_ap: AP back to the rank's maximum for ShopParam 7's diamonds.
		static JsonData CharacterLoadingAp(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData user = st.Data["user"];
			int cost = TableInt(st, "ShopParam", 7, "limitNumber");
			if ((int)user["diamond"] < cost) return Error("E0000201", 0, "Error", "Not enough diamonds.");
			user["diamond"] = (int)user["diamond"] - cost;
			user["ap"] = Math.Max((int)user["ap"], TableInt(st, "UserParam", (int)user["rank"], "apMax"));
			return UserReply(st);
		}

		// main/character/extension_unit_box: the box grows by ShopParam 5 (up to CommonKeyValue 40) for ShopParam 6's diamonds.
		static JsonData CharacterExtensionUnitBox(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData user = st.Data["user"];
			int cost = TableInt(st, "ShopParam", 6, "limitNumber"), max = TableInt(st, "CommonKeyValue", 40, "value_int");
			if ((int)user["max_unit"] >= max) return Error("E0000202", 0, "Error", "The unit box is at its maximum.");
			if ((int)user["diamond"] < cost) return Error("E0000201", 0, "Error", "Not enough diamonds.");
			user["diamond"] = (int)user["diamond"] - cost;
			user["max_unit"] = Math.Min(max, (int)user["max_unit"] + TableInt(st, "ShopParam", 5, "limitNumber"));
			return UserReply(st);
		}

		// main/wallet/android_before: authorizes one product. Refused without a birthday, or when the price would pass the
		// monthly limit for the age (ShopParam 1 under 16, 2 under 20); a refusal carries the birthday and month's charge.
		static JsonData WalletAndroidBefore(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData shop = Shop(st), product;
			string id;
			if (!fields.TryGetValue("product_id", out id) || !Has(shop["products"], id)) return Error("E0000301", 0, "Error", "Unknown product.");
			product = shop["products"][id];
			if (shop["birthday"] == null) return Error("E0000302", 0, "Error", "Register your birthday first.");
			string birth = (string)shop["birthday"];
			DateTime now = DateTime.Now;
			int age = now.Year - int.Parse(birth.Substring(0, 4)) - (now.Month < int.Parse(birth.Substring(5, 2)) ? 1 : 0);
			int limit = age < 16 ? TableInt(st, "ShopParam", 1, "limitNumber") : age < 20 ? TableInt(st, "ShopParam", 2, "limitNumber") : int.MaxValue;
			if ((int)shop["charge_month"] + (int)product["price"] > limit)
			{
				JsonData e = Error("E0000303", 0, "Error", "This purchase would pass your monthly limit.");
				e["birthday"] = birth;
				e["charge_month"] = (int)shop["charge_month"];
				return e;
			}
			int trans = (int)shop["next_trans_id"];
			shop["next_trans_id"] = trans + 1;
			shop["pending"][trans.ToString()] = id;
			JsonData d = Obj();
			d["bridge_trans_id"] = trans;
			return d;
		}

		// main/wallet/android_main: settles an authorized purchase: the product's diamonds and price are counted.
		static JsonData WalletAndroidMain(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData shop = Shop(st);
			string trans;
			if (!fields.TryGetValue("bridgeTransId", out trans) || !Has(shop["pending"], trans)) return Error("E0000304", 0, "Error", "Unknown purchase.");
			JsonData product = shop["products"][(string)shop["pending"][trans]];
			((System.Collections.IDictionary)shop["pending"]).Remove(trans);
			st.Data["user"]["diamond"] = (int)st.Data["user"]["diamond"] + (int)product["diamond"];
			shop["charge_month"] = (int)shop["charge_month"] + (int)product["price"];
			return UserReply(st);
		}
	}
}
