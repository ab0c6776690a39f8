/*
 * Builds a map from player regist id to USER_DATA out of InitBattleDataInfo when Start runs, then
 * answers lookups by regist id or character id and gives the turn order. Start must run before any
 * lookup: until it fills the map, every lookup misses and returns USER_DATA.NONE.
 */
using System.Collections.Generic;
using BattleDataInfo;

namespace Battle
{
	/// <summary>The battle's players, read from InitBattleDataInfo.</summary>
	public class UserDataManager : BattleBehaviour
	{
		public UnitDataManager m_cUnitDataManager;
		readonly Dictionary<BATTLE_PLAYER_REGIST_ID_ENUM, USER_DATA> _users = new Dictionary<BATTLE_PLAYER_REGIST_ID_ENUM, USER_DATA>();

		void Start()
		{
			foreach (BATTLE_PLAYER_REGIST_ID_ENUM id in InitBattleDataInfo.GetInitBattlePlayerRegistIdList())
			{
				InitBattleDataInfo.InitBattlePlayerClassData p = InitBattleDataInfo.GetInitBattlePlayerData(id);
				// Copies the unit list so edits made through USER_DATA never reach
				// InitBattleDataInfo; a null list becomes an empty one.
				var units = new List<BATTLE_UNIT_REGIST_ID_ENUM>(p.initBattleUnitRegistIdList ?? new List<BATTLE_UNIT_REGIST_ID_ENUM>());
				// A repeated id overwrites the earlier entry.
				_users[id] = new USER_DATA(id, p.playerClassData.characterId, p.playerClassData.userName, units);
			}
			initialized = true;
		}

		public USER_DATA GetData(BATTLE_PLAYER_REGIST_ID_ENUM id)
		{
			USER_DATA d;
			return _users.TryGetValue(id, out d) ? d : USER_DATA.NONE;
		}

		public USER_DATA GetData(int id) { return GetData((BATTLE_PLAYER_REGIST_ID_ENUM)id); }

		public USER_DATA GetDataFromCharacterId(int charaId)
		{
			USER_DATA d = USER_DATA.NONE;
			// On a miss the ref value is left unchanged, so NONE comes back.
			GetDataFromCharacterId(charaId, ref d);
			return d;
		}

		public bool GetDataFromCharacterId(int charaId, ref USER_DATA data)
		{
			// Dictionary enumeration order is unspecified, so if two players share a character id,
			// either one may be returned.
			foreach (USER_DATA u in _users.Values)
			{
				if (u.characterId == charaId) { data = u; return true; }
			}
			return false;
		}

		/// <summary>Turn order: the co-op order when one is set, else the players by regist id.</summary>
		public List<BATTLE_PLAYER_REGIST_ID_ENUM> GetInitOrderList()
		{
			List<BATTLE_PLAYER_REGIST_ID_ENUM> order = InitBattleDataInfo.GetCoopPlayerTurnOrderList();
			// Returns a copy so callers can reorder it without changing the list held by
			// InitBattleDataInfo.
			if (order != null && order.Count > 0) return new List<BATTLE_PLAYER_REGIST_ID_ENUM>(order);
			var ret = new List<BATTLE_PLAYER_REGIST_ID_ENUM>(_users.Keys);
			// Sorts by the enum's underlying value; ids with values 2 and 0 come back as 0, 2.
			ret.Sort();
			return ret;
		}
	}
}
