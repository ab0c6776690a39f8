using System;
using zalvano;
using RPCMAIN;

namespace BattleClient
{
	/// <summary>
	/// Owner of the co-op links: the entry (matching) link for rooms and the battle link for the
	/// fight. It makes the game's process unit through the library, pumps it each frame (Update,
	/// driven by NetworkObject) and turns the game's calls into RPC sends. Replies arrive in the
	/// unit's Recv_ handlers, which report back here through Instance.
	/// </summary>
	public partial class Client
	{
		public enum CreateRoom { NONE, REQUESTING }
		public enum EnterRoom { NONE, REQUESTING }

		// Where the entry server listens: the web API's room reply sets it (MatchingRoomNet).
		public static string EntryHost = "127.0.0.1";
		public static int EntryPort = 17301;

		private static Client s_Instance;

		/// <summary>The one client; made on first use.</summary>
		public static Client Instance
		{
			get
			{
				if (s_Instance == null) s_Instance = new Client();
				return s_Instance;
			}
		}

		/// <summary>The client if one was made, else null.</summary>
		public static Client ConfirmInstance() { return s_Instance; }

		/// <summary>Drops the client and closes its links (a fresh one is made on next use).</summary>
		public static void Release()
		{
			if (s_Instance == null) return;
			s_Instance.CloseAll();
			s_Instance = null;
		}

		private readonly ProcessUnitManager m_Manager;
		private readonly RPCBasePU m_PU;
		private ulong m_EntryPUUID = ProcessUnitManager.INVALID_PUUID;
		private ulong m_BattlePUUID = ProcessUnitManager.INVALID_PUUID;

		public DETAIL_ROOM_INFO detailRoomInfo;
		public CreateRoom m_eCreateRoomState = CreateRoom.NONE;
		public EnterRoom m_eEnterRoomState = EnterRoom.NONE;
		public Action onCreateRoomSucceed;
		public Action onCreateRoomFail;
		public Action onEnterRoomSucceed;
		public Action onEnterRoomFail;
		public Action<int> onReceivedMemberCollectingNotify;
		public Action<bool> onRecivedStartSettingActionOrderResult;

		// Battle hand-off (BATTLESERVER_DATA).
		public int MyPlayerId { get; private set; } = -1;
		private string m_BattleHost;
		private int m_BattlePort;
		private ulong m_BattleRoomID;
		private ulong m_BattleToken;
		public int GameStart { get; private set; }
		public ulong WaitTime { get; private set; }
		public float LastRPCCheckRecvTime { get; private set; }

		public Client()
		{
			m_Manager = new ProcessUnitManager();
			m_PU = (RPCBasePU)m_Manager.CreateProcessUnit();
		}

		/// <summary>
		/// Runs the links: dispatches what arrived, health checks. The unit's handlers reach the
		/// client through Instance, so while running its links a client is the Instance (a second
		/// client, e.g. another player in a test, can share the process).
		/// </summary>
		public void Update() { Run(m_Manager.Update); }

		/// <summary>Runs what with this client as the Instance.</summary>
		public void Run(Action what)
		{
			Client prev = s_Instance;
			s_Instance = this;
			what();
			s_Instance = prev;
		}

		private IEntryClient Entry() { m_PU.ResolveSendID(m_EntryPUUID); return (IEntryClient)m_PU; }
		private IBattleMainClient Battle() { m_PU.ResolveSendID(m_BattlePUUID); return (IBattleMainClient)m_PU; }

		public bool IsAliveMatchingSocket() { return m_PU.IsConnected(m_EntryPUUID); }
		public bool IsAliveBattleSocket() { return m_PU.IsConnected(m_BattlePUUID); }

		// ---- entry (matching) link

		/// <summary>Opens the entry link (EntryHost:EntryPort); false when nobody answers.</summary>
		public bool ConnectMatching()
		{
			if (IsAliveMatchingSocket()) return true;
			m_EntryPUUID = m_PU.Connect(EntryHost, EntryPort, RPCRouter.RPC_PROCESSIF_ID_ENTRY);
			((PU_UnityClient)m_PU).MatchingPUUID = m_EntryPUUID; // so the unit tells which link dropped
			return m_EntryPUUID != ProcessUnitManager.INVALID_PUUID;
		}

		public void SendEntryLogin(uint charaId) { Entry().Send_EntryLogin(charaId); }

		/// <summary>Makes a room under the token the web API gave (pre_create_room).</summary>
		public void SendCreateRoom(uint charaId, long token)
		{
			m_eCreateRoomState = CreateRoom.REQUESTING;
			Entry().Send_NewCreateRoom(charaId, token);
		}

		/// <summary>Joins the room with that token (pre_enter_room).</summary>
		public void SendEnterRoom(uint charaId, long token)
		{
			m_eEnterRoomState = EnterRoom.REQUESTING;
			Entry().Send_NewEnterRoom(charaId, token);
		}

		public void SendReadyStatus(bool ready) { Entry().Send_SetReadyStatus(ready ? 1 : 0); }
		public void SendStartSettingActionOrder() { Entry().Send_StartSettingActionOrder(); }
		public void SendSetActionOrder(int index1, int index2) { Entry().Send_SetActionOrder(index1, index2); }
		public void SendExitRoom() { Entry().Send_ExitRoom(); }
		public void SendStartBattle() { Entry().Send_StartBattle(); }

