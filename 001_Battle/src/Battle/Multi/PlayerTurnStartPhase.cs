using System.Collections;

namespace Battle.Multi
{
	/// <summary>
	/// Start of one co-op player's input: all players sync on the player's phase start, the phase
	/// timer starts (warning UI, then the pass), the acting player is shown to the others; then the
	/// own input or the wait for the other's commands.
	/// </summary>
	public class PlayerTurnStartPhase : MultiBasePhase
	{
		public PlayerTurnStartPhase() { }

		void Awake() { _id = Infomation.PhaseID.MULTI_PLAYER_TURN_START; }

		protected override IEnumerator Run(DataAccessor accessor)
		{
			int playerId = accessor.currentCoopPlayerId;
			accessor.currentTeamID = Infomation.TeamID.USER;
			accessor.isStartCoopTurn = true;
			accessor.currentPassedPlayerCoopTurn = accessor.passedPlayerCoopturn;
			yield return StartCoroutine(ConfirmMultiSyncRequest(accessor, TimerType.WaitPlayer1PhazeStart + playerId));

			if (accessor.PhaseTimer == null) accessor.PhaseTimer = new CoopBattle.CoopBattlePhaseTimer();
			accessor.PhaseTimer.StartTimer();
			UIMgr.BattleUIManager ui = UIMgr.BattleUIManager.Instance;
			bool mine = IsMyCoopTurn(accessor);
			if (ui != null)
			{
				ui.SetMyTurn(mine);
				if (!mine) ui.OtherUserActivityFont(playerId);
			}
			StartNextPhase(mine ? Infomation.PhaseID.MULTI_PLAYER_INPUT : Infomation.PhaseID.MULTI_OTHER_INPUT_SYNC, accessor);
			Finished();
		}
	}
}
