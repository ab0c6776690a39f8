using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The battle result scene ("Result", root Menu.Result.ResultMain) after a cleared single battle, set up as the battle's
	// start and clear leave it: the server's last start_single (mission 1, support player Mio 100004, no friend) and the
	// client's result id. Mission 1's rewards (data/server/state.json "mission_rewards"): user exp 2000 (rank 10 -> 11),
	// unit exp 200, 2 medals, a first clear's 5 elixirs.
	public class ResultTests
	{
		const int Port = 18196;
		const int ResultId = 5001;

		static GameServer.Server Boot()
		{
			var server = TestDevice.Server(Port);
			JsonData battle = server.State.Data["stage_battle"];
			battle["next_result_id"] = ResultId + 1;
			battle["mission_id"] = 1;
			battle["support_character_id"] = 100004;
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			BattleDataInfo.InitBattleDataInfo.SetResultId(ResultId);
			BattleDataInfo.InitBattleDataInfo.SetInitBattleType(BattleDataInfo.BATTLE_TYPE_ENUM.SINGLE_BATTLE);
			Start.StartScenes.Boot("Result");
			return server;
		}

		static string Label(string path) { return Engine.FindPath(path).GetComponent<UILabel>().text; }

		static Dictionary<int, int> Levels(GameServer.Server server)
		{
			return server.State.Data["units"].Cast<JsonData>().ToDictionary(u => (int)u["id"], u => (int)u["level"]);
		}

		[Fact]
		public void ClearedBattleShowsExpDropsLevelUpsRankUpAndFriendRequestThenMyPage()
		{
			var server = Boot();
			try
			{
				var before = Levels(server);
				const string screen = "2DUI/Result_Set01/";
				Assert.True(Engine.RunUntil(() => Engine.FindPath(screen + "Exp_Set") is GameObject g && g.activeSelf, 3000));
				Assert.Equal("EXP +2000", Label(screen + "Exp_Set/Label_UserExp"));
				var after = Levels(server);
				int[] deck = server.State.Data["decks"][0]["unique_unit_id_list"].Cast<JsonData>().Select(v => (int)v).ToArray();
				Assert.Equal("Lv " + before[deck[0]] + " > " + after[deck[0]], Label(screen + "Exp_Set/Unit01/Label_Level"));

				Engine.Click(Engine.FindPath(screen + "Btn_Next"));
				Engine.RunFrames(2);
				Assert.True(Engine.FindPath(screen + "Drop_Set").activeSelf);
				Assert.Equal("Medal x2", Label(screen + "Drop_Set/Drop01/Label_Item"));
				Assert.Equal("Elixir x5", Label(screen + "Drop_Set/Drop02/Label_Item"));
				Assert.False(Engine.FindPath(screen + "Drop_Set/Drop03").activeSelf);

				// One level-up dialog per unit whose level rose, each with the new level.
				Engine.Click(Engine.FindPath(screen + "Btn_Next"));
				int shown = 0;
				foreach (int id in deck.Where(id => before.ContainsKey(id) && after[id] > before[id]))
				{
					GameObject dlg = null;
					Assert.True(Engine.RunUntil(() => (dlg = Engine.FindPath("2DUI/dlgPanel/Win_UnitLevelUp_001")) != null, 100));
					Engine.RunFrames(2);
					Assert.Equal("Level up!", dlg.transform.Find("Label_DialogHeader").GetComponent<UILabel>().text);
					Assert.Equal("Num_General01_" + (after[id] % 10).ToString("000"), dlg.transform.Find("Window_Set01/Win_Level_Set01/Num_LV_Set01/Num_LV_001").GetComponent<UISprite>().spriteName);
					Engine.Click(dlg.transform.Find("Btn_Close").gameObject);
					Engine.RunFrames(2);
					shown++;
				}
				Assert.True(shown > 0);

				// Rank 10 -> 11: max AP 40 -> 42, max friends 30 -> 31.
				const string rank = "2DUI/dlgPanel/Win_NewRank_001/Dialog_Set01/";
				// The "after" digits fill their slots from the hundreds' slot down (the first commit's Set02 order).
				Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/dlgPanel/Eff_RankUp_Target") != null, 300));
				string Digit(string path) { return Engine.FindPath(rank + path).GetComponent<UISprite>().spriteName; }
				Assert.Equal("Num_General01_000", Digit("Win_Rank_Set01/Num_Rank_Set01/Num_Rank_001"));
				Assert.Equal("Num_General01_001", Digit("Win_Rank_Set01/Num_Rank_Set01/Num_Rank_010"));
				Assert.Equal("Num_General01_001", Digit("Win_Rank_Set01/Num_Rank_Set02/Num_Rank_100"));
				Assert.Equal("Num_General01_001", Digit("Win_Rank_Set01/Num_Rank_Set02/Num_Rank_010"));
				Assert.Equal("Num_General01_004", Digit("Win_MaxAP_Set01/Num_MaxAP_Set02/Num_MaxAP_100"));
				Assert.Equal("Num_General01_002", Digit("Win_MaxAP_Set01/Num_MaxAP_Set02/Num_MaxAP_010"));
				Assert.Equal("Num_General01_003", Digit("Win_MaxFriend_Set01/Num_Friend_Set02/Num_Friend_100"));
				Assert.Equal("Num_General01_001", Digit("Win_MaxFriend_Set01/Num_Friend_Set02/Num_Friend_010"));
				Assert.Equal(11, (int)server.State.Data["user"]["rank"]);
				Assert.Equal(42, (int)server.State.Data["user"]["ap"]);
				Engine.PressKey(KeyCode.Escape);

				// The support player is offered a friend request; sending it ends the result on My page.
				CommonDlgCtrl002 ask = null;
				Assert.True(Engine.RunUntil(() => (ask = Object.FindObjectOfType<CommonDlgCtrl002>()) != null, 300));
				Engine.RunFrames(2);
				Assert.Equal("Send a friend request to Mio?", ask.transform.Find("Label_Text_001").GetComponent<UILabel>().text);
				Engine.Click(ask.transform.Find("Btn_Dialog_R").gameObject);
				Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains("Mypage"), 600));
				Assert.Contains(100004, server.State.Data["friend_sent"].Cast<JsonData>().Select(v => (int)v));
			}
			finally { server.Stop(); }
		}

		// The result of a battle ends once: a second main/battle/end for the same result id is refused.
		[Fact]
		public void BattleEndIsAnsweredOnceForTheLastStartedBattle()
		{
			var server = TestDevice.Server(Port);
			server.State.Data["stage_battle"]["next_result_id"] = ResultId + 1;
			server.State.Data["stage_battle"]["mission_id"] = 1;
			var f = new Dictionary<string, string> { ["result_id"] = ResultId.ToString() };
			JsonData first = GameServer.Api.Call("main/battle/end", f, server.State);
			JsonData again = GameServer.Api.Call("main/battle/end", f, server.State);
			JsonData other = GameServer.Api.Call("main/battle/end", new Dictionary<string, string> { ["result_id"] = "4000" }, server.State);
			Assert.Equal(GameServer.Api.ErrorNone, (string)first["data"]["error_code"]);
			Assert.Equal(5, (int)first["data"]["result_first_mission_clear_bonus"]["amount"]);
			Assert.NotEqual(GameServer.Api.ErrorNone, (string)again["data"]["error_code"]);
			Assert.NotEqual(GameServer.Api.ErrorNone, (string)other["data"]["error_code"]);
		}
	}
}
