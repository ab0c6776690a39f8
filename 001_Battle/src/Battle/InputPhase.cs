using System.Collections;
using System.Collections.Generic;
using SkillRunScene;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// A team's input. The user moves one unit to a cell (RequestMove) or ends the input where the
	/// units stand (RequestEndInput); before that it may use ready skills (RequestSkill, a face panel
	/// tapped), or with Auto ESP the AI's skill step uses them at the turn's start; in auto mode (also when it starts during the user's input) and on
	/// the CPU's turn the AI acts (skills, then moves). Each command is recorded; then MOVE.
	/// </summary>
	public class InputPhase : Phase
	{
		static int _moveUnitId;
		static Vector3 _moveGrid;
		static bool _entered;
		static int _skillUnitId;	// the unit whose skill the user asked for (AUTO_SKILLS: Auto ESP's step)
		internal const int AUTO_SKILLS = -1;

		/// <summary>The unit the user moves this turn (0: none) and its cell.</summary>
		public static int moveUnitId { get { return _moveUnitId; } }
		public static Vector3 moveGrid { get { return _moveGrid; } }

		void Awake() { _id = Infomation.PhaseID.INPUT; }

		/// <summary>True while the user's input is awaited.</summary>
		public static bool IsWaitingUserInput()
		{
			DataAccessor data = DataAccessor.Instance;
			return data != null && data.CurrentPhaseID == Infomation.PhaseID.INPUT && data.currentTeamID == Infomation.TeamID.USER && !data.isAutoMode && !_entered && _skillUnitId == 0;
		}

		/// <summary>Uses the ready skill of a living user unit where it stands; false when not allowed.</summary>
		public static bool RequestSkill(int uniqueId)
		{
			if (!IsWaitingUserInput() || !CanUseSkill(DataAccessor.Instance, DataAccessor.Instance.objectList.GetObject(uniqueId))) return false;
			_skillUnitId = uniqueId;
			return true;
		}

		/// <summary>A living user unit whose skill is ready, as the AI's skill step asks (AIManager.ConfirmSkillAIMethod).</summary>
		internal static bool CanUseSkill(DataAccessor data, ObjectBase unit)
		{
			return unit != null && unit.isAlive && unit.Team == Infomation.TeamID.USER && unit.isSkillEnabled && unit.SkillTurn() == 0 && !data.SkillCounts.IsOverLimitCount(unit.skillType);
		}

		/// <summary>Auto ESP (Options) and units whose skill is ready: AUTO_SKILLS, else 0.</summary>
		internal static int AutoSkills(DataAccessor data, IEnumerable<ObjectBase> units)
		{
			return LocalSaveData.Battle.GetAutoESP() && new List<ObjectBase>(units).Exists(o => CanUseSkill(data, o)) ? AUTO_SKILLS : 0;
		}

		/// <summary>
		/// A skill where the unit stands, started as the AI starts one (AIManager.RunSkillAction); the
		/// user's input waits until SkillEndConfirmStatePhase gives it back.
		/// </summary>
		internal static IEnumerator RunSkill(DataAccessor data, ObjectBase unit, SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE type)
		{
			UserInput.UserInputMgr input = UserInput.UserInputMgr.Instance;
			if (input != null && type == SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE.NORMAL_TYPE) { input.DisableCanUserInputEnable(); input.UserInputDisable(); }
			data.unitUniqueIdAsSkillRun = unit.uniqueId;
			unit.SetActiveSkill();
			SkillRunSceneManager scene = TBsingletonMonoBehaviour<SkillRunSceneManager>.Instance;
			scene.SetSkillRunUnit(unit.CreateATKOBJDATA(), type);
			PhaseStarter.StartPhase(Infomation.PhaseID.SKILL, data, Infomation.PhaseID.NONE);
			while (scene.IsSkillSceneRun()) yield return null;
		}

		/// <summary>A living unit walks to a cell (a move or a skill that another start or the record gives).</summary>
		internal static IEnumerator Walk(ObjectBase unit, int gridX, int gridZ)
		{
			if (unit == null || !unit.isAlive || (unit.gridPosX == gridX && unit.gridPosY == gridZ)) yield break;
			unit.StartMoveAction(new Vector3(gridX, 0, gridZ));
			while (unit.isMoving) yield return null;
			unit.UpdateGridPosition();
		}

		/// <summary>Auto ESP: the AI's skill step on the units whose skill is ready; the units whose skill it used.</summary>
		internal static IEnumerator RunAutoSkills(DataAccessor data, List<ObjectBase> units, List<ObjectBase> used)
		{
			units.RemoveAll(o => !CanUseSkill(data, o));
			int[] counts = new int[units.Count];
			for (int i = 0; i < units.Count; i++) counts[i] = units[i].battleData.SkillActiveCount;
			yield return GiveUserUnitsAI(data);
			data.aiManager.StartRunSkill(data, units);
			while (data.aiManager.IsRunning()) yield return null;
			for (int i = 0; i < units.Count; i++)
			{
				if (units[i].battleData.SkillActiveCount != counts[i]) used.Add(units[i]);
			}
		}

		/// <summary>The user's living units without an AI get one (auto play, Auto ESP; a unit's waking wakes its team); a frame passes so new AIs start (idle) before they are woken.</summary>
		internal static IEnumerator GiveUserUnitsAI(DataAccessor data)
		{
			bool created = false;
			foreach (ObjectBase o in data.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.USER, true))
			{
				if (o.ai == null) { o.ai = Unit.AIBase.CreateObject<Unit.AINormal>(o, 0, 0); created = true; }
			}
			if (created) yield return null;
		}

		/// <summary>Moves a living user unit to a cell it can reach this turn; false when not allowed.</summary>
		public static bool RequestMove(int uniqueId, Vector3 grid)
		{
			if (!IsWaitingUserInput()) return false;
			if (!CanMove(DataAccessor.Instance.objectList.GetObject(uniqueId), grid)) return false;
			_moveUnitId = uniqueId;
			_moveGrid = grid;
			_entered = true;
			return true;
		}

		/// <summary>A living user unit and a cell it can reach this turn (also the co-op player's input).</summary>
		internal static bool CanMove(ObjectBase unit, Vector3 grid)
		{
			return unit != null && unit.isAlive && unit.Team == Infomation.TeamID.USER
				&& unit.CheckGridData((int)grid.x, (int)grid.z) == global::unit.GridMove.GRIDTYPE.NONEINRANGE;
		}

		/// <summary>Ends the user's input without a move.</summary>
		public static bool RequestEndInput()
		{
			if (!IsWaitingUserInput()) return false;
			_moveUnitId = 0;
			_entered = true;
			return true;
		}

		protected override IEnumerator Run(DataAccessor data)
		{
			_moveUnitId = 0;
			_entered = false;
			Recorder recorder = Recorder.GetObject();
			bool user = data.currentTeamID == Infomation.TeamID.USER;
			_skillUnitId = user ? AutoSkills(data, data.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.USER, true)) : 0;
			UserInput.UserInputMgr input = UserInput.UserInputMgr.Instance;
			if (user && input != null) { input.canUserInput = true; input.UserInputEnableIfCanUserInputEnable(); }	// the user's turn gives input back (a wave's end took it)
			if (user && recorder.IsPlayMode())	// a replay: this turn's recorded commands, and the move among them
			{
				_entered = true;
				recorder.StartRunPlay(data);
				while (recorder.IsRunningPlay())
				{
					ObjectBase skillUnit = recorder.IsRunningSkill() ? data.objectList.GetObject(data.unitUniqueIdAsSkillRun) : null;	// a recorded skill (SkillData)
					if (skillUnit != null) { yield return StartCoroutine(RunSkill(data, skillUnit, SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE.NORMAL_TYPE)); data.CurrentPhase = this; }
					if (recorder.IsRunningSkill()) recorder.ResetRunningSkill();
					yield return null;
				}
				foreach (Recorder.GameCommand.MoveData m in recorder.m_moveDataList) { _moveUnitId = m.uid; _moveGrid = new Vector3(m.gridX, 0, m.gridY); }
				recorder.m_moveDataList.Clear();
			}
			while (user && !_entered && !data.isAutoMode && !data.isGoToNextWave)
			{
				if (_skillUnitId == AUTO_SKILLS)	// the user's ready skills fire by themselves
				{
					List<ObjectBase> used = new List<ObjectBase>();
					yield return StartCoroutine(RunAutoSkills(data, new List<ObjectBase>(data.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.USER, true)), used));
					foreach (ObjectBase o in used) recorder.RegisterCommandData(new Recorder.GameCommand.SkillData(o));
				}
				else if (_skillUnitId != 0)
				{
					ObjectBase unit = data.objectList.GetObject(_skillUnitId);
					recorder.RegisterCommandData(new Recorder.GameCommand.SkillData(unit));
					yield return StartCoroutine(RunSkill(data, unit, SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE.NORMAL_TYPE));
				}
				if (_skillUnitId != 0)
				{
					_skillUnitId = 0;
					data.CurrentPhase = this;	// the input goes on
				}
				yield return null;
			}
			if (_entered)
			{
				ObjectBase unit = data.objectList.GetObject(_moveUnitId);
				if (unit != null) recorder.RegisterCommandData(new Recorder.GameCommand.MoveData(unit.uniqueId, (int)_moveGrid.x, (int)_moveGrid.z));
			}
			else if (!data.isGoToNextWave)	// a user's skill ended the wave
			{
				_entered = true;
				if (user) yield return GiveUserUnitsAI(data);	// auto play: the AI plays the user's units
				bool hasAI = true;
				foreach (ObjectBase o in data.objectList.SearchObjects<ObjectBase>(data.currentTeamID, true)) hasAI &= o.ai != null;
				if (hasAI) data.aiManager.StartRun(data, Infomation.PhaseID.MOVE);
				yield return null;
				while (data.aiManager.IsRunning()) yield return null;
			}
			if (data.isGoToNextWave)
			{
				StartNextPhase(Infomation.PhaseID.CONFIRM_STATE2, data);
				Finished();
				yield break;
			}
			if (user) recorder.RegisterCommandData(new Recorder.GameCommand.EndInputData());	// the record holds the user's input; the CPU replays itself
			StartNextPhase<MovePhase>(data);
			Finished();
		}
	}
}
