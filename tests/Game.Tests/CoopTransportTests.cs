/*
 * Runs the co-op match and battle transport end to end with a CoopServer and two clients in this
 * process. The host is the program's own Client.Instance, and the guest is a second Client; both
 * are driven from the test thread by calling Update in polling loops. StartBattle takes both
 * clients through login, room creation and entry, ready, action order and the hand-over to the
 * battle server, and every test builds on that state. GameCommandManage and InitBattleDataInfo are
 * per-device singletons shared by both clients, so tests swap in a fresh command engine before
 * pumping the other client.
 */
using System;
using System.Threading;
using Battle.Multi;
using BattleClient;
using BattleDataInfo;
using BattleServer;
using CoopBattle;
using Xunit;

namespace Game.Tests
{
	public class CoopTransportTests : IDisposable
	{
		CoopServer server;
		Client host, guest;

		public void Dispose()
		{
			// The host is Client.Instance and goes through Client.Release, while the guest needs
			// its own disconnect; the server is stopped only after both clients.
			Client.Release();
			if (guest != null) guest.Send_Disconnect();
			if (server != null) server.Stop();
		}

		static void Pump(Func<bool> until, params Client[] clients)
		{
			// Polls for at most 500 rounds of about 10 ms each, roughly five seconds, and updates
			// every listed client each round. It then asserts the condition, so a timeout fails
			// the test instead of returning quietly. Clients left out of the list are not updated
			// during that time.
			for (int i = 0; i < 500 && !until(); i++) { foreach (Client c in clients) c.Update(); Thread.Sleep(10); }
			Assert.True(until());
		}

		// The game keeps one command engine per device: a fresh one stands for the next client's device.
		static GameCommandManage Device()
		{
			GameCommandManage.ReleaseInstance();
			return GameCommandManage.CreateInstance();
		}

		/// <summary>
		/// Reads the player id from the shared battle data, which holds whatever the client that
		/// last handled SERVER_GAME_START wrote.
		/// </summary>
		static bool MyIdIs(int id) { return (int)InitBattleDataInfo.GetMyInitBattlePlayerRegistId() == id; }

		// Two players meet on a fresh server, start and are handed to the battle server, until each has
		// received SERVER_GAME_START. The host is the program's own client (Client.Instance, which the
		// game's command engine sends through); the guest is a second client in this process.
		void StartBattle()
		{
			TestDevice.New();
			server = new CoopServer(0, 0);
			server.Start();
			Client.EntryPort = server.EntryPort;
			// Releasing before taking Client.Instance gives a new host created after EntryPort
			// points at this server, not one left over from an earlier test.
			Client.Release();
			host = Client.Instance;
			guest = new Client();
			bool created = false, entered = false;
			int orderOk = 0;
			host.onCreateRoomSucceed = () => created = true;
			guest.onEnterRoomSucceed = () => entered = true;
			host.onRecivedStartSettingActionOrderResult = ok => { if (ok) orderOk++; };
			guest.onRecivedStartSettingActionOrderResult = ok => { if (ok) orderOk++; };

			Assert.True(host.ConnectMatching());
			Assert.True(guest.ConnectMatching());
			host.SendEntryLogin(11);
			guest.SendEntryLogin(22);
			// Packs 7 into the high 32 bits and 1 into the low ones (7 × 2^32 + 1 = 30064771073);
			// the first test expects mission_id 7 in the room info.
			long token = (7L << 32) | 1;
			host.SendCreateRoom(11, token);
			// The guest can only enter with the same token once the host's room exists.
			Pump(() => created, host, guest);
			guest.SendEnterRoom(22, token);
			// Waits until both clients' room info lists two players, so both hold the full room
			// before ready is sent.
			Pump(() => entered && host.detailRoomInfo.player_infos_len == 2 && guest.detailRoomInfo != null && guest.detailRoomInfo.player_infos_len == 2, host, guest);

			// The guest's ready has reached the server when its room info push reaches the host.
			object seen = host.detailRoomInfo;
			guest.SendReadyStatus(true);
			// Compares by reference: any new room info object pushed to the host counts as the
			// server having the guest's ready.
			Pump(() => host.detailRoomInfo != seen, host, guest);
			host.SendReadyStatus(true);
			host.SendStartSettingActionOrder();
			// Each client reports its own action-order result, so 2 means both succeeded.
			Pump(() => orderOk == 2, host, guest);

			// The battle data is one per device: each client's SERVER_GAME_START sets its own player id.
			InitBattleDataInfo.Reset();
			host.SendStartBattle();
			bool hostIn = false, guestIn = false;
			for (int i = 0; i < 500 && !(hostIn && guestIn); i++)
			{
				// Each check comes right after that client's Update because the other client's
				// Update may overwrite the shared id; the |= keeps an id once it has been seen.
				host.Update(); hostIn |= MyIdIs(0);
				guest.Update(); guestIn |= MyIdIs(1);
				Thread.Sleep(10);
			}
			Assert.True(hostIn && guestIn);
		}

