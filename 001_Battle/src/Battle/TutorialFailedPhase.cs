using System.Collections;

namespace Battle
{
	/// <summary>A tutorial mission (68, 69) is lost: nothing is reported; the battle ends.</summary>
	public class TutorialFailedPhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.TUTORIAL_FAILED; }

		protected override IEnumerator Run(DataAccessor data)
		{
			data.result = Infomation.WAVE_RESULT.PLAYER_LOSE;
			yield return null;
			RunGameEndProcess(0);
			Finished();
		}
	}
}
