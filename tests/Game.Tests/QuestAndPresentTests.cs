using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class QuestAndPresentTests
	{
		/// <summary>
		/// Differs from the ports of the other test classes.
		/// </summary>
		const int Port = 18183;

		static GameServer.Server StartServer()
		{
			var server = TestDevice.Server(Port);
			server.Start();
			// The device is made after the server starts and points at its loopback address.
			TestDevice.New("http://127.0.0.1:" + Port);
			return server;
		}

		// The quest scene booted through the start, once its lists are built.
		static Quest.Main BootQuest()
		{
			Start.StartScenes.Boot("Quest");
			// QuestMain appears before its lists are built, so IsReady is awaited as well.
			Assert.True(Engine.RunUntil(() => Engine.FindPath("QuestMain") != null, 600));
			var main = Engine.FindPath("QuestMain").GetComponent<Quest.Main>();
			Assert.True(Engine.RunUntil(() => main.IsReady, 600));
			return main;
		}

		// Visible rows under a list's grid: the texts of the named labels of each.
		static List<string> Rows(string grid, params string[] labels)
		{
			// Each active row becomes one string of its labels' texts joined by "|", such as
			// "Clear one stage|0/1" for the title and progress labels.
			var rows = new List<string>();
			Transform g = Engine.FindPath(grid).transform;
			for (int i = 0; i < g.childCount; i++)
			{
				Transform row = g.GetChild(i);
				// Rows a list keeps hidden are skipped, so only shown rows count.
				if (!row.gameObject.activeSelf) continue;
				var texts = new List<string>();
				foreach (string l in labels) texts.Add(FindChild(row, l).GetComponent<UILabel>().text);
				rows.Add(string.Join("|", texts));
			}
			// Sorted so the expected lists do not depend on the grid's order.
			rows.Sort();
			return rows;
		}

		/// <summary>
		/// Depth-first search through active objects only, starting with t itself; a name found
		/// only under inactive objects gives null.
		/// </summary>
		static Transform FindChild(Transform t, string name)
		{
			if (t.name == name) return t;
			for (int i = 0; i < t.childCount; i++)
			{
				if (!t.GetChild(i).gameObject.activeSelf) continue;
				Transform f = FindChild(t.GetChild(i), name);
				if (f != null) return f;
			}
			return null;
		}

		static void Click(string path)
		{
			GameObject g = Engine.FindPath(path);
			Assert.NotNull(g);
			Engine.Click(g);
		}

		/// <summary>
		/// The grid that holds the quests not yet received, in the main or limited tab.
		/// </summary>
		const string MainGrid = "2DUI/Win_MissionDialog/Win_MissionDialog_001/SearchScroll View/Grid";
		const string ReceivedGrid = "2DUI/Win_MissionDialog/Win_MissionDialog_004/receiveScroll View/Grid";

		[Fact]
		public void QuestListShowsOpenAndClearedQuestsWithProgress()
		{
			var server = StartServer();
			try
			{
				BootQuest();
				// Sorted: the open quest with 0 of 1 done comes before the cleared one with 5 of
				// 5.
				Assert.Equal(new List<string> { "Clear one stage|0/1", "Win five battles|5/5" }, Rows(MainGrid, "Label_TitleName", "Label_Progress"));
				// the cleared quest shows its "receive" mark, the open one does not
				foreach (string row in new[] { "Clear one stage", "Win five battles" })
				{
					Transform g = Engine.FindPath(MainGrid).transform;
					for (int i = 0; i < g.childCount; i++)
						if (g.GetChild(i).gameObject.activeSelf && FindChild(g.GetChild(i), "Label_TitleName").GetComponent<UILabel>().text == row)
							Assert.Equal(row == "Win five battles", FindChild(g.GetChild(i), "Receipt") != null);
				}

				// the limited tab holds the limited quest
				Click("2DUI/Win_MissionDialog/Win_MissionDialog_001/tab_LimitedQuest");
				// Switching tabs rebuilds the grid, which takes two frames.
				Engine.RunFrames(2);
				Assert.Equal(new List<string> { "Visit the event page" }, Rows(MainGrid, "Label_TitleName"));
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void ReceivingRewardsAddsThemToTheUserAndMovesTheQuestsToReceived()
		{
			var server = StartServer();
			try
			{
				var main = BootQuest();
				// Read before receiving so the reward of 5 can be checked as a difference.
				int diamond = UserInfo.Instance.GetDiamond();

				// one: tap the cleared quest's row
				Transform g = Engine.FindPath(MainGrid).transform;
				for (int i = 0; i < g.childCount; i++)
					if (g.GetChild(i).gameObject.activeSelf && FindChild(g.GetChild(i), "Label_TitleName").GetComponent<UILabel>().text == "Win five battles")
						Engine.Click(g.GetChild(i).gameObject);
				Assert.True(Engine.RunUntil(() => main.IsReady, 600));
				Assert.Equal(diamond + 5, UserInfo.Instance.GetDiamond());
				Assert.Equal((diamond + 5).ToString(), Engine.FindPath("2DUI/FrontPanel/MainStatus_Win/Label_Dia_Num").GetComponent<UILabel>().text);
				// The received quest leaves the list, leaving only the open one.
				Assert.Equal(new List<string> { "Clear one stage" }, Rows(MainGrid, "Label_TitleName"));

				// all: button 1 receives the limited quest's items too
				Click("2DUI/Win_MissionDialog/Btn_MissionDialog_Set01/btn_01/window");
				// The button's handler runs on the next frame, so IsReady is read only after it.
				Engine.RunFrames(1);
				Assert.True(Engine.RunUntil(() => main.IsReady, 600));
				// The server's items list gets one entry, 2 of item 10, from the limited quest.
				JsonData items = server.State.Data["items"];
				Assert.Equal(1, items.Count);
				Assert.Equal(10, (int)items[0]["item_id"]);
				Assert.Equal(2, (int)items[0]["num"]);

				// button 2 shows the received list
				Click("2DUI/Win_MissionDialog/Btn_MissionDialog_Set01/btn_02/window");
				Engine.RunFrames(2);
				// The received list replaces the main window, which is hidden.
				Assert.False(Engine.FindPath("2DUI/Win_MissionDialog/Win_MissionDialog_001").activeSelf);
				// Both received quests are listed: the one taken alone and the limited one.
				Assert.Equal(new List<string> { "Visit the event page", "Win five battles" }, Rows(ReceivedGrid, "Label_TitleName"));
			}
			finally
			{
				server.Stop();
			}
		}

		// A quest not cleared opens its detail (the quest's name, its description, its item icon from atlas 343); the centre
		// button closes it and Back goes on to My page.
		[Fact]
		public void OpenQuestShowsItsDetailThatClosesAndBackGoesToMyPage()
		{
			var server = StartServer();
			try
			{
				var main = BootQuest();
				Transform g = Engine.FindPath(MainGrid).transform;
				for (int i = 0; i < g.childCount; i++)
					if (g.GetChild(i).gameObject.activeSelf && FindChild(g.GetChild(i), "Label_TitleName").GetComponent<UILabel>().text == "Clear one stage")
						Engine.Click(g.GetChild(i).gameObject);
				const string detail = "2DUI/Win_MissionDialog/Win_MissionDialog_002";
				// The detail is active only after its request completes and IsReady is set again.
				Assert.True(Engine.RunUntil(() => main.IsReady && Engine.FindPath(detail).activeSelf, 600));
				Engine.RunFrames(60);	// the opening tween
				Assert.Equal("Clear one stage", Engine.FindPath(detail + "/Label_DialogHeader").GetComponent<UILabel>().text);
				// The text comes from row 1 of the quest table.
				Assert.Equal(g_db.QuestParam.get_descriptionMessage(1), Engine.FindPath(detail + "/Label_Explanation").GetComponent<UILabel>().text);
				Click(detail + "/Btn_Dialog_Center");
				Assert.True(Engine.RunUntil(() => !Engine.FindPath(detail).activeSelf, 120));
				Click("2DUI/Win_MissionDialog/Btn_MissionDialog_Set01/btn_03/window");
				// Back leaves the quest scene and boots My page.
				Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains("Mypage"), 300));
			}
			finally
			{
				server.Stop();
			}
		}

		const string PresentBoxPath = "2DUI/PresentBox/Win_PresentBox", PresentGrid = PresentBoxPath + "/PresentScroll View/Grid";

		// My page's present button opens the box over the page.
		static PresentBox.Main OpenPresentBox()
		{
			// Booting at the title goes on to My page, whose MyPageMain is awaited until ready.
			Start.StartScenes.Boot("Title");
			MyPageMain page = null;
			// The assignment in the condition keeps the found page for the IsReady check.
			Assert.True(Engine.RunUntil(() => (page = UnityEngine.Object.FindObjectOfType<MyPageMain>()) != null && page.IsReady, 900));
			Click("2DUI/FrontPanel/MyPage_Main/Btn_Present");
			PresentBox.Main box = null;
			Assert.True(Engine.RunUntil(() => (box = UnityEngine.Object.FindObjectOfType<PresentBox.Main>()) != null && box.IsReady, 600));
			return box;
		}

		[Fact]
		public void PresentBoxListsWithRelativeTimeAndReceivesOneAndAll()
		{
			var server = StartServer();
			try
			{
				// The server keeps creation times as Unix seconds.
				int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				// 3 days and 1 minute ago shows as "3日前"; the second present, 2 hours and 1 minute
				// ago, as "2時間前".
				server.State.Data["presents"][0]["created"] = now - 3 * 86400 - 60;
				server.State.Data["presents"][1]["created"] = now - 2 * 3600 - 60;
				var box = OpenPresentBox();
				int money = UserInfo.Instance.GetMoney(), diamond = UserInfo.Instance.GetDiamond();
				// Sorted: the diamond row comes before the gold row.
				Assert.Equal(new List<string> { "Diamond×10|2時間前", "Gold×1000|3日前" }, Rows(PresentGrid, "Label_Present_001", "Label_Present_003"));
				Assert.False(Engine.FindPath(PresentBoxPath + "/Label_NothingPresent").activeSelf);

				// one: the gold
				Transform g = Engine.FindPath(PresentGrid).transform;
				for (int i = 0; i < g.childCount; i++)
					if (g.GetChild(i).gameObject.activeSelf && FindChild(g.GetChild(i), "Label_Present_001").GetComponent<UILabel>().text == "Gold×1000")
						Engine.Click(FindChild(g.GetChild(i), "Btn_PresentSelect").gameObject);
				Assert.True(Engine.RunUntil(() => box.IsReady, 600));
				Assert.Equal(money + 1000, UserInfo.Instance.GetMoney());
				Assert.Equal(diamond, UserInfo.Instance.GetDiamond());

				// all: the diamonds; both rows now show when they were received
				Click(PresentBoxPath + "/Btn_ReceiveAll");
				// One frame lets the button's handler start the request before IsReady is read.
				Engine.RunFrames(1);
				Assert.True(Engine.RunUntil(() => box.IsReady, 600));
				Assert.Equal(diamond + 10, UserInfo.Instance.GetDiamond());
				foreach (string row in Rows(PresentGrid, "Label_Present_003"))
					Assert.Matches("^[0-9]+月[0-9]+日[0-9]+時[0-9]+分$", row);
				Assert.Equal((diamond + 10).ToString(), Engine.FindPath("2DUI/FrontPanel/MainStatus_Win/Label_Dia_Num").GetComponent<UILabel>().text);

				// closed: My page again, its badge from the server's count
				Click(PresentBoxPath + "/Btn_Close");
				// The badge is filled from the server's count on return, here 0 once both are
				// received.
				Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/FrontPanel/MyPage_Main/Btn_Present/Label_Badge").GetComponent<UILabel>().text == "0", 600));
				// Closing removes the present box from the scene.
				Assert.Null(Engine.FindPath("2DUI/PresentBox"));
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void EmptyPresentBoxShowsItsMessage()
		{
			var server = StartServer();
			try
			{
				server.State.Data["presents"].Clear();
				OpenPresentBox();
				Assert.Empty(Rows(PresentGrid, "Label_Present_001"));
				GameObject nothing = Engine.FindPath(PresentBoxPath + "/Label_NothingPresent");
				Assert.True(nothing.activeSelf);
				// Message 543 is the text shown when there are no presents.
				Assert.Equal(g_db.UIMessageTable.get_message(543), nothing.GetComponent<UILabel>().text);
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
