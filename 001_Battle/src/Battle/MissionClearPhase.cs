using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	/// <summary>The mission is cleared: input off, the clear is reported with the challenges met (main/battle/clear_single), the retry data moves on to the result, then the battle ends on the result screen (co-op: on My page).</summary>
	public class MissionClearPhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.CLEAR_MISSION; }

		protected override IEnumerator Run(DataAccessor data)
		{
			data.result = Infomation.WAVE_RESULT.PLAYER_WIN;
			if (PvP.BattleSide.IsPvP) { yield return StartCoroutine(PvP.BattleSide.End(true)); Finished(); yield break; }
			Common.RetryDataManager.Instance.ExportJsonDataToBattle(data, Common.RETRY_PHASE.BATTLE_CLEAR_MISSION);	// left off before the report: it is sent on resuming
			bool reported = false;
			NetworkManager.instance.RegisterClient(BattleDataInfo.InitBattleDataInfo.IsCoopBattle() ? new NHandleMainBattleClearMulti(data.CurrentAchievementManager.GetChallengeResult(), () => reported = true) : new NHandleMainBattleClearSingle(data.CurrentAchievementManager.GetChallengeResult(), () => reported = true));
			NetworkManager.instance.StartRequest();
			while (!reported) yield return null;
			Common.RetryDataManager.Instance.ExportJsonDataToResult(data.MissionID);	// a later sortie starts anew
			if (BattleDataInfo.InitBattleDataInfo.IsCoopBattle()) RunGameEndProcess(0);
			else GameObject.Find("GameMain").GetComponent<game.GameMain>().GameEndProcess(game.GameMain.RESULT_SCENE);
			Finished();
		}
	}
}
