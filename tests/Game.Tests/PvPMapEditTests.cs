using System.Linq;
using LitJson;
using PvP;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The PvP map editor ("MapEdit") opened from the PvP menu as the player reaches it (My page, PvP, map edit, map select),
	// on PvPMissionParam row 1 (mission 1: 2 units in wave 1, 1 in wave 2) with the seed user's units 1-3.
	public class PvPMapEditTests
	{
		const int Port = 18192;

		static GameServer.Server OpenEditor(out MapEditScene scene, System.Action<GameServer.Server> seed = null)
		{
			var server = TestDevice.Server(Port);
			seed?.Invoke(server);
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			((System.Collections.IDictionary)server.State.Data["pvp"]).Remove("ranking_end_data");
			((System.Collections.IDictionary)server.State.Data["pvp"]).Remove("log_data");
			Start.StartScenes.Boot("Mypage");
			const string pvp = "2DUI/FrontPanel/MyPage_Main/Btn_PvP";
			Assert.True(Engine.RunUntil(() => Engine.FindPath(pvp) != null && !NetworkManager.instance.IsRunning(), 3000));
			Engine.RunFrames(100);
			Engine.Click(Engine.FindPath(pvp));
			PvP.Menu.MenuEventInfoView hub = null;
			Assert.True(Engine.RunUntil(() => (hub = Object.FindObjectOfType<PvP.Menu.MenuEventInfoView>()) != null && hub.IsActive() && !NetworkManager.instance.IsRunning(), 3000));
			Engine.Click(hub.transform.Find("Btn_MapEdit").gameObject);
			PvP.Menu.MenuSelectMap select = null;
			Assert.True(Engine.RunUntil(() => (select = Object.FindObjectOfType<PvP.Menu.MenuSelectMap>()) != null && select.IsActive(), 1200));
			Engine.Click(select.transform.Find("Window_Set/Btn_Decision").gameObject);
			MapEditScene s = null;
			Assert.True(Engine.RunUntil(() => (s = Object.FindObjectOfType<MapEditScene>()) != null && s.initialized, 3000));
			scene = s;
			return server;
		}

		static string Sprite(string path) { return Engine.FindPath("2DUI/MapEditSet/" + path).GetComponent<UISprite>().spriteName; }

		// A finger on the object, as the editor reads it: a ray from the UI camera (layer GUI) through its place.
		static void Tap(GameObject target) { Tap(NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI")).WorldToScreenPoint(target.transform.position)); }

		static void Tap(Vector2 at)
		{
			Engine.SetTouch(at, true);
			Engine.RunFrames(3);
			Engine.SetTouch(at, false);
			Engine.RunFrames(3);
		}

		// Where grid cell (x, z) is on the screen, seen by the game camera.
		static Vector2 Cell(int x, int z)
		{
			return GameObject.Find("GameCamera").GetComponent<Camera>().WorldToScreenPoint(GridInput.GridManager.Instance.origin + new Vector3(x, 0, z));
		}

		// Drags strip icon i up out of the strip and drops it on grid cell (x, z).
		static void Drag(int i, int x, int z)
		{
			Camera ui = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI"));
			Vector3 from = ui.WorldToScreenPoint(Engine.FindPath("2DUI/MapEditSet/BottomUI_Set/Scroll View/Grid/UnitIconButton : " + i).transform.position);
			Vector3 to = Cell(x, z);
			foreach (Vector2 at in new[] { (Vector2)from, (Vector2)from + new Vector2(0, 40), (Vector2)to })
			{
				Engine.SetTouch(at, true);
				Engine.RunFrames(3);
			}
			Engine.SetTouch(to, false);
			Engine.RunFrames(3);
		}

		// Opens the editor's menu and taps its button, then the confirmation's yes (right) or no.
		static void Menu(string button, bool yes = true)
		{
			Tap(Engine.FindPath("2DUI/dlgPanel/Btn_Menu"));
			GameObject menu = Engine.FindPath("2DUI/dlgPanel/Win_MapEditMenuDialog_Set01/Win_MapEditMenuDialog03");
			Assert.True(Engine.RunUntil(() => menu.GetComponent<PvP.MapEdit.DialogBase>().IsOpened(), 600));
			Tap(menu.transform.Find(button).gameObject);
			PvP.MapEdit.DialogCommonDouble confirm = null;
			Assert.True(Engine.RunUntil(() => (confirm = Object.FindObjectsOfType<PvP.MapEdit.DialogCommonDouble>().FirstOrDefault(d => d.IsOpened())) != null, 600));
			Tap(confirm.transform.Find(yes ? "Btn_Dialog_R" : "Btn_Dialog_L").gameObject);
		}

		static void AutoPlace(MapEditScene scene)
		{
			Menu("Btn_AutoPlace");
			Assert.True(Engine.RunUntil(() => DataManager.GetObject().IsRegisteredAllObjects() && !scene.IsLoaded, 1200));
		}

		// Waits for the editor's one-button message, checks its text and taps it away.
		static void Message(int messageId)
		{
			PvP.MapEdit.DialogCommonSingle message = null;
			Assert.True(Engine.RunUntil(() => (message = Object.FindObjectsOfType<PvP.MapEdit.DialogCommonSingle>().FirstOrDefault(d => d.IsOpened())) != null, 600));
			Assert.Equal(g_db.UIMessageTable.get_message(messageId), message.transform.Find("Label_Text_001").GetComponent<UILabel>().text);
			Tap(message.transform.Find("Btn_Dialog_C").gameObject);
			Assert.True(Engine.RunUntil(() => !message.IsVisibility(), 600));
		}

		// The editor shows wave 1 of 2, nothing placed of wave 1's 2, and the player's units in the icon strip with their unit
		// type; a tapped icon keeps its cursor when the info switch changes what the icons show.
		[Fact]
		public void EditorOpensFromThePvPMenuWithWaveCountsAndTheUnitStrip()
		{
			var server = OpenEditor(out MapEditScene scene);
			try
			{
				Assert.Equal("num_001", Sprite("Num_Wave_L"));
				Assert.Equal("num_002", Sprite("Num_Wave_R"));
				Assert.Equal("num_000", Sprite("Num_Place_L"));
				Assert.Equal("num_002", Sprite("Num_Place_R"));
				Transform strip = Engine.FindPath("2DUI/MapEditSet/BottomUI_Set/Scroll View/Grid").transform;
				Assert.Equal(4, strip.Cast<Transform>().Count(t => t.gameObject.activeSelf));
				Transform icon = strip.Find("UnitIconButton : 0");
				Assert.True(icon.Find("Icon_UC_ArmsSort_001").gameObject.activeSelf);
				Tap(icon.gameObject);
				Assert.True(icon.Find("Unit_IconCur01").gameObject.activeSelf);
				Tap(Engine.FindPath("2DUI/MapEditSet/BottomUI_Set/Btn_InfoSwitch"));
				Assert.False(icon.Find("Icon_UC_ArmsSort_001").gameObject.activeSelf);
				Assert.True(icon.Find("Unit_IconCur01").gameObject.activeSelf);
			}
			finally { server.Stop(); }
		}

		// Auto-place fills each wave up to its count (2 and 1) from the strip and hands 13 barriers (unit id 5) out while a
		// placed unit or an object of the map takes one (5), the rest staying with a message; reset clears them all again.
		[Fact]
		public void AutoPlaceFillsEachWaveToItsCountAndResetClears()
		{
			var server = OpenEditor(out MapEditScene scene, s =>
			{
				for (int id = 5; id <= 17; id++)
				{
					JsonData barrier = JsonMapper.ToObject(s.State.Data["units"][0].ToJson());
					barrier["id"] = id;
					barrier["unit_id"] = 5;
					s.State.Data["units"].Add(barrier);
				}
			});
			try
			{
				DataManager dm = DataManager.GetObject();
				AutoPlace(scene);
				Assert.Equal(2, dm.GetRegisterdCount(1));
				Assert.Equal(1, dm.GetRegisterdCount(2));
				Assert.Equal(5, dm._barriers.Count(b => b.isRegisterd));
				Message(448);
				Assert.True(Engine.RunUntil(() => Sprite("Num_Place_L") == "num_002", 600));
				Menu("Btn_Reset");
				Assert.True(Engine.RunUntil(() => dm.GetRegisterdCount(1) == 0 && dm.GetRegisterdCount(2) == 0 && !scene.IsLoaded, 600));
				Assert.False(dm.IsRegisteredAllObjects());
			}
			finally { server.Stop(); }
		}

		// Finishing with pieces missing shows its message and sends nothing; with every wave full the map goes to the server
		// (main/pvp/set_data), a message confirms it and the PvP menu opens again.
		[Fact]
		public void FinishNeedsEveryPieceThenSendsTheMapAndReturnsToTheMenu()
		{
			var server = OpenEditor(out MapEditScene scene);
			try
			{
				Menu("Btn_Finish");
				Message(439);
				Assert.Equal(0, server.State.Data["pvp"]["constitution_data"]["UNIT_DATA_ARRAY"].Count);
				Assert.True(Engine.RunUntil(() => !scene.IsLoaded, 600));
				AutoPlace(scene);
				Menu("Btn_Finish");
				Message(440);
				Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<PvP.Menu.MenuEventInfoView>() != null && Object.FindObjectOfType<PvP.Menu.MenuEventInfoView>().IsActive(), 3000));
				JsonData map = server.State.Data["pvp"]["constitution_data"];
				Assert.Equal(1, (int)map["MISSION_ID"]);
				Assert.Equal(3, map["UNIT_DATA_ARRAY"].Count);
			}
			finally { server.Stop(); }
		}

		// The wave arrows page through the waves, each with its own count (2, then 1).
		[Fact]
		public void ArrowsPageThroughTheWaves()
		{
			var server = OpenEditor(out MapEditScene scene);
			try
			{
				Tap(Engine.FindPath("2DUI/MapEditSet/Arrow_R/Btn"));
				Assert.True(Engine.RunUntil(() => Sprite("Num_Wave_L") == "num_002" && !scene.IsLoaded, 600));
				Assert.Equal("num_001", Sprite("Num_Place_R"));
				Tap(Engine.FindPath("2DUI/MapEditSet/Arrow_R/Btn"));
				Assert.True(Engine.RunUntil(() => Sprite("Num_Wave_L") == "num_001" && !scene.IsLoaded, 600));
				Assert.Equal("num_002", Sprite("Num_Place_R"));
			}
			finally { server.Stop(); }
		}

		// A test play battles the edited map with the player's platoon; ended from the battle's menu, the editor opens again
		// with the edit kept, and only the edit (no battle copy of a placed piece).
		[Fact]
		public void TestPlayBattlesTheMapAndComesBackToTheEditor()
		{
			var server = OpenEditor(out MapEditScene scene);
			try
			{
				AutoPlace(scene);
				int pieces = scene.objectManager.GetObjects().Length;
				Menu("Btn_Dialog_TestPlay");
				GameObject platoon = Engine.FindPath("2DUI/dlgPanel/Win_MapEditMenuDialog_Set01/Win_MapEditMenuDialog04");
				Assert.True(Engine.RunUntil(() => platoon.GetComponent<PvP.MapEdit.DialogBase>().IsOpened(), 600));
				Assert.Equal("Test play", platoon.transform.Find("Btn_Start/Label_BtnTxt").GetComponent<UILabel>().text);
				Tap(platoon.transform.Find("Btn_Start").gameObject);
				Assert.True(Engine.RunUntil(() => Battle.InputPhase.IsWaitingUserInput(), 6000));
				Assert.Equal(Battle.Mode.PVP_TEST_PLAY, BattleDataInfo.InitBattleDataInfo.battleMode);
				Assert.Equal(2 + 2, Battle.DataAccessor.Instance.objectList.SearchObjects<Battle.ObjectBase>(Battle.Infomation.TeamID.CPU, true).Length);	// mission 1's 2 and the map's 2
				UIMgr.BattleUIManager.Instance.GetMenuDlgCreate().OnClick();		// the battle's menu: end the test play
				PvP.TestPlayDlgCtrl leave = null;
				Assert.True(Engine.RunUntil(() => (leave = Object.FindObjectOfType<PvP.TestPlayDlgCtrl>()) != null && leave.GetComponentInChildren<UIButtonMessage>() != null, 600));
				Assert.Same(Engine.FindPath("2DUI/dlgPanel"), leave.transform.parent.gameObject);	// found by its path from the scene root
				Engine.Click(leave.transform.Find("Btn_Dialog_R").gameObject);
				Assert.True(Engine.RunUntil(() => (scene = Object.FindObjectOfType<MapEditScene>()) != null && scene.initialized, 3000));
				Assert.True(DataManager.GetObject().IsRegisteredAllObjects());
				Assert.True(Engine.RunUntil(() => !scene.IsLoaded, 600));
				Assert.Equal(pieces, scene.objectManager.GetObjects().Length);
			}
			finally { server.Stop(); }
		}

		// An icon dragged from the strip onto a free cell places the unit there; onto a taken cell, or past the wave's count,
		// a message says why not. A barrier (a unit of category 15, UnitParam 5, after the units in the strip) dragged onto a
		// placed unit is fitted to it. A tap on a placed unit shows its info (its HP bonus in digits), whose remove button takes it off again.
		[Fact]
		public void DraggingIconsOntoCellsPlacesUnitsAndAPlacedUnitCanBeRemoved()
		{
			var server = OpenEditor(out MapEditScene scene, s =>
			{
				JsonData barrier = JsonMapper.ToObject(s.State.Data["units"][2].ToJson());
				barrier["id"] = 4;
				barrier["unit_id"] = 5;
				s.State.Data["units"][3] = barrier;		// in the place of the seed's fourth unit: four icons in the strip
			});
			try
			{
				DataManager dm = DataManager.GetObject();
				Drag(0, 6, 2);
				Assert.True(Engine.RunUntil(() => dm.GetRegisterdCount(1) == 1, 600));
				Assert.Equal("num_001", Sprite("Num_Place_L"));
				Drag(1, 6, 2);
				Message(448);
				Tap(Cell(1, 4));		// an empty cell: back to editing, whatever the message's tap reached
				Drag(1, 6, 3);
				Assert.True(Engine.RunUntil(() => dm.GetRegisterdCount(1) == 2, 600));
				Drag(2, 6, 4);
				Message(449);
				Assert.Equal(2, dm.GetRegisterdCount(1));
				Drag(3, 6, 2);
				Assert.True(Engine.RunUntil(() => scene.objectManager.GetObject(new Vector3(6, 0, 2)).GetBarrierDurability() == 4, 600));

				Tap(Cell(6, 2));
				GameObject info = Engine.FindPath("2DUI/MapEditSet/MapCheckMode_Set01/UnitInfo_Set01");
				Assert.True(Engine.RunUntil(() => info.activeInHierarchy, 300));
				int[] bonus = UIMgr.BattleUIManager.Instance.NumberNumData(scene.objectManager.GetObject(new Vector3(6, 0, 2)).battleData.hpBonus);
				Assert.Equal(bonus.Length, info.transform.Find("Num_UnitInfo_Plus_HP").GetComponentsInChildren<UISprite>().Count(s => s.name.StartsWith("Num_UnitInfo_Plus_") && s.enabled));	// one digit sprite a place
				Tap(info.transform.Find("Btn_Remove").gameObject);
				Assert.True(Engine.RunUntil(() => dm.GetRegisterdCount(1) == 1, 600));
			}
			finally { server.Stop(); }
		}
	}
}
