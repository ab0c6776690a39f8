using System.Collections;
using UnityEngine;

namespace Battle
{
	/// <summary>Start of a wave: the boss flag on the last wave, the wave's mines, the user's turn first (a resumed battle: the saved phase).</summary>
	public class WaveStartPhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.START_WAVE; }

		protected override IEnumerator Run(DataAccessor data)
		{
			data.appearBoss = data.IsLastWave;
			data.isGoToNextWave = false;
			data.turnCount = 0;
			if (data.resumePhase == Infomation.PhaseID.NONE) data.trapManager.CreateMines(data.WaveNumber);	// a resumed battle has its traps back (Main)
			data.currentTeamID = Infomation.TeamID.USER;
			if (UIMgr.BattleUIManager.Instance != null) { UIMgr.BattleUIManager.Instance.SetWaveInfoMaxWave(data.waveMax); UIMgr.BattleUIManager.Instance.SetWaveInfoNowWave(data.WaveNumber); }
			yield return null;
			StartNextPhase(data.resumePhase != Infomation.PhaseID.NONE ? data.resumePhase : Infomation.PhaseID.START_TURN, data);
			data.resumePhase = Infomation.PhaseID.NONE;
			Finished();
		}
	}
}
