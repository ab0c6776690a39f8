using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using PvP;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The PvP menu scene ("PVP") through its screens and dialogs against the game server stand-in, seeded from
	// data/server/state.json "pvp": season 3, class 1, 1200 trophies, 3 of 5 attacks, a defence report (3 defences,
	// 2 won, -15), a league end (class 1 -> 2), opponents Aoi then Ren, one defence log entry.
	public class PvPMenuTests
	{
		const int Port = 18198;

		// Runs one handler coroutine on the data manager (the PvP scenes' common object) until it has answered.
		static void Run(IEnumerator request)
		{
			bool done = false;
			DataManager.GetObject().StartCoroutine(Wrap(request, () => done = true));
			Assert.True(Engine.RunUntil(() => done, 600));
		}

		static IEnumerator Wrap(IEnumerator e, System.Action end) { yield return e; end(); }

		static bool NoDialog(string code, int status) { return false; }

		// The PvP scene from the start's boot (My page's Btn_PvP loads "PVP"); without the league end unless asked for.
		static GameServer.Server BootScene(bool leagueEnd = false, System.Action<JsonData> seed = null)
		{
			var server = TestDevice.Server(Port);
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			if (!leagueEnd) Drop(server.State.Data["pvp"], "ranking_end_data");
			if (seed != null) seed(server.State.Data);
			Start.StartScenes.Boot("PVP");
			Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<PvP.Menu.SceneManager>() != null && Object.FindObjectOfType<PvP.Menu.MenuBase>() != null, 3000));
			return server;
		}

		static void Drop(JsonData d, string key) { ((System.Collections.IDictionary)d).Remove(key); }

		// Waits until the screen of type T takes input.
		static T Screen<T>() where T : PvP.Menu.MenuBase
		{
			T menu = null;
			Assert.True(Engine.RunUntil(() => (menu = Object.FindObjectOfType<T>()) != null && menu.IsActive() && !NetworkManager.instance.IsRunning(), 1200));
			return menu;
		}

		// Waits until the dialog of type T is open and takes input.
		static GameObject Dialog<T>() where T : Common.Dialog.DialogBase
		{
			T dlg = null;
			Assert.True(Engine.RunUntil(() => (dlg = Object.FindObjectOfType<T>()) != null && dlg.IsActive(), 600));
			return dlg.gameObject;
		}

		static void Click(GameObject root, string path)
		{
			Transform t = root.transform.Find(path);
			Assert.NotNull(t);
			Engine.Click(t.gameObject);
		}

		static string Label(GameObject root, string path) { return root.transform.Find(path).GetComponent<UILabel>().text; }

		// A number shown as digit sprites (ones digit first; a sprite's name ends in its digit).
		static int Number(GameObject root, string path)
		{
			string digits = "";
			foreach (Transform c in root.transform.Find(path))
				if (c.gameObject.activeSelf && c.GetComponent<UISprite>() != null) digits = c.GetComponent<UISprite>().spriteName.Substring(c.GetComponent<UISprite>().spriteName.Length - 1) + digits;
			return int.Parse(digits);
		}

		static GameObject OpenOpponent()
		{
			Click(Screen<PvP.Menu.MenuEventInfoView>().gameObject, "Btn_Battle");
			GameObject view = Screen<PvP.Menu.MenuEnemyInfoView>().gameObject;
			Assert.True(Engine.RunUntil(() => Engine.FindPath("ModelSet") != null && Engine.FindPath("ModelSet").transform.childCount == 3, 600));
			return view;
		}

		// The defence report shows over the hub once; the hub shows the event, the class, the trophies and the attacks.
		[Fact]
		public void OpeningShowsEventClassTrophiesAttacksAndTheDefenceReportOnce()
		{
			var server = BootScene();
			try
			{
				GameObject report = Dialog<PvP.Menu.Dialog.DialogDefenseBattleLog>();
				Assert.Equal("PvP", Engine.FindPath("2DUI/FrontPanel/Main_Header/Label_HeaderTitle_001").GetComponent<UILabel>().text);
				Assert.Equal(15, Number(report, "Num_Trophy_Set01"));
				Assert.True(report.transform.Find("Num_Trophy_Set01/Font_Minus").gameObject.activeSelf);
				Assert.Equal(2, Number(report, "Num_Success_Set01"));
				Assert.Equal(1, Number(report, "Num_Failure_Set01"));
				Click(report, "Btn_Dialog_C");

				GameObject hub = Screen<PvP.Menu.MenuEventInfoView>().gameObject;
				Assert.Equal("League season 3", Label(hub, "Label_EventTitle"));
				Assert.Equal("Silver", Label(hub, "Label_Class"));
				Assert.Equal(1200, Number(hub, "Num_Trophy_Set01"));
				Assert.Equal(5, Number(hub, "Num_Attack_Set01"));		// 3 stored, recovered since the last attack

				PvP.Menu.SceneManager.StartScene(PvPMenuType.TOP);
				Engine.RunFrames(5);
				Screen<PvP.Menu.MenuEventInfoView>();
				Assert.Null(Object.FindObjectOfType<PvP.Menu.Dialog.DialogDefenseBattleLog>());
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void OpponentScreenShowsAMatchedOpponent()
		{
			var server = BootScene(seed: d => Drop(d["pvp"], "log_data"));
			try
			{
				GameObject view = OpenOpponent();
				Assert.Equal("Rival Aoi", Label(view, "Label_PlayerName"));
				Assert.Equal(1250, Number(view, "Num_Trophy_Set01"));
				Assert.Equal(8, Number(view, "Num_Defense_Set01a"));
				Assert.Equal("30", Label(view, "RankMatch_Set/Label_GetTrophy"));
				Assert.Equal("20", Label(view, "RankMatch_Set/Label_LossTrophy"));
				GameObject icons = Engine.FindPath("2DUI/FrontPanel/ModelInfoList");
				Assert.Equal(3, icons.transform.GetChild(0).GetComponentInChildren<UISprite>().spriteName.Last() - '0');	// unit 1's rarity
				Assert.True(icons.transform.GetChild(0).Find("LeaderMark").gameObject.activeSelf);
				Assert.False(icons.transform.GetChild(1).Find("LeaderMark").gameObject.activeSelf);
			}
			finally { server.Stop(); }
		}

		// A pass, confirmed with the attacks left shown, costs an attack and brings the next opponent.
		[Fact]
		public void PassingRematchesForAnAttack()
		{
			var server = BootScene(seed: d => { Drop(d["pvp"], "log_data"); d["pvp"]["user_info"]["last_attack_time"] = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(); });
			try
			{
				GameObject view = OpenOpponent();
				Click(view, "RankMatch_Set/Btn_Pass");
				GameObject confirm = Dialog<PvP.Menu.Dialog.DialogConfirmRematching>();
				Assert.Equal(3, Enumerable.Range(1, 5).Count(i => confirm.transform.Find("AttckCost0" + i).gameObject.activeSelf));
				Click(confirm, "Btn_Dialog_R");
				Assert.True(Engine.RunUntil(() => Label(view, "Label_PlayerName") == "Rival Ren", 600));
				Assert.Equal(2, (int)server.State.Data["pvp"]["user_info"]["attack_num"]);
			}
			finally { server.Stop(); }
		}

		// With no attack left a pass offers the buy-back: for 10 diamonds the attacks are full (the header shows the diamonds left) and the pass goes on;
		// with fewer diamonds the server refuses (one dialog) and nothing changes.
		[Fact]
		public void BuyBackRestoresAttacksForDiamondsAndIsRefusedWithoutEnough()
		{
			foreach (int diamonds in new[] { 50, 5 })
			{
				var server = BootScene(seed: d =>
				{
					Drop(d["pvp"], "log_data");
					d["user"]["diamond"] = diamonds;
					d["pvp"]["user_info"]["attack_num"] = 0;
					d["pvp"]["user_info"]["last_attack_time"] = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				});
				try
				{
					GameObject view = OpenOpponent();
					Click(view, "RankMatch_Set/Btn_Pass");
					GameObject buy = Dialog<PvP.Menu.Dialog.DialogRepairAttackCount>();
					Assert.Equal(10, Number(buy, "Num_Dia_Set01"));
					Click(buy, "Btn_Dialog_R");
					JsonData user = server.State.Data["user"], info = server.State.Data["pvp"]["user_info"];
					if (diamonds == 5)
					{
						Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<UILabel>().Any(l => l.text == "Not enough diamonds."), 600));	// the server's refusal
						Assert.Null(GameObject.Find("ErrorDialog"));	// in the PvP screen's own dialog only
						Assert.Equal(5, (int)user["diamond"]);
						Assert.Equal(0, (int)info["attack_num"]);
						continue;
					}
					Click(Dialog<PvP.Menu.Dialog.DialogConfirmRematching>(), "Btn_Dialog_R");
					Assert.True(Engine.RunUntil(() => Label(view, "Label_PlayerName") == "Rival Ren", 600));
					Assert.Equal(40, (int)user["diamond"]);
					Assert.Equal(4, (int)info["attack_num"]);
					Assert.Equal("40", GameObject.Find("2DUI/FrontPanel/MainStatus_Win/Label_Dia_Num").GetComponent<UILabel>().text);	// the header follows
				}
				finally { server.Stop(); }
			}
		}

		// A won attack (main/pvp/end) adds an attack entry to the log beside the seeded defence entry; the record screen shows
		// this season, last season and the log by attack and defence.
		[Fact]
		public void RecordScreenShowsSeasonsAndTheBattleLogByAttackAndDefence()
		{
			var server = BootScene(seed: d => Drop(d["pvp"], "log_data"));
			try
			{
				NHBattleEnd.ResultData end = null;
				Run(NHBattleEnd.StartRequest(DataManager.GetObject(), true, new List<int>(), new JsonData(), x => end = x, NoDialog));
				Assert.True(end.result);
				Click(Screen<PvP.Menu.MenuEventInfoView>().gameObject, "Btn_Record");
				GameObject view = Screen<PvP.Menu.MenuRecordView>().gameObject;
				Assert.Equal(3, Number(view, "Record_Set/Num_Attack_Set01a"));
				Assert.Equal(1, Number(view, "Record_Set/Num_Attack_Set01b"));
				Assert.Equal("Silver", Label(view, "LastTimeRecord_Set/Label_Class01a"));
				Assert.Equal(12, Number(view, "LastTimeRecord_Set/Num_Ranking_Set02"));
				Assert.Equal(1450, Number(view, "TotalRecord_Set/Num_Trophy_Set01"));

				Transform rows = view.transform.Find("Log_Set/LogListScroll_View/Grid");
				Assert.Equal("Rival Aoi", Label(rows.GetChild(0).gameObject, "Label_PlayerName"));
				Assert.Equal("+30", Label(rows.GetChild(0).gameObject, "Label_Trophy"));
				Assert.False(rows.GetChild(1).gameObject.activeSelf);
				Click(view, "Btn_TabDefense");
				Engine.RunFrames(2);
				Assert.Equal("Rival Mio", Label(rows.GetChild(0).gameObject, "Label_PlayerName"));
				Assert.True(rows.GetChild(0).Find("Icon_Win").gameObject.activeSelf);	// battle_flg 1: the defence held
			}
			finally { server.Stop(); }
		}

		// At a league end the record, the class change and the rewards show once, in that order, and end_data_read is sent.
		[Fact]
		public void LeagueEndShowsRecordClassChangeAndRewardsOnce()
		{
			var server = BootScene(leagueEnd: true, seed: d => Drop(d["pvp"], "log_data"));
			try
			{
				GameObject record = Dialog<PvP.Menu.Dialog.DialogLeagueEndRecord>();
				Assert.Equal(1180, Number(record, "Num_Trophy_Set01"));
				Assert.Equal(12, Number(record, "Num_Ranking_Set01"));
				Click(record, "Btn_Dialog_C");
				GameObject lift = Dialog<PvP.Menu.Dialog.DialogLeagueEndLiftPrice>();
				Assert.Equal(g_db.UIMessageTable.get_header(508), Label(lift, "Window_Set01/Label_DialogHeader"));
				Assert.Equal("Gold", Label(lift, "Window_Set01/Label_Txt03"));
				Click(lift, "Btn_Dialog");
				GameObject reward = Dialog<PvP.Menu.Dialog.DialogLeagueEndReward>();
				Assert.Equal("Gold" + g_db.UIMessageTable.get_message(515), Label(reward, "Window_Set/Label_Txt_002"));
				Assert.EndsWith(g_db.UIMessageTable.get_message(399) + "50", Label(reward.transform.Find("LeagueRewardScroll_View/Grid").GetChild(0).gameObject, "ItemTxt_Set/Label_Item"));
				Click(reward, "Btn_Dialog_C");
				Screen<PvP.Menu.MenuEventInfoView>();
				Assert.False(server.State.Data["pvp"].ContainsKey("ranking_end_data"));
			}
			finally { server.Stop(); }
		}

		// An attack is a battle on the opponent's defence map (its unit stands where it was placed). Its end sends main/pvp/end:
		// a win adds the opponent's win trophies, an attack given up from the battle's menu is a loss and takes its loss trophies; the attack is logged
		// with its replay, and the result screen shows the win or loss text, counts up both sides' trophies after the battle and greys the loser;
		// a tap returns to the PvP top, which shows the trophies after the battle.
		[Fact]
		public void AttackPlaysTheOpponentsMapAndItsEndShowsOnTheResultScreen()
		{
			foreach (bool win in new[] { true, false })
			{
				var server = BootScene(seed: d => Drop(d["pvp"], "log_data"));
				try
				{
					Click(OpenOpponent(), "RankMatch_Set/Btn_Challenge");
					Assert.True(Engine.RunUntil(() => Battle.InputPhase.IsWaitingUserInput(), 6000));
					Assert.Equal(Battle.Mode.PVP, BattleDataInfo.InitBattleDataInfo.battleMode);
					Assert.Equal(2, GridInput.GridManager.Instance.gridDataMap[6, 3].obj.data.huid);
					if (win) Battle.PhaseStarter.MissionClear();
					else Surrender();
					GameObject screen = null;
					Assert.True(Engine.RunUntil(() => (screen = Engine.FindPath("2DUI/PvPResult_Set01")) != null && screen.transform.Find("Font_TouchScreen").gameObject.activeSelf, 3000));
					JsonData pvp = server.State.Data["pvp"], log = pvp["logs"][1];
					Assert.Equal(win ? 1230 : 1180, (int)pvp["user_info"]["trophy"]);
					Assert.Equal(win ? 1 : 2, (int)log["battle_flg"]);
					Assert.True(log["replay_data"].ContainsKey("RECORD"));
					Assert.Equal(win ? "1230" : "1180", LeftNumber(screen, "PlayerInfo_L/Num_Record01_Set02"));
					Assert.Equal(win ? "1220" : "1270", LeftNumber(screen, "PlayerInfo_R/Num_Record01_Set02"));
					Assert.Equal(win ? 1f : 0f, screen.transform.Find("Font_Win").GetComponent<UISprite>().alpha);
					Assert.Equal(win ? 0f : 1f, screen.transform.Find("Font_Lose").GetComponent<UISprite>().alpha);
					Assert.Equal(win ? 0.5f : 1f, screen.transform.Find("Chara_R").GetComponent<UISprite>().color.r);	// the loser greys
					Assert.Equal(win ? 1f : 0.5f, screen.transform.Find("Chara_L").GetComponent<UISprite>().color.r);
					Tap();
					Assert.Equal(win ? 1230 : 1180, Number(Screen<PvP.Menu.MenuEventInfoView>().gameObject, "Num_Trophy_Set01"));
				}
				finally { server.Stop(); }
			}
		}

		// The defence's units are on the enemy side: the opponent's unit 2 at (6,3) fires along its row toward -x, at the attacker.
		[Fact]
		public void ADefenceUnitFiresAtTheAttackerInLineWithIt()
		{
			var server = BootScene(seed: d => Drop(d["pvp"], "log_data"));
			try
			{
				Click(OpenOpponent(), "RankMatch_Set/Btn_Challenge");
				Assert.True(Engine.RunUntil(() => Battle.InputPhase.IsWaitingUserInput(), 6000));
				Battle.ObjectBase defence = GridInput.GridManager.Instance.gridDataMap[6, 3].obj;
				Battle.Weapon rifle = defence.weapons[0];
				rifle.ConfirmInRangeTargets(Battle.DataAccessor.Instance);
				Assert.True(rifle.IsInRangeTarget(Battle.DataAccessor.Instance.objectList.GetObject(2)));	// the attacker's unit 2 at (1,3)
			}
			finally { server.Stop(); }
		}

		// An attack has its map mission's turns (PvPMissionParam: 20), counted down on the HUD; one still going when they are used up is lost.
		[Fact]
		public void AttackPastItsTurnLimitIsLost()
		{
			var server = BootScene(seed: d => Drop(d["pvp"], "log_data"));
			try
			{
				Click(OpenOpponent(), "RankMatch_Set/Btn_Challenge");
				Assert.True(Engine.RunUntil(() => Battle.InputPhase.IsWaitingUserInput(), 6000));
				Assert.Equal("20", Engine.FindPath("2DUI/IngameUI_Set02/PvPLastTurn").GetComponent<UILabel>().text);
				Battle.DataAccessor.Instance.totalTurnCount = 20;	// the last turn
				Assert.True(Battle.InputPhase.RequestEndInput());
				Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/PvPResult_Set01") != null, 6000));
				Assert.Equal(2, (int)server.State.Data["pvp"]["logs"][1]["battle_flg"]);
			}
			finally { server.Stop(); }
		}

		// A replay picked from the battle log (the record screen's replay button) plays the recorded attack: the same unit moves
		// to the same cell, the surrender comes in the same turn and ends it as the same loss, and it returns to the record screen.
		[Fact]
		public void ReplayFromTheBattleLogPlaysTheRecordedAttackToTheSameEnd()
		{
			var server = BootScene(seed: d => Drop(d["pvp"], "log_data"));
			try
			{
				UserInfo.Instance.UpdateUnitList();	// as My page does on the way to the PvP menu
				Click(OpenOpponent(), "RankMatch_Set/Btn_Challenge");
				Assert.True(Engine.RunUntil(() => Battle.InputPhase.IsWaitingUserInput(), 6000));
				Assert.True(Battle.InputPhase.RequestMove(1, new Vector3(3, 0, 4)));	// unit 1 from (1,4)
				Assert.True(Engine.RunUntil(() => Moved(), 600));
				Assert.True(Engine.RunUntil(() => Battle.InputPhase.IsWaitingUserInput(), 6000));
				int turn = Battle.DataAccessor.Instance.totalTurnCount;
				Surrender();
				GameObject screen = null;
				Assert.True(Engine.RunUntil(() => (screen = Engine.FindPath("2DUI/PvPResult_Set01")) != null && screen.transform.Find("Font_TouchScreen").gameObject.activeSelf, 3000));
				Tap();
				Click(Screen<PvP.Menu.MenuEventInfoView>().gameObject, "Btn_Record");
				GameObject view = Screen<PvP.Menu.MenuRecordView>().gameObject;
				Click(view.transform.Find("Log_Set/LogListScroll_View/Grid").GetChild(0).gameObject, "Btn_Replay");

				Assert.True(Engine.RunUntil(() => Battle.Recorder.ConfirmObject()?.IsPlayMode() == true && Moved(), 6000));
				Assert.Equal(Battle.Mode.PVP_REPLAY, BattleDataInfo.InitBattleDataInfo.battleMode);
				CommonDlgCtrl002 retreat = null;		// the replay stops at the recorded surrender and shows it
				Assert.True(Engine.RunUntil(() => (retreat = Object.FindObjectOfType<CommonDlgCtrl002>()) != null, 6000));
				Battle.DataAccessor replay = Battle.DataAccessor.Instance;
				Assert.Equal(turn, replay.totalTurnCount);
				Click(retreat.gameObject, "Btn_Dialog_C");
				Screen<PvP.Menu.MenuRecordView>();
				Assert.Equal(Battle.Infomation.WAVE_RESULT.PLAYER_LOSE, replay.result);
			}
			finally { server.Stop(); }
		}

		// A tap on the screen (the result screen's way on).
		static void Tap()
		{
			Engine.SetMouse(Vector3.zero, true);
			Engine.RunFrames(1);
			Engine.SetMouse(Vector3.zero, false);
		}

		// Unit 1 of the battle stands on the cell it was moved to.
		static bool Moved() { Battle.ObjectBase unit = Battle.DataAccessor.Instance.objectList.GetObject(1); return unit != null && unit.GetGridPosition() == new Vector3(3, 0, 4); }

		// The battle's PvP menu, its surrender, and yes to the question.
		static void Surrender()
		{
			MenuDlgCreate menuButton = UIMgr.BattleUIManager.Instance.GetMenuDlgCreate();
			menuButton.OnClick();
			PvP.UI.MenuDlg001 menu = null;
			Assert.True(Engine.RunUntil(() => (menu = Object.FindObjectOfType<PvP.UI.MenuDlg001>()) != null && menuButton.EnableClick, 600));
			Assert.Equal("Rival Aoi", Label(menu.gameObject, "Lavel_Set/Label_Player_R"));
			Engine.Click(menu.transform.Find("Btn_Dialog_Surrender").gameObject);
			PvP.UI.MenuDlg004 question = null;
			Assert.True(Engine.RunUntil(() => (question = Object.FindObjectOfType<PvP.UI.MenuDlg004>()) != null && menuButton.EnableClick, 600));
			Engine.Click(question.transform.Find("Btn_Dialog_Yes").gameObject);
		}

		// A number shown left-aligned: the first child holds the highest digit.
		static string LeftNumber(GameObject root, string path)
		{
			return string.Concat(root.transform.Find(path).Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.GetComponent<UISprite>().spriteName.Last()));
		}
	}
}
