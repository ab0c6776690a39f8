/*
 * Runs batch operations over the units that ObjectList.Instance.SearchObjects returns, either
 * filtered by team id or across all teams. These operations count down skill cooldowns, clear
 * attack reservations and reset the UI. AllSetupAttackArrows draws the arrows for team 0 first and
 * then reserves attacks for the same team. Both steps take the target from each unit's
 * GetNextGridPosition. Awake keeps only the component that matches Instance.
 */
using UnityEngine;

using UnitAttack;
using Battle;
using UIMgr;

namespace unit
{
	public class UnitManager : TBsingletonMonoBehaviour<UnitManager>
	{
		//===================================================================
		// protected 非静的関数
		//===================================================================
		/// <summary>
		///  起動時の処理
		/// </summary>
		void Awake()
		{
			// 破壊時タイミングで削除されるインスタンスの場合は、インスタンスを削除する
			if (this != Instance) {
				Destroy(this);
				return;
			}
		}


		/// <summary>
		/// スキルのCT減少
		/// </summary>
		public void SkillCountDown(int arg_team_id)
		{
			// Each matched unit gets exactly one SkillCountDown per call.
			ObjectBase[] units = ObjectList.Instance.SearchObjects<ObjectBase>(arg_team_id, true);
			foreach (ObjectBase unit in units)
			{
				unit.SkillCountDown();
			}
		}

		/// <summary>
		/// スキルのCT減少、スキルOKに(デバッグ用)
		/// </summary>
		public void DebugSkillOK(int arg_team_id)
		{
			ObjectBase[] units = ObjectList.Instance.SearchObjects<ObjectBase>(arg_team_id, true);
			foreach (ObjectBase unit in units)
			{
				// Counts down repeatedly and refreshes the face panel after each step. For
				// example, SkillTurn 3 gives three countdowns and panel updates showing 2, 1 and
				// 0.
				while (unit.SkillTurn () > 0)
				{
					unit.SkillCountDown ();
					BattleUIManager.Instance.SetFacePanelESP (unit.uniqueId, unit.unitId, unit.SkillTurn ());
				}
			}
		}


		public void ClearAttackRecive(int arg_enemy_regist_id)
		{
			// Removes the reservations made against arg_enemy_regist_id from every unit except the
			// one whose uniqueId equals it.
			ObjectBase[] units = ObjectList.Instance.SearchObjects<ObjectBase>(true);
			foreach (ObjectBase unit in units)
			{
				// ヒットを受けてくる敵以外の場合は攻撃予約を削除する
				if (unit.uniqueId != arg_enemy_regist_id)
					unit.RemoveReciveAttack(arg_enemy_regist_id);
			}
		}

		public void ClearAttackReciveObj(int arg_team_id)
		{
			ObjectBase[] units = null;
			// -1 selects units of all teams, and any other value restricts the search to that
			// team.
			if (arg_team_id == -1)
				units = ObjectList.Instance.SearchObjects<ObjectBase>(true);
			else
				units = ObjectList.Instance.SearchObjects<ObjectBase>(arg_team_id, true);

			foreach (ObjectBase unit in units)
				unit.ClearAttackReserve();
		}

		public void ClearAttackReciveAll()
		{
			// Same effect as ClearAttackReciveObj(-1).
			ObjectBase[] units = ObjectList.Instance.SearchObjects<ObjectBase>(true);
			foreach (ObjectBase unit in units)
			{
				unit.ClearAttackReserve();
			}
		}

		public void ClearDispUILargeAllObj()
		{
			ObjectBase[] units = ObjectList.Instance.SearchObjects<ObjectBase>(true);
			foreach (ObjectBase unit in units)
			{
				unit.ClearDispUILargeAllObj();
			}
		}


		/// <summary>
		/// 発射可能なマスを攻撃予約
		/// </summary>
		public void SetAttackReserveByTeamIdAll(int yourTeamId)
		{
			ObjectBase[] units = ObjectList.Instance.SearchObjects<ObjectBase>(yourTeamId, true);
			foreach (ObjectBase unit in units)
			{
				// Reserves the cells reachable from the unit's next grid position.
				unit.SetAttackReserve(unit.GetNextGridPosition());
			}
		}
		/// <summary>
		/// 矢印の出し直し
		/// </summary>
		public void AllSetupAttackArrows()
		{
			// Only team 0 is covered, and the arrows must be set up before
			// SetAttackReserveByTeamIdAll(0) reserves from the same positions.
			ObjectBase[] units = ObjectList.Instance.SearchObjects<ObjectBase>(0, true);
			foreach(ObjectBase unit in units)
			{
				unit.SetupAttackArrows(unit.GetNextGridPosition());
			}
			SetAttackReserveByTeamIdAll(0);
		}
		/// <summary>
		/// 矢印を初期化
		/// </summary>
		public void AllClearArrows()
		{
			// Clears arrows for every team, while AllSetupAttackArrows rebuilds them for team 0
			// only.
			ObjectBase[] units = ObjectList.Instance.SearchObjects<ObjectBase>(true);
			foreach(ObjectBase unit in units)
			{
				unit.ClearArrows();
			}
		}

	}
}
