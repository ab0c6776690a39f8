using System.Collections;

namespace Battle.Multi
{
	/// <summary>
	/// Waits for the comeback steps (GameCommandManage: login, MAKE_COMEBACK_BATTLE, the missed
	/// commands fetched by log index into the command queue, COMEBACK_BATTLE). Back: MULTI_STARTUP in
	/// reconnection mode, which rebuilds the turn order without a sync. Not back within the local
	/// wait: the mission fails.
	/// </summary>
	public class ReconnectPhase : MultiBasePhase
	{
		public ReconnectPhase() { }

		void Awake() { _id = Infomation.PhaseID.MULTI_RECONNECT; }

		protected override IEnumerator Run(DataAccessor accessor)
		{
			GameCommandManage command = GameCommandManage.GetInstance();
			LocalTimer timer = new LocalTimer(TIMER_INFO.LOCAL_WAIT.DEFAULT * 2);
			while (command.ReconnectStatus != Reconnection.Status.SUCCESS && !timer.IsTimeOut())
			{
				timer.Update();
				yield return null;
			}
			bool back = command.ReconnectStatus == Reconnection.Status.SUCCESS;
			command.ResetWaitReconnectProcess();
			if (back)
			{
				CoopBattle.CoopBattleCmdControlManager.ReconnectSelf();
				accessor.isReconnectionMode = true;
				StartNextPhase(Infomation.PhaseID.MULTI_STARTUP, accessor);
			}
			else
			{
				StartNextPhase(Infomation.PhaseID.FAILED_MISSION, accessor);
			}
			accessor.isReconnectionMode = false;
			Finished();
		}
	}
}
