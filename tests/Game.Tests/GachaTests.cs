using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The gacha scene ("Gacha") from the start's boot against the game server stand-in (user: 50 diamonds, units 1-3 owned, unit 4
	// only seen; state "gacha": tab 1 "Premium" (priority 2) holding "Premium Gacha" (priority 2) and "Unit 4 Pickup" (priority 1,
	// 1 unit for 5 diamonds, pool: unit 4), tab 2 "Friend" (priority 1); the tutorial's "Tutorial Gacha", unit 4 for free).
	public class GachaTests
	{
		const int Port = 18189;
		const string Top = "2DUI/GachaTop_Set01/";

		static GameServer.Server Boot(System.Action<LitJson.JsonData> seed = null, bool tutorial = false)
		{
			var server = TestDevice.Server(Port);
			seed?.Invoke(server.State.Data);
			server.Start();
			NewDevice(tutorial);
			Assert.True(Engine.RunUntil(() => Engine.FindPath(Top + "Tabs/Tab_0") != null && Ready(), 3000));
			Engine.RunFrames(10);
			return server;
		}

		// A fresh device (the start's set-up gives it the downloaded UI bundles) booted into the gacha.
		static void NewDevice(bool tutorial)
		{
			TestDevice.New("http://127.0.0.1:" + Port);
			UserInfo.isTutorial = tutorial;
			UserInfo.curTutorial = string.Empty;
			Start.StartScenes.Boot("Gacha");
		}

		static bool Ready() { return !NetworkManager.instance.IsRunning() && !ErrorDlgManager.instance.IsRegisteredError(); }

		static void Click(string path)
		{
			GameObject g = Engine.FindPath(path);
			Assert.NotNull(g);
			Engine.Click(g);
			Engine.RunFrames(5);
		}

		static string Label(string path) { return Engine.FindPath(path).GetComponent<UILabel>().text; }

		// The draw effect to its end: a flick up over the tanks, then each new unit's screen until it fades out; returns the result text.
		internal static string PlayEffect(int newUnits)
		{
			Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/GachaEffect/Gacha_Effect_01/Arrow_gatya") is GameObject a && a.activeInHierarchy, 600));
			Engine.SetTouch(new Vector2(200, 400), true);	// held until the effect waits for it (the lock-on step takes a second)
			Engine.RunFrames(90);
			Engine.SetTouch(new Vector2(200, 150), true);
			Engine.RunFrames(3);
			Engine.SetTouch(new Vector2(200, 150), false);
			for (int i = 0; i < newUnits; i++)
			{
				GimmickRarityStar stars = null;
				Assert.True(Engine.RunUntil(() => (stars = Object.FindObjectOfType<GimmickRarityStar>()) != null && stars.gameObject.activeInHierarchy && stars.IsFinished(), 900));
				Assert.True(Engine.RunUntil(() => !stars.gameObject.activeInHierarchy, 300));
			}
			Assert.True(Engine.RunUntil(() => Engine.FindPath(Top + "Result") is GameObject r && r.activeSelf, 900));
			return Label(Top + "Result/Label_Units");
		}

		[Fact]
		public void TheListShowsTabsAndGachasSortedByPriority()
		{
			var server = Boot();
			try
			{
				Assert.Equal("Scout", Label("2DUI/FrontPanel/Main_Header/Label_HeaderTitle_001"));
				Assert.Equal(2, Engine.FindPath(Top + "Tabs/Tab_0").GetComponent<Gacha.Tabparam>().id);	// Friend, priority 1
				Assert.Equal(1, Engine.FindPath(Top + "Tabs/Tab_1").GetComponent<Gacha.Tabparam>().id);	// Premium, priority 2
				Assert.Equal("Friend Gacha", Label(Top + "List/Gacha_0/Label_Banner"));
				Assert.Null(Engine.FindPath(Top + "List/Gacha_1"));
				Assert.Equal("50", Label(Top + "Label_Diamond"));

				Click(Top + "Tabs/Tab_1");
				Assert.Equal("Unit 4 Pickup", Label(Top + "List/Gacha_0/Label_Banner"));
				Assert.Equal("Premium Gacha", Label(Top + "List/Gacha_1/Label_Banner"));
				Assert.Equal("Draw 10", Label(Top + "List/Gacha_1/Btn_Gacha_2/Label_BtnTxt"));
				Assert.Equal("45", Label(Top + "List/Gacha_1/Btn_Gacha_2/Label_Cost"));
				Assert.False(Engine.FindPath(Top + "List/Gacha_0/Btn_Gacha_2").activeSelf);	// no second button
				Assert.True(Engine.FindPath(Top + "Tabs/Tab_1/tabActive").activeSelf);
				Assert.False(Engine.FindPath(Top + "Tabs/Tab_0/tabActive").activeSelf);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void ADrawTakesDiamondsAddsTheUnitsAndPlaysTheEffectToTheNewUnitScreen()
		{
			var server = Boot();
			try
			{
				Click(Top + "Tabs/Tab_1");
				Click(Top + "List/Gacha_0/Btn_Gacha_1");
				Assert.Equal(g_db.CharacterProfile.get_charName(g_db.UnitParam.profile(4)) + " (NEW)", PlayEffect(1));

				Assert.Equal(45, (int)server.State.Data["user"]["diamond"]);
				Assert.Equal(5, server.State.Data["units"].Count);
				Assert.Equal(45, UserInfo.Instance.GetDiamond());
				Assert.Equal("45", Label("2DUI/FrontPanel/MainStatus_Win/Label_Dia_Num"));
				Assert.Equal("45", Label(Top + "Label_Diamond"));
				Assert.Equal(5, UnitDataInfo.GetUnitDataTotal());
				Assert.Contains(UnitDataInfo.GetUnitDataListKeys(), k => UnitDataInfo.GetUnitData(k).UnitId == 4);
				Assert.Equal(2, (int)((LitJson.JsonData)server.State.Data["directory"])[3]["open_state"]);

				// The same unit again: owned now, so no new-unit screen.
				Click(Top + "Result/Btn_OK");
				Click(Top + "Tabs/Tab_1");
				Click(Top + "List/Gacha_0/Btn_Gacha_1");
				Assert.Equal(g_db.CharacterProfile.get_charName(g_db.UnitParam.profile(4)), PlayEffect(0));
				Assert.Equal(40, (int)server.State.Data["user"]["diamond"]);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void ADrawWithoutEnoughDiamondsShowsTheError()
		{
			var server = Boot(d => d["user"]["diamond"] = 3);
			try
			{
				Click(Top + "Tabs/Tab_1");
				Click(Top + "List/Gacha_0/Btn_Gacha_1");
				Assert.True(Engine.RunUntil(() => Engine.FindPath("ErrorDlgManager/ErrorDialog") != null, 300));
				Assert.Equal("Not enough diamonds.", Label("ErrorDlgManager/ErrorDialog/Label_Text_001"));
				Click("ErrorDlgManager/ErrorDialog/Btn_Dialog_C");
				Engine.RunFrames(30);

				Assert.Equal(3, (int)server.State.Data["user"]["diamond"]);
				Assert.Equal(4, server.State.Data["units"].Count);
				Assert.False(Engine.FindPath("2DUI/GachaEffect/Gacha_Effect_01").activeSelf);
				Assert.True(Engine.FindPath(Top + "List/Gacha_0").activeInHierarchy);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void ADrawWithAFullUnitBoxOffersTheShopAndTakesSaleToTheUnitMenu()
		{
			var server = Boot(d => d["user"]["max_unit"] = d["units"].Count - 1);
			try
			{
				UserInfo.Instance.UpdateUnitList();	// the box as My page, the way in, has taken it from the user data
				Click(Top + "Tabs/Tab_1");
				Click(Top + "List/Gacha_0/Btn_Gacha_1");
				const string dlg = "2DUI/dlgPanel/Win_UnitOverDialog_001/";
				Assert.True(Engine.RunUntil(() => Engine.FindPath(dlg + "Btn_Dialog_R") != null, 300));
				Assert.Null(Engine.FindPath("ErrorDlgManager/ErrorDialog"));
				Assert.Equal("Shop", Label(dlg + "Btn_Dialog_L/Label_BtnTxt"));
				Assert.Contains("(1 over)", Label(dlg + "Label_Text_001"));	// units beyond the box, as the server counts them
				Engine.RunFrames(100);	// input opens with the dialog's fade-in
				Click(dlg + "Btn_Dialog_R");
				Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<composeScene.UnitMenuTransfer>() != null, 600));
				Assert.Equal(4, server.State.Data["units"].Count);
				Assert.Equal(50, (int)server.State.Data["user"]["diamond"]);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void TheTutorialGachaRunsOnceAndMovesTheTutorialOn()
		{
			var server = Boot(null, true);
			try
			{
				Assert.Equal("Tutorial Gacha", Label(Top + "List/Gacha_0/Label_Banner"));
				Click(Top + "List/Gacha_0/Btn_Gacha_1");
				PlayEffect(1);
				Assert.Equal("TUTORIAL_SESSION_007", UserInfo.curTutorial);
				Assert.Equal(1, (int)server.State.Data["gacha"]["tutorial"]["done"]);
				Assert.Equal(5, server.State.Data["units"].Count);
				Assert.Equal(50, (int)server.State.Data["user"]["diamond"]);
				Click(Top + "Result/Btn_OK");
				Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains("Mypage"), 300));

				// Once drawn, the tutorial's gacha scene goes straight on to My page.
				NewDevice(true);
				Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains("Mypage"), 3000));
				Assert.Equal(5, server.State.Data["units"].Count);
			}
			finally { server.Stop(); }
		}
	}
}
