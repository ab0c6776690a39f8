using System.Collections;
using UnityEngine;

namespace Battle
{
	/// <summary>Start of a wave: the boss flag on the last wave, the wave's mines, the user's turn first.</summary>
	public class WaveStartPhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.START_WAVE; }

		protected override IEnumerator Run(DataAccessor data)
		{
			data.appearBoss = data.IsLastWave;
			data.isGoToNextWave = false;
			data.turnCount = 0;
			data.trapManager.CreateMines(data.WaveNumber);
			data.currentTeamID = Infomation.TeamID.USER;
			if (UIMgr.BattleUIManager.Instance != null) { UIMgr.BattleUIManager.Instance.SetWaveInfoMaxWave(data.waveMax); UIMgr.BattleUIManager.Instance.SetWaveInfoNowWave(data.WaveNumber); }
			yield return null;
			StartNextPhase<TurnStartPhase>(data);
			Finished();
		}
	}
}
