using System.Collections;
using System.Collections.Generic;
using CoopBattle;

namespace Battle.Multi
{
	/// <summary>
	/// Base of the co-op phases: a plain phase with the all-player sync step (every player sends SYNC
	/// with the sync id of a timer type and waits for the others' echoes, or gives up after the local
	/// wait) and the return of a player who came back.
	/// </summary>
	public class MultiBasePhase : Phase
	{
		/// <summary>Not an iterator: calling it ends the phase at once.</summary>
		protected override IEnumerator Run(DataAccessor accessor)
		{
			Finished();
			return null;
		}

		private protected IEnumerator ConfirmMultiSyncRequest(DataAccessor accessor, TimerType type)
		{
			GameCommandManage command = GameCommandManage.GetInstance();
			if (command == null) yield break;
			int state = TimerSyncManage.ConvertSyncType(type);
			List<int> alive = CoopBattleCmdControlManager.GetConnectAlivePlayerIdList();
			List<int> waiting = alive != null ? new List<int>(alive) : new List<int>();
			command.SendSync(state);
			LocalTimer timer = new LocalTimer(TIMER_INFO.LOCAL_WAIT.DEFAULT);
			while (waiting.Count > 0 && !timer.IsTimeOut())
			{
				RecieveSyncData sync = command.PeekCommand() as RecieveSyncData;
				if (sync != null && sync.currentState == state)
				{
					command.PopCommand();
					waiting.Remove(sync.senderPlayerId);
					continue;
				}
				if (sync != null) command.PopCommand();	// a late sync of an earlier step
				timer.Update();
				yield return null;
			}
		}

		/// <summary>The player in slot playerId is back: connected again in the local player list.</summary>
		protected void ReconnectPlayer(int playerId)
		{
			CoopBattleCmdControlManager.ReconnectPlayer(playerId);
			CoopBattleCmdControlManager.FinishReconnectPlayer(playerId);
		}

		protected static bool IsMyCoopTurn(DataAccessor accessor)
		{
			return BattleDataInfo.InitBattleDataInfo.IsMyTurn(accessor.currentCoopPlayerId);
		}

		/// <summary>The current co-op player's living units (ObjectBase.playerId is 1-based).</summary>
		protected static List<ObjectBase> CurrentPlayerUnits(DataAccessor accessor)
		{
			var list = new List<ObjectBase>();
			foreach (ObjectBase o in accessor.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.USER, true))
			{
				if (o.playerId == accessor.currentCoopPlayerId + 1) list.Add(o);
			}
			return list;
		}
	}
}
