using System.Collections;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// A team's input. The user moves one unit to a cell (RequestMove) or ends the input where the
	/// units stand (RequestEndInput); in auto mode (also when it starts during the user's input) and on
	/// the CPU's turn the AI acts (skills, then moves). Each command is recorded; then MOVE.
	/// </summary>
	public class InputPhase : Phase
	{
		static int _moveUnitId;
		static Vector3 _moveGrid;
		static bool _entered;

		/// <summary>The unit the user moves this turn (0: none) and its cell.</summary>
		public static int moveUnitId { get { return _moveUnitId; } }
		public static Vector3 moveGrid { get { return _moveGrid; } }

		void Awake() { _id = Infomation.PhaseID.INPUT; }

		/// <summary>True while the user's input is awaited.</summary>
		public static bool IsWaitingUserInput()
		{
			DataAccessor data = DataAccessor.Instance;
			return data != null && data.CurrentPhaseID == Infomation.PhaseID.INPUT && data.currentTeamID == Infomation.TeamID.USER && !data.isAutoMode && !_entered;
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
			UserInput.UserInputMgr input = UserInput.UserInputMgr.Instance;
			if (user && input != null) { input.canUserInput = true; input.UserInputEnableIfCanUserInputEnable(); }	// the user's turn gives input back (a wave's end took it)
			if (user && recorder.IsPlayMode())	// a replay: this turn's recorded commands, and the move among them
			{
				_entered = true;
				recorder.StartRunPlay(data);
				while (recorder.IsRunningPlay()) yield return null;
				foreach (Recorder.GameCommand.MoveData m in recorder.m_moveDataList) { _moveUnitId = m.uid; _moveGrid = new Vector3(m.gridX, 0, m.gridY); }
				recorder.m_moveDataList.Clear();
			}
			while (user && !_entered && !data.isAutoMode) yield return null;
			if (_entered)
			{
				ObjectBase unit = data.objectList.GetObject(_moveUnitId);
				if (unit != null) recorder.RegisterCommandData(new Recorder.GameCommand.MoveData(unit.uniqueId, (int)_moveGrid.x, (int)_moveGrid.z));
			}
			else
			{
				_entered = true;
				bool hasAI = true, created = false;
				foreach (ObjectBase o in data.objectList.SearchObjects<ObjectBase>(data.currentTeamID, true))
				{
					if (user && o.ai == null) { o.ai = Unit.AIBase.CreateObject<Unit.AINormal>(o, 0, 0); created = true; }	// auto play: the AI plays the user's units
					hasAI &= o.ai != null;
				}
				if (created) yield return null;	// the new AIs start (idle) before they are woken
				if (hasAI) data.aiManager.StartRun(data, Infomation.PhaseID.MOVE);
				yield return null;
				while (data.aiManager.IsRunning()) yield return null;
				if (data.isGoToNextWave)
				{
					StartNextPhase(Infomation.PhaseID.CONFIRM_STATE2, data);
					Finished();
					yield break;
				}
			}
			if (user) recorder.RegisterCommandData(new Recorder.GameCommand.EndInputData());	// the record holds the user's input; the CPU replays itself
			StartNextPhase<MovePhase>(data);
			Finished();
		}
	}
}
