using BattleDataInfo;
using Battle;
using GridInput;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Battle play from the GameMain scene.
	public class BattlePlayTests
	{
		const int Port = 18181;

		static GameServer.Server server;

		// A device booted as the game boots (resident root: tables, bundles, network) against the game server stand-in.
		internal static GameServer.Server Device()
		{
			server = TestDevice.Server(Port);
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			NetworkManager.instance = null;
			ErrorDlgManager.instance = null;
			new GameObject("brivovio").AddComponent<brivovio.BrivoVioInstance>();
			Assert.True(Engine.RunUntil(() => brivovio.BrivoVioInstance.Instance.IsInitialize(), 3000));
			return server;
		}

		internal static UnitDataInfo.UnitClassData Unit(int unitId, int level, int hpBonus)
		{
			return new UnitDataInfo.UnitClassData { UnitId = unitId, Level = level, HPBonus = hpBonus, SkillLevel = 1 };
		}

		/// <summary>Mission 1 (result id 7) with one unit (unit 1 unless given, level 10, the HP bonus given), up to the user's first input.</summary>
		static DataAccessor StartMission1(int hpBonus, int unitId = 1)
		{
			Device();
			InitBattleDataInfo.InitializeAsSingleUseDebugUnitData(new[] { Unit(unitId, 10, hpBonus), null, null, null, null, null }, 1);
			InitBattleDataInfo.SetResultId(7);
			Application.LoadLevel("GameMain");
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));
			return DataAccessor.Instance;
		}

		[Fact]
		public void PlayerUnitMovesAndShootsAnEnemyInRangeUntilItDies()
		{
			DataAccessor data = StartMission1(0);
			ObjectBase player = data.objectList.GetObject(1);
			ObjectBase enemy = GridManager.Instance.gridDataMap[7, 1].obj;	// mission 1 wave 1: unit 3 at layout (6,0)
			ObjectBase sniper = GridManager.Instance.gridDataMap[8, 3].obj;	// unit 4 at layout (7,2): off the line of fire
			int perHit = AttackPhase.CalculateDamage(player, player.weapons[0], enemy);
			Assert.Equal(20 * 150 / 100, perHit);		// attack 20, infantry vs sniper 150 %
			enemy.battleData.hp = 2 * perHit;			// the second of the weapon's three bullets kills it
			Assert.False(InputPhase.RequestMove(player.uniqueId, new Vector3(9, 0, 1)));	// border cell: not reachable
			Assert.True(InputPhase.RequestMove(player.uniqueId, new Vector3(1, 0, 1)));	// from (1,4), 3 cells: move 3
			Assert.True(Engine.RunUntil(() => data.CurrentPhaseID == Infomation.PhaseID.SHOW_ATTACK_RESULT, 6000));

			Assert.Equal(new Vector3(1, 0, 1), player.GetGridPosition());
			Assert.Same(player, GridManager.Instance.gridDataMap[1, 1].obj);
			Assert.Equal(0, enemy.battleData.hp);
			Assert.True(enemy.isDead);
			Assert.Null(GridManager.Instance.gridDataMap[7, 1].obj);				// the dead leave the grid
			Assert.Equal(100, sniper.battleData.hp);
			UIMgr.BattleUIManager ui = UIMgr.BattleUIManager.Instance;
			Assert.Equal(1, ui.GetKillCountToTurnResult());
			Assert.Equal(2 * perHit, ui.GetTotalDamageToTurnResult());

			// the turn result shows and the turn passes to the enemy
			Assert.True(Engine.RunUntil(() => data.currentTeamID == Infomation.TeamID.CPU, 6000));
		}

		// Unit 4 is both an enemy of mission 1 and, here, the platoon's unit: on the user's side its weapons fire toward +x.
		[Fact]
		public void APlatoonUnitThatIsAlsoAnEnemyFiresTowardTheEnemies()
		{
			DataAccessor data = StartMission1(0, 4);
			ObjectBase sniper = GridManager.Instance.gridDataMap[8, 3].obj;	// the enemy unit 4 at layout (7,2)
			Assert.True(InputPhase.RequestMove(1, new Vector3(1, 0, 3)));		// into its row, 7 cells to its left
			Assert.True(Engine.RunUntil(() => data.CurrentPhaseID == Infomation.PhaseID.SHOW_ATTACK_RESULT, 6000));
			Assert.True(sniper.battleData.hp < sniper.battleData.maxHp);
		}

		// The units choose their cells one after another and move together: a cell one has chosen is not offered to the next.
		[Fact]
		public void ACellAnotherUnitHasChosenThisTurnIsNotOffered()
		{
			StartMission1(0);
			ObjectBase enemy = GridManager.Instance.gridDataMap[7, 1].obj;
			ObjectBase sniper = GridManager.Instance.gridDataMap[8, 3].obj;
			Assert.Equal(global::unit.GridMove.GRIDTYPE.NONEINRANGE, sniper.CheckGridData(7, 2));
			enemy.SetNextGridPosition(new Vector3(7, 0, 2));				// as its move AI reserves its move
			Assert.Equal(global::unit.GridMove.GRIDTYPE.NONE, sniper.CheckGridData(7, 2));
		}

		[Fact]
		public void EnemyTurnMovesItsUnitsToFreeCellsAndShootsThePlayer()
		{
			DataAccessor data = StartMission1(1000);	// the HP bonus outlasts the enemies' fire
			ObjectBase player = data.objectList.GetObject(1);
			ObjectBase sniper = GridManager.Instance.gridDataMap[8, 3].obj;
			Assert.True(InputPhase.RequestEndInput());
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));

			Assert.Equal(4f, sniper.GetGridPosition().z);							// the AI stepped into the player's row
			Assert.True(player.battleData.hp < player.battleData.maxHp);			// and fired along it toward -x
			foreach (ObjectBase o in data.objectList.SearchObjects<ObjectBase>(true))
				Assert.Same(o, GridManager.Instance.gridDataMap[(int)o.GetGridPosition().x, (int)o.GetGridPosition().z].obj);	// one unit a cell
		}

		[Fact]
		public void EnemySkillRunsWhenItsCountdownEndsAndHitsTheUnitInItsRange()
		{
			DataAccessor data = StartMission1(1000);
			ObjectBase player = data.objectList.GetObject(1);
			ObjectBase sniper = GridManager.Instance.gridDataMap[8, 3].obj;	// unit 4, skill 2: countdown 1
			SkillRunScene.SkillRunSceneManager scene = TBsingletonMonoBehaviour<SkillRunScene.SkillRunSceneManager>.Instance;
			Assert.Equal(1, sniper.SkillTurn());
			Assert.True(InputPhase.RequestEndInput());
			Assert.True(Engine.RunUntil(() => scene.IsSkillPlayed(), 6000));	// counted down to 0 at the enemy's turn start

			Assert.Equal(4f, sniper.GetGridPosition().z);						// its skill AI took a cell that reaches the player
			Assert.Equal(new[] { player }, scene.lastTargets);
			Assert.Equal(player.battleData.maxHp - sniper.battleData.attack, player.battleData.hp);	// skill attack 100 %
			Assert.Equal(3, sniper.SkillTurn());								// the countdown starts again
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));
			Assert.False(scene.IsSkillSceneRun());
		}

		[Fact]
		public void ClearingAWaveBringsTheNextWaveIn()
		{
			DataAccessor data = StartMission1(0);
			ObjectBase player = data.objectList.GetObject(1);
			ObjectBase enemy = GridManager.Instance.gridDataMap[7, 1].obj;
			GridManager.Instance.gridDataMap[8, 3].obj.ReceiveDamage(1000);	// the sniper is down already
			enemy.battleData.hp = 1;
			Assert.True(InputPhase.RequestMove(player.uniqueId, new Vector3(1, 0, 1)));	// into the last enemy's row
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));

			Assert.Equal(2, data.WaveNumber);
			Assert.True(enemy == null);												// the last wave's units are gone
			Assert.Equal(new[] { 4, 3, 3 }, System.Array.ConvertAll(new[] { GridManager.Instance.gridDataMap[7, 1].obj, GridManager.Instance.gridDataMap[6, 3].obj, GridManager.Instance.gridDataMap[8, 3].obj }, o => o.unitId));	// wave 2 layout
			Assert.Same(player, GridManager.Instance.gridDataMap[1, 1].obj);			// the platoon holds its cell
			Assert.Equal(1, data.turnCount);
		}

		// Wave 2 places unit 3 on (6,3), where the platoon's unit stands: the unit comes back on the nearest free cell.
		[Fact]
		public void ANewWavesUnitOnAPlatoonUnitsCellSendsItToTheNearestFreeCell()
		{
			DataAccessor data = StartMission1(0);
			ObjectBase player = data.objectList.GetObject(1);
			ObjectBase sniper = GridManager.Instance.gridDataMap[8, 3].obj;
			GridManager.Instance.gridDataMap[7, 1].obj.ReceiveDamage(1000);
			sniper.battleData.hp = 1;
			player.SetNextGridPosition(new Vector3(5, 0, 3));							// as an earlier move left it
			player.UpdateGridPosition();
			Assert.True(InputPhase.RequestMove(player.uniqueId, new Vector3(6, 0, 3)));
			Assert.True(Engine.RunUntil(() => data.WaveNumber == 2 && InputPhase.IsWaitingUserInput(), 6000));

			Assert.Equal(3, GridManager.Instance.gridDataMap[6, 3].obj.unitId);
			Assert.Same(player, GridManager.Instance.gridDataMap[5, 3].obj);
			Assert.Equal(new Vector3(5, 0, 3), player.GetGridPosition());
		}

		const string ContinueDialog = "2DUI/dlgPanel/Win_ContinueDialog_Set02";

		/// <summary>Mission 1 until the enemies have shot the lone unit down and the continue dialog asks.</summary>
		static void LoseMission1()
		{
			StartMission1(0);
			Assert.True(InputPhase.RequestEndInput());
			Assert.True(Engine.RunUntil(() => GameObject.Find(ContinueDialog) != null, 6000));
			Assert.True(ConfirmContinuePhase.IsWaitingAnswer());
		}

		[Fact]
		public void LosingOffersAContinueThatCostsDiamondsAndStandsTheUnitsUp()
		{
			LoseMission1();
			int diamonds = (int)server.State.Data["user"]["diamond"];
			Assert.Equal("Your platoon is down. Continue for " + g_db.ShopParam.get_limitNumber(9) + " diamonds? (you have " + diamonds + ")", GameObject.Find(ContinueDialog + "/Label_Message").GetComponent<UILabel>().text);
			Engine.Click(GameObject.Find(ContinueDialog + "/Btn_Continue_Yes"));
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));	// main/battle/continue, then the user's turn

			ObjectBase player = DataAccessor.Instance.objectList.GetObject(1);
			Assert.Equal(player.battleData.maxHp, player.battleData.hp);
			Assert.Same(player, GridManager.Instance.gridDataMap[1, 4].obj);
			Assert.Equal(diamonds - g_db.ShopParam.get_limitNumber(9), (int)server.State.Data["user"]["diamond"]);
			Assert.Null(GameObject.Find(ContinueDialog));
		}

		// An enemy took the fallen unit's cell: the unit stands up on the nearest free one.
		[Fact]
		public void AUnitStandingUpWhereAnEnemyNowStandsTakesTheNearestFreeCell()
		{
			LoseMission1();
			ObjectBase player = DataAccessor.Instance.objectList.GetObject(1);
			ObjectBase sniper = DataAccessor.Instance.objectList.GetObject(101);
			sniper.SetNextGridPosition(player.GetGridPosition());
			sniper.UpdateGridPosition();
			Engine.Click(GameObject.Find(ContinueDialog + "/Btn_Continue_Yes"));
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));

			Assert.Same(sniper, GridManager.Instance.gridDataMap[1, 4].obj);
			Assert.Same(player, GridManager.Instance.gridDataMap[1, 3].obj);
		}

		// The sniper's skill deals the last blow (the wave's end is flagged); after the continue the user's turn takes input, then
		// the enemies act.
		[Fact]
		public void AContinueAfterAnEnemySkillDownedThePlatoonGoesOnWithTheBattle()
		{
			DataAccessor data = StartMission1(0);
			data.objectList.GetObject(1).battleData.hp = 1;
			Assert.True(InputPhase.RequestEndInput());
			Assert.True(Engine.RunUntil(() => GameObject.Find(ContinueDialog) != null, 6000));
			Assert.True(data.isGoToNextWave);
			Engine.Click(GameObject.Find(ContinueDialog + "/Btn_Continue_Yes"));
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));
			ObjectBase player = data.objectList.GetObject(1);
			int turn = data.turnCount;
			Assert.True(InputPhase.RequestEndInput());
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));
			Assert.Equal(turn + 1, data.turnCount);
			Assert.True(player.battleData.hp < player.battleData.maxHp);	// the enemies fired
		}

		// Retry data as the sortie leaves it: the prologue phase of mission 1.
		static void SavedAtPrologue()
		{
			PlayerPrefs.SetString("RetryData", "{\"PHASE_ID\":16,\"MISSION_ID\":1}");
			Common.RetryDataManager.Instance.ImportJsonData();
		}

		[Fact]
		public void RefusingTheContinueEndsInFailureAndReportsIt()
		{
			LoseMission1();
			SavedAtPrologue();
			Engine.Click(GameObject.Find(ContinueDialog + "/Btn_Continue_No"));
			Assert.True(Engine.RunUntil(() => DataAccessor.Instance == null, 6000));		// main/battle/feild, then the battle ends
			Assert.False(Common.RetryDataManager.Instance.IsRegisteredRetryData());		// nothing to resume
			Assert.Equal(7, (int)server.State.Data["battle"]["failed"][0]);
			Assert.Equal(0, (int)server.State.Data["battle"]["continues"]);
		}

		[Fact]
		public void AContinueWithoutDiamondsIsRefusedAndEndsInFailure()
		{
			LoseMission1();
			server.State.Data["user"]["diamond"] = 0;
			Engine.Click(GameObject.Find(ContinueDialog + "/Btn_Continue_Yes"));
			Assert.True(Engine.RunUntil(() => DataAccessor.Instance == null, 6000));
			Assert.Equal(7, (int)server.State.Data["battle"]["failed"][0]);
			Assert.Equal(0, (int)server.State.Data["battle"]["continues"]);
		}

		/// <summary>The debug build's scene object whose inspector buttons are the battle's debug switches.</summary>
		static DebugFlagInScene.MissionDebugFlagInScene DebugSwitches()
		{
			return new GameObject("MissionDebugFlagInScene").AddComponent<DebugFlagInScene.MissionDebugFlagInScene>();
		}

		[Fact]
		public void DebugSwitchesJumpToAWaveAndForceTheClear()
		{
			DataAccessor data = StartMission1(0);
			ObjectBase player = data.objectList.GetObject(1);
			DebugFlagInScene.MissionDebugFlagInScene debug = DebugSwitches();
			debug.JumpWave(2);
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));

			Assert.Equal(2, data.WaveNumber);
			Assert.True(data.appearBoss);												// the last wave
			Assert.Equal(3, data.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.CPU, true).Length);	// wave 2's units only
			Assert.Same(player, GridManager.Instance.gridDataMap[1, 4].obj);

			debug.MissionClear();
			Assert.True(Engine.RunUntil(() => DataAccessor.Instance == null, 6000));	// main/battle/clear_single, then the battle ends
			Assert.Equal(7, (int)server.State.Data["battle"]["cleared"][0]);
		}

		[Fact]
		public void DebugSwitchForcesAFailure()
		{
			StartMission1(0);
			DebugSwitches().MissionFailed();
			Assert.True(Engine.RunUntil(() => DataAccessor.Instance == null, 6000));	// main/battle/feild, then the battle ends
			Assert.Equal(7, (int)server.State.Data["battle"]["failed"][0]);
		}

		// A battle left off (the game closed on turn 2) is built again from the retry data saved at that turn's start:
		// the same wave, turn, cells and HP; it plays on to the clear under its result id.
		[Fact]
		public void ABattleLeftOffResumesAtTheTurnItWasOn()
		{
			DataAccessor data = StartMission1(1000);	// the HP bonus outlasts the enemies' fire
			Assert.True(InputPhase.RequestEndInput());
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput() && data.totalTurnCount == 2, 6000));
			int[] hp = System.Array.ConvertAll(data.objectList.GetObjects(), o => o.battleData.hp);
			Vector3 cell = data.objectList.GetObject(1).GetGridPosition();
			Assert.True(hp[0] < data.objectList.GetObject(1).battleData.maxHp);

			DataAccessor.ReleaseInstance();		// closed; started again, the sortie finds the retry data and loads the battle
			Common.RetryDataManager.Instance.ImportJsonData();
			Application.LoadLevel("GameMain");
			Assert.True(Engine.RunUntil(() => DataAccessor.Instance != null && InputPhase.IsWaitingUserInput(), 6000));
			data = DataAccessor.Instance;
			Assert.Equal(new[] { 1, 2 }, new[] { data.WaveNumber, data.totalTurnCount });
			Assert.Equal(hp, System.Array.ConvertAll(data.objectList.GetObjects(), o => o.battleData.hp));
			Assert.Same(data.objectList.GetObject(1), GridManager.Instance.gridDataMap[(int)cell.x, (int)cell.z].obj);

			DebugSwitches().MissionClear();
			Assert.True(Engine.RunUntil(() => DataAccessor.Instance == null, 6000));	// main/battle/clear_single
			Assert.Equal(7, (int)server.State.Data["battle"]["cleared"][0]);
		}

		// Mission 2 keeps no battle to resume (MissionBattleParam.isCanUseRetry 0): a sortie after it was left off starts it anew.
		[Fact]
		public void AMissionWithoutRetryKeepsNoBattleToResume()
		{
			Device();
			InitBattleDataInfo.InitializeAsSingleUseDebugUnitData(new[] { Unit(1, 10, 1000), null, null, null, null, null }, 2);
			Application.LoadLevel("GameMain");
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));
			Assert.True(InputPhase.RequestEndInput());
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput() && DataAccessor.Instance.totalTurnCount == 2, 6000));
			Assert.False(Common.RetryDataManager.Instance.IsBattlePhase());
		}

		[Fact]
		public void ClearingTheLastWaveEndsInMissionClearAndReportsIt()
		{
			Device();
			InitBattleDataInfo.InitializeAsSingleUseDebugUnitData(new[] { Unit(1, 10, 1000), null, null, null, null, null }, 1);	// the HP bonus outlasts the enemies' fire
			SavedAtPrologue();
			Application.LoadLevel("GameMain");
			bool cleared = false;
			// each user turn the unit steps into the row of a living enemy and fires along it; the enemies move by their AI
			for (int turn = 0; turn < 20 && !cleared; turn++)
			{
				Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput() || (cleared = DataAccessor.Instance != null && DataAccessor.Instance.CurrentPhaseID == Infomation.PhaseID.CLEAR_MISSION), 6000));
				if (cleared) break;
				DataAccessor data = DataAccessor.Instance;
				ObjectBase player = data.objectList.GetObject(1);
				bool moved = false;
				foreach (ObjectBase e in data.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.CPU, true))
					for (int x = 1; x <= 4 && !moved && e.isAlive; x++) moved = InputPhase.RequestMove(player.uniqueId, new Vector3(x, 0, e.GetGridPosition().z));
				if (!moved) Assert.True(InputPhase.RequestEndInput());
			}
			Assert.True(cleared);
			Assert.Equal(2, DataAccessor.Instance.WaveNumber);							// mission 1 has two waves
			Assert.Empty(System.Array.FindAll(DataAccessor.Instance.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.CPU, true), o => o.isAlive));
			Assert.True(Engine.RunUntil(() => server.State.Data.ContainsKey("battle") && server.State.Data["battle"]["cleared"].Count == 1, 3000));	// main/battle/clear_single
			Assert.True(Engine.RunUntil(() => (Common.RetryDataManager.Instance.GetRetryPhaseId() & 16) == 0, 100));	// the next sortie starts anew
			Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains(game.GameMain.RESULT_SCENE), 600));	// then the result screen
		}
	}
}
