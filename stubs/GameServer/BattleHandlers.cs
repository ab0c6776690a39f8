// Stand-in web API's single-battle paths (main/battle/*): the results of the user's battles kept in state "battle" (cleared and failed result ids, continues); a continue costs diamonds.
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		static JsonData BattleState(ServerState st)
		{
			if (!Has(st.Data, "battle"))
			{
				JsonData b = Obj(); b["cleared"] = Arr(); b["failed"] = Arr(); b["continues"] = 0;
				st.Data["battle"] = b;
			}
			return st.Data["battle"];
		}

		static int ResultId(Dictionary<string, string> fields) { string v; return fields.TryGetValue("result_id", out v) && int.TryParse(v, out int id) ? id : -1; }

		// {result_id, challenge_result} (clear_multi: and the co-op players, which the reply does not need): the battle is recorded as cleared.
		static JsonData BattleClearSingle(string path, Dictionary<string, string> fields, ServerState st)
		{
			int id = ResultId(fields);
			if (id < 0) return Error("E0000400", 0, "Error", "no result_id");
			BattleState(st)["cleared"].Add(id);
			return Obj();
		}

		// {result_id}: the battle is recorded as lost; the user, units and medals after it (REM_RENLANO_main_battle_feild).
		static JsonData BattleFeild(string path, Dictionary<string, string> fields, ServerState st)
		{
			int id = ResultId(fields);
			if (id < 0) return Error("E0000400", 0, "Error", "no result_id");
			BattleState(st)["failed"].Add(id);
			JsonData d = Obj();
			d["user_info"] = st.Data["user"];
			d["unit_list"] = st.Data["units"];
			d["evolution_material"] = Medals(st);
			return d;
		}

		// {result_id, continue_key}: ShopParam 9's diamonds (the price the continue dialog shows) are taken; the reply's
		// continue_key is the next key, its user_info the user after paying.
		static JsonData BattleContinue(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData user = st.Data["user"];
			int diamond = (int)user["diamond"], price = TableInt(st, "ShopParam", 9, "limitNumber");
			if (diamond < price) return Error("E0000402", 0, "Error", "not enough diamonds");
			user["diamond"] = diamond - price;
			string v;
			int key = fields.TryGetValue("continue_key", out v) && int.TryParse(v, out int k) ? k : 0;
			JsonData b = BattleState(st);
			b["continues"] = (int)b["continues"] + 1;
			JsonData d = Obj();
			d["continue_key"] = key + 1;
			d["user_info"] = user;
			return d;
		}
	}
}
