using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The shop scene ("Shop") from the start's boot against the game server stand-in (user: 50 diamonds, AP 30 at rank 10
	// whose maximum is 40, unit box 100; ShopParam: AP and box cost 5 diamonds, box +5 up to 300; products dia_001 60 for
	// 120 and dia_002 520 for 980; no birthday registered; a campaign running). The store stand-in never takes payment.
	public class ShopTests
	{
		const int Port = 18186;
		const string Top = "2DUI/ShopTop_BtnList/";

		static GameServer.Server Boot(System.Action<LitJson.JsonData> seed = null)
		{
			var server = TestDevice.Server(Port);
			seed?.Invoke(server.State.Data);
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			Prime31.GoogleIAB.testPurchaseSucceeds = false;
			Start.StartScenes.Boot("Shop");
			if (!Engine.RunUntil(() => Engine.FindPath(Top + "Btn_ShopTop_001_Set01/Btn_ShopTop_001") != null && Ready(), 3000))
			{
				server.Stop();
				Assert.Fail("the shop top did not open");
			}
			Engine.RunFrames(30);
			return server;
		}

		static bool Ready() { return !NetworkManager.instance.IsRunning() && !ErrorDlgManager.instance.IsRegisteredError(); }

		static void Click(string path)
		{
			GameObject g = Engine.FindPath(path);
			Assert.NotNull(g);
			Engine.Click(g);
			Engine.RunFrames(30);
		}

		// The open common dialog's text; it is closed with the given button.
		static string Dialog(string button)
		{
			CommonDlgCtrl002 dlg = null;
			Assert.True(Engine.RunUntil(() => (dlg = Object.FindObjectOfType<CommonDlgCtrl002>()) != null && Ready(), 600));
			string text = dlg.transform.Find("Label_Text_001").GetComponent<UILabel>().text;
			Engine.Click(dlg.transform.Find(button).gameObject);
			Engine.RunUntil(() => Object.FindObjectOfType<CommonDlgCtrl002>() == null && Ready(), 600);
			Engine.RunFrames(30);
			return text;
		}

		// The active copy of a birthday dialog (the entry one is hidden while the confirm one is open).
		static Transform AgeDialog(string name)
		{
			return Engine.FindPath("2DUI/dlgPanel").GetComponentsInChildren<Transform>().First(t => t.name == name && t.gameObject.activeInHierarchy);
		}

		// Drags the year or month list up to the n-th entry (entries are 40 apart; the list centres on the nearest) and closes the picker.
		static void Pick(string button, string list, int n)
		{
			Engine.Click(AgeDialog("Win_AgeDialog_001").Find("Btn_Set/" + button).gameObject);
			Engine.RunFrames(30);
			Transform picker = AgeDialog("Win_BirthDaySelect_001");
			Engine.Drag(picker.Find(list).parent.gameObject, new Vector2(0, 40 * n - 5));
			Engine.Click(picker.Find("Btn_Dialog_C").gameObject);
			Engine.RunFrames(60);
		}

		static string Label(string path) { return Engine.FindPath(path).GetComponent<UILabel>().text; }

		[Fact]
		public void BirthdayIsRegisteredAndTheListShowsTheLimitForTheAge()
		{
			var server = Boot();
			try
			{
				Click(Top + "Btn_ShopTop_001_Set01/Btn_ShopTop_001");
				Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/dlgPanel/Win_AgeDialog_001") != null && Ready(), 600));
				Pick("Btn_BirthYear", "Scroll ViewYear/BirthYear_Set", 2);		// 2015
				Pick("Btn_BirthMonth", "Scroll ViewMonth/BirthMonth_Set", 1);	// 6
				Engine.Click(AgeDialog("Win_AgeDialog_001").Find("Btn_Dialog_R").gameObject);
				Engine.RunFrames(30);
				Engine.Click(AgeDialog("Win_AgeDialog_001").Find("Btn_Dialog_R").gameObject);		// the confirm dialog

				Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/ShopBuyDia_Set01") != null && Ready(), 600));
				Engine.RunFrames(30);
				Assert.Equal("2015-06", (string)server.State.Data["shop"]["birthday"]);
				Assert.Equal("Monthly limit for your age: 5000 (used this month: 0)", Label("2DUI/ShopBuyDia_Set01/Label_Limit"));
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void DiamondListShowsTheProductsAndTheCampaignAndAPurchaseEndsUnpaid()
		{
			var server = Boot(d => d["shop"]["birthday"] = "1990-01");
			try
			{
				Click(Top + "Btn_ShopTop_001_Set01/Btn_ShopTop_001");
				const string list = "2DUI/ShopBuyDia_Set01/";
				Assert.True(Engine.RunUntil(() => Engine.FindPath(list + "Grid/Dia_1") != null && Ready(), 600));
				Engine.RunFrames(30);
				Assert.Equal("60 Diamonds", Label(list + "Grid/Dia_0/Btn_ShopItem_001/Label_001"));
				Assert.Equal("520 Diamonds", Label(list + "Grid/Dia_1/Btn_ShopItem_001/Label_001"));
				Assert.True(Engine.FindPath(list + "Campaign_Banner").activeSelf);
				Assert.Equal("Campaign: bonus diamonds on every pack!", Label(list + "Campaign_Banner/Label_Campaign"));
				Assert.Equal("No monthly limit for your age.", Label(list + "Label_Limit"));

				Click(list + "Grid/Dia_0/Btn_ShopItem_001");
				Assert.Equal(g_db.UIMessageTable.get_message(571), Dialog("Btn_Dialog_C"));
				Assert.Equal(50, (int)server.State.Data["user"]["diamond"]);
				Assert.Equal(0, (int)server.State.Data["shop"]["charge_month"]);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void APurchasePastTheMonthlyLimitForTheAgeIsRefused()
		{
			var server = Boot(d => { d["shop"]["birthday"] = "2015-06"; d["shop"]["charge_month"] = 4500; });
			try
			{
				Click(Top + "Btn_ShopTop_001_Set01/Btn_ShopTop_001");
				const string list = "2DUI/ShopBuyDia_Set01/";
				Assert.True(Engine.RunUntil(() => Engine.FindPath(list + "Grid/Dia_1") != null && Ready(), 600));
				Engine.RunFrames(30);
				Assert.Equal("Monthly limit for your age: 5000 (used this month: 4500)", Label(list + "Label_Limit"));

				Click(list + "Grid/Dia_1/Btn_ShopItem_001");
				Assert.True(Engine.RunUntil(() => Engine.FindPath("ErrorDlgManager/ErrorDialog") != null, 600));
				Assert.Equal("This purchase would pass your monthly limit.", Label("ErrorDlgManager/ErrorDialog/Label_Text_001"));
				Click("ErrorDlgManager/ErrorDialog/Btn_Dialog_C");
				Assert.Equal("This purchase would pass your monthly limit of 5000 (used this month: 4500).", Dialog("Btn_Dialog_C"));
				Assert.Equal(50, (int)server.State.Data["user"]["diamond"]);
			}
			finally { server.Stop(); }
		}

		// Only a test's own call makes the store stand-in take payment.
		[Fact]
		public void APaidPurchaseIsSettledAndAddsTheDiamonds()
		{
			var server = Boot(d => d["shop"]["birthday"] = "1990-01");
			try
			{
				Prime31.GoogleIAB.testPurchaseSucceeds = true;
				Click(Top + "Btn_ShopTop_001_Set01/Btn_ShopTop_001");
				Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/ShopBuyDia_Set01/Grid/Dia_0") != null && Ready(), 600));
				Engine.RunFrames(30);
				Click("2DUI/ShopBuyDia_Set01/Grid/Dia_0/Btn_ShopItem_001");
				Assert.Equal(g_db.UIMessageTable.get_message(572), Dialog("Btn_Dialog_C"));
				Assert.Equal(110, (int)server.State.Data["user"]["diamond"]);
				Assert.Equal(120, (int)server.State.Data["shop"]["charge_month"]);
				Assert.Equal("110", Label("2DUI/FrontPanel/MainStatus_Win/Label_Dia_Num"));
			}
			finally
			{
				Prime31.GoogleIAB.testPurchaseSucceeds = false;
				server.Stop();
			}
		}

		[Fact]
		public void ApIsRecoveredForDiamonds()
		{
			var server = Boot();
			try
			{
				Click(Top + "Btn_ShopTop_003_Set01/Btn_ShopTop_003");
				Assert.Equal("Recover AP for 5 diamonds? (you have 50)", Dialog("Btn_Dialog_R"));
				Assert.Equal("AP recovered for 5 diamonds.", Dialog("Btn_Dialog_C"));
				Assert.Equal(40, (int)server.State.Data["user"]["ap"]);
				Assert.Equal(45, (int)server.State.Data["user"]["diamond"]);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void ApRecoveryIsRefusedWithoutEnoughDiamonds()
		{
			var server = Boot(d => d["user"]["diamond"] = 3);
			try
			{
				Click(Top + "Btn_ShopTop_003_Set01/Btn_ShopTop_003");
				Assert.Equal("Not enough diamonds: AP recovery needs 5 (you have 3).", Dialog("Btn_Dialog_C"));
				Assert.Equal(30, (int)server.State.Data["user"]["ap"]);
				Assert.Equal(3, (int)server.State.Data["user"]["diamond"]);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void UnitBoxIsExtendedForDiamonds()
		{
			var server = Boot();
			try
			{
				Click(Top + "Btn_ShopTop_002_Set01/Btn_ShopTop_002");
				Assert.Equal("Extend the unit box by 5 for diamonds? (now 100)", Dialog("Btn_Dialog_R"));
				Assert.Equal("The unit box is now 105.", Dialog("Btn_Dialog_C"));
				Assert.Equal(105, (int)server.State.Data["user"]["max_unit"]);
				Assert.Equal(45, (int)server.State.Data["user"]["diamond"]);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void BackKeyReturnsToMyPage()
		{
			var server = Boot();
			try
			{
				Engine.PressKey(KeyCode.Escape);
				Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains("Mypage"), 600));
			}
			finally { server.Stop(); }
		}
	}
}
