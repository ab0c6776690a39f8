/*
 * Drives the friend scene through the game's own boot against a local game server. The tests click
 * UI paths, read labels and then check the server's state JSON for what the screens sent. Each
 * test starts a server on a fixed port, boots the scene, waits until input opens, and stops the
 * server in finally so the port is free for the next one. Search wraps the search dialog's round
 * trip, and the last test exercises the overview grid's sorting directly on hand-made cards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Friend;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The friend scene ("Friend") from the start's boot against the game server stand-in (state: own ID 123456789,
	// friends Aoi 100002 / Ren 100003, requests from Mio 100004 / Kai 100005, Sora 100006 with ID 610000006).
	public class FriendTests
	{
		/// <summary>
		/// A fixed port: each test stops its server in finally, so the next test can bind it again.
		/// </summary>
		const int Port = 18184;

		static GameServer.Server Boot()
		{
			var server = TestDevice.Server(Port);
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			Start.StartScenes.Boot("Friend");
			// Boot counts as done only once the friend top exists and input is open, within the
			// 3000 limit.
			Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/FriendTop_Set01") != null && Ready(), 3000));
			return server;
		}

		// Input is open again (the screen finished loading, no request running).
		static bool Ready()
		{
			// A request still running or the attract input still held means the screen would not
			// take the next click.
			return !NetworkManager.instance.IsRunning() && !AttractInput.AttractUserInput.Singleton.IsInput;
		}

		static void Click(string path)
		{
			GameObject g = Engine.FindPath(path);
			Assert.NotNull(g);
			Engine.Click(g);
		}

		static string Label(string path) { return Engine.FindPath(path).GetComponent<UILabel>().text; }

		static List<int> Ids(GameServer.Server server, string key)
		{
			return server.State.Data[key].Cast<JsonData>().Select(v => (int)v).ToList();
		}

		// Opens the search dialog, searches for id and returns the text of the dialog it ends on (null when it moved on).
		static string Search(string id)
		{
			// Opens the dialog only when it is not already there, so several searches in one test
			// reuse the dialog left open after an error.
			if (Engine.FindPath("2DUI/dlgPanel/Win_FriendDialog_001") == null)
			{
				Click("2DUI/FriendTop_Set01/Btn_FriendTop_002_Set01/Btn_FriendTop_002");
				Engine.RunUntil(Ready, 100);
			}
			Engine.FindPath("2DUI/dlgPanel/Win_FriendDialog_001/Frame_Input_001").GetComponent<UIInput>().value = id;
			Click("2DUI/dlgPanel/Win_FriendDialog_001/Btn_Dialog_R");
			CommonDlgCtrl002 dlg = null;
			// A search ends either on an error dialog or on the search result screen; which one
			// appears decides the return value.
			Engine.RunUntil(() => (dlg = Object.FindObjectOfType<CommonDlgCtrl002>()) != null || Engine.FindPath("2DUI/FriendSearchResult_Set01") != null, 600);
			if (dlg == null) return null;
			string text = dlg.transform.Find("Label_Text_001").GetComponent<UILabel>().text;
			// Closes the error dialog and waits until it is gone and input is open, so the next
			// Search starts from the search dialog.
			Engine.Click(dlg.transform.Find("Btn_Dialog_C").gameObject);
			Engine.RunUntil(() => Object.FindObjectOfType<CommonDlgCtrl002>() == null && Ready(), 600);
			return text;
		}

		[Fact]
		public void TopShowsRequestBadgeAndOwnInviteCode()
		{
			var server = Boot();
			try
			{
				const string badge = "2DUI/FriendTop_Set01/Btn_FriendTop_003_Set01/Btn_FriendTop_003/Win_NewCount_Set01";
				Assert.True(Engine.FindPath(badge).activeSelf);
				// The two requests (Mio and Kai) show as the ones-digit sprite for 2, with the
				// tens digit hidden.
				Assert.Equal("Main_Num02_2", Engine.FindPath(badge + "/Num_NewCount_Set/Num_NewCount_01").GetComponent<UISprite>().spriteName);
				Assert.False(Engine.FindPath(badge + "/Num_NewCount_Set/Num_NewCount_10").activeSelf);

				Click("2DUI/FriendTop_Set01/Btn_FriendTop_002_Set01/Btn_FriendTop_002");
				Engine.RunUntil(Ready, 100);
				// The own ID 123456789 is shown in groups of three digits.
				Assert.Equal("123 456 789", Label("2DUI/dlgPanel/Win_FriendDialog_001/Label_Text_003"));
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void SearchByIdFindsThePlayerAndSendsARequest()
		{
			var server = Boot();
			try
			{
				// null means the search moved on to the result screen rather than an error dialog.
				Assert.Null(Search("610000006"));
				Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/FriendSearchResult_Set01") != null && Ready(), 600));
				Assert.Equal("Sora", Label("2DUI/FriendSearchResult_Set01/Label_Name"));

				Click("2DUI/FriendSearchResult_Set01/Btn_Apply");
				Assert.True(Engine.RunUntil(Ready, 600));
				// The request is stored under Sora's character id 100006, not under the 610000006
				// that was searched for.
				Assert.Equal(new List<int> { 100006 }, Ids(server, "friend_sent"));
				Assert.Equal(g_db.UIMessageTable.get_message(45), Label("2DUI/FriendSearchResult_Set01/Label_Message"));
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void SearchShowsItsMessageForBadIdOwnIdFriendAndUnknownId()
		{
			var server = Boot();
			try
			{
				// In order: a non-numeric ID, the player's own ID, a friend's ID and an ID nobody
				// has, each with its own message; none of them sends a request.
				Assert.Equal(g_db.UIMessageTable.get_message(53), Search("12a"));
				Assert.Equal(g_db.UIMessageTable.get_message(52), Search("123456789"));
				Assert.Equal(g_db.UIMessageTable.get_message(54), Search("210000002"));
				Assert.Equal(g_db.UIMessageTable.get_message(51), Search("999999999"));
				Assert.Empty(Ids(server, "friend_sent"));
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void RequestListPermitsAndRejects()
		{
			var server = Boot();
			try
			{
				const string grid = "2DUI/FriendRequest_Set01/Scroll View/Grid";
				Click("2DUI/FriendTop_Set01/Btn_FriendTop_003_Set01/Btn_FriendTop_003");
				// Waits for the last card, so both requests are listed before any click.
				Assert.True(Engine.RunUntil(() => Engine.FindPath(grid + "/Card_100005") != null && Ready(), 600));
				Assert.Equal("Mio", Label(grid + "/Card_100004/Label_Name"));

				// Btn_R permits Mio, who then joins friends as 100004, and Btn_L rejects Kai; each
				// card disappears once it is handled.
				Click(grid + "/Card_100004/Btn_R");
				Assert.True(Engine.RunUntil(() => Engine.FindPath(grid + "/Card_100004") == null && Ready(), 600));
				Click(grid + "/Card_100005/Btn_L");
				Assert.True(Engine.RunUntil(() => Engine.FindPath(grid + "/Card_100005") == null && Ready(), 600));

				Assert.Equal(new List<int> { 100002, 100003, 100004 }, Ids(server, "friends"));
				Assert.Empty(Ids(server, "friend_requests"));
				// With both requests handled, the empty label shows.
				Assert.True(Engine.FindPath("2DUI/FriendRequest_Set01/Label_Empty").activeSelf);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void OverviewListsFriendsSortedAsChosen()
		{
			var server = Boot();
			try
			{
				const string layout = "2DUI/FriendOverView_Set01";
				Click("2DUI/FriendTop_Set01/Btn_FriendTop_004_Set01/Btn_FriendTop_004");
				Assert.True(Engine.RunUntil(() => Engine.FindPath(layout + "/Scroll View/Grid/Card_100003") != null && Ready(), 600));
				for (int i = 0; i < 8; i++) Click(layout + "/Btn_Sort");   // key 8: rank
				Assert.Equal(g_db.UIMessageTable.get_message(351), Label(layout + "/Btn_Sort/Label_BtnTxt"));

				Click(layout + "/Btn_Order");   // descending: Ren (rank 30) above Aoi (12)
				// A condition that never holds runs the engine for the whole 30, letting the grid
				// reposition after the click.
				Engine.RunUntil(() => false, 30);
				float ren = Engine.FindPath(layout + "/Scroll View/Grid/Card_100003").transform.localPosition.y;
				float aoi = Engine.FindPath(layout + "/Scroll View/Grid/Card_100002").transform.localPosition.y;
				Assert.True(ren > aoi);

				Click(layout + "/Btn_Order");   // ascending
				Engine.RunUntil(() => false, 30);
				Assert.True(Engine.FindPath(layout + "/Scroll View/Grid/Card_100003").transform.localPosition.y < Engine.FindPath(layout + "/Scroll View/Grid/Card_100002").transform.localPosition.y);
			}
			finally { server.Stop(); }
		}

		// The overview grid orders cards by the chosen FriendParam key, ties by last play, in either order.
		[Fact]
		public void OverviewGridSortsByKeyThenLastPlay()
		{
			TestDevice.New();
			var grid = new GameObject("Grid").AddComponent<Friend_OverViewGrid>();
			grid.arrangement = UIGrid.Arrangement.Vertical;
			grid.sorted = true;
			(string name, int level, int last)[] cards = { ("A", 10, 5), ("B", 30, 1), ("C", 10, 9) };
			foreach (var (name, level, last) in cards)
			{
				var p = new GameObject(name).AddComponent<FriendParam>();
				p._Level = level;
				p._lastPlay = last;
				p.transform.parent = grid.transform;
			}
			// Lets the grid run once before the sorts below.
			Engine.RunUntil(() => false, 2);

			// Lists the card names top to bottom by local y.
			string Order() => string.Concat(grid.transform.Cast<Transform>().OrderByDescending(t => t.localPosition.y).Select(t => t.name));
			grid._sortIndex = 6;   // level
			grid._sortOrder = 1;
			grid.Reposition();
			// Level descending: B (30) comes first, then the tie at 10 by last play descending, C
			// (9) before A (5).
			Assert.Equal("BCA", Order());
			grid._sortOrder = 0;
			grid.Reposition();
			// Ascending reverses both the key and the tie-break: A (5), C (9), then B (30).
			Assert.Equal("ACB", Order());
			grid._sortIndex = 9;   // last play
			grid.Reposition();
			// Last play, still ascending: B (1), A (5), C (9).
			Assert.Equal("BAC", Order());
		}
	}
}
