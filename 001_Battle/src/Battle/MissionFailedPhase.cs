using System.Collections;

namespace Battle
{
	/// <summary>The mission is lost: the loss is reported (main/battle/feild), the retry data dropped, then the battle ends.</summary>
	public class MissionFailedPhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.FAILED_MISSION; }

		protected override IEnumerator Run(DataAccessor data)
		{
			data.result = Infomation.WAVE_RESULT.PLAYER_LOSE;
			if (PvP.BattleSide.IsPvP) { yield return StartCoroutine(PvP.BattleSide.End(false)); Finished(); yield break; }
			bool reported = false;
			NetworkManager.instance.RegisterClient(new NHandleMainBattleFailedSingle(() => reported = true, () => reported = true, () => reported = true));
			NetworkManager.instance.StartRequest();
			while (!reported) yield return null;
			Common.RetryDataManager.Instance.ResetJsonData();	// nothing left to resume
			RunGameEndProcess(0);
			Finished();
		}
	}
}
