using System.Collections;

namespace Battle
{
	/// <summary>After the attacks: the CPU wiped out ends the wave, the user wiped out (no sub unit left) offers continue; otherwise the turn ends.</summary>
	public class ConfirmStatePhase2 : Phase
	{
		void Awake() { _id = Infomation.PhaseID.CONFIRM_STATE2; }

		protected override IEnumerator Run(DataAccessor data)
		{
			yield return null;
			if (IsAllDead(Infomation.TeamID.USER, data))
			{
				data.result = Infomation.WAVE_RESULT.PLAYER_LOSE;
				StartNextPhase<ConfirmContinuePhase>(data);
			}
			else if (IsAllDead(Infomation.TeamID.CPU, data))
			{
				data.result = Infomation.WAVE_RESULT.PLAYER_WIN;
				StartNextPhase<WaveEndPhase>(data);
			}
			else
			{
				StartNextPhase<TurnEndPhase>(data);
			}
			Finished();
		}
	}
}
