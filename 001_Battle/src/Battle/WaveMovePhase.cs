using System.Collections;

namespace Battle
{
	/// <summary>Move to the wave in WaveNumber (set by WaveEndPhase or a debug jump): the wave show builds it, then START_WAVE.</summary>
	public class WaveMovePhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.MOVE_WAVE; }

		protected override IEnumerator Run(DataAccessor data)
		{
			data.currentTeamID = Infomation.TeamID.USER;
			WaveActionSubPhase show = WaveActionSubPhase.StartSubPhase(data, WaveActionSubPhase.SubPhaseType.WAVE_MOVE, gameObject);
			while (!show.IsEnd()) yield return null;
			Destroy(show.gameObject);
			StartNextPhase<WaveStartPhase>(data);
			Finished();
		}
	}
}
