using BattleDataInfo;
using Battle;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The battle's pause menu from the HUD's menu button.
	public class PauseMenuTests
	{
		/// <summary>
		/// Differs from the ports of the other test classes, which start their own servers.
		/// </summary>
		const int Port = 18181;

		// A single battle of mission 1 waiting for the player's input.
		static GameServer.Server Battle()
		{
			GameServer.Server server = TestDevice.Server(Port);
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			// Cleared so the scene loading below creates new managers pointed at this server.
			NetworkManager.instance = null;
			ErrorDlgManager.instance = null;
			new GameObject("brivovio").AddComponent<brivovio.BrivoVioInstance>();
			// The battle needs this instance initialised before GameMain loads.
			Assert.True(Engine.RunUntil(() => brivovio.BrivoVioInstance.Instance.IsInitialize(), 3000));
			// Six party slots with only the first filled: unit 1 at level 10 and skill level 1.
			InitBattleDataInfo.InitializeAsSingleUseDebugUnitData(new[] { new UnitDataInfo.UnitClassData { UnitId = 1, Level = 10, SkillLevel = 1 }, null, null, null, null, null }, 1);
			InitBattleDataInfo.SetResultId(7);	// the battle's result id (main/battle/start)
			Application.LoadLevel("GameMain");
			// Loading GameMain runs the battle's startup until the input phase waits for the
			// player.
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));
			return server;
		}

		// Taps the menu button and waits for the menu; then taps the menu's button and waits for that dialog.
		static T Open<T>(string button) where T : Component
		{
			MenuDlgCreate menuButton = UIMgr.BattleUIManager.Instance.GetMenuDlgCreate();
			menuButton.OnClick();
			// EnableClick returns only after the menu's fade-in, so a button pressed earlier could
			// be lost.
			Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<MenuDlg>() != null && menuButton.EnableClick, 3000));	// faded in
			// SendMessage calls the MenuDlg method of that name, as the button would.
			Object.FindObjectOfType<MenuDlg>().SendMessage(button);
			Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<T>() != null, 3000));
			// Gives the opened dialog time to settle before its labels are read.
			Engine.RunFrames(30);
			return Object.FindObjectOfType<T>();
		}

		static string Text(Component dlg, string path) { return dlg.transform.Find(path).GetComponent<UILabel>().text; }

		[Fact]
		public void MenuShowsTheDropsSoFar()
		{
			Battle();
			int unitId = 1;
			while (g_db.UnitParam.get_rarity(unitId) != 3) unitId++;		// a low-tier unit
			UserInfo.Instance.AddDropUnitData(unitId);
			int lowTier = UserInfo.Instance.GetDropRarityUnitNum(0);
			Assert.True(lowTier >= 1);
			MenuDlg001 dlg = Open<MenuDlg001>("Btn_MenuItem");
			// The count is drawn as a sprite named with three digits, so a count of 1 gives
			// "Num_General01_001".
			Assert.Equal(string.Format("Num_General01_{0:000}", lowTier), dlg.transform.Find("Win_MenuDialog_001_Set/GetUnit01/Num_GetUnit_001").GetComponent<UISprite>().spriteName);
			Assert.Equal("Num_General01_000", dlg.transform.Find("Win_MenuDialog_001_Set/GetUnit03/Num_GetUnit_001").GetComponent<UISprite>().spriteName);
			Assert.Equal(0f, dlg.transform.Find("Win_MenuDialog_001_Set/GetEvoItem01").GetComponent<UIWidget>().alpha);	// no items dropped
			Assert.Contains(g_db.MissionBattleParam.get_missionName(1), Text(dlg, "Win_MenuDialog_001_Set/Label_MissionInfo"));
		}

		[Fact]
		public void MenuShowsHelpAndItsBackButtonReturnsToTheMenu()
		{
			Battle();
			HelpDlgCtrl help = Open<HelpDlgCtrl>("Btn_MenuHelp");
			Assert.Equal(g_db.UIMessageTable.get_message(137), Text(help, "Win_HelpDialog/Scroll View/Help_Set/Help_Fettle/Label_Fettle"));
			help.Btn_HelpBack();
			Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<HelpDlgCtrl>() == null && Object.FindObjectOfType<MenuDlg>() != null, 3000));
		}

		[Fact]
		public void GiveUpAsksAndOnlyYesEndsTheBattleInFailure()
		{
			GameServer.Server server = Battle();
			MenuDlg003 ask = Open<MenuDlg003>("Btn_MenuGiveUp");
			// No closes the question and returns to the menu without changing the phase.
			ask.Btn_MenuGiveUpNo();
			Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<MenuDlg003>() == null && Object.FindObjectOfType<MenuDlg>() != null, 3000));
			Assert.NotEqual(Infomation.PhaseID.FAILED_MISSION, DataAccessor.Instance.CurrentPhaseID);
			// Lets the menu settle before its give-up button is pressed again.
			Engine.RunFrames(30);
			Object.FindObjectOfType<MenuDlg>().Btn_MenuGiveUp();
			Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<MenuDlg003>() != null, 3000));
			Engine.RunFrames(30);
			Object.FindObjectOfType<MenuDlg003>().Btn_MenuGiveUpYes();
			Assert.True(Engine.RunUntil(() => DataAccessor.Instance.CurrentPhaseID == Infomation.PhaseID.FAILED_MISSION, 3000));
			Assert.Equal(Infomation.WAVE_RESULT.PLAYER_LOSE, DataAccessor.Instance.result);
			// DataAccessor goes away once the loss is reported and the battle scene ends.
			Assert.True(Engine.RunUntil(() => DataAccessor.Instance == null, 3000));	// reported, the battle ends
			// The server records the result id set in Battle, 7, as the first failed battle.
			Assert.Equal(7, (int)server.State.Data["battle"]["failed"][0]);		// main/battle/feild
		}

		[Fact]
		public void MenuShowsTheChallengesTheirStateAndTheTurnCount()
		{
			Battle();
			MenuDlg002 dlg = Open<MenuDlg002>("Btn_MenuActual");
			Transform labels = dlg.transform.Find("Win_MenuDialog_002_Set/LabelSet");
			int challenge = g_db.MissionBattleParam.get_challenge1(1);
			Assert.Equal(g_db.MissionChallengeParam.get_titleName(challenge), labels.Find("Label_Achievement_Title01").GetComponent<UILabel>().text);
			Assert.True(challenge > 0);
			// btnR_Text of row 186 is the not-achieved state; btnL_Text of the same row is the
			// cleared one.
			Assert.Equal(g_db.UIMessageTable.get_btnR_Text(186), labels.Find("Label_Achievement_State01").GetComponent<UILabel>().text);	// not yet achieved
			// Message 186 is the turn label's prefix, followed by the current turn count.
			Assert.Equal(g_db.UIMessageTable.get_message(186) + DataAccessor.Instance.totalTurnCount, labels.Find("Label_CurrectTurn").GetComponent<UILabel>().text);
		}

		// Mission 1's last wave (debug jump), its enemies down: challenge 1 (clear within 10 turns) is met, and the record says so.
		static AchievementManager LastWaveDown(int turn)
		{
			Battle();
			// JumpWave(2) skips to the last wave; the wait below ends once that wave waits for
			// input.
			new GameObject("MissionDebugFlagInScene").AddComponent<DebugFlagInScene.MissionDebugFlagInScene>().JumpWave(2);
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput() && DataAccessor.Instance.WaveNumber == 2, 6000));
			AchievementManager achievements = DataAccessor.Instance.CurrentAchievementManager;
			Assert.False(achievements.IsCleard(0));
			// Set before the enemies fall, because the challenge is judged with the count at that
			// moment.
			DataAccessor.Instance.totalTurnCount = turn;
			// Damage equal to each CPU unit's hp defeats every enemy at once.
			foreach (ObjectBase enemy in DataAccessor.Instance.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.CPU, true)) enemy.ReceiveDamage(enemy.battleData.hp);
			// Two frames let the defeats be processed and the challenge judged.
			Engine.RunFrames(2);
			return achievements;
		}

		[Fact]
		public void MenuShowsAChallengeClearedOnceItIsMet()
		{
			// Turn 10 still counts as within 10 turns, so challenge 0 is cleared.
			Assert.True(LastWaveDown(10).IsCleard(0));
			MenuDlg002 dlg = Open<MenuDlg002>("Btn_MenuActual");
			Assert.Equal(g_db.UIMessageTable.get_btnL_Text(186), Text(dlg, "Win_MenuDialog_002_Set/LabelSet/Label_Achievement_State01"));
			// One entry per challenge, 1 for cleared: only the first is met.
			Assert.Equal(new[] { 1, 0 }, DataAccessor.Instance.CurrentAchievementManager.GetChallengeResult());	// what the clear sends
		}

		[Fact]
		public void AChallengeOfTurnsIsFailedOncePastItsTurns()
		{
			// Turn 11 is one past the limit, so the same clear fails the challenge.
			AchievementManager achievements = LastWaveDown(11);
			Assert.False(achievements.IsCleard(0));
			Assert.Equal(new[] { 0, 0 }, achievements.GetChallengeResult());
		}

		// The retry data keeps the challenges' states; the achievements of a battle resumed from it start with them.
		[Fact]
		public void RetryDataKeepsTheChallengesMet()
		{
			LastWaveDown(3);
			// Writes the battle's state, challenges included, into the retry data.
			Common.RetryDataManager.Instance.ExportJsonDataToBattle(DataAccessor.Instance, 32);
			DataAccessor.Instance.totalTurnCount = 11;		// judged now, it would be failed
			AchievementManager resumed = new GameObject("Resumed").AddComponent<AchievementManager>();
			// One frame lets the new manager start and read the retry data, so the earlier clear
			// wins over the turn count of 11.
			Engine.RunFrames(1);
			Assert.True(resumed.IsCleard(0));
		}
	}
}
