using System.Collections;
using System.Collections.Generic;
using SkillRunScene;
using UnityEngine;

namespace Battle.Multi
{
	/// <summary>
	/// The local player's co-op input: one of the player's own units moves to a cell it can reach
	/// (RequestMove) or the input ends (RequestEndInput); before that it may use ready skills of its
	/// units (RequestSkill; with Auto ESP they fire by themselves at the start), which play here and
	/// go to the others (CoopBattleCmdAccess.SendUseSkill); in auto mode (also when it starts during the
	/// input) the AI picks the move of one of the player's units, as the single battle's auto play does;
	/// when the phase timer runs out the input ends by itself. The move and the end go to the battle
	/// server, and like the others' commands they are applied when they come back (OtherInputSyncPhase).
	/// </summary>
	public class PlayerInputPhase : MultiBasePhase
	{
		static int _moveUnitId;
		static Vector3 _moveGrid;
		static bool _entered;
		static int _skillUnitId;

		void Awake() { _id = Infomation.PhaseID.MULTI_PLAYER_INPUT; }

		public static bool IsWaitingUserInput()
		{
			DataAccessor data = DataAccessor.Instance;
			return data != null && data.CurrentPhaseID == Infomation.PhaseID.MULTI_PLAYER_INPUT && !_entered && _skillUnitId == 0;
		}

		public static bool RequestMove(int uniqueId, Vector3 grid)
		{
			if (!IsWaitingUserInput()) return false;
			DataAccessor data = DataAccessor.Instance;
			ObjectBase unit = data.objectList.GetObject(uniqueId);
			if (!InputPhase.CanMove(unit, grid) || unit.playerId != data.currentCoopPlayerId + 1) return false;
			_moveUnitId = uniqueId;
			_moveGrid = grid;
			_entered = true;
			return true;
		}

		/// <summary>Uses the ready skill of one of the player's units where it stands; false when not allowed.</summary>
		public static bool RequestSkill(int uniqueId)
		{
			if (!IsWaitingUserInput()) return false;
			DataAccessor data = DataAccessor.Instance;
			ObjectBase unit = data.objectList.GetObject(uniqueId);
			if (!InputPhase.CanUseSkill(data, unit) || unit.playerId != data.currentCoopPlayerId + 1) return false;
			_skillUnitId = uniqueId;
			return true;
		}

		public static bool RequestEndInput()
		{
			if (!IsWaitingUserInput()) return false;
			_moveUnitId = 0;
			_entered = true;
			return true;
		}

		protected override IEnumerator Run(DataAccessor accessor)
		{
			_moveUnitId = 0;
			_entered = false;
			_skillUnitId = InputPhase.AutoSkills(accessor, CurrentPlayerUnits(accessor));
			UserInput.UserInputMgr input = UserInput.UserInputMgr.Instance;
			if (input != null) { input.canUserInput = true; input.UserInputEnableIfCanUserInputEnable(); }	// the turn end took the input
			while (!_entered)
			{
				if (_skillUnitId != 0)
				{
					List<ObjectBase> used = new List<ObjectBase>();
					if (_skillUnitId == InputPhase.AUTO_SKILLS) yield return StartCoroutine(InputPhase.RunAutoSkills(accessor, CurrentPlayerUnits(accessor), used));
					else
					{
						used.Add(accessor.objectList.GetObject(_skillUnitId));
						yield return StartCoroutine(InputPhase.RunSkill(accessor, used[0], SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE.NORMAL_TYPE));
					}
					foreach (ObjectBase o in used) CoopBattle.CoopBattleCmdAccess.SendUseSkill(o.uniqueId);	// with where the player's units stand now
					_skillUnitId = 0;
					accessor.CurrentPhase = this;
					if (accessor.isGoToNextWave) break;	// a skill won the wave: the input ends without a move
				}
				if (accessor.isAutoMode) { yield return StartCoroutine(AutoMove(accessor)); break; }	// also when it starts during the input; after Auto ESP's skills
				if (accessor.PhaseTimer != null)
				{
					accessor.PhaseTimer.UpdateTimer();
					if (accessor.PhaseTimer.CheckTimerFinish()) _entered = true;
				}
				if (!_entered) yield return null;
			}
			GameCommandManage command = GameCommandManage.GetInstance();
			if (_moveUnitId != 0) command.SendMoveUnit(_moveUnitId, (int)_moveGrid.x, (int)_moveGrid.z);
			command.SendPhaseEnd((PhazeEndType)accessor.currentCoopPlayerId, CurrentPlayerUnits(accessor));
			StartNextPhase(Infomation.PhaseID.MULTI_OTHER_INPUT_SYNC, accessor);
			Finished();
		}

		/// <summary>Auto play: the first of the player's units whose AI reserves a move it may make moves there.</summary>
		IEnumerator AutoMove(DataAccessor accessor)
		{
			_entered = true;
			yield return InputPhase.GiveUserUnitsAI(accessor);
			foreach (ObjectBase o in CurrentPlayerUnits(accessor))
			{
				Vector3 grid = o.GetGridPosition();
				o.ai.ConfirmActive(accessor);
				o.ai.StartRunMoveAI(accessor);
				while (!o.ai.isConfirmMoveAI) yield return null;
				Vector3 target = o.GetNextGridPosition();
				o.SetNextGridPosition(grid);	// the move itself comes back from the battle server
				if (o.ai.isReserveMove && InputPhase.CanMove(o, target))
				{
					_moveUnitId = o.uniqueId;
					_moveGrid = target;
					break;
				}
			}
		}
	}
}
