using System.Collections;
using UnityEngine;

namespace Battle
{
	/// <summary>A continue is bought (main/battle/continue, diamonds): the user's units stand up again at full HP and the user's turn starts; refused: failure.</summary>
	public class ContinuePhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.CONTINUE; }

		protected override IEnumerator Run(DataAccessor data)
		{
			Common.RetryDataManager.Instance.ExportJsonDataToBattle(data, Common.RETRY_PHASE.BATTLE_CONTINUE);
			int answered = 0;
			NetworkManager.instance.RegisterClient(new NHandleMainBattleContinueSingle(ok => answered = ok ? 1 : -1));
			NetworkManager.instance.StartRequest();
			while (answered == 0) yield return null;
			if (answered < 0)
			{
				data.isPaidContinueOff = true;
				ConfirmContinuePhase.StartFailed(data);
				Finished();
				yield break;
			}
			StandUp(data);
			StartNextPhase<TurnStartPhase>(data);
			Finished();
		}

		/// <summary>A continue (single or co-op): the user's units stand up again and the user's turn comes next.</summary>
		internal static void StandUp(DataAccessor data)
		{
			foreach (ObjectBase o in data.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.USER, false)) o.Revive();
			data.IsContinueAfterBattle = true;
			data.isGoToNextWave = false;	// an enemy's skill that downed the platoon set it
			data.result = Infomation.WAVE_RESULT.INIT;
			data.currentTeamID = Infomation.TeamID.USER;
		}
	}
}
