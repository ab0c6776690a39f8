using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Title (tutorial name entry) and My page, booted as the start boots them, against the game server stand-in.
	public class TitleAndMyPageTests
	{
		const int Port = 18187;

		static GameServer.Server NewServer(string userName)
		{
			var server = TestDevice.Server(Port);
			server.State.Data["user"]["name"] = userName;
			server.Start();
			return server;
		}

		// A fresh device (it holds the downloaded UI bundles, data/bundles) booted as the start boots it.
		static string NewDevice()
		{
			string run = TestDevice.New("http://127.0.0.1:" + Port);
			Start.StartScenes.Boot("Title");
			return run;
		}

		static string Text(string path) { return Engine.FindPath(path).GetComponent<UILabel>().text; }

		const string NameDialog = "2DUI/dlgPanel/Win_TutorialNameInput";

		// Once the name dialog has opened: types the name into its field, presses OK and confirms; returns the confirm text.
		static string EnterName(string name)
		{
			Assert.True(Engine.RunUntil(() => Engine.FindPath(NameDialog) is GameObject d && d.activeSelf && d.GetComponent<TweenAlpha>().tweenFactor == 1f
				&& d.transform.Find("Frame_Input_001").GetComponent<Tutorial.TutorialNameInput>() != null, 900));
			Assert.Equal("Commander name", Text(NameDialog + "/Label_DialogHeader"));
			Engine.FindPath(NameDialog + "/Frame_Input_001").GetComponent<Tutorial.TutorialNameInput>().value = name;
			Engine.Click(Engine.FindPath(NameDialog + "/Btn_Dialog_C"));
			Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/dlgPanel/Win_Dialog_002") != null, 100));
			string confirm = Text("2DUI/dlgPanel/Win_Dialog_002/Label_Text_001");
			Engine.Click(Engine.FindPath("2DUI/dlgPanel/Win_Dialog_002/Btn_Dialog_R"));
			return confirm;
		}

		static MyPageMain WaitMyPage()
		{
			MyPageMain main = null;
			Assert.True(Engine.RunUntil(() => (main = Object.FindObjectOfType<MyPageMain>()) != null && main.IsReady, 900));
			return main;
		}

		// A user without a name goes through the name entry; the server takes the name, the title starts again and
		// the tutorial goes on: the tutorial gacha's free draw, My page with the new name, and the unit menu, whose
		// tutorial branch ends the tutorial (tutorial_progress).
		[Fact]
		public void NewUserEntersNameAndGoesThroughTheTutorial()
		{
			var server = NewServer("");
			try
			{
				NewDevice();
				Assert.Equal("Call you \"Hayate\"?", EnterName("Hayate"));
				const string draw = "2DUI/GachaTop_Set01/List/Gacha_0/Btn_Gacha_1";
				Assert.True(Engine.RunUntil(() => Engine.FindPath(draw) != null && !NetworkManager.instance.IsRunning(), 900));
				Assert.Equal("Hayate", (string)server.State.Data["user"]["name"]);
				Engine.RunFrames(10);
				Engine.Click(Engine.FindPath(draw));
				GachaTests.PlayEffect(1);
				Engine.Click(Engine.FindPath("2DUI/GachaTop_Set01/Result/Btn_OK"));
				WaitMyPage();
				Assert.Equal(new[] { "Title", "Title", "Gacha", "Mypage" }, Start.StartScenes.Loaded);
				Assert.Equal("Hayate", Text("2DUI/FrontPanel/MainStatus_Win/Font_PlayerName"));
				Assert.True(UserInfo.isTutorial);
				Engine.RunFrames(100);
				Engine.Click(Engine.FindPath("2DUI/FrontPanel/MyPage_Main/Btn_Unit"));
				Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/SquadMenu_Set01") != null && !NetworkManager.instance.IsRunning(), 900));
				Assert.False(UserInfo.isTutorial);
				Assert.Equal("[1]", server.State.Data["tutorials_ended"].ToJson());
			}
			finally { server.Stop(); }
		}

		// With no server the user download fails: the network error dialog, whose OK sends the request again; no name entry.
		[Fact]
		public void NoServerShowsTheNetworkErrorDialog()
		{
			TestDevice.New();
			Start.StartScenes.Boot("Title");
			GameObject first = null;
			Assert.True(Engine.RunUntil(() => (first = GameObject.Find("ErrorDialog")) != null, 900));
			Assert.Equal("Could not connect to the server.", first.transform.Find("Label_Text_001").GetComponent<UILabel>().text);
			Assert.False(first.transform.Find("Btn_Dialog_L").gameObject.activeSelf || first.transform.Find("Btn_Dialog_R").gameObject.activeSelf);	// its OK alone
			Engine.Click(first.transform.Find("Btn_Dialog_C").gameObject);
			Assert.True(Engine.RunUntil(() => GameObject.Find("ErrorDialog") is GameObject again && again != first, 900));
			Assert.Null(Engine.FindPath(NameDialog));
		}

		// A blank name and a name with an NG word are refused with the server's dialog, one each; after it the name
		// field is offered again and a good name goes through.
		[Fact]
		public void BlankAndNgNamesAreRefusedAndEnteredAgain()
		{
			var server = NewServer("");
			try
			{
				NewDevice();
				foreach (var (name, message) in new[] { ("   ", "Enter a name."), ("myNGWORD", "This name contains a word that cannot be used.") })
				{
					EnterName(name);
					var shown = new List<string>();
					Assert.True(Engine.RunUntil(() => GameObject.Find("ErrorDialog") != null, 300));
					while (GameObject.Find("ErrorDialog") is GameObject err)
					{
						shown.Add(err.transform.Find("Label_Text_001").GetComponent<UILabel>().text);
						Engine.Click(err.transform.Find("Btn_Dialog_C").gameObject);
						Engine.RunFrames(2);
					}
					Assert.Equal(new[] { message }, shown);
					Assert.Equal("", (string)server.State.Data["user"]["name"]);
				}
				EnterName("Hayate");
				Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains("Gacha"), 900));
				Assert.Equal("Hayate", (string)server.State.Data["user"]["name"]);
			}
			finally { server.Stop(); }
		}

		// A named user goes straight to My page: the header from the server's user, the counts of friend requests,
		// presents and quests, the banners with their (blank) downloaded images, the unit actors and the notice, which,
		// once seen, does not come back on the next start of the same device.
		[Fact]
		public void MyPageShowsUserCountsBannersAndNotice()
		{
			var server = NewServer("Player");
			try
			{
				string run = NewDevice();
				var main = WaitMyPage();
				Assert.Equal(new[] { "Title", "Mypage" }, Start.StartScenes.Loaded);
				string status = "2DUI/FrontPanel/MainStatus_Win/";
				Assert.Equal("Player", Text(status + "Font_PlayerName"));
				Assert.Equal("10", Text(status + "Label_Rank_Num"));
				Assert.Equal("30/40", Text(status + "Label_AP_Num"));
				Assert.Equal("50000", Text(status + "Label_Money_Num"));
				Assert.Equal("50", Text(status + "Label_Dia_Num"));
				string page = "2DUI/FrontPanel/MyPage_Main/";
				Assert.Equal("2", Text(page + "Btn_Friend/Label_Badge"));
				Assert.Equal("2", Text(page + "Btn_Present/Label_Badge"));
				Assert.Equal("2", Text(page + "Btn_Quest/Label_Badge"));
				Assert.Equal("120", Text(page + "Label_SupportPoint"));
				Assert.True(Engine.FindPath(page + "Label_LoginBonus").activeSelf);

				var banners = Object.FindObjectsOfType<MyPage.RotationBanner>();
				Assert.Equal(3, banners.Length);
				Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<MyPage.RotationBanner>().All(b => b.GetComponentInChildren<UITexture>().mainTexture != null), 900));	// the scroll replaces them
				Assert.Equal(3, Engine.FindPath("MyPageUnits").transform.childCount);

				var notice = "2DUI/dlgPanel/PopUpDlg";
				Assert.True(Engine.RunUntil(() => Engine.FindPath(notice) != null && Text(notice + "/Label_Text_002") != "", 100));
				Assert.Equal("Welcome back, commander. The spring campaign has started.", Text(notice + "/Label_Text_002"));
				Engine.RunFrames(10);
				Engine.Click(Engine.FindPath(notice + "/Btn_Dialog_C"));
				Assert.True(Engine.RunUntil(() => Engine.FindPath(notice) == null, 100));
				Assert.True(main.IsPopUpEnd);

				TestDevice.Restart(run, "http://127.0.0.1:" + Port);
				Start.StartScenes.Boot("Title");
				main = WaitMyPage();
				Assert.True(Engine.RunUntil(() => main.IsPopUpEnd, 100));
				Assert.Null(Engine.FindPath(notice));
			}
			finally { server.Stop(); }
		}

		// A tutorial step names its piece of the tutorial UI pack by object name (OutgameTutorialParam row 1 shows the
		// touch icon): the piece is copied out of the pack onto the dialog panel and the chain ends.
		[Fact]
		public void TutorialStepShowsItsPieceFromThePack()
		{
			var server = NewServer("Player");
			try
			{
				NewDevice();
				WaitMyPage();
				var tutorial = Tutorial.OutGameTutorialSystem.instance;
				Assert.True(Engine.RunUntil(() => tutorial.tutorialPackedObject != null, 100));
				tutorial.StartTutorialTask(1);
				Assert.True(Engine.RunUntil(() => !tutorial.isRunning, 100));
				Assert.NotNull(Engine.FindPath("2DUI/dlgPanel/TouchIcon_Tutorial/Icon_Rotate"));
			}
			finally { server.Stop(); }
		}

		// The centre banner (a scout banner) and each menu button ask for their scene; the test comes back to My
		// page through CommonMoveScene as the other screens' back buttons do.
		[Fact]
		public void BannerTapAndMenuButtonsReachTheirScenes()
		{
			var server = NewServer("Player");
			try
			{
				NewDevice();
				WaitMyPage();
				var centre = Object.FindObjectsOfType<MyPage.RotationBanner>().First(b => b.transform.localPosition.x == 0);
				Engine.Click(centre.gameObject);
				Engine.RunFrames(2);
				Assert.Equal("Gacha", Engine.SceneName);

				var menu = new Dictionary<string, string> {
					["Btn_Unit"] = "UnitCompose", ["Btn_Gacha"] = "Gacha", ["Btn_Shop"] = "Shop", ["Btn_Quest"] = "Quest",
					["Btn_Sortie"] = "Select_Stage", ["Btn_PvP"] = "PVP", ["Btn_Friend"] = "Friend", ["Btn_Guild"] = "Guild",
					["Btn_Option"] = "Option",
				};
				foreach (var (button, scene) in menu)
				{
					Common.Menu.CommonMoveScene.MoveScene("Mypage");
					WaitMyPage();
					Engine.Click(Engine.FindPath("2DUI/FrontPanel/MyPage_Main/" + button));
					Engine.RunFrames(2);
					Assert.Equal(scene, Engine.SceneName);
				}
			}
			finally { server.Stop(); }
		}
	}
}
