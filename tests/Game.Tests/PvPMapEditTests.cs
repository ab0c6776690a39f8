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

		static GameServer.Server OpenEditor(out MapEditScene scene)
		{
			var server = TestDevice.Server(Port);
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

		// The editor shows wave 1 of 2, nothing placed of wave 1's 2, and the player's units in the icon strip.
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
				Assert.Equal(3, strip.Cast<Transform>().Count(t => t.gameObject.activeSelf));
			}
			finally { server.Stop(); }
		}
	}
}
