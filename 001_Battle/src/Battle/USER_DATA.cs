/*
 * Holds one battle player's identity and the unit slots that player owns; NONE is one shared
 * placeholder handed back for failed lookups, so its fields and list must stay untouched.
 */
using System.Collections.Generic;
using BattleDataInfo;

namespace Battle
{
	/// <summary>One player of the battle: name, the unit slots the player controls, removed flag.</summary>
	public class USER_DATA
	{
		public static readonly USER_DATA NONE = new USER_DATA(BATTLE_PLAYER_REGIST_ID_ENUM.NULL, 0, string.Empty, new List<BATTLE_UNIT_REGIST_ID_ENUM>());

		public BATTLE_PLAYER_REGIST_ID_ENUM registId;
		public int characterId;
		public string userName;
		public List<BATTLE_UNIT_REGIST_ID_ENUM> m_aUnitRegistId;
		public bool m_bRemoved;

		public USER_DATA(BATTLE_PLAYER_REGIST_ID_ENUM registId, int characterId, string userName, List<BATTLE_UNIT_REGIST_ID_ENUM> units)
		{
			this.registId = registId;
			this.characterId = characterId;
			this.userName = userName;
			// Stores the caller's list itself, not a copy, so the caller and this object see each
			// other's later changes to it.
			m_aUnitRegistId = units;
		}
	}
}