		[Fact]
		public void TwoPlayersMatchAndAreHandedToTheBattleServer()
		{
			StartBattle();
			Assert.Equal(7, guest.detailRoomInfo.mission_id);
			Assert.Equal(22u, host.detailRoomInfo.player_infos[1].charaId);
			Assert.True(host.IsAliveBattleSocket() && guest.IsAliveBattleSocket());
			Assert.False(host.IsAliveMatchingSocket());
			Assert.Equal(0, host.MyPlayerId);
			Assert.Equal(1, guest.MyPlayerId);
			Assert.True(InitBattleDataInfo.IsExistInitBattleUnitData(BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_2));
		}

		[Fact]
		public void ACommandComesBackToBothPlayersWithItsLogIndex()
		{
			StartBattle();
			// Sent through the host's current command engine; Device() below replaces that engine,
			// so the host's received commands are read later from hostView.
			GameCommandManage.GetInstance().SendMoveUnit(5, 3, 4);
			GameCommandManage guestView = Device();
			// The guest first receives the host's move (count 1), then its own after sending
			// (count 2).
			Pump(() => guestView.CommandCount == 1, guest);
			guest.SendCmdC2S("{\"CMD\":" + GameCommandId.MOVE_UNIT + ",\"spId\":1,\"rId\":6,\"x\":1,\"z\":2}", 0);
			Pump(() => guestView.CommandCount == 2, guest);
			GameCommandManage hostView = Device();
			Pump(() => hostView.CommandCount == 2, host);

			foreach (GameCommandManage view in new[] { hostView, guestView })
			{
				RecieveMoveUnitData first = Assert.IsType<RecieveMoveUnitData>(view.PopCommand());
				RecieveMoveUnitData second = Assert.IsType<RecieveMoveUnitData>(view.PopCommand());
				// The host's move comes back with log index 0 and its register id and grid x/z;
				// the guest's comes back with index 1 and sender 1, the guest's player id.
				Assert.Equal(new[] { 0, 5, 3, 4 }, new[] { first.logIndex, first.registerId, first.gridX, first.gridY });
				Assert.Equal(new[] { 1, 1, 6 }, new[] { second.logIndex, second.senderPlayerId, second.registerId });
				Assert.Equal(1, view.LatestLogIndex);
			}
		}

		[Fact]
		public void ATimerSetByOnePlayerTimesOutToBoth()
		{
			StartBattle();
			GameCommandManage hostView = GameCommandManage.GetInstance();
			hostView.SetServerTimer(TimerType.Player1PhazeStart, 9, 1);
			// Right after it is set, the timer is waiting for sync; it turns to timed out only
			// while the host is pumped.
			Assert.True(hostView.GetTimer(TimerType.Player1PhazeStart, 9).IsWaitSync());
			Pump(() => hostView.GetTimer(TimerType.Player1PhazeStart, 9).IsTimeOut(), host);

			GameCommandManage guestView = Device();
			// The guest's fresh engine has no such timer until the server's message creates it,
			// hence the null check.
			Pump(() => guestView.GetTimer(TimerType.Player1PhazeStart, 9) != null && guestView.GetTimer(TimerType.Player1PhazeStart, 9).IsTimeOut(), guest);
		}

		[Fact]
		public void ADroppedConnectionIsReportedToTheOtherPlayer()
		{
			StartBattle();
			Assert.True(CoopBattleCmdControlManager.IsConnectAlivePlayerInThisLocal(1));
			guest.Send_Disconnect();
			// Only the host is pumped: it must learn of player 1's drop from the server while
			// player 0 and its own battle socket stay alive.
			Pump(() => !CoopBattleCmdControlManager.IsConnectAlivePlayerInThisLocal(1), host);
			Assert.True(CoopBattleCmdControlManager.IsConnectAlivePlayerInThisLocal(0));
			Assert.True(host.IsAliveBattleSocket());
		}
	}
}
