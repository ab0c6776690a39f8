using BattleDataInfo;
using Battle;
using GridInput;
using UnityEngine;
using UserInput;
using Xunit;

namespace Game.Tests
{
	// Battle input, HUD and camera on the GameMain scene (booted as in BattlePlayTests).
	public class BattleInputTests
	{
		// The battle of mission 1 with one player unit, at the user's first input.
		static DataAccessor Battle()
		{
			BattlePlayTests.Device();
			InitBattleDataInfo.InitializeAsSingleUseDebugUnitData(new[] { BattlePlayTests.Unit(1, 10, 0), null, null, null, null, null }, 1);
			Application.LoadLevel("GameMain");
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));
			return DataAccessor.Instance;
		}

		// A finger on (or lifted from) the screen point of a grid cell, as the game camera sees it.
		static void Touch(Vector3 grid, bool down, int frames = 2)
		{
			Engine.SetTouch(GameObject.Find("GameCamera").GetComponent<Camera>().WorldToScreenPoint(grid), down);
			Engine.RunFrames(frames);
		}

		[Fact]
		public void TappingAUnitShowsItsRangeAndDraggingItToACellMovesItAndFires()
		{
			DataAccessor data = Battle();
			ObjectBase player = data.objectList.GetObject(1), enemy = GridManager.Instance.gridDataMap[7, 1].obj;
			Touch(player.GetGridPosition(), true);
			Touch(player.GetGridPosition(), false);
			UserInputMgr input = UserInputMgr.Instance;
			Assert.Equal(1, input.selectedUnitId);										// a tap selects and stays
			Material grid = GameObject.FindWithTag("StageGrid").GetComponentInChildren<Renderer>().sharedMaterial;
			Assert.Equal(new Color(0.2f, 0.6f, 1f), grid.GetColor("_Color"));				// the grid in its touch colour (MissionStageBGType 1)
			Assert.Contains(input.rangeGrids, m => m.grid.x == 1 && m.grid.y == 1);		// 3 cells up from (1,4)
			Assert.DoesNotContain(input.rangeGrids, m => m.grid.x == 5);

			Touch(player.GetGridPosition(), true);
			Touch(new Vector3(1, 0, 2), true);
			Touch(new Vector3(1, 0, 1), true);
			Touch(new Vector3(1, 0, 1), false);
			Assert.Equal(0, input.selectedUnitId);
			Assert.Equal(Color.white, grid.GetColor("_Color"));
			Assert.True(Engine.RunUntil(() => data.CurrentPhaseID == Infomation.PhaseID.SHOW_ATTACK_RESULT, 6000));
			Assert.Equal(new Vector3(1, 0, 1), player.GetGridPosition());
			Assert.True(enemy.battleData.hp < enemy.battleData.maxHp);					// in the line of fire
		}

		[Fact]
		public void HoldingTheAutoButtonHandsTheUsersTurnToTheAI()
		{
			DataAccessor data = Battle();
			GameObject auto = GameObject.Find("2DUI/IngameUI_Set02/Btn_Auto");
			auto.SendMessage("OnPress", true);
			Engine.RunFrames(3);
			Assert.False(data.isAutoMode);											// not yet: half a second of holding
			Assert.True(Engine.RunUntil(() => data.isAutoMode, 30));
			auto.SendMessage("OnPress", false);
			Assert.True(Engine.RunUntil(() => data.currentTeamID == Infomation.TeamID.CPU, 6000));	// no input given
			Assert.True(data.objectList.GetObject(1).ai.isConfirmMoveAI);				// the AI chose the user unit's move
		}

		[Fact]
		public void ALongPressOnAUnitOpensItsInfoDialogAndTheNextTouchClosesIt()
		{
			DataAccessor data = Battle();
			ObjectBase player = data.objectList.GetObject(1);
			UIMgr.BattleUIManager ui = UIMgr.BattleUIManager.Instance;
			Touch(player.GetGridPosition(), true, 10);
			Assert.Equal(0, ui.GetShowingUnitInfoUniqueId());								// a third of a second: not yet
			Touch(player.GetGridPosition(), true, 10);
			Touch(player.GetGridPosition(), false);
			Assert.True(Engine.RunUntil(() => ui.GetShowingUnitInfoUniqueId() == 1, 100));
			Assert.Equal(player.battleData.hp + "/" + player.battleData.maxHp, GameObject.Find("2DUI/dlgPanel/Win_UnitInfo/HP").GetComponent<UILabel>().text);
			Assert.Equal("Alice", GameObject.Find("2DUI/dlgPanel/Win_UnitInfo/Name").GetComponent<UILabel>().text);		// unit 1's character
			Assert.Equal(UserInputMgr.Mode.UNIT_DETAIL, UserInputMgr.Instance.mode);
			Assert.True(InputPhase.IsWaitingUserInput());									// the release moved nothing

			Touch(new Vector3(4, 0, 2), true);
			Touch(new Vector3(4, 0, 2), false);
			Assert.Equal(-1, ui.GetShowingUnitInfoUniqueId());
			Assert.Null(GameObject.Find("2DUI/dlgPanel/Win_UnitInfo"));
			Assert.Equal(UserInputMgr.Mode.UNIT_MODEL, UserInputMgr.Instance.mode);
		}

		const string Gauges = "2DUI/IngameUI_Set02/UnitInfo_Set/UnitInfo_";

		[Fact]
		public void TheFacePanelsGaugesWaveAndTurnResultFollowTheBattle()
		{
			DataAccessor data = Battle();
			UIMgr.BattleUIManager ui = UIMgr.BattleUIManager.Instance;
			var gauges = (System.Collections.Generic.List<UIUnitInfo>)typeof(UIMgr.BattleUIManager).GetField("_hpUnitList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ui);
			ObjectBase player = data.objectList.GetObject(1), enemy = GridManager.Instance.gridDataMap[7, 1].obj;
			UnitFacePanel face = ui.GetFacePanel(0);
			Assert.Equal(1, face.UnitId);													// slot 0's unit
			Assert.Equal("face_0001", face.transform.Find("Win_FacePanel_ChrFace01").GetComponent<UISprite>().spriteName);	// its face (UnitParam 1)
			Assert.Equal("1/2", GameObject.Find("2DUI/IngameUI_Set02/Wave").GetComponent<UILabel>().text);
			Assert.Equal(3, gauges.Count);													// the unit and wave 1's two enemies
			Touch(player.GetGridPosition(), true);
			Assert.True(face.isCurrent);
			Engine.RunFrames(1);
			Assert.True(face.transform.Find("Spr_Current").gameObject.activeSelf);
			Touch(new Vector3(1, 0, 1), true);
			Touch(new Vector3(1, 0, 1), false);
			Assert.True(Engine.RunUntil(() => data.CurrentPhaseID == Infomation.PhaseID.SHOW_ATTACK_RESULT, 6000));
			Assert.Equal(enemy.battleData.hp, gauges.Find(g => g.UniqueId == enemy.uniqueId).Hp);
			Assert.Equal((float)enemy.battleData.hp / enemy.battleData.maxHp, GameObject.Find(Gauges + enemy.uniqueId + "/Gauge_HP").GetComponent<UISprite>().fillAmount, 3);	// the gauge on screen
			int damage = ui.GetTotalDamageToTurnResult();
			Assert.True(Engine.RunUntil(() => GameObject.Find("2DUI/IngameUI_Set02/TurnResult_Damage/Font/N1") != null, 100));
			Engine.RunFrames(1);
			Assert.Equal("TurnResult_Num_" + damage % 10, GameObject.Find("2DUI/IngameUI_Set02/TurnResult_Damage/Font/N1").GetComponent<UISprite>().spriteName);

			player.ReceiveDamage(player.battleData.hp);									// a hit that ends it (AttackPhase)
			Assert.True(face.IsDead);
			Assert.DoesNotContain(gauges, g => g.UniqueId == player.uniqueId);
			Engine.RunFrames(1);
			Assert.True(face.transform.Find("Spr_Dead").gameObject.activeSelf);
			Assert.Null(GameObject.Find(Gauges + player.uniqueId));
		}

		// Auto ESP off: a tap on the face panel of a unit whose skill is ready uses it where the unit stands.
		[Fact]
		public void TappingAReadyFacePanelUsesItsUnitsSkill()
		{
			DataAccessor data = Battle();
			LocalSaveData.Battle.SetAutoESP(false);
			ObjectBase player = data.objectList.GetObject(1);
			player.battleData.hp = 100000;													// outlives the enemy turn
			UnitFacePanel face = UIMgr.BattleUIManager.Instance.GetFacePanel(0);
			SkillRunScene.SkillRunSceneManager scene = TBsingletonMonoBehaviour<SkillRunScene.SkillRunSceneManager>.Instance;
			Engine.Click(face.gameObject);
			Assert.False(scene.IsSkillSceneRun());											// its countdown is not over
			Assert.True(InputPhase.RequestEndInput());
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));		// the sniper stepped into the unit's row
			player.UpdateSkillCountDown(-player.SkillTurn());
			Engine.RunFrames(1);
			Assert.True(face.transform.Find("Spr_SkillReady").gameObject.activeSelf);
			Engine.Click(face.gameObject);
			Assert.True(Engine.RunUntil(() => scene.IsSkillPlayed() && InputPhase.IsWaitingUserInput(), 600));	// the input comes back
			Assert.True(face.isEspActive);
			Assert.Equal(5, player.SkillTurn());											// SkillParam 1 level 1: 5 turns
			Assert.False(face.transform.Find("Spr_SkillReady").gameObject.activeSelf);
			Assert.NotEmpty(scene.lastTargets);
			Assert.All(scene.lastTargets, t => Assert.True(t.battleData.hp < t.battleData.maxHp));
			LitJson.JsonData record = Recorder.GetObject().ExportRecordData()[Recorder.JSON_KEY.COMMAND_ARRAY];
			Assert.Equal(new[] { Recorder.GameCommand.Id.SKILL, 1 }, new[] { (int)record[record.Count - 1][Recorder.JSON_KEY.COMMAND], (int)record[record.Count - 1][Recorder.JSON_KEY.UNIQUE_ID] });
			Assert.True(UserInputMgr.Instance.isInputEnabled);
		}

		// Auto ESP on (as it starts): a ready skill of the user's fires by itself when its input starts.
		[Fact]
		public void WithAutoESPAReadySkillFiresByItselfInTheUsersTurn()
		{
			DataAccessor data = Battle();
			ObjectBase player = data.objectList.GetObject(1);
			player.battleData.hp = 100000;
			SkillRunScene.SkillRunSceneManager scene = TBsingletonMonoBehaviour<SkillRunScene.SkillRunSceneManager>.Instance;
			Assert.True(InputPhase.RequestEndInput());
			player.UpdateSkillCountDown(-player.SkillTurn());
			Assert.True(Engine.RunUntil(() => player.SkillTurn() == 5 && InputPhase.IsWaitingUserInput(), 6000));
			Assert.Equal(2, data.turnCount);
			Assert.NotEmpty(scene.lastTargets);
			Assert.All(scene.lastTargets, t => Assert.True(t.Team == Infomation.TeamID.CPU && t.battleData.hp < t.battleData.maxHp));
		}

		[Fact]
		public void TheCameraZoomsOnADeathAndOnASkill()
		{
			DataAccessor data = Battle();
			Transform rig = GameObject.Find("GameCameraRoot").transform;
			Camera cam = GameObject.Find("GameCamera").GetComponent<Camera>();
			Vector3 home = rig.localPosition;
			ObjectBase player = data.objectList.GetObject(1), enemy = GridManager.Instance.gridDataMap[7, 1].obj;
			enemy.battleData.hp = 1;
			player.battleData.hp = 100000;										// outlives the enemy turn
			Assert.True(InputPhase.RequestMove(player.uniqueId, new Vector3(1, 0, 1)));
			Assert.True(Engine.RunUntil(() => enemy.isDead, 6000));
			Assert.True(Engine.RunUntil(() => rig.localPosition == new Vector3(7, 8, -3.6f), 30));	// BattleAdjustmentParam 24-28 at (7,1)
			Assert.Equal(30f, cam.fieldOfView);											// UnitCategory 1
			Assert.True(Engine.RunUntil(() => rig.localPosition == home && cam.fieldOfView == 60f, 30));

			// a skill, started as the AI starts one (AIManager.RunSkillAction)
			Assert.True(Engine.RunUntil(() => InputPhase.IsWaitingUserInput(), 6000));
			data.unitUniqueIdAsSkillRun = player.uniqueId;
			TBsingletonMonoBehaviour<SkillRunScene.SkillRunSceneManager>.Instance.SetSkillRunUnit(player.CreateATKOBJDATA(), SkillRunScene.SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE.NORMAL_TYPE);
			PhaseStarter.StartPhase(Infomation.PhaseID.SKILL, data, Infomation.PhaseID.NONE);
			Assert.True(Engine.RunUntil(() => rig.localPosition == new Vector3(1, 7, -3), 30));	// BattleAdjustmentParam 14-20 at (1,1)
			Assert.True(Engine.RunUntil(() => rig.localPosition == home, 600));
		}
	}
}
