// Unit detail jobs against the game server stand-in (in this process, its own port): status, weapon and skill pages, lock, weapon level-up.
using System;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UnitDetailTests
	{
		const int Port = 18191;

		// A device with tables, the user's data from the server, the out-game UI root and input hub.
		static GameServer.Server Start(Action<JsonData> seed = null)
		{
			GameServer.Server server = TestDevice.Server(Port);
			if (seed != null) seed(server.State.Data);
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			// Nulling these static instances keeps this run from reusing a manager left over from
			// an earlier test in the same process.
			NetworkManager.instance = null;
			ErrorDlgManager.instance = null;
			UnitDataInfo.Initialize();
			new GameObject("brivovio").AddComponent<brivovio.BrivoVioInstance>();
			// The detail needs the brivovio instance, so Start fails the test here if it is not
			// initialised within the limit, rather than later on a null.
			Assert.True(Engine.RunUntil(() => brivovio.BrivoVioInstance.Instance.IsInitialize(), 3000));
			UserInfo.Instance.UpdateUnitList();
			UserInfo.Instance.UpdateDeckData();
			// Unity names a copy with a "(Clone)" suffix, so the name is reset; every lookup path
			// below starts with "2DUI/" and would find nothing otherwise.
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/2DUI")).name = "2DUI";
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AttractUserInput")).name = "AttractUserInput";
			AttractInput.AttractUserInput.Singleton.Initialize();
			Assert.True(Engine.RunUntil(() => AttractInput.AttractUserInput.Singleton.IsInitialize, 100));
			return server;
		}

		// Opens the detail of an owned unit as the unit menu does (UnitMenuBase.CreateUnitDetail).
		static UnitDetail.UnitDetailMain2 Open(int uniqueId)
		{
			// The deck backup and the touched unit are set before the detail component is added,
			// the same order the unit menu uses; the detail's unit id comes from UnitDataInfo for
			// the given unique id.
			ComposeMgr.UnitComposeManager.Instance.BackupPrevDeckData();
			ComposeMgr.UnitComposeManager.Instance.SetCurrentTouch(uniqueId, UnitDataInfo.GetDataUnitId(uniqueId), 0, false, true);
			GameObject obj = new GameObject("UnitDetailMain");
			UnitDetail.UnitDetailMain2 detail = obj.AddComponent<UnitDetail.UnitDetailMain2>();
			// The detail counts as open once the status page exists and Ready holds, so a test
			// never clicks while the opening request or input lock is still active.
			Assert.True(Engine.RunUntil(() => Find("Status_Set") != null && Ready(), 600));
			return detail;
		}

		/// <summary>
		/// True when no request is running and the input hub is not blocking input, which is the
		/// point where a click is taken.
		/// </summary>
		static bool Ready() { return !NetworkManager.instance.IsRunning() && !AttractInput.AttractUserInput.Singleton.IsInput; }

		const string Root = "2DUI/UnitDetailBase/";
		static GameObject Find(string path) { return GameObject.Find(Root + path); }
		static string Label(string path) { return Find(path).GetComponent<UILabel>().text; }

		static void Click(string path)
		{
			// Paths starting with "2DUI" are used as full paths, such as the dialog and the back
			// button; any other path is taken as relative to the detail root.
			GameObject g = GameObject.Find(path.StartsWith("2DUI") ? path : Root + path);
			Assert.NotNull(g);
			Engine.Click(g);
			// The condition never holds, so this only advances the engine by the smallest step to
			// let the click be handled; the false result is ignored.
			Engine.RunUntil(() => false, 1);
		}

		static JsonData ServerUnit(GameServer.Server server, int id)
		{
			foreach (JsonData u in server.State.Data["units"]) if ((int)u["id"] == id) return u;
			return null;
		}

		// One unit-menu request built by the game's request class (sale, build-up); true when the server accepted it.
		delegate void Fill(ref WWWClient client);
		/// <summary>
		/// The fill callback writes the request's parameters into the client; the response text is
		/// parsed into REM_RENLANO_Base, and ok records isProcessSuccess, so ok stays false if no
		/// response is parsed.
		/// </summary>
		class Send : NetworkManager.Handler
		{
			public bool ok;
			public Send(string path, Fill fill)
			{
				client = new WWWClient(UserInfo.Instance, path);
				fill(ref client);
				method = text => { REM_RENLANO_Base r = new REM_RENLANO_Base(); r.Init(JsonMapper.ToObject(text)); ok = r.isProcessSuccess(); return r; };
			}
		}
		static bool Request(string path, Fill fill)
		{
			Send s = new Send(path, fill);
			NetworkManager.instance.RegisterClient(s);
			NetworkManager.instance.StartRequest();
			// Request asserts that the network finished within the limit, so a false result means
			// the server answered with a failure, not a timeout.
			Assert.True(Engine.RunUntil(() => !NetworkManager.instance.IsRunning(), 600));
			return s.ok;
		}

		[Fact]
		public void DetailShowsStatusWeaponAndSkillPages()
		{
			GameServer.Server server = Start();
			try
			{
				Open(1);
				Assert.Equal("Unit status", AttractInput.AttractUserInput.Singleton.GetHeaderText());
				Assert.Equal("Alice", Label("Status_Set/Label_UnitName"));
				Assert.Equal("5/50", Label("Status_Set/Label_Lv"));
				Assert.Equal("Infantry", Label("Status_Set/Label_Type"));
				// The expected numbers come from the same growth calculation for ids 1 and 5,
				// which matches the level 5 shown in "5/50".
				Assert.Equal(UnitDataCalculation.CalcHpGrowthParam(1, 5).ToString(), Label("Status_Set/Label_HP"));
				Assert.Equal(UnitDataCalculation.CalcViewAtkValueGrowthParam(1, 5).ToString(), Label("Status_Set/Label_ATK"));
				// Only one page exists at a time: the weapon page is absent on the status tab, and
				// the status page is gone once the weapon tab is clicked.
				Assert.Null(Find("Weapon_Set"));

				Click("tab_unitdetail_EQUIP_a");
				Assert.Null(Find("Status_Set"));
				Assert.Equal("Assault Rifle", Label("Weapon_Set/Label_WeaponName"));
				Assert.Equal("1", Label("Weapon_Set/Label_WeaponLv"));
				Assert.True(Find("Weapon_Set/Btn_LvUp").GetComponent<UIButton>().isEnabled);

				Click("tab_unitdetail_SKILL_a");
				Assert.Equal("Rapid Fire", Label("Skill_Set/Label_SkillName"));
				Assert.Equal("Attacks twice.", Label("Skill_Set/Label_SkillText"));
				Assert.Equal("Attack Up", Label("Skill_Set/Label_AbilityName"));
			}
			finally { server.Stop(); }
		}

		// A second detail after the first has closed: the first's model took its resources with it, so the second's model is
		// loaded again and set up once the detail's camera is there (no exception in the log).
		[Fact]
		public void SecondDetailSetsUpItsModel()
		{
			GameServer.Server server = Start();
			try
			{
				// The engine log is captured so an exception raised while setting up the second
				// model fails the test through the log check at the end.
				System.IO.StringWriter log = new System.IO.StringWriter();
				Engine.LogWriter = log;
				UnitDetail.UnitDetailMain2 first = Open(1);
				Assert.True(Engine.RunUntil(() => first.GetUnitObject() != null, 600));
				Click("2DUI/FrontPanel/Main_BackBtn");
				// The second Open starts only after the first detail object has been destroyed, so
				// its model has to be loaded again.
				Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UnitDetail.UnitDetailMain2>() == null, 600));
				Open(1);
				Engine.RunFrames(30);
				Assert.DoesNotContain("[Exception]", log.ToString());
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void LockIsKeptOnTheServerAndALockedUnitIsNeitherSoldNorUsed()
		{
			GameServer.Server server = Start();
			try
			{
				Open(1);
				Assert.NotNull(Find("btn_unlocked"));
				Assert.Null(Find("btn_locked"));

				Click("btn_unlocked");
				Assert.True(Engine.RunUntil(() => Find("btn_locked") != null && Ready(), 600));
				Assert.Null(Find("btn_unlocked"));
				Assert.Equal(1, (int)ServerUnit(server, 1)["lock"]);
				Assert.True(UnitDataInfo.GetLocked(1));

				Click("btn_locked");
				Assert.True(Engine.RunUntil(() => Find("btn_unlocked") != null && Ready(), 600));
				Assert.Equal(0, (int)ServerUnit(server, 1)["lock"]);
				// The unit is locked again before the sale and build-up requests, which should
				// both be refused.
				Click("btn_unlocked");
				Assert.True(Engine.RunUntil(() => Find("btn_locked") != null && Ready(), 600));

				RQM_RENLANO_main_unit_sale sale = new RQM_RENLANO_main_unit_sale();
				sale.sale.addSaleUniqueUnitId(1);
				Assert.False(Request("main/unit/sale", (ref WWWClient c) => sale.setRequestData(ref c)));
				RQM_RENLANO_main_unit_buildup buildup = new RQM_RENLANO_main_unit_buildup();
				// Unit 3 is the build-up base and the locked unit 1 is its material.
				buildup.buildup.setBaseUniqueUnitId(3);
				buildup.buildup.addMaterialUniqueUnitId(1);
				Assert.False(Request("main/unit/buildup", (ref WWWClient c) => buildup.setRequestData(ref c)));
				Assert.NotNull(ServerUnit(server, 1));
				Assert.Equal(1, (int)ServerUnit(server, 1)["lock"]);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void WeaponLevelsUpForMoneyAndShowsTheNewLevel()
		{
			GameServer.Server server = Start();
			try
			{
				Open(1);
				Click("tab_unitdetail_EQUIP_a");
				Click("Weapon_Set/Btn_LvUp");
				const string dlg = "2DUI/dlgPanel/Win_WeaponLvUp_001/";
				Assert.True(Engine.RunUntil(() => GameObject.Find(dlg + "LabelSet/Label_LvUpMes") != null, 100));
				// The two extra steps let the dialog fill its labels and cost sprites after the
				// message label first appears.
				Engine.RunUntil(() => false, 2);
				Assert.Equal("Raise the weapon to Lv 2? (Assault Rifle)", GameObject.Find(dlg + "LabelSet/Label_LvUpMes").GetComponent<UILabel>().text);
				// 100 money for level 1 (WeaponParam.needMoney 100 x ratio 1.0), digits ones first
				Assert.Equal("Num_General01_000", GameObject.Find(dlg + "NumSet/Num_ArcCost_001").GetComponent<UISprite>().spriteName);
				// For a cost of 100, Num_ArcCost_001 holds the ones digit 0 and Num_ArcCost_003
				// holds the hundreds digit 1; with no _004 the cost has three digits.
				Assert.Equal("Num_General01_001", GameObject.Find(dlg + "NumSet/Num_ArcCost_003").GetComponent<UISprite>().spriteName);
				Assert.Null(GameObject.Find(dlg + "NumSet/Num_ArcCost_004"));

				Click(dlg + "Btn_Dialog_LvUp");
				Assert.True(Engine.RunUntil(() => Label("Weapon_Set/Label_WeaponLv") == "2", 600));
				Assert.True(Engine.RunUntil(() => Label("Weapon_Set/Label_Ratio_001") == "1", 600));
				Assert.Equal(2, (int)ServerUnit(server, 1)["weapon_level"]);
				Assert.Equal(49900, UserInfo.Instance.GetMoney());
				Assert.Equal(49900, (int)server.State.Data["user"]["money"]);
				Assert.Equal(2, UnitDataInfo.GetWeaponLevel(1));

				// then the level-up effect shows over the detail
				Assert.True(Engine.RunUntil(() => GameObject.Find("2DUI/dlgPanel/Compose_Weapon_Submit") != null, 600));
				Assert.NotNull(Find("Weapon_Set/Font_WeaponLvUp"));
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void WeaponLevelUpIsRefusedWithTooLittleMoney()
		{
			// 10 money is below the level 1 cost of 100, so the dialog opens with its button
			// disabled.
			GameServer.Server server = Start(d => d["user"]["money"] = 10);
			try
			{
				UnitDetail.UnitDetailMain2 detail = Open(1);
				Click("tab_unitdetail_EQUIP_a");
				Click("Weapon_Set/Btn_LvUp");
				const string dlg = "2DUI/dlgPanel/Win_WeaponLvUp_001/";
				Assert.True(Engine.RunUntil(() => GameObject.Find(dlg + "Btn_Dialog_LvUp") != null, 100));
				Engine.RunUntil(() => false, 2);
				Assert.False(GameObject.Find(dlg + "Btn_Dialog_LvUp").GetComponent<UIButton>().isEnabled);
				Assert.Equal("[FF0000]Not enough money[-]", GameObject.Find(dlg + "Btn_Dialog_LvUp/Label_BtnTxt").GetComponent<UILabel>().text);
				// Clicking the disabled button must not send a request, so the weapon level stays
				// at 1 once Ready holds.
				Click(dlg + "Btn_Dialog_LvUp");
				Assert.True(Engine.RunUntil(Ready, 100));
				Assert.Equal(1, (int)ServerUnit(server, 1)["weapon_level"]);

				// the server refuses it too
				detail.RequestUnitWeaponBuildUp();
				Assert.True(Engine.RunUntil(() => !NetworkManager.instance.IsRunning(), 600));
				Assert.Equal(1, (int)ServerUnit(server, 1)["weapon_level"]);
				Assert.Equal(10, (int)server.State.Data["user"]["money"]);
				Assert.Equal("1", Label("Weapon_Set/Label_WeaponLv"));
			}
			finally { server.Stop(); }
		}
	}
}
