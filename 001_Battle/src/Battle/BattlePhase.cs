using UnityEngine;
using static Battle.Infomation;

using OperationParameterTable;

namespace Battle
{
	/// <summary>
	/// Base of every battle phase; each phase is a component added to the phase manage object and
	/// runs once.
	/// </summary>
	public class Phase : SimpleAsyncProcessor
	{
		[SerializeField] protected PhaseID _id;
		[SerializeField] protected PhaseID _prevID;

		public PhaseID id { get { return _id; } }

		/// <summary>
		/// Registers this phase as current before running, so SkipWave can destroy it; prevID
		/// records which phase handed over.
		/// </summary>
		public virtual Phase StartRun(DataAccessor data, PhaseID prevID = PhaseID.NONE)
		{
			data.CurrentPhase = this;
			_prevID = prevID;
			return base.StartRun(data) as Phase;
		}

		protected override void Finished()
		{
			base.Finished();
		}

		/// <summary>
		/// Finishes every phase component on the manage object, not only the previous one.
		/// </summary>
		public static void RemovePrevPhase(DataAccessor data)
		{
			GameObject phaseManageObj = data.phaseManageObject;

			Phase[] phaseArray = phaseManageObj.GetComponents<Phase>();

			if (phaseArray != null)
			{
				for (int i = 0; i < phaseArray.Length; i++)
				{
					phaseArray[i].Finished();
				}
			}
		}

		public static void RemovePhase(Phase phase)
		{
			phase.Finished();
		}

		protected T StartNextPhase<T>(DataAccessor data) where T : Phase
		{
			GameObject phaseManageObj = data.phaseManageObject;

			// Passes this phase's id as prevID, so the next phase knows where it came from.
			T ret = phaseManageObj.AddComponent<T>().StartRun(data, _id) as T;

			return ret;
		}

		protected Phase StartNextPhase(PhaseID phaseID, DataAccessor data)
		{
			Phase phase = PhaseStarter.StartPhase(phaseID, data, _id);
			return phase;
		}

		protected bool IsAllDead(TeamID teamId, DataAccessor data)
		{
			bool bAllDead = false;

			if (data.objectList != null)
			{
				// While sub units can still enter, the ally team never counts as all dead, so a
				// wipe of the front line does not end the battle.
				bool bSubEnable = SystemInfomation.Instance.IsCanEntrySubUnits();

				if (teamId == TeamID.USER && bSubEnable)
				{
					return false;
				}

				bAllDead = data.objectList.IsAllDead(teamId);
			}

			return bAllDead;
		}

		/// <summary>
		/// The end type argument is not used; a missing GameMain object makes this a no-op.
		/// </summary>
		protected void RunGameEndProcess(int iGameEndType)
		{
			GameObject gameMain = GameObject.Find("GameMain");

			if (gameMain != null)
			{
				gameMain.GetComponent<game.GameMain>().GameEndProcess();
			}
		}
	}

	public class PhaseStarter
	{
		public static Phase StartPhase(int phaseID, DataAccessor data, PhaseID prevID = PhaseID.NONE)
		{
			return StartPhase((PhaseID)phaseID, data, prevID);
		}

		/// <summary>
		/// Adds the component mapped to phaseID and starts it; an id with no case adds nothing and
		/// returns null.
		/// </summary>
		public static Phase StartPhase(PhaseID phaseID, DataAccessor data, PhaseID prevID = PhaseID.NONE)
		{
			GameObject phaseManageObj = data.phaseManageObject;
			Phase phase = null;

			switch (phaseID)
			{
				case Infomation.PhaseID.START_MISSION: phase = phaseManageObj.AddComponent<MissionStartPhase>(); break;
				case Infomation.PhaseID.START_WAVE: phase = phaseManageObj.AddComponent<WaveStartPhase>(); break;
				case Infomation.PhaseID.START_TURN: phase = phaseManageObj.AddComponent<TurnStartPhase>(); break;
				case Infomation.PhaseID.CONFIRM_STATE1: phase = phaseManageObj.AddComponent<ConfirmStatePhase1>(); break;
				case Infomation.PhaseID.MULTI_STARTUP: phase = phaseManageObj.AddComponent<Multi.StartupPhase>(); break;


				case Infomation.PhaseID.MULTI_CONFIRM: phase = phaseManageObj.AddComponent<Multi.ConfirmPhase>(); break;
				case Infomation.PhaseID.MULTI_PLAYER_TURN_START: phase = phaseManageObj.AddComponent<Multi.PlayerTurnStartPhase>(); break;
				case Infomation.PhaseID.MULTI_PLAYER_INPUT: phase = phaseManageObj.AddComponent<Multi.PlayerInputPhase>(); break;
				case Infomation.PhaseID.MULTI_OTHER_INPUT_SYNC: phase = phaseManageObj.AddComponent<Multi.OtherInputSyncPhase>(); break;
				case Infomation.PhaseID.MULTI_PLAYER_TURN_END: phase = phaseManageObj.AddComponent<Multi.PlayerTrunEndPhase>(); break;
				case Infomation.PhaseID.MULTI_START_RECONNECT: phase = phaseManageObj.AddComponent<Multi.StartReconnectPhase>(); break;
				case Infomation.PhaseID.MULTI_RECONNECT: phase = phaseManageObj.AddComponent<Multi.ReconnectPhase>(); break;
				case Infomation.PhaseID.MULTI_WAIT_OTHER_RECONNECT: phase = phaseManageObj.AddComponent<Multi.WaitOtherReconnectPhase>(); break;
				case Infomation.PhaseID.MULTI_CONFIRM_CONTINUE: phase = phaseManageObj.AddComponent<Multi.ConfirmAnyoneContinuePhase>(); break;
				case Infomation.PhaseID.INPUT: phase = phaseManageObj.AddComponent<InputPhase>(); break;
				case Infomation.PhaseID.SKILL: phase = phaseManageObj.AddComponent<SkillPhase>(); break;
				case Infomation.PhaseID.SKILL_END_CONFIRM_STATE: phase = phaseManageObj.AddComponent<SkillEndConfirmStatePhase>(); break;
				case Infomation.PhaseID.MOVE: phase = phaseManageObj.AddComponent<MovePhase>(); break;
				case Infomation.PhaseID.ATTACK: phase = phaseManageObj.AddComponent<AttackPhase>(); break;
				case Infomation.PhaseID.SHOW_ATTACK_RESULT: phase = phaseManageObj.AddComponent<ShowAttackResultPhase>(); break;
				case Infomation.PhaseID.CONFIRM_STATE2: phase = phaseManageObj.AddComponent<ConfirmStatePhase2>(); break;
				case Infomation.PhaseID.END_TURN: phase = phaseManageObj.AddComponent<TurnEndPhase>(); break;
				case Infomation.PhaseID.END_WAVE: phase = phaseManageObj.AddComponent<WaveEndPhase>(); break;
				case Infomation.PhaseID.MOVE_WAVE: phase = phaseManageObj.AddComponent<WaveMovePhase>(); break;
				case Infomation.PhaseID.CLEAR_MISSION: phase = phaseManageObj.AddComponent<MissionClearPhase>(); break;
				case Infomation.PhaseID.CONFIRM_CONTINUE: phase = phaseManageObj.AddComponent<ConfirmContinuePhase>(); break;
				case Infomation.PhaseID.CONTINUE: phase = phaseManageObj.AddComponent<ContinuePhase>(); break;
				case Infomation.PhaseID.FAILED_MISSION: phase = phaseManageObj.AddComponent<MissionFailedPhase>(); break;
				case Infomation.PhaseID.TUTORIAL_FAILED: phase = phaseManageObj.AddComponent<TutorialFailedPhase>(); break;
			}

			Phase ret;
			if (phase != null)
			{
				ret = phase.StartRun(data, prevID);
			}
			else
			{
				ret = null;
			}
			return ret;
		}

