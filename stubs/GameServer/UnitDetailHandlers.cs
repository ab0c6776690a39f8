// Stand-in web API's handlers for the unit detail (main/unit/lock, main/unit/buildup_weapon), from the server state.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		public const int WeaponLevelMax = 10;

		// Both requests also carry the primary deck (deck_id) and the read units (unique_unit_ids).
		static void UnitDetailCommon(Dictionary<string, string> f, ServerState st)
		{
			string deck;
			if (f.TryGetValue("deck_id", out deck)) st.Data["user"]["primary_deck"] = int.Parse(deck);
			foreach (int id in Ids(f, "unique_unit_ids")) { JsonData u = Unit(st, id); if (u != null) u["is_new"] = 0; }
		}

		// uniq_unit_id: its lock flips (a locked unit cannot be sold or used as material).
		static JsonData UnitLock(string path, Dictionary<string, string> f, ServerState st)
		{
			JsonData unit = Unit(st, int.Parse(f["uniq_unit_id"]));
			if (unit == null) return Error("E0000400", 0, "Error", "Unknown unit");
			UnitDetailCommon(f, st);
			unit["lock"] = (int)unit["lock"] != 0 ? 0 : 1;
			return UnitReply(st, true, false, false);
		}

		// uniq_unit_id: its weapon level rises by one for WeaponParam.needMoney/needElixir of the level times the unit's
		// weponlevelRatioMoney/elixir (cut to whole numbers); each level raises one ratio in turn: attack, defence, critical.
		static JsonData UnitBuildupWeapon(string path, Dictionary<string, string> f, ServerState st)
		{
			JsonData unit = Unit(st, int.Parse(f["uniq_unit_id"]));
			if (unit == null) return Error("E0000400", 0, "Error", "Unknown unit");
			int level = (int)unit["weapon_level"], unitId = (int)unit["unit_id"];
			if (level >= WeaponLevelMax) return AppError("Weapon at max level");
			JsonData param = Row(st, "UnitParam", unitId), weapon = Row(st, "WeaponParam", Int(param, "weapons", 0));
			int money = (int)(Int(weapon, "needMoney", level - 1) * Real(param, "weponlevelRatioMoney", level - 1));
			int elixir = (int)(Int(weapon, "needElixir", level - 1) * Real(param, "weponlevelRatioelixir", level - 1));
			JsonData user = st.Data["user"];
			if ((int)user["money"] < money) return AppError("Not enough money");
			if ((int)user["elixir"] < elixir) return AppError("Not enough elixir");
			UnitDetailCommon(f, st);
			JsonData before = JsonMapper.ToObject(unit.ToJson());
			user["money"] = (int)user["money"] - money;
			user["elixir"] = (int)user["elixir"] - elixir;
			unit["weapon_level"] = level + 1;
			string ratio = new[] { "atk_ratio", "def_ratio", "critical_ratio" }[(level - 1) % 3];
			unit[ratio] = (int)unit[ratio] + 1;
			JsonData d = UnitReply(st, true, false, true), buildup = Obj();
			buildup["before"] = before;
			buildup["after"] = JsonMapper.ToObject(unit.ToJson());
			d["buildup_unit"] = buildup;
			return d;
		}

		static double Real(JsonData row, string key, int index)
		{
			if (!Has(row, key) || !row[key].IsArray || index < 0 || index >= row[key].Count) return 0;
			JsonData v = row[key][index];
			return v.IsDouble ? (double)v : v.IsInt ? (int)v : 0;
		}
	}
}
