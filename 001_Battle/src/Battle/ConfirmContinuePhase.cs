using System.Collections;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// The user's units are all down: continue is offered (the continue dialog when the HUD is up;
	/// its buttons, or the start's input, answer through Answer). Yes: CONTINUE; no, or continue off: failure.
	/// </summary>
	public class ConfirmContinuePhase : Phase
	{
		static int _answer;		// 0 waiting, 1 continue, -1 give up

		void Awake() { _id = Infomation.PhaseID.CONFIRM_CONTINUE; }

		public static bool IsWaitingAnswer()
		{
			DataAccessor data = DataAccessor.Instance;
			return data != null && data.CurrentPhaseID == Infomation.PhaseID.CONFIRM_CONTINUE && _answer == 0;
		}

		public static bool Answer(bool doContinue)
		{
			if (!IsWaitingAnswer()) return false;
			_answer = doContinue ? 1 : -1;
			return true;
		}

		protected override IEnumerator Run(DataAccessor data)
		{
			Common.RetryDataManager.Instance.ExportJsonDataToBattle(data, Common.RETRY_PHASE.BATTLE_CONFIRM_CONTINUE);
			_answer = data.isPaidContinueOff ? -1 : 0;
			UIMgr.BattleUIManager ui = UIMgr.BattleUIManager.Instance;
			if (_answer == 0 && ui != null) ui.StartContinueBundle(InitMaxContinue(), true, () => { });
			while (_answer == 0) yield return null;
			if (ui != null) ui.CloseContinueDialog();
			if (_answer > 0) StartNextPhase<ContinuePhase>(data);
			else StartFailed(data);
			Finished();
		}

		static int InitMaxContinue() { return 99; }

		/// <summary>Failure: the tutorial missions (68, 69) have their own ending.</summary>
		public static void StartFailed(DataAccessor data)
		{
			int missionID = BattleDataInfo.InitBattleDataInfo.GetMissionId();
			PhaseStarter.StartPhase((missionID == 68 || missionID == 69) ? Infomation.PhaseID.TUTORIAL_FAILED : Infomation.PhaseID.FAILED_MISSION, data, Infomation.PhaseID.CONFIRM_CONTINUE);
		}
	}
}
