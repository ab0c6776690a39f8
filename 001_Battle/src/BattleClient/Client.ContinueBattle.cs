/*
 * Sends a request to continue a co-op battle and routes the reply to caller callbacks.
 * Send_ContinueBattle gathers the host's character id, the battle token and the host result id,
 * then registers an NHandleContinueBattle with NetworkManager. That handler's constructor builds
 * and fills the request and sets both the response and the failure callbacks.
 */
namespace BattleClient
{
	public partial class Client
	{
		/// <summary>
		/// Web API request messi/test/continue_battle (a continue bought during a co-op battle);
		/// the battle server then tells every player (CONTINUE_BATTLE_S2C).
		/// </summary>
		public class NHandleContinueBattle : NetworkManager.Handler
		{
			public delegate void SucceedResponceMethod();
			public delegate void FailedResponceMethod();

			public NHandleContinueBattle(int resultId, int continueKey, ulong puuid, int hostCharacterId, int hostResultId, NetworkManager.FailedMethod failedMethod, SucceedResponceMethod succeed, FailedResponceMethod fail)
			{
				client = new WWWClient(NetworkManager.instance, WWWRequestTypeDef.main.matching.continue_battle);
				RQM_DATA_continuebattle req = new RQM_DATA_continuebattle();
				req.setResultId(resultId);
				req.setContinueKey(continueKey);
				req.setPuuid(puuid);
				req.setHostCharacterId(hostCharacterId);
				req.setHostResultId(hostResultId);
				req.setRequestData(ref client);
				method = (text) =>
				{
					// A null response text counts as failure, so fail runs and succeed does not.
					if (text != null) { if (succeed != null) succeed(); }
					else if (fail != null) fail();
					return null;
				};
				failed = () =>
				{
					// On a network failure the local fail callback runs first, then failedMethod;
					// either may be null.
					if (fail != null) fail();
					if (failedMethod != null) failedMethod();
				};
			}
		}

		public void Send_ContinueBattle(int resultId, int continueKey, NetworkManager.FailedMethod failedMethod, NHandleContinueBattle.SucceedResponceMethod succeed, NHandleContinueBattle.FailedResponceMethod fail)
		{
			// The host is taken as the first entry of player_infos; with no room info or an empty
			// list, the host id sent is 0.
			int hostCharaId = detailRoomInfo != null && detailRoomInfo.player_infos_len > 0 ? (int)detailRoomInfo.player_infos[0].charaId : 0;
			NetworkManager.instance.RegisterClient(new NHandleContinueBattle(resultId, continueKey, m_BattleToken, hostCharaId, GetHostResultID(), failedMethod, succeed, fail));
		}
	}
}
