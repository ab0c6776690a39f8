namespace Matching
{
	/// <summary>
	/// Host: sets the action order (swaps of two places) and starts the battle. The entry server
	/// then hands every member over to the battle server; when the battle data has come, the
	/// battle scene loads.
	/// </summary>
	public class Matching_HostSelectOrder : MatchingStageBase
	{
		private bool _started;

		/// <summary>Swaps two places of the action order.</summary>
		public void OnSwapOrder(int index1, int index2)
		{
			if (!_started) RoomClient.SendSetActionOrder(index1, index2);
		}

		/// <summary>Decides the order and starts the battle.</summary>
		public void OnClickStart()
		{
			if (_statePhase != STATE_PHASE.MAIN || _started) return;
			_started = true;
			Manager.StopRPC_timeOut();
			Manager.IgnoreExitRoom = true;
			RoomClient.SendStartBattle();
		}

		protected override void Main()
		{
			if (MatchingBattleStart.Ready()) MatchingBattleStart.Load(this);
		}
	}
}
