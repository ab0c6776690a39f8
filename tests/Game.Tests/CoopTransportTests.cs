using System;
using System.Threading;
using BattleClient;
using BattleDataInfo;
using BattleServer;
using Xunit;

namespace Game.Tests
{
	public class CoopTransportTests
	{
		static void Pump(Client a, Client b, Func<bool> until)
		{
			for (int i = 0; i < 500 && !until(); i++) { a.Update(); b.Update(); Thread.Sleep(10); }
			Assert.True(until());
		}

		[Fact]
		public void TwoPlayersMatchAndAreHandedToTheBattleServer()
		{
			TestDevice.New();
			CoopServer server = new CoopServer(0, 0);
			server.Start();
			try
			{
				Client.EntryPort = server.EntryPort;
				Client host = new Client(), guest = new Client();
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
				long token = (7L << 32) | 1;
				host.SendCreateRoom(11, token);
				Pump(host, guest, () => created);
				guest.SendEnterRoom(22, token);
				Pump(host, guest, () => entered && host.detailRoomInfo.player_infos_len == 2 && guest.detailRoomInfo != null && guest.detailRoomInfo.player_infos_len == 2);
				Assert.Equal(7, guest.detailRoomInfo.mission_id);
				Assert.Equal(22u, host.detailRoomInfo.player_infos[1].charaId);

				host.SendReadyStatus(true);
				guest.SendReadyStatus(true);
				Pump(host, guest, () => true);
				Thread.Sleep(50);
				host.SendStartSettingActionOrder();
				Pump(host, guest, () => orderOk == 2);

				host.SendStartBattle();
				Pump(host, guest, () => host.IsAliveBattleSocket() && guest.IsAliveBattleSocket() && InitBattleDataInfo.IsExistInitBattleUnitData(BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_2));
				Assert.False(host.IsAliveMatchingSocket());
				Assert.Equal(0, host.MyPlayerId);
				Assert.Equal(1, guest.MyPlayerId);
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