		/// <summary>
		/// Cancels every phase still attached, used before forcing a clear or failure so stacked
		/// phases do not keep running.
		/// </summary>
		public static void CancelStackPhase(DataAccessor data)
		{
			GameObject phaseListObj = data.phaseManageObject;
			Phase[] phaseArray = phaseListObj.GetComponents<Phase>();
			for (int i = 0; i < phaseArray.Length; i++)
			{
				phaseArray[i].Cancel(data);
			}
		}

		public static bool SkipWave(int iWave)
		{
			DataAccessor data = DataAccessor.Instance;

			// Rejects waves outside 1..waveMax and the current wave, so a jump always moves
			// somewhere new.
			if ((iWave <= 0) || (iWave > data.waveMax) || (iWave == data.WaveNumber))
			{
				return false;
			}

			if (data.CurrentPhase != null)
			{
				// Destroys the running phase before changing waveNo so it cannot continue on the
				// old wave.
				GameObject.Destroy(data.CurrentPhase);
			}

			UserInfo.Instance.WaveClear();
			ArrowInfo.StopAll();

			data.stageInfluenceManager.DeadAll();

			data.WaveNumber = iWave;
			// Jumping to the final wave, e.g. 3 of 3, sets appearBoss and loads the last-wave UI
			// before the move phase starts.
			data.appearBoss = (data.WaveNumber == data.waveMax);

			if (data.WaveNumber == data.waveMax)
			{
				UIMgr.BattleUIManager.Instance.UIAssetLoadLastWave();
			}
			StartPhase(PhaseID.MOVE_WAVE, data);
			return true;
		}

		public static void MissionClear()
		{
			TBsingletonMonoBehaviour<BattleGameDlg.BattleGameDlgManager>.Instance.SetNotDisplay();

			DataAccessor data = DataAccessor.Instance;

			TBsingletonMonoBehaviour<GameCameraMgr.MainCameraManager>.ConfirmInstance().Reset();

			UIMgr.BattleUIManager.Instance.UIAssetLoadLastWave();

			// Stacked phases must be cancelled before the clear phase starts, or they could run
			// alongside it.
			CancelStackPhase(data);

			StartPhase(PhaseID.CLEAR_MISSION, data);
		}

		public static void MissionFailed()
		{
			TBsingletonMonoBehaviour<BattleGameDlg.BattleGameDlgManager>.Instance.SetNotDisplay();

			UIMgr.BattleUIManager.Instance.UIAssetLoadLastWave();

			TBsingletonMonoBehaviour<GameCameraMgr.MainCameraManager>.ConfirmInstance().Reset();

			DataAccessor data = DataAccessor.Instance;

			CancelStackPhase(data);

			if (BattleDataInfo.InitBattleDataInfo.battleMode == Mode.PVP)
			{
				// A PVP loss is recorded as a withdrawal command.
				Recorder.GetObject().RegisterCommandData(new Recorder.GameCommand.WithdrawalData());
			}

			// 有料連続コンティニューOFF設定
			data.isPaidContinueOff = true;
			int missionID = BattleDataInfo.InitBattleDataInfo.GetMissionId();
			// IDが68, 69の場合はチュートリアル失敗として、新しいフェーズ処理を実行
			if (missionID == 68 || missionID == 69)
			{
				StartPhase(PhaseID.TUTORIAL_FAILED, data);
			}
			else
			{
				StartPhase(PhaseID.FAILED_MISSION, data);
			}
		}
	}
}
