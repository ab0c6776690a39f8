/*
 * Declares the battle-server RPC contract as a set of paired methods. Each Send_ method takes the
 * outgoing fields and returns a uint, and each Recv_ handler takes the incoming fields. Names tie
 * the pairs together: Send_Login goes with Recv_LoginResult, and the incoming Recv_EchoCmdS2C goes
 * with Send_EchoCmdS2CResult. Flags and placeholder arguments are bytes rather than bools, as with
 * log, shareResult, exist and the dummy parameters.
 */
namespace RPCMAIN
{
	public interface IBattleMainClient
	{
		/// <summary>
		/// The connect and health-check handshakes exist in both directions, as Send_ and Recv_
		/// methods with the same suffix.
		/// </summary>
		uint Send_QueryConnectBattleMain(ulong any_key);

		uint Send_QueryConnectBattleMainResult(byte num);

		uint Send_QueryHealthCheckBattleMain();

		uint Send_QueryHealthCheckBattleMainResult();

		uint Send_Login(ulong connector_client_id, ulong token);

		uint Send_EchoCmdC2S(string jsonStr, byte log);

		uint Send_EchoCmdS2CResult(int result);

		uint Send_GetOthersConnectionPhase(int playerId);

		uint Send_PlayerDisconnectedResult(int result);

		/// <summary>
		/// Timers are keyed by their string name. The same name goes to Send_CancelTimer and
		/// Send_CheckTimerRun, and it comes back in Recv_TimerTimeOut and in the timer result
		/// handlers.
		/// </summary>
		uint Send_SetTimer(string timerName, int durationSec, int isSendAll, byte shareResult);

		uint Send_CancelTimer(string timerName);

		uint Send_TimerTimeOutResult(string timerName, int result);

		uint Send_KickSelf(byte dummy);

		uint Send_ExitBattle(byte dummy);

		uint Send_AnnounceExitBattleResult(int result);

		uint Send_RPCCheck(byte dummy);

		uint Send_ChangeStateBattleEnd(byte dummy);

		uint Send_ContinueBattleS2CResult(int result);

		/// <summary>
		/// Room timers mirror the battle timer calls, but they take no isSendAll argument and add a
		/// restart call.
		/// </summary>
		uint Send_SetRoomTimer(string timerName, int durationSec, byte shareResult);

		uint Send_CancelRoomTimer(string timerName);

		uint Send_RestartRoomTimer(string timerName, int durationSec, byte shareResult);

		uint Send_RoomTimerTimeOutResult(string timerName, int result);

		uint Send_MakeComeBackBattle(byte dummy);

		uint Send_WaitGuestComeBackBattleResult(int result);

		uint Send_IsWaitingGuestComeBackBattle(byte dummy);

		uint Send_IntermitBattleWaitingComeBackResult(int result);

		/// <summary>
		/// The log replay calls send a logIndex, and their result handlers report latestLogIndex in
		/// addition.
		/// </summary>
		uint Send_WantCmdLog(int logIndex);

		uint Send_FinishPlayCmdLogs(int logIndex);

		uint Send_ComeBackBattleResult(int result);

		uint Send_CheckClientHealthResult(int result);

		uint Send_CheckTimerRun(string timerName);

		uint Send_QueryDisconnectBattleMain();

		/// <summary>
		/// Every Recv_ handler takes a ulong addr as its first argument, before the message fields.
		/// </summary>
		void Recv_QueryConnectBattleMain(ulong addr, ulong any_key);

		void Recv_QueryConnectBattleMainResult(ulong addr, byte num);

		void Recv_QueryHealthCheckBattleMain(ulong addr);

		void Recv_QueryHealthCheckBattleMainResult(ulong addr);

		void Recv_LoginResult(ulong addr, int resultCode);

		void Recv_BattleStart(ulong addr, GAME_INIT_INFO gameInitInfo);

		void Recv_BattleEnd(ulong addr, byte dummy);

		void Recv_EchoCmdC2SResult(ulong addr, int result);

		/// <summary>
		/// phase_len gives the element count for phase, the same array-plus-length form that
		/// Recv_ComeBackBattle uses.
		/// </summary>
		void Recv_EchoCmdS2C(ulong addr, int playerId, string jsonStr, int cmdId, int cmdLogIndex, byte[] phase, uint phase_len);

		void Recv_GetOthersConnectionPhaseResult(ulong addr, int result, int playerId, byte phase);

		void Recv_PlayerDisconnected(ulong addr, int playerId);

		void Recv_SetTimerResult(ulong addr, int result, string timerName, int fromPlayerId);

		void Recv_CancelTimerResult(ulong addr, string timerName, int result);

		void Recv_TimerTimeOut(ulong addr, string timerName);

		void Recv_KickSelfResult(ulong addr, int result);

		void Recv_ExitBattleResult(ulong addr, int result);

		void Recv_AnnounceExitBattle(ulong addr, int playerId);

		void Recv_RPCCheckResult(ulong addr, int result);

		void Recv_ChangeStateBattleEndResult(ulong addr, int result);

		void Recv_ContinueBattleS2C(ulong addr, uint continueCount, uint charaId, int continueKey, int continueDia);

		void Recv_SetRoomTimerResult(ulong addr, int result, string timerName, int fromPlayerId);

		void Recv_CancelRoomTimerResult(ulong addr, string timerName, int result);

		void Recv_RestartRoomTimerResult(ulong addr, int result, string timerName, int fromPlayerId);

		void Recv_RoomTimerTimeOut(ulong addr, string timerName);

		void Recv_MakeComeBackBattleResult(ulong addr, int result);

		void Recv_WaitGuestComeBackBattle(ulong addr, int playerId);

		void Recv_IsWaitingGuestComeBackBattleResult(ulong addr, int result);

		void Recv_IntermitBattleWaitingComeBack(ulong addr, int latestLogIndex);

		void Recv_WantCmdLogResult(ulong addr, int result, string jsonStr, int logIndex, int latestLogIndex);

		void Recv_FinishPlayCmdLogsResult(ulong addr, int result, int latestLogIndex);

		void Recv_ComeBackBattle(ulong addr, sbyte[] comebackFlagList, uint comebackFlagList_len);

		void Recv_CheckClientHealth(ulong addr, byte dummy);

		void Recv_CheckTimerRunResult(ulong addr, int result, string timerName, byte exist);

		void Recv_QueryDisconnectBattleMain(ulong addr);
	}
}
