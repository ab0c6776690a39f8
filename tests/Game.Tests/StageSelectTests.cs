using System.IO;
using AttractInput;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The stage select ("Select_Stage") from the start's boot against the game server stand-in (state: stage 1 released with
	// missions 1 and 2 released, 3 locked; stage 2 locked; mission 2 has prologue label 1; AP 30, missions cost 5; support
	// players from "other_users", last played Sora, Kai, Aoi, Mio, Ren).
	public class StageSelectTests
	{
		const int Port = 18188;
		const string Grid = "2DUI/StageSelectViewContainer/StageScroll View/Grid";

		static GameServer.Server Boot(int ap = 30, string retryData = "")
		{
			var server = TestDevice.Server(Port);
			server.State.Data["user"]["ap"] = ap;
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			PlayerPrefs.SetString("RetryData", retryData);   // what the last run left
			Start.StartScenes.Boot("Select_Stage");
			// Up when the screen has turned its main menu's buttons back on (the end of its loading).
			Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/Btn_Solo") != null && Engine.FindPath("2DUI/Btn_Solo").activeSelf && Ready()
				&& Engine.FindPath("2DUI/FrontPanel/MainMenu_Window/Btn_Shop") is GameObject shop && shop.GetComponent<UIButton>().isEnabled, 3000));
			return server;
		}

		static bool Ready() { return !NetworkManager.instance.IsRunning() && !AttractUserInput.Singleton.IsInput; }

		static void Click(string path)
		{
			GameObject g = Engine.FindPath(path);
			Assert.NotNull(g);
			Engine.Click(g);
			Engine.Frame();   // the click's frame: what it replaced is gone at its end
			Engine.RunUntil(Ready, 300);
		}

		// Solo, stage 1, the mission: the support select is open.
		static void ChooseMission(int missionId)
		{
			Click("2DUI/Btn_Solo/Btn_Solo_001");
			Click(Grid + "/Btn_Stage_1/Btn");
			Click(Grid + "/Btn_Stage_" + missionId + "/Btn");
			Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/SupportSelect_Set01") != null && Ready(), 300));
		}

		static void SortieWithFirstSupport()
		{
			Click("2DUI/SupportSelect_Set01/Scroll View/Grid/Btn_Support_0");
			Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/SortieConfirm_Set01") != null && Ready(), 300));
			Engine.Click(Engine.FindPath("2DUI/SortieConfirm_Set01/Btn_Sortie"));
		}

		[Fact]
		public void StageListShowsOnlyReleasedStagesAndMissions()
		{
			var server = Boot();
			try
			{
				Click("2DUI/Btn_Solo/Btn_Solo_001");
				Assert.NotNull(Engine.FindPath(Grid + "/Btn_Stage_1"));
				Assert.Null(Engine.FindPath(Grid + "/Btn_Stage_2"));
				Assert.Equal("Outskirts", Engine.FindPath(Grid + "/Btn_Stage_1/Btn/Label_Name").GetComponent<UILabel>().text);

				Click(Grid + "/Btn_Stage_1/Btn");
				Assert.NotNull(Engine.FindPath(Grid + "/Btn_Stage_1"));
				Assert.NotNull(Engine.FindPath(Grid + "/Btn_Stage_2"));
				Assert.Null(Engine.FindPath(Grid + "/Btn_Stage_3"));
				Assert.Equal("Second Sortie", Engine.FindPath(Grid + "/Btn_Stage_2/Btn/Label_Name").GetComponent<UILabel>().text);
			}
			finally { server.Stop(); }
		}

		// Support sorted by last play, newest first (the unit menu's sort reset to TIME/REVERSE): Sora, Kai, Aoi, ...
		[Fact]
		public void SortieStartsTheSingleBattleAndTakesAp()
		{
			var server = Boot();
			try
			{
				ChooseMission(1);
				Assert.Equal("Sora", Engine.FindPath("2DUI/SupportSelect_Set01/Scroll View/Grid/Btn_Support_0/Label_Name").GetComponent<UILabel>().text);
				Assert.Equal("Kai", Engine.FindPath("2DUI/SupportSelect_Set01/Scroll View/Grid/Btn_Support_1/Label_Name").GetComponent<UILabel>().text);
				SortieWithFirstSupport();

				Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains("GameMain"), 600));
				Assert.Equal(25, (int)server.State.Data["user"]["ap"]);
				Assert.Equal(25, UserInfo.Instance.GetAp());
				Assert.Equal(1, BattleDataInfo.InitBattleDataInfo.GetMissionId());
				Assert.Equal(5001, BattleDataInfo.InitBattleDataInfo.GetResultId());
				Assert.Equal(100006, ComposeMgr.UnitComposeManager.Instance.GetRegist((int)ComposeMgr.UnitComposeManager.RegistPostType.Help));
				Assert.Equal(16, Common.RetryDataManager.Instance.GetRetryPhaseId());
				// the platoon (primary deck: unit ids 1-3, known since the login) and Sora's leader (unit id 1) stand on the field
				Assert.True(Engine.RunUntil(() => Battle.InputPhase.IsWaitingUserInput(), 6000));
				var units = Battle.DataAccessor.Instance.objectList.SearchObjects<Battle.ObjectBase>(Battle.Infomation.TeamID.USER, true);
				Assert.Equal(new[] { 1, 2, 3, 1 }, System.Array.ConvertAll(units, u => u.unitId));
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void PrologueIsPlayedBeforeTheBattle()
		{
			var server = Boot();
			try
			{
				ChooseMission(2);
				SortieWithFirstSupport();
				const string msg = "2DUI/dlgPanel/Win_Scenario_001/Label_Message";
				Assert.True(Engine.RunUntil(() => Engine.FindPath(msg) != null, 600));
				Assert.Equal("The enemy is near the outskirts.", Engine.FindPath(msg).GetComponent<UILabel>().text);
				Assert.DoesNotContain("GameMain", Start.StartScenes.Loaded);

				Engine.Click(Engine.FindPath("2DUI/dlgPanel/Win_Scenario_001"));
				Assert.Equal("Sortie!", Engine.FindPath(msg).GetComponent<UILabel>().text);
				Engine.Click(Engine.FindPath("2DUI/dlgPanel/Win_Scenario_001"));
				Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains("GameMain"), 600));
			}
			finally { server.Stop(); }
		}

		// AP 2 < 5: the sortie offers recovery (dialog 24); yes refills AP for ShopParam 7's diamonds, then the battle starts.
		[Fact]
		public void TooLittleApOffersRecoveryThenStarts()
		{
			var server = Boot(2);
			try
			{
				int diamonds = (int)server.State.Data["user"]["diamond"];
				ChooseMission(1);
				SortieWithFirstSupport();
				CommonDlgCtrl002 dlg = null;
				Assert.True(Engine.RunUntil(() => (dlg = Object.FindObjectOfType<CommonDlgCtrl002>()) != null, 300));
				Engine.Click(dlg.transform.Find("Btn_Dialog_R").gameObject);

				Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains("GameMain"), 600));
				Assert.Equal(diamonds - g_db.ShopParam.get_limitNumber(7), (int)server.State.Data["user"]["diamond"]);
				Assert.Equal(g_db.UserParam.get_apMax(10) - 5, (int)server.State.Data["user"]["ap"]);
			}
			finally { server.Stop(); }
		}

		// The last run started mission 1 (result 4321, continue key 7) and stopped in its prologue: the sortie resumes it from
		// the retry data read at boot, without start_single and without taking AP.
		[Fact]
		public void BattleLeftHalfWayIsResumedFromTheRetryData()
		{
			var server = Boot(30, "{\"PHASE_ID\":16,\"MISSION_ID\":1,\"RESULT_ID\":4321,\"CONTINUE_KEY\":7}");
			try
			{
				ChooseMission(1);
				SortieWithFirstSupport();
				Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains("GameMain"), 600));
				Assert.Equal(30, (int)server.State.Data["user"]["ap"]);
				Assert.Equal(4321, BattleDataInfo.InitBattleDataInfo.GetResultId());
				Assert.Equal(7, BattleDataInfo.InitBattleDataInfo.GetContinueKey());
			}
			finally { server.Stop(); }
		}
	}
}
