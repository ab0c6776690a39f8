using UnityEngine;

namespace Friend
{
	/// <summary>
	/// The sort keys of one friend card, read by Friend_OverViewGrid: the leader unit's values
	/// and the friend's rank and last play time.
	/// </summary>
	public class FriendParam : MonoBehaviour
	{
		public int _characterId;
		public int _unitId;
		public int _HP;
		public int _ATK;
		public int _Move;
		public int _Charisma;
		public int _Level;
		public int _Rair;
		public int _rank;
		public int _lastPlay;
		public int _weaponType;

		public void SetData(REM_STRUCT_friend_user user)
		{
			UnitDataInfo.UnitClassData leader = user.leader;
			_characterId	= user.character_id;
			_unitId			= leader.UnitId;
			_Level			= leader.Level;
			_Charisma		= leader.Charisma;
			_HP				= UnitDataCalculation.CalcHpGrowthParam(_unitId, _Level);
			_ATK			= UnitDataCalculation.CalcAtkValueGrowthParam(_unitId, _Level);
			_Move			= g_db.UnitParam.get_moveValue(_unitId);
			_Rair			= g_db.UnitParam.get_rarity(_unitId);
			_weaponType		= g_db.UnitParam.get_weapons(_unitId, 0);
			_rank			= user.rank;
			_lastPlay		= user.lastdate;
		}

		// The unit type's place in the compose order, not the raw type number.
		public int GetUnitTypeOrder()
		{
			return g_db.UnitType.get_composeOrder(g_db.UnitParam.get_type(_unitId));
		}
	}
}
