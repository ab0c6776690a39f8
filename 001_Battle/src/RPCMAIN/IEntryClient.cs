/*
 * Declares the entry and room RPC contract in the same Send_/Recv_ form as the battle client:
 * Send_ methods return a uint, and Recv_ handlers take a ulong addr first. The room calls cover
 * creating or entering a room, setting ready status and action order, exiting and starting a
 * battle. Recv_BattleServerData delivers a host, port and token together with room and id values.
 */
namespace RPCMAIN
{
	public interface IEntryClient
	{
		uint Send_QueryConnectEntry(ulong any_key);

		uint Send_QueryConnectEntryResult(byte num);

		uint Send_QueryHealthCheckEntry();

		uint Send_QueryHealthCheckEntryResult();

		uint Send_EntryLogin(uint character_id);

		/// <summary>
		/// Creating and entering a room take a long token, while Recv_BattleServerData delivers a
		/// ulong token, so the two differ in signedness.
		/// </summary>
		uint Send_NewCreateRoom(uint characterId, long token);

		uint Send_NewEnterRoom(uint characterId, long token);

		uint Send_SetReadyStatus(int isReady);

		uint Send_StartSettingActionOrder();

		/// <summary>
		/// Two action-order indices are sent, and Recv_SetActionOrderResult returns the player ids
		/// as an int array, with playerOrderIds_len as its count.
		/// </summary>
		uint Send_SetActionOrder(int swapPlayerActionIndex_1, int swapPlayerActionIndex_2);

		uint Send_ExitRoom();

		uint Send_StartBattle();

		uint Send_BattleServerDataResult(int resultCode);

		uint Send_GetBattleResults(uint character_id);

		uint Send_MatchinRPCCheck(byte dummy);

		uint Send_QueryDisconnectEntry();

		void Recv_QueryConnectEntry(ulong addr, ulong any_key);

		void Recv_QueryConnectEntryResult(ulong addr, byte num);

		void Recv_QueryHealthCheckEntry(ulong addr);

		void Recv_QueryHealthCheckEntryResult(ulong addr);

		void Recv_NewCreateRoomResult(ulong addr, int resultCode, DETAIL_ROOM_INFO roomInfo);

		void Recv_NewEnterRoomResult(ulong addr, int resultCode, DETAIL_ROOM_INFO roomInfo);

		void Recv_NotifyMemberCollectStatus(ulong addr, int isEnable);

		void Recv_SetReadyStatusResult(ulong addr, int resultCode);

		void Recv_StartSettingActionOrderResult(ulong addr, int resultCode);

		void Recv_SetActionOrderResult(ulong addr, int resultCode, int[] playerOrderIds, uint playerOrderIds_len);

		void Recv_RoomInfoChanged(ulong addr, DETAIL_ROOM_INFO room_info, UI_ROOM_INFO uiRoomInfo);

		void Recv_ExitRoomResult(ulong addr, uint result);

		void Recv_StartBattleResult(ulong addr, uint result);

		void Recv_BattleServerData(ulong addr, int port, string host, ulong token, ulong parent_puuid, ulong child_puuid, int result_state, int battle_room_id, ulong host_result_id);

		void Recv_GetBattleResultsResult(ulong addr, ulong winner);

		void Recv_MatchinRPCCheckResult(ulong addr, int result);

		void Recv_QueryDisconnectEntry(ulong addr);
	}
}
