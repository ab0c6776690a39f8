// Stand-in web API's handlers for the unit menu (main/unit/*, evolution medals): decks, build-up, evolution, sale, directory, from the server state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		// Rules shared with the client's unit menu: a material gives 100 exp per level, a build-up costs
		// 100 per base level per material, a sold unit brings 100 per level.
		public const int ExpPerMaterialLevel = 100, BuildupCostPerLevel = 100, SalePerLevel = 100;
		public const int MedalFirst = 10, MedalCount = 12;   // the medal screen shows twelve (UnitLayoutShowMedals)

		static JsonData UnitGetUnitList(string path, Dictionary<string, string> f, ServerState st) { return UnitReply(st, true, false, false); }
		static JsonData UnitGetDeckData(string path, Dictionary<string, string> f, ServerState st) { return UnitReply(st, false, true, false); }

		// deck_data: the unique unit ids of all decks in a row, 5 slots a deck.
		static JsonData UnitSetDeckData(string path, Dictionary<string, string> f, ServerState st)
		{
			int[] ids = Ids(f, "deck_data");
			JsonData decks = Arr();
			for (int d = 0; d * 5 < ids.Length; d++)
			{
				JsonData deck = Obj(), list = Arr();
				for (int i = d * 5; i < Math.Min(ids.Length, d * 5 + 5); i++) list.Add(ids[i]);
				deck["unique_unit_id_list"] = list;
				decks.Add(deck);
			}
			st.Data["decks"] = decks;
			return UnitReply(st, false, true, false);
		}

		static JsonData UnitSetPrimaryDeck(string path, Dictionary<string, string> f, ServerState st)
		{
			st.Data["user"]["primary_deck"] = int.Parse(f["deck_id"]);
			return UnitReply(st, false, false, true);
		}

		// base_unit_id grows by the materials' exp (levels from the unit's exp table, up to levelMax); the materials go.
		static JsonData UnitBuildup(string path, Dictionary<string, string> f, ServerState st)
		{
			JsonData baseUnit = Unit(st, int.Parse(f["base_unit_id"]));
			int[] mats = Ids(f, "material_unit_id");
			if (baseUnit == null || mats.Length == 0 || mats.Any(id => Unit(st, id) == null || id == (int)baseUnit["id"]))
				return Error("E0000400", 0, "Error", "Unknown unit");
			if (mats.Any(id => (int)Unit(st, id)["lock"] != 0)) return AppError("Locked unit");
			int cost = BuildupCostPerLevel * (int)baseUnit["level"] * mats.Length;
			if ((int)st.Data["user"]["money"] < cost) return AppError("Not enough money");
			int gained = mats.Sum(id => ExpPerMaterialLevel * (int)Unit(st, id)["level"]);
			int unitId = (int)baseUnit["unit_id"], level = (int)baseUnit["level"], exp = (int)baseUnit["exp"] + gained;
			int max = (int)Row(st, "UnitParam", unitId)["levelMax"];
			while (level < max && exp >= ExpToLevel(st, unitId, level + 1)) { exp -= ExpToLevel(st, unitId, level + 1); level++; }
			baseUnit["level"] = level;
			baseUnit["exp"] = level >= max ? 0 : exp;
			st.Data["user"]["money"] = (int)st.Data["user"]["money"] - cost;
			RemoveUnits(st, mats);
			return UnitReply(st, true, true, true);
		}

		// A max-level unit turns into its evolutionUnit at level 1, paying the medals and elixir of its EvolutionType row.
		static JsonData UnitEvolution(string path, Dictionary<string, string> f, ServerState st)
		{
			JsonData unit = Unit(st, int.Parse(f["base_unit_id"]));
			if (unit == null) return Error("E0000400", 0, "Error", "Unknown unit");
			JsonData param = Row(st, "UnitParam", (int)unit["unit_id"]);
			int next = Int(param, "evolutionUnit");
			if (next == 0 || (int)unit["level"] < Int(param, "levelMax")) return AppError("Cannot evolve");
			JsonData evo = Row(st, "EvolutionType", Int(param, "evolutionType"));
			JsonData medals = Medals(st);
			for (int k = 0; k < 4; k++)
			{
				int item = Int(evo, "itemId", k), need = Int(evo, "itemValue", k);
				if (item >= MedalFirst && (int)medals[item - MedalFirst] < need) return AppError("Not enough medals");
			}
			if ((int)st.Data["user"]["elixir"] < Int(evo, "needElixir")) return AppError("Not enough elixir");
			for (int k = 0; k < 4; k++)
			{
				int item = Int(evo, "itemId", k);
				if (item >= MedalFirst) medals[item - MedalFirst] = (int)medals[item - MedalFirst] - Int(evo, "itemValue", k);
			}
			st.Data["user"]["elixir"] = (int)st.Data["user"]["elixir"] - Int(evo, "needElixir");
			unit["unit_id"] = next; unit["level"] = 1; unit["exp"] = 0; unit["is_new"] = 1;
			JsonData d = UnitReply(st, true, false, true);
			d["evolution_material"] = medals;
			JsonData evolved = JsonMapper.ToObject(unit.ToJson());
			evolved["is_book_add"] = OpenDirectory(st, next, 2) ? 1 : 0;
			d["evolution_unit"] = evolved;
			return d;
		}

		// sale_unit_id: the units leave the box, their price goes to the user's money.
		static JsonData UnitSale(string path, Dictionary<string, string> f, ServerState st)
		{
			int[] ids = Ids(f, "sale_unit_id");
			if (ids.Length == 0 || ids.Any(id => Unit(st, id) == null)) return Error("E0000400", 0, "Error", "Unknown unit");
			if (ids.Any(id => (int)Unit(st, id)["lock"] != 0)) return AppError("Locked unit");
			int funds = ids.Sum(id => SalePerLevel * (int)Unit(st, id)["level"]);
			st.Data["user"]["money"] = (int)st.Data["user"]["money"] + funds;
			RemoveUnits(st, ids);
			return UnitReply(st, true, true, true);
		}

		static JsonData UnitSetAlreadyRead(string path, Dictionary<string, string> f, ServerState st)
		{
			foreach (int id in Ids(f, "unique_unit_ids")) { JsonData u = Unit(st, id); if (u != null) u["is_new"] = 0; }
			return UnitReply(st, true, false, false);
		}

		static JsonData UnitGetDirectory(string path, Dictionary<string, string> f, ServerState st)
		{
			foreach (JsonData u in st.Data["units"]) OpenDirectory(st, (int)u["unit_id"], 2);
			JsonData d = Obj();
			d["directory"] = st.Data["directory"];
			return d;
		}

		static JsonData CharacterGetEvoMaterial(string path, Dictionary<string, string> f, ServerState st)
		{
			JsonData d = Obj();
			d["evolution_material"] = Medals(st);
			return d;
		}

		// target_material: Convert_BeforeNum of it become Convert_AfterNum of its ConvertedItem (ItemParam), up to the Limit.
		static JsonData CharacterExchangeEvoMaterial(string path, Dictionary<string, string> f, ServerState st)
		{
			int item = int.Parse(f["target_material"]);
			JsonData row = Row(st, "ItemParam", item), medals = Medals(st);
			int to = Int(row, "ConvertedItem");
			if (item < MedalFirst || item >= MedalFirst + MedalCount || to < MedalFirst || to >= MedalFirst + MedalCount) return Error("E0000400", 0, "Error", "Unknown medal");
			int have = (int)medals[item - MedalFirst], after = (int)medals[to - MedalFirst] + Int(row, "Convert_AfterNum");
			if (have < Int(row, "Convert_BeforeNum") || after > Int(Row(st, "ItemParam", to), "Limit")) return AppError("Cannot exchange");
			medals[item - MedalFirst] = have - Int(row, "Convert_BeforeNum");
			medals[to - MedalFirst] = after;
			JsonData d = Obj();
			d["evolution_material"] = medals;
			return d;
		}

		// ---- helpers
		static JsonData UnitReply(ServerState st, bool units, bool decks, bool user)
		{
			JsonData d = Obj();
			if (units) d["unit_list"] = st.Data["units"];
			if (decks) d["deck_data"] = st.Data["decks"];
			if (user) d["user_info"] = st.Data["user"];
			return d;
		}

		// A refused request (isProcessSuccess false) that is no server fault: app_result 0, error code set.
		static JsonData AppError(string message) { return Error("E0000410", 0, "Error", message); }

		static int[] Ids(Dictionary<string, string> f, string key)
		{
			string v;
			return f.TryGetValue(key, out v) && v != "" ? v.Split(',').Select(int.Parse).ToArray() : new int[0];
		}

		static JsonData Unit(ServerState st, int uniqueId)
		{
			foreach (JsonData u in st.Data["units"]) if ((int)u["id"] == uniqueId) return u;
			return null;
		}

		// Removes units from the box and from every deck.
		static void RemoveUnits(ServerState st, int[] ids)
		{
			JsonData units = Arr();
			foreach (JsonData u in st.Data["units"]) if (!ids.Contains((int)u["id"])) units.Add(u);
			st.Data["units"] = units;
			foreach (JsonData deck in st.Data["decks"])
			{
				JsonData list = deck["unique_unit_id_list"];
				for (int i = 0; i < list.Count; i++) if (ids.Contains((int)list[i])) list[i] = 0;
			}
		}

		static JsonData Medals(ServerState st)
		{
			if (!Has(st.Data, "evolution_material")) { JsonData m = Arr(); for (int i = 0; i < MedalCount; i++) m.Add(0); st.Data["evolution_material"] = m; }
			return st.Data["evolution_material"];
		}

		// Sets a unit's directory entry to at least openState (1 seen, 2 owned); true when the entry was not owned before.
		static bool OpenDirectory(ServerState st, int unitId, int openState)
		{
			if (!Has(st.Data, "directory")) st.Data["directory"] = Arr();
			foreach (JsonData e in st.Data["directory"])
				if ((int)e["directory_id"] == unitId)
				{
					bool added = (int)e["open_state"] < 2 && openState == 2;
					if ((int)e["open_state"] < openState) e["open_state"] = openState;
					return added;
				}
			JsonData n = Obj();
			n["id"] = st.Data["directory"].Count + 1; n["directory_id"] = unitId; n["open_state"] = openState; n["modified"] = 0;
			st.Data["directory"].Add(n);
			return openState == 2;
		}

		// Exp from level - 1 to level, as the client's UnitDataCalculation.CalcExpGrowthParam.
		static int ExpToLevel(ServerState st, int unitId, int level)
		{
			if (level <= 1) return 0;
			int rarity = Math.Max(1, Int(Row(st, "UnitParam", unitId), "rarity"));
			int ratio = Int(Row(st, "UnitGrowthPattern", 1), "growthRatio", Math.Clamp(level - 1, 0, 200));
			if (ratio <= 0) ratio = 100 + 2 * (level - 1);
			return 10 * (level - 1) * rarity * ratio / 100;
		}

		// A master-table row from <data>/tables/<name>.json by record number (a row's "#" sets its number, the next follow on).
		static readonly Dictionary<string, Dictionary<int, JsonData>> tables = new Dictionary<string, Dictionary<int, JsonData>>();
		static JsonData Row(ServerState st, string table, int id)
		{
			Dictionary<int, JsonData> t;
			if (!tables.TryGetValue(table, out t))
			{
				tables[table] = t = new Dictionary<int, JsonData>();
				int at = 0;
				foreach (JsonData r in JsonMapper.ToObject(File.ReadAllText(Path.Combine(st.DataDir, "tables", table + ".json")))["rows"])
				{
					if (Has(r, "#")) at = (int)r["#"];
					t[at++] = r;
				}
			}
			JsonData row;
			return t.TryGetValue(id, out row) ? row : Obj();
		}

		static int Int(JsonData row, string key, int index = -1)
		{
			if (!Has(row, key)) return 0;
			JsonData v = row[key];
			if (index >= 0) { if (!v.IsArray || index >= v.Count) return 0; v = v[index]; }
			return v.IsInt ? (int)v : v.IsDouble ? (int)(double)v : 0;
		}
	}
}
