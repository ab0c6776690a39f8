// Unit menu jobs against the game server stand-in (in this process, its own port): the screens from My page (menu top, formation,
// overview, directory, sort and filter, build-up, evolution, sale, medals).
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UnitMenuTests
	{
		const int Port = 18185;

		// My page's unit button loads the unit menu scene, which opens on its top.
		static GameServer.Server OpenMenuTop(System.Action<GameServer.Server> state = null)
		{
			GameServer.Server server = TestDevice.Server(Port);
			state?.Invoke(server);
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			global::Start.StartScenes.Boot("Mypage");
			const string unit = "2DUI/FrontPanel/MyPage_Main/Btn_Unit";
			Assert.True(Engine.RunUntil(() => Engine.FindPath(unit) != null && !NetworkManager.instance.IsRunning(), 3000));
			Engine.RunFrames(100);
			Engine.Click(Engine.FindPath(unit));
			Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<composeScene.UnitMenuTop>() != null, 600));
			Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/SquadMenu_Set01") != null && !NetworkManager.instance.IsRunning(), 600));
			Engine.RunFrames(60);
			return server;
		}

		const string IconGrid = "2DUI/UnitIconList_Set01/Scroll View/Grid/";

		// Once no request runs: the screens take no input while one does.
		static void Click(string path)
		{
			Assert.True(Engine.RunUntil(() => !NetworkManager.instance.IsRunning(), 600));
			Assert.NotNull(Engine.FindPath(path));
			Engine.Click(Engine.FindPath(path));
			Engine.RunFrames(10);
		}

		// A menu item of the top; up when its screen is open.
		static void OpenItem(int item, System.Func<bool> open)
		{
			Click("2DUI/SquadMenu_Set01/Btn_SquadMenu_Set0" + item + "/Btn_SquadMenu_00" + item);
			Assert.True(Engine.RunUntil(() => open() && !NetworkManager.instance.IsRunning() && Object.FindObjectOfType<composeScene.UnitMenuBase>().IsActive(), 600));
			Engine.RunFrames(60);
		}

		static string Grid()
		{
			List<string> names = new List<string>();
			foreach (Transform t in Engine.FindPath("2DUI/UnitIconList_Set01/Scroll View/Grid").transform) names.Add(t.name);
			return string.Join(" ", names);
		}

		// Opens the sort/filter dialog from the list's sort button, presses the given buttons and closes it with OK.
		static void SortDialog(params string[] buttons)
		{
			const string dlg = "2DUI/dlgPanel/Win_UnitSortDialog_001";
			Engine.Click(Engine.FindPath("2DUI/UnitIconList_Set01/Btn_Sort"));
			Assert.True(Engine.RunUntil(() => Engine.FindPath(dlg).activeInHierarchy, 60));
			Engine.RunFrames(30);
			foreach (string b in buttons) { Engine.Click(Engine.FindPath(dlg + "/" + b)); Engine.RunFrames(5); }
			Engine.Click(Engine.FindPath(dlg + "/Btn_Dialog_000"));
			Assert.True(Engine.RunUntil(() => !Engine.FindPath(dlg).activeInHierarchy, 120));
			Engine.RunFrames(5);
		}

		// The overview lists the owned units (1: level 5 assault, 2: level 3 heavy, 3: level 1 assault, 4: level 50 assault); the dialog sorts
		// them by level (descending first, then the order button flips it) and filters them by class.
		[Fact]
		public void OverviewIsSortedAndFilteredByTheDialog()
		{
			GameServer.Server server = OpenMenuTop();
			try
			{
				Engine.Click(Engine.FindPath("2DUI/SquadMenu_Set01/Btn_SquadMenu_Set06/Btn_SquadMenu_006"));
				Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<composeScene.UnitMenuOverView>() != null && Engine.FindPath("2DUI/UnitIconList_Set01/Scroll View/Grid/Icon_3") != null, 600));
				Engine.RunFrames(60);
				SortDialog("Btn_Sort07");
				Assert.Equal("Icon_4 Icon_1 Icon_2 Icon_3", Grid());
				Assert.False(Engine.FindPath("2DUI/dlgPanel/Win_UnitSortDialog_001/Btn_Sort01").GetComponent<UIToggle>().value);	// the last key's toggle is off
				SortDialog("Btn_AscAndDesc");
				Assert.Equal("Icon_3 Icon_2 Icon_1 Icon_4", Grid());
				SortDialog("Btn_Arms_002");
				Assert.Equal("Icon_2", Grid());
			}
			finally { server.Stop(); }
		}

		// The directory lists the units seen (server state: directory ids 1-4, unit 2 heavy, the others assault) after fetching
		// them; its dialog offers seven sorts, the seventh the directory number (ascending first).
		[Fact]
		public void DirectoryIsFetchedSortedAndFiltered()
		{
			GameServer.Server server = OpenMenuTop();
			try
			{
				Engine.Click(Engine.FindPath("2DUI/SquadMenu_Set01/Btn_SquadMenu_Set07/Btn_SquadMenu_007"));
				Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<composeScene.UnitMenuAliceDirectory>() != null && Engine.FindPath("2DUI/UnitIconList_Set01/Scroll View/Grid/Icon_4") != null, 600));
				Engine.RunFrames(60);
				Assert.Equal("4", Engine.FindPath("2DUI/UnitIconList_Set01/Label_Count").GetComponent<UILabel>().text);
				SortDialog("Btn_Sort07");
				Assert.Equal("Icon_1 Icon_2 Icon_3 Icon_4", Grid());
				SortDialog("Btn_AscAndDesc");
				Assert.Equal("Icon_4 Icon_3 Icon_2 Icon_1", Grid());
				SortDialog("Btn_Arms_002");
				Assert.Equal("Icon_2", Grid());
			}
			finally { server.Stop(); }
		}

		// The formation screen shows the primary platoon (1: units 1 and 2); platoon 2 gets unit 3 as leader and unit 1 beside it,
		// and leaving the screen saves the decks and platoon 2 as the primary deck on the server.
		[Fact]
		public void PlatoonEditedOnTheScreenIsSaved()
		{
			GameServer.Server server = OpenMenuTop();
			try
			{
				const string panel = "2DUI/PlatoonInfo_Set01/", grid = "2DUI/UnitIconList_Set01/Scroll View/Grid/";
				System.Func<string, string> label = path => Engine.FindPath(panel + path).GetComponentInChildren<UILabel>().text;
				System.Action<string> click = path => { Engine.Click(Engine.FindPath(path)); Engine.RunFrames(5); };
				Engine.Click(Engine.FindPath("2DUI/SquadMenu_Set01/Btn_SquadMenu_Set01/Btn_SquadMenu_001"));
				Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<composeScene.UnitMenuCompose>() != null && Engine.FindPath(grid + "Icon_3") != null, 600));
				Engine.RunFrames(60);
				Assert.Equal("1", label("Label_PlatoonNo"));
				Assert.Equal("Lv5", label("Slot_01"));
				Assert.Equal("Lv3", label("Slot_02"));
				click(panel + "Btn_Next");
				Assert.Equal("2", label("Label_PlatoonNo"));
				click(panel + "Slot_01");
				click(grid + "Icon_3");
				click(panel + "Slot_02");
				click(grid + "Icon_1");
				Assert.Equal("Lv1", label("Slot_01"));
				Assert.Equal("Lv5", label("Slot_02"));
				click("2DUI/FrontPanel/Main_BackBtn");
				Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<composeScene.UnitMenuTop>() != null && !NetworkManager.instance.IsRunning(), 600));

				JsonData decks = server.State.Data["decks"];
				Assert.Equal(3, (int)decks[1]["unique_unit_id_list"][0]);
				Assert.Equal(1, (int)decks[1]["unique_unit_id_list"][1]);
				Assert.Equal(1, (int)decks[0]["unique_unit_id_list"][0]);
				Assert.Equal(2, (int)server.State.Data["user"]["primary_deck"]);
				Assert.False(ErrorDlgManager.instance.IsRegisteredError());
			}
			finally { server.Stop(); }
		}

		// Funds 150, unit 2 out of its platoon and a level-5 unit 5 (unit id 3): base unit 3 (level 1) takes unit 5 (500 exp) for
		// 100 funds (unit 1, in the platoon, is not taken); then unit 2 as material costs 100 per base level, more than the 50
		// left: the button is refused.
		[Fact]
		public void BuildupLevelsFromMaterialsAndIsRefusedWithoutMoney()
		{
			GameServer.Server server = OpenMenuTop(s =>
			{
				s.State.Data["user"]["money"] = 150;
				s.State.Data["decks"][0]["unique_unit_id_list"][1] = 0;
				JsonData unit = JsonMapper.ToObject(s.State.Data["units"][2].ToJson());
				unit["id"] = 5;
				unit["level"] = 5;
				s.State.Data["units"].Add(unit);
			});
			try
			{
				const string panel = "2DUI/BuildUp_Set01/";
				OpenItem(2, () => Object.FindObjectOfType<composeScene.UnitMenuBuildup>() != null && Engine.FindPath(IconGrid + "Icon_5") != null);
				Click(IconGrid + "Icon_3");
				Click(IconGrid + "Icon_1");		// the platoon's leader is no material
				Click(IconGrid + "Icon_5");
				Click(panel + "Btn_BuildUp");
				Click("2DUI/dlgPanel/Win_BuildUpConfirm_001/Btn_Yes");
				composeScene.UnitDialogBuildupResult result = Object.FindObjectOfType<composeScene.UnitDialogBuildupResult>();
				Assert.True(Engine.RunUntil(() => result.IsOpened(), 600));
				int level = 1, exp = 500;
				while (exp >= UnitDataCalculation.CalcExpGrowthParam(3, level + 1)) { exp -= UnitDataCalculation.CalcExpGrowthParam(3, ++level); }
				Assert.True(level > 1);
				Assert.Equal(level, UnitDataInfo.GetDataLevel(3));
				Assert.Equal(exp, UnitDataInfo.GetDataExp(3));
				Assert.Null(UnitDataInfo.GetUnitData(5));
				Assert.Equal(50, UserInfo.Instance.GetMoney());
				Assert.Equal("50", Engine.FindPath("2DUI/FrontPanel/MainStatus_Win/Label_Money_Num").GetComponent<UILabel>().text);	// the header follows
				Click("2DUI/dlgPanel/Win_BuildUpResult_001/Btn_Close");
				Assert.True(Engine.RunUntil(() => result.IsClosed(), 60));

				Click(IconGrid + "Icon_2");
				Assert.Equal("Not enough funds", Engine.FindPath(panel + "Btn_BuildUp/Label_BtnTxt").GetComponent<UILabel>().text);
				Click(panel + "Btn_BuildUp");
				Assert.False(Engine.FindPath("2DUI/dlgPanel/Win_BuildUpConfirm_001").activeInHierarchy);
				Assert.NotNull(UnitDataInfo.GetUnitData(2));
			}
			finally { server.Stop(); }
		}

		// The evolution screen's first visit runs its tutorial (OutgameTutorialParam task type 8): two messages, each
		// ended by a touch; then the screen takes input and the server has the tutorial's end.
		[Fact]
		public void EvolutionTutorialRunsOnTheFirstVisitThenTheScreenTakesInput()
		{
			GameServer.Server server = OpenMenuTop();
			try
			{
				UserInfo.curTutorial = string.Empty;
				Click("2DUI/SquadMenu_Set01/Btn_SquadMenu_Set03/Btn_SquadMenu_003");
				const string message = "2DUI/dlgPanel/win_Tutorial_Commentary/Label_text_Commentary";
				foreach (string text in new[] { "Evolution: a unit at its level cap becomes a new unit, for medals and elixir.", "Pick a unit at its level cap from the list." })
				{
					Assert.True(Engine.RunUntil(() => Engine.FindPath(message) is GameObject m && m.GetComponent<UILabel>().text == text, 600));
					Engine.SetTouch(new Vector2(300, 300), true);
					Engine.Frame();
					Engine.SetTouch(new Vector2(300, 300), false);
					Engine.Frame();
				}
				Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<composeScene.UnitMenuEvolution>().IsActive() && !NetworkManager.instance.IsRunning(), 600));
				Assert.Equal("[8]", server.State.Data["tutorials_ended"].ToJson());
			}
			finally { server.Stop(); }
		}

		// The seed's unit 4 (unit id 1) at its level cap (50) with 1010 elixir: chosen and evolved, it becomes unit id 2 at level 1
		// for a medal 10, a medal 11 and 1000 elixir (EvolutionType 1), and the detail of the new unit opens; back in the list,
		// which is fetched again, only unit 1 is left to evolve and the count says so. A tap on the evolved form's icon keeps the choice.
		[Fact]
		public void MaxLevelUnitEvolvesWithMedalsAndElixir()
		{
			GameServer.Server server = OpenMenuTop();
			try
			{
				OpenItem(3, () => Object.FindObjectOfType<composeScene.UnitMenuEvolution>() != null && Engine.FindPath(IconGrid + "Icon_4") != null);
				Click(IconGrid + "Icon_4");
				Click("2DUI/UnitEvolution_Set01/FaceIcon_SelectedSet/BB_UnitIcon_R/Btn_UnitIcon_001(Clone)");
				Click("2DUI/UnitEvolution_Set01/Btn_UnitEvolution");
				Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<UnitDetail.UnitDetailMain2>() != null, 600));
				Engine.RunFrames(120);
				Assert.Equal("Beth", Engine.FindPath("2DUI/UnitDetailBase/Status_Set/Label_UnitName").GetComponent<UILabel>().text);
				Assert.Equal("1/60", Engine.FindPath("2DUI/UnitDetailBase/Status_Set/Label_Lv").GetComponent<UILabel>().text);
				Click("2DUI/FrontPanel/Main_BackBtn");
				Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<composeScene.UnitMenuEvolution>().IsActive() && !NetworkManager.instance.IsRunning(), 600));
				Assert.Equal("Icon_1", Grid());
				Assert.Equal("1", Engine.FindPath("2DUI/UnitIconList_Set01/Label_Count").GetComponent<UILabel>().text);
				Assert.Equal(2, UnitDataInfo.GetDataUnitId(4));
				Assert.Equal(1, UnitDataInfo.GetDataLevel(4));
				Assert.Equal(10, UserInfo.Instance.GetElixir());
				Assert.Equal(2, (int)server.State.Data["evolution_material"][0]);
				Assert.Equal(2, (int)server.State.Data["evolution_material"][1]);
			}
			finally { server.Stop(); }
		}

		// A user who owns no medals (an empty medal list): unit 4 at its cap needs a medal 10 and a medal 11, so the button
		// says medals are short and stays off.
		[Fact]
		public void EvolutionIsRefusedWithoutMedals()
		{
			GameServer.Server server = OpenMenuTop(s => s.State.Data["evolution_material"] = JsonMapper.ToObject("[]"));
			try
			{
				OpenItem(3, () => Object.FindObjectOfType<composeScene.UnitMenuEvolution>() != null && Engine.FindPath(IconGrid + "Icon_4") != null);
				Click(IconGrid + "Icon_4");
				Assert.Equal(g_db.UIMessageTable.get_message(0xc4), Engine.FindPath("2DUI/UnitEvolution_Set01/Btn_UnitEvolution/Label_BtnTxt").GetComponent<UILabel>().text);
				Assert.False(Engine.FindPath("2DUI/UnitEvolution_Set01/Btn_UnitEvolution").GetComponent<UIButton>().isEnabled);
			}
			finally { server.Stop(); }
		}

		// Units 2 (level 3) and 3 (level 1) taken out of their platoon: the sale screen sells both, funds 100 per level summed;
		// unit 1, the platoon's leader since the login's download, is refused.
		[Fact]
		public void SoldUnitsLeaveAndTheirFundsAreAdded()
		{
			GameServer.Server server = OpenMenuTop(s => { s.State.Data["decks"][0]["unique_unit_id_list"][1] = 0; s.State.Data["decks"][0]["unique_unit_id_list"][2] = 0; });
			try
			{
				OpenItem(4, () => Object.FindObjectOfType<composeScene.UnitMenuTransfer>() != null && Engine.FindPath(IconGrid + "Icon_3") != null);
				Click(IconGrid + "Icon_1");
				Click(IconGrid + "Icon_2");
				Click(IconGrid + "Icon_3");
				Click("2DUI/UnitTransfer_Set01/Btn_Transfer");
				Click("2DUI/dlgPanel/UnitTransferDlg/Btn_Dialog_Yes");
				Assert.True(Engine.RunUntil(() => !NetworkManager.instance.IsRunning() && Engine.FindPath(IconGrid + "Icon_2") == null, 600));
				Assert.Equal(50000 + 100 * 3 + 100 * 1, UserInfo.Instance.GetMoney());
				Assert.Equal(50000 + 100 * 3 + 100 * 1, (int)server.State.Data["user"]["money"]);
				Assert.Equal(2, UnitDataInfo.GetUnitDataTotal());
			}
			finally { server.Stop(); }
		}

		// Seven medals 11: its button trades three of them for one medal 12 (ItemParam) once the dialog is confirmed. A trade the
		// server refuses first (its count fell to two meanwhile) shows the error and leaves the screen taking trades.
		[Fact]
		public void MedalsAreExchangedByTheItemTable()
		{
			GameServer.Server server = OpenMenuTop(s => s.State.Data["evolution_material"][1] = 7);
			try
			{
				OpenItem(5, () => Object.FindObjectOfType<composeScene.UnitMenuShowMedals>() != null && Engine.FindPath("2DUI/UnitMedal_Set01") != null);
				server.State.Data["evolution_material"][1] = 2;
				Click("2DUI/UnitMedal_Set01/Btn_Set01/Btn_Medal_002");
				Click("2DUI/dlgPanel/Win_MedalDialog_001/Win_Dialog_Set01/Btn_Dialog_R");
				Assert.True(Engine.RunUntil(() => Engine.FindPath("ErrorDlgManager/ErrorDialog") != null, 300));
				Click("ErrorDlgManager/ErrorDialog/Btn_Dialog_C");
				server.State.Data["evolution_material"][1] = 7;
				Click("2DUI/UnitMedal_Set01/Btn_Set01/Btn_Medal_002");
				Click("2DUI/dlgPanel/Win_MedalDialog_001/Win_Dialog_Set01/Btn_Dialog_R");
				Assert.True(Engine.RunUntil(() => !NetworkManager.instance.IsRunning(), 600));
				System.Func<int, string> count = n => Engine.FindPath("2DUI/UnitMedal_Set01/Btn_Set01/Btn_Medal_00" + n + "/Num_Medal_Set/Num_Medal_001").GetComponent<UISprite>().spriteName;
				Assert.Equal("Num_CostStock_001_04", count(2));
				Assert.Equal("Num_CostStock_001_01", count(3));
				Assert.Equal(4, (int)server.State.Data["evolution_material"][1]);
				Assert.Equal(1, (int)server.State.Data["evolution_material"][2]);
			}
			finally { server.Stop(); }
		}
	}
}
