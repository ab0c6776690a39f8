using System.Collections;
using System.Collections.Generic;

namespace Battle.Multi
{
	/// <summary>
	/// Every user unit is down in a co-op battle: each player answers continue or give up (Answer,
	/// or the continue dialog); the answers go round as CONTINUE_BATTLE / CANCEL_CONTINUE. If anyone
	/// continues, all user units stand up again and a new turn starts; if nobody does (or the
	/// answers do not come within the local wait), the mission fails.
	/// </summary>
	public class ConfirmAnyoneContinuePhase : MultiBasePhase
	{
		static int _answer;		// 0 waiting, 1 continue, -1 give up

		void Awake() { _id = Infomation.PhaseID.MULTI_CONFIRM_CONTINUE; }

		public static bool Answer(bool doContinue)
		{
			DataAccessor data = DataAccessor.Instance;
			if (data == null || data.CurrentPhaseID != Infomation.PhaseID.MULTI_CONFIRM_CONTINUE || _answer != 0) return false;
			_answer = doContinue ? 1 : -1;
			return true;
		}

		protected override IEnumerator Run(DataAccessor accessor)
		{
			GameCommandManage command = GameCommandManage.GetInstance();
			if (accessor.PhaseTimer != null) accessor.PhaseTimer.DeleteTimer();
			_answer = accessor.isPaidContinueOff ? -1 : 0;
			UIMgr.BattleUIManager ui = UIMgr.BattleUIManager.Instance;
			if (_answer == 0 && ui != null) ui.StartContinueBundle(99, true, () => { });
			LocalTimer answerTimer = new LocalTimer(TIMER_INFO.LOCAL_WAIT.RECIEVE.SYNC_CONTINUE_START);
			while (_answer == 0 && !answerTimer.IsTimeOut())
			{
				answerTimer.Update();
				yield return null;
			}
			if (_answer == 0) _answer = -1;
			if (ui != null) ui.CloseContinueDialog();
			command.SendContinue(_answer > 0, BattleDataInfo.InitBattleDataInfo.GetContinueKey(), BattleDataInfo.InitBattleDataInfo.GetContinueDiamondCount());

			List<int> alive = CoopBattle.CoopBattleCmdControlManager.GetConnectAlivePlayerIdList();
			List<int> waiting = alive != null ? new List<int>(alive) : new List<int>();
			bool anyone = false;
			LocalTimer timer = new LocalTimer(TIMER_INFO.LOCAL_WAIT.DEFAULT);
			while (waiting.Count > 0 && !timer.IsTimeOut())
			{
				RecieveContinueLogData data = command.PeekCommand() as RecieveContinueLogData;
				if (data != null || (command.PeekCommand() != null && !(command.PeekCommand() is RecieveSyncData)))
				{
					command.PopCommand();
					if (data != null)
					{
						waiting.Remove(data.senderPlayerId);
						anyone |= data.IsContinueMovie;
					}
					continue;
				}
				timer.Update();
				yield return null;
			}
			if (anyone)
			{
				ContinuePhase.StandUp(accessor);
				StartNextPhase(Infomation.PhaseID.START_TURN, accessor);
			}
			else
			{
				ConfirmContinuePhase.StartFailed(accessor);
			}
			Finished();
		}
	}
}
