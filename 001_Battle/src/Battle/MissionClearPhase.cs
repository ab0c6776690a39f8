using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	/// <summary>The mission is cleared: input off, the clear is reported (main/battle/clear_single), the retry data moves on to the result, then the battle ends.</summary>
	public class MissionClearPhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.CLEAR_MISSION; }

		protected override IEnumerator Run(DataAccessor data)
		{
			data.result = Infomation.WAVE_RESULT.PLAYER_WIN;
			if (PvP.BattleSide.IsPvP) { yield return StartCoroutine(PvP.BattleSide.End(true)); Finished(); yield break; }
			bool reported = false;
			NetworkManager.instance.RegisterClient(BattleDataInfo.InitBattleDataInfo.IsCoopBattle() ? new NHandleMainBattleClearMulti(new List<int> { 1 }, () => reported = true) : new NHandleMainBattleClearSingle(new List<int> { 1 }, () => reported = true));
			NetworkManager.instance.StartRequest();
			while (!reported) yield return null;
			Common.RetryDataManager.Instance.ExportJsonDataToResult(data.MissionID);	// a later sortie starts anew
			RunGameEndProcess(0);
			Finished();
		}
	}
}
