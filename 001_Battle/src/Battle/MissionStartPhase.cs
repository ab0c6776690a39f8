using System.Collections;
using UnityEngine;
using BattleDataInfo;

namespace Battle
{
	/// <summary>
	/// Mission start (the field is built by Main): wave count from MissionBattleParam, recording on (a replay's record imported),
	/// the HUD set up when the scene has one, then the mission-start wave show and START_WAVE.
	/// </summary>
	public class MissionStartPhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.START_MISSION; }

		protected override IEnumerator Run(DataAccessor data)
		{
			data.waveMax = Mathf.Max(1, g_db.MissionBattleParam.get_waveNum(data.MissionID));
			data.turnCount = 0;
			if (data.resumePhase == Infomation.PhaseID.NONE) data.totalTurnCount = 0;	// a resumed battle keeps its turns (Main)
			data.result = Infomation.WAVE_RESULT.INIT;
			if (!PvP.BattleSide.ImportReplay()) Recorder.GetObject().StartRecord();	// a replay plays its record back
			UIMgr.BattleUIManager ui = UIMgr.BattleUIManager.Instance;
			if (ui != null)
			{
				ui.Initialize();
				ui.Setup(InitBattleDataInfo.battleMode, GameObject.Find("2DUI/IngameUI_Set02"));
				ui.ComboInitialize();
			}
			WaveActionSubPhase show = WaveActionSubPhase.StartSubPhase(data, WaveActionSubPhase.SubPhaseType.MISSION_START, gameObject);
			while (!show.IsEnd()) yield return null;
			Destroy(show.gameObject);
			StartNextPhase<WaveStartPhase>(data);
			Finished();
		}
	}
}
