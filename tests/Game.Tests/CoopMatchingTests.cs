using System;
using System.IO;
using AttractInput;
using BattleClient;
using BattleDataInfo;
using BattleServer;
using Matching;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Co-op matching from the stage select ("Select_Stage") through the room to the battle hand-off: the game is one player,
	// a second BattleClient.Client in the same process is the other; the game server and the co-op servers run in-process.
	public class CoopMatchingTests
	{
		const int Port = 18195;
		const int Mission = 1;
		const string Grid = "2DUI/StageSelectViewContainer/StageScroll View/Grid";
		const string Slot = "2DUI/MatchingMemberSlot_Set01/BB_Btn_MatchingMemberUnit_00";

		internal static GameServer.Server server;
		internal static CoopServer coop;
		internal static Client peer;

		internal static void Boot(int ap = 30)
		{
			server = TestDevice.Server(Port);
			server.State.Data["user"]["ap"] = ap;
			server.Start();
			coop = new CoopServer(0, 0);
			coop.Start();
			Client.Release();
			Environment.SetEnvironmentVariable("BATTLESERVER_ENTRY_PORT", coop.EntryPort.ToString());	// the web API's room replies name it
			peer = new Client();
			InitBattleDataInfo.Reset();	// a fresh device: no battle data of an earlier test
			TestDevice.New("http://127.0.0.1:" + Port);
			Start.StartScenes.Boot("Select_Stage");
			// Up when the screen has turned its main menu's buttons back on (the end of its loading).
			Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/Btn_Multi") != null && Engine.FindPath("2DUI/Btn_Multi").activeSelf && Ready()
				&& Engine.FindPath("2DUI/FrontPanel/MainMenu_Window/Btn_Shop") is GameObject shop && shop.GetComponent<UIButton>().isEnabled, 3000));
		}

		internal static void Stop()
		{
			Client.Release();
			coop.Stop();
			server.Stop();
		}

		static bool Ready() { return !NetworkManager.instance.IsRunning() && !AttractUserInput.Singleton.IsInput; }

		// Frames with the peer's links pumped too (4 ms each: the links answer in real time, and the matching's own
		// timeouts count frames, so frames may not run far ahead of the servers).
		internal static bool Run(Func<bool> until, int frames = 3000)
		{
			return Engine.RunUntil(() => { peer.Update(); System.Threading.Thread.Sleep(4); return until(); }, frames);
		}

		internal static void Click(string path)
		{
			GameObject g = Engine.FindPath(path);
			Assert.NotNull(g);
			Engine.Click(g);
			Engine.Frame();   // the click's frame: what it replaced is gone at its end
			Engine.RunUntil(Ready, 300);
		}

		// Multi, stage 1, the mission: the matching top is up.
		internal static void OpenMatchingTop()
		{
			Click("2DUI/Btn_Multi/Btn_Multi_001");
			Click(Grid + "/Btn_Stage_1/Btn");
			Click(Grid + "/Btn_Stage_" + Mission + "/Btn");
			Assert.True(Run(() => Engine.FindPath("2DUI/Btn_Matching_001_Set01/Btn_Matching_001") != null && UnityEngine.Object.FindObjectOfType<MatchingTop>() != null));
			Run(() => false, 20);
		}

		internal static T Stage<T>() where T : MatchingBase
		{
			T stage = null;
			Assert.True(Run(() => (stage = UnityEngine.Object.FindObjectOfType<T>()) != null));
			Run(() => false, 10);
			return stage;
		}

		// A room by the game's own web API request (pre_create_room / pre_enter_room), for the peer.
		internal static MatchingRoomNet Request(Func<MatchingRoomNet> make)
		{
			MatchingRoomNet net = make();
			NetworkManager.instance.StartRequest();
			Assert.True(Run(() => net.done));
			Assert.True(net.ok);
			return net;
		}

		internal static void PeerJoins(long token, bool create)
		{
			bool ok = false;
			peer.onCreateRoomSucceed = () => ok = true;
			peer.onEnterRoomSucceed = () => ok = true;
			Assert.True(peer.ConnectMatching());
			peer.SendEntryLogin(22);
			if (create) peer.SendCreateRoom(22, token); else peer.SendEnterRoom(22, token);
			Assert.True(Run(() => ok));
		}

		static string Label(string path) { return Engine.FindPath(path).GetComponent<UILabel>().text; }

		// Both players are in the room: two member slots filled (name, unit, level), two empty; both see it.
		static void AssertRoomOfTwo()
		{
			Assert.True(Run(() => Engine.FindPath(Slot + "2/Btn_MatchingMemberUnit_Set01") != null
				&& Engine.FindPath(Slot + "2/Btn_MatchingMemberUnit_Set01").activeSelf && Label(Slot + "2/Btn_MatchingMemberUnit_Set01/Btn_MatchingMemberUnit/Label_PlayerName") == "Player22"));
			MatchingUnitSlotCtrl slots = Engine.FindPath("2DUI/MatchingMemberSlot_Set01").GetComponent<MatchingUnitSlotCtrl>();
			int me = UserInfo.Instance.GetUserData().character_id;
			Assert.Equal("Player" + me, slots.GetUnitSlot(0).playerName);
			Assert.Equal("Player22", slots.GetUnitSlot(1).playerName);
			Assert.Equal(1, slots.GetUnitSlot(0).unitId);
			Assert.Equal(2, slots.GetUnitSlot(1).unitId);
			Assert.Equal(1, slots.GetUnitSlot(1).unitlevel);
			Assert.False(slots.GetUnitSlot(2).IsActive);
			Assert.False(slots.GetUnitSlot(3).IsActive);
			Assert.Equal(2u, peer.detailRoomInfo.player_infos_len);
			Assert.Equal((uint)me, peer.detailRoomInfo.player_infos[0].charaId);
			Assert.Equal(Mission, peer.detailRoomInfo.mission_id);
		}

		// The peer makes a room and is in it; the game joins as a guest by its password and is at the mission stage.
		static void GuestInPeersRoom()
		{
			MatchingRoomNet made = Request(() => MatchingRoomNet.Create(Mission));
			OpenMatchingTop();
			PeerJoins(made.roomToken, true);
			EnterPassword(made.password);
			Stage<Matching_GuestPrepareMission>();
		}

		// Join, the password typed on the join screen, Join.
		static void EnterPassword(int password)
		{
			Click("2DUI/Btn_Matching_002_Set01/Btn_Matching_002");
			Stage<Matching_GuestType>();
			Engine.FindPath("2DUI/Win_MatchingPassword_Set01/Input_Password").GetComponent<UIInput>().value = password.ToString();
			Click("2DUI/Win_MatchingPassword_Set01/Btn_Join");
		}

		// The dialog that is up shows that message; back at the matching top.
		static void AssertBackAtTopWith(int message)
		{
			CommonDlgCtrl002 dlg = null;
			Assert.True(Run(() => (dlg = UnityEngine.Object.FindObjectOfType<CommonDlgCtrl002>()) != null && UnityEngine.Object.FindObjectOfType<MatchingTop>() != null));
			Assert.Equal(g_db.UIMessageTable.get_message(message), dlg.transform.Find("Label_Text_001").GetComponent<UILabel>().text);
			Assert.Null(Engine.FindPath("2DUI/MatchingMemberSlot_Set01"));
		}

		// A password of no room: the game's refusal (message 329), back at the matching top.
		[Fact]
		public void AWrongPasswordIsRefused()
		{
			Boot();
			try
			{
				OpenMatchingTop();
				EnterPassword(999999);
				AssertBackAtTopWith(329);
			}
			finally { Stop(); }
		}

		// The host's room countdown runs out: the host leaves the room (message 314).
		[Fact]
		public void TheRoomCountdownRunningOutLeavesTheRoom()
		{
			Boot();
			try
			{
				OpenMatchingTop();
				Click("2DUI/Btn_Matching_001_Set01/Btn_Matching_001");
				Stage<Matching_HostPrepare_Mission>();
				Assert.Equal("Password " + Matching_HostMatching.RoomPassword, Label("2DUI/MatchingMemberSlot_Set01/Label_Password"));
				typeof(MatchingManager).GetProperty("TimerCount").SetValue(MatchingManager.Instance, 0f);
				AssertBackAtTopWith(314);
			}
			finally { Stop(); }
		}

		// The game hosts a room, the peer joins by its password and gets ready; the host starts and the order stage is up
		// for both. inRoom runs while both are in the room.
		internal static Matching_HostSelectOrder HostRoomToOrder(Action inRoom)
		{
			OpenMatchingTop();
			Click("2DUI/Btn_Matching_001_Set01/Btn_Matching_001");
			Matching_HostPrepare_Mission room = Stage<Matching_HostPrepare_Mission>();
			Assert.NotEqual(0, Matching_HostMatching.RoomPassword);

			MatchingRoomNet net = Request(() => MatchingRoomNet.Enter(Mission, Matching_HostMatching.RoomPassword));
			PeerJoins(net.roomToken, false);
			peer.SendReadyStatus(true);
			inRoom();
			Assert.True(Run(() => UnityEngine.Object.FindObjectOfType<MatchingUnitSlotCtrl>().GetUnitSlot(1).IsMemberReady()));

			bool peerOrder = false;
			peer.onRecivedStartSettingActionOrderResult = ok => peerOrder = ok;
			Click("2DUI/MatchingMemberSlot_Set01/Btn_Start");
			Matching_HostSelectOrder order = Stage<Matching_HostSelectOrder>();
			Assert.True(Run(() => peerOrder));
			return order;
		}

		[Fact]
		public void HostMakesRoomGuestJoinsByPasswordAndBothGoToTheCoopBattle()
		{
			Boot();
			try
			{
				Matching_HostSelectOrder order = HostRoomToOrder(AssertRoomOfTwo);
				// a tap on the first member, then on the second, swaps them; Start
				Click(Slot + "1/Btn_MatchingMemberUnit_Set01/Btn_MatchingMemberUnit");
				Click(Slot + "2/Btn_MatchingMemberUnit_Set01/Btn_MatchingMemberUnit");
				Run(() => false, 10);
				Click("2DUI/MatchingMemberSlot_Set01/Btn_Start");

				Assert.True(Run(() => Start.StartScenes.Loaded.Contains("GameMain")));
				Assert.True(Client.Instance.IsAliveBattleSocket());
				Assert.True(peer.IsAliveBattleSocket());
				Assert.Equal(0, Client.Instance.MyPlayerId);
				Assert.Equal(1, peer.MyPlayerId);
				Assert.Equal(BATTLE_TYPE_ENUM.COOP_BATTELE, InitBattleDataInfo.GetInitBattleType());
				Assert.Equal(Mission, InitBattleDataInfo.GetMissionId());
			}
			finally { Stop(); }
		}

		// AP 2 < the mission's 5: hosting offers recovery for ShopParam 7's diamonds; yes refills AP, and once its notice is
		// closed the room is made.
		[Fact]
		public void HostWithTooLittleApRecoversItAndMakesTheRoom()
		{
			Boot(2);
			try
			{
				int diamonds = (int)server.State.Data["user"]["diamond"];
				OpenMatchingTop();
				Click("2DUI/Btn_Matching_001_Set01/Btn_Matching_001");
				// yes to the purchase, then OK to its notice
				foreach (var (message, button) in new[] { ((int)EUIMessageTableIndex.MESSAGE_PURCHASE, "Btn_Dialog_R"), ((int)EUIMessageTableIndex.MESSAGE_DIALOG_AP_CONSUMED, "Btn_Dialog_C") })
				{
					CommonDlgCtrl002 dlg = null;
					Assert.True(Run(() => (dlg = UnityEngine.Object.FindObjectOfType<CommonDlgCtrl002>()) != null && dlg.gameObject.activeSelf));
					Assert.Equal(AttractUserInput.Singleton.ExchangeMessageString(g_db.UIMessageTable.get_message(message), new[] { g_db.ShopParam.get_limitNumber(7) }), dlg.transform.Find("Label_Text_001").GetComponent<UILabel>().text);
					Engine.Click(dlg.transform.Find(button).gameObject);
					Assert.True(Run(() => dlg == null || !dlg.gameObject.activeSelf));
				}
				Stage<Matching_HostPrepare_Mission>();
				Assert.Equal(diamonds - g_db.ShopParam.get_limitNumber(7), (int)server.State.Data["user"]["diamond"]);
				Assert.True((int)server.State.Data["user"]["ap"] >= 5);
			}
			finally { Stop(); }
		}

		[Fact]
		public void GuestJoinsTheRoomOfAPasswordAndIsHandedToTheBattleWhenTheHostStarts()
		{
			Boot();
			try
			{
				GuestInPeersRoom();
				peer.SendReadyStatus(true);
				Assert.True(Run(() => Engine.FindPath(Slot + "1/Btn_MatchingMemberUnit_Set01") != null
					&& Label(Slot + "1/Btn_MatchingMemberUnit_Set01/Btn_MatchingMemberUnit/Label_PlayerName") == "Player22"
					&& Label(Slot + "2/Btn_MatchingMemberUnit_Set01/Btn_MatchingMemberUnit/Label_PlayerName") == "Player" + UserInfo.Instance.GetUserData().character_id
					&& peer.detailRoomInfo.player_infos_len == 2
					&& UnityEngine.Object.FindObjectOfType<MatchingUnitSlotCtrl>() is MatchingUnitSlotCtrl s && s.GetUnitSlot(0).IsMemberReady() && s.GetUnitSlot(1).IsMemberReady()));

				Run(() => false, 10);
				peer.SendStartSettingActionOrder();
				Stage<Matching_GuestSelectOrder>();
				peer.SendStartBattle();
				Assert.True(Run(() => Start.StartScenes.Loaded.Contains("GameMain")));
				Assert.Equal(1, Client.Instance.MyPlayerId);
				Assert.Equal(BATTLE_TYPE_ENUM.COOP_BATTELE, InitBattleDataInfo.GetInitBattleType());
			}
			finally { Stop(); }
		}

		// The host leaves: the guest is told the room closed (message 315), is back at the matching top, and back from there
		// is the stage select's mission list.
		[Fact]
		public void HostLeavingShowsTheMessageAndBackReturnsToStageSelect()
		{
			Boot();
			try
			{
				GuestInPeersRoom();

				// Only the game's links run from here: the peer's own exit reply is not the game's.
				peer.SendExitRoom();
				CommonDlgCtrl002 dlg = null;
				Assert.True(Engine.RunUntil(() => { System.Threading.Thread.Sleep(1); return (dlg = UnityEngine.Object.FindObjectOfType<CommonDlgCtrl002>()) != null; }, 3000));
				Assert.Equal(g_db.UIMessageTable.get_message(315), dlg.transform.Find("Label_Text_001").GetComponent<UILabel>().text);
				Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<MatchingTop>() != null, 600));
				Assert.Null(Engine.FindPath("2DUI/MatchingMemberSlot_Set01"));
				Engine.Click(dlg.transform.Find("Btn_Dialog_C").gameObject);
				Engine.RunUntil(() => false, 30);

				Click("2DUI/FrontPanel/Main_BackBtn");
				Assert.True(Engine.RunUntil(() => GameObject.Find("MatchingManager") == null, 600));
				// The stage select's list (SelectStageMain) is built in the frames after.
				Assert.True(Engine.RunUntil(() => Engine.FindPath(Grid + "/Btn_Stage_" + Mission) != null, 30));
			}
			finally { Stop(); }
		}
	}
}
