using System.Collections;

namespace Battle.Multi
{
	/// <summary>
	/// This client lost its battle link (the comeback was asked for by the phase that found it):
	/// remembers where the battle was and goes to MULTI_RECONNECT.
	/// </summary>
	public class StartReconnectPhase : MultiBasePhase
	{
		void Awake() { _id = Infomation.PhaseID.MULTI_START_RECONNECT; }

		protected override IEnumerator Run(DataAccessor accessor)
		{
			accessor.startReconnectPrevPhase = _prevID;
			accessor.isReconnectionMode = true;
			if (accessor.PhaseTimer != null) accessor.PhaseTimer.DeleteTimer();
			yield return null;
			StartNextPhase(Infomation.PhaseID.MULTI_RECONNECT, accessor);
			Finished();
		}
	}
}