		/// <summary>Keep-alive on the link in use: the entry link while matching, else the battle link.</summary>
		public void Send_RPCCheck()
		{
			if (IsAliveMatchingSocket()) Entry().Send_MatchinRPCCheck(0);
			else Battle().Send_RPCCheck(0);
		}

		public void UpdateLastRPCCheckRecvTime() { LastRPCCheckRecvTime = UnityEngine.Time.realtimeSinceStartup; }

		/// <summary>
		/// The battle-server hand-off: keeps the address and ticket, acknowledges it, leaves the
		/// entry server and connects to the battle server (whose connect reply leads to SendLogin).
		/// </summary>
		public void SetBattleServerData(int myPlayerId, string serverIP, ulong portNo, ulong logUuid, ulong token, int gameStart, ulong waittime)
		{
			MyPlayerId = myPlayerId;
			m_BattleHost = serverIP;
			m_BattlePort = (int)portNo;
			m_BattleRoomID = logUuid;
			m_BattleToken = token;
			GameStart = gameStart;
			WaitTime = waittime;
			Entry().Send_BattleServerDataResult(0);
			m_PU.Disconnect(m_EntryPUUID);
			ConnectBattle();
		}

		private bool ConnectBattle()
		{
			m_BattlePUUID = m_PU.Connect(m_BattleHost, m_BattlePort, RPCRouter.RPC_PROCESSIF_ID_BATTLE);
			((PU_UnityClient)m_PU).BattlePUUID = m_BattlePUUID;
			return m_BattlePUUID != ProcessUnitManager.INVALID_PUUID;
		}

		public ulong GetBattleRoomID() { return m_BattleRoomID; }

		/// <summary>The battle server knows this player by its ticket.</summary>
		public ulong GetBattleParentPUID() { return m_BattleToken; }

		/// <summary>Result record of the host (room slot 0).</summary>
		public int GetHostResultID()
		{
			return detailRoomInfo != null && detailRoomInfo.player_infos_len > 0 ? (int)detailRoomInfo.player_infos[0].resultDataUId : 0;
		}

		// ---- battle link

		public void SendLogin() { Battle().Send_Login(Utility.GetMicroSecond(), m_BattleToken); }
		public void SendClientHealthResult() { Battle().Send_CheckClientHealthResult(MyPlayerId); }
		public void SendCmdC2S(string json, byte kind) { Battle().Send_EchoCmdC2S(json, kind); }
		public void SendSetTimer(string name, int sec, int isStatic, byte kind) { Battle().Send_SetTimer(name, sec, isStatic, kind); }
		public void SendCancelTimer(string name) { Battle().Send_CancelTimer(name); }
		public void SendCheckTimerRun(string name) { Battle().Send_CheckTimerRun(name); }
		public void SendSetRoomTimer(string name, int sec, byte kind) { Battle().Send_SetRoomTimer(name, sec, kind); }
		public void SendCancelRoomTimer(string name) { Battle().Send_CancelRoomTimer(name); }
		public void SendRestartRoomTimer(string name, int sec, int kind) { Battle().Send_RestartRoomTimer(name, sec, (byte)kind); }
		public void SendKickPlayer(int playerId) { Battle().Send_KickSelf((byte)playerId); }
		public void SendExitBattle() { Battle().Send_ExitBattle((byte)MyPlayerId); }
		public void SendChangeStateBattleEnd() { Battle().Send_ChangeStateBattleEnd(0); }
		public void SendGetOthersConnectionState(int playerId) { Battle().Send_GetOthersConnectionPhase(playerId); }

		// ---- comeback after a dropped battle link

		/// <summary>Opens a new battle link to the same server; its connect reply logs in again.</summary>
		public void StartReconnectFlow()
		{
			if (IsAliveBattleSocket()) m_PU.OnDisconnectedRPC(m_BattlePUUID, RPCBasePU.DISCONNECT_STATE.CONNECT_COMPLETE);
			ConnectBattle();
		}

		public void SendMakeComeBackBattle() { Battle().Send_MakeComeBackBattle((byte)MyPlayerId); }
		public void SendIsWaitingGuestComeBackBattle() { Battle().Send_IsWaitingGuestComeBackBattle((byte)MyPlayerId); }
		public void SendWaitGuestComeBackBattleResult(int playerId) { Battle().Send_WaitGuestComeBackBattleResult(playerId); }
		public void SendIntermitBattleWaitingComeBackResult() { Battle().Send_IntermitBattleWaitingComeBackResult(0); }
		public void SendWantCmdLog(int logIndex) { Battle().Send_WantCmdLog(logIndex); }
		public void SendFinishPlayCmdLogs(int logIndex) { Battle().Send_FinishPlayCmdLogs(logIndex); }
		public void SendComeBackBattleResult() { Battle().Send_ComeBackBattleResult(0); }

		/// <summary>Leaves both servers.</summary>
		public void Send_Disconnect() { CloseAll(); }

		private void CloseAll()
		{
			m_PU.Disconnect(m_EntryPUUID);
			m_PU.Disconnect(m_BattlePUUID);
		}
	}
}
