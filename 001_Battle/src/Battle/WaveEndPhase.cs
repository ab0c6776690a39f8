using System.Collections;

namespace Battle
{
	/// <summary>A wave cleared: the last one clears the mission, otherwise the next wave comes (MOVE_WAVE).</summary>
	public class WaveEndPhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.END_WAVE; }

		protected override IEnumerator Run(DataAccessor data)
		{
			yield return null;
			if (data.IsLastWave)
			{
				StartNextPhase<MissionClearPhase>(data);
			}
			else
			{
				if (UserInfo.Instance != null) UserInfo.Instance.WaveClear();
				data.WaveNumber = data.WaveNumber + 1;
				StartNextPhase<WaveMovePhase>(data);
			}
			Finished();
		}
	}
}
