using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	/// <summary>The mission is cleared: input off, the clear is reported (main/battle/clear_single), then the battle ends.</summary>
	public class MissionClearPhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.CLEAR_MISSION; }

		protected override IEnumerator Run(DataAccessor data)
		{
			data.result = Infomation.WAVE_RESULT.PLAYER_WIN;
			bool reported = false;
			NetworkManager.instance.RegisterClient(BattleDataInfo.InitBattleDataInfo.IsCoopBattle() ? new NHandleMainBattleClearMulti(new List<int> { 1 }, () => reported = true) : new NHandleMainBattleClearSingle(new List<int> { 1 }, () => reported = true));
			NetworkManager.instance.StartRequest();
			while (!reported) yield return null;
			RunGameEndProcess(0);
			Finished();
		}
	}
}
