using BattleDataInfo;
using Battle;
using GridInput;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BattleSceneTests
	{
		const int Port = 18180;

		// A device booted as the game boots (resident root: tables, bundles, network) against the game server stand-in.
		static void Device()
		{
			TestDevice.Server(Port).Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			NetworkManager.instance = null;
			ErrorDlgManager.instance = null;
			new GameObject("brivovio").AddComponent<brivovio.BrivoVioInstance>();
			Assert.True(Engine.RunUntil(() => brivovio.BrivoVioInstance.Instance.IsInitialize(), 3000));
		}

		static UnitDataInfo.UnitClassData Unit(int unitId, int level, int hpBonus)
		{
			return new UnitDataInfo.UnitClassData { UnitId = unitId, Level = level, HPBonus = hpBonus, SkillLevel = 1 };
		}

		[Fact]
		public void GameMainBuildsTheFieldOfWave1()
		{
			Device();
			// deck: two units and a support unit (slot 4), mission 1
			InitBattleDataInfo.InitializeAsSingleUseDebugUnitData(new[] { Unit(1, 10, 5), Unit(2, 3, 0), null, Unit(2, 1, 7), null, null }, 1);

			Application.LoadLevel("GameMain");
			Assert.True(Engine.RunUntil(() => DataAccessor.Instance != null && DataAccessor.Instance.CurrentPhaseID != Infomation.PhaseID.NONE, 3000));

			DataAccessor data = DataAccessor.Instance;
			Assert.Equal(1, data.MissionID);
			Assert.Equal(2, data.waveMax);
			Assert.Equal(Infomation.PhaseID.START_MISSION, data.CurrentPhaseID);
			Assert.Equal(Infomation.GRID_LAYOUT_WIDTH, GridManager.Instance.GRID_WIDTH);

			ObjectBase[] players = data.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.USER, true);
			Assert.Equal(3, players.Length);
			ObjectBase first = data.objectList.GetObject(1);
			Assert.Equal(1, first.unitId);
			Assert.Equal(new Vector3(1, 0, 4), first.GetGridPosition());					// register 0 -> slot 4
			Assert.Equal(100 + 5, first.battleData.maxHp);								// ObjectParameterLabel "hp" default + bonus
			Assert.Same(first, GridManager.Instance.gridDataMap[1, 4].obj);
			Assert.Single(first.weapons);
			Assert.Equal(1, first.weapons[0].weaponLabel);								// UnitParam 1 weapons [1]
			ObjectBase support = data.objectList.GetObject(4);
			Assert.Equal(107, support.battleData.hp);

			// wave 1 of mission 1: unit 3 at layout (6,0), unit 4 at layout (7,2)
			ObjectBase[] enemies = data.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.CPU, true);
			Assert.Equal(2, enemies.Length);
			ObjectBase sniper = GridManager.Instance.gridDataMap[8, 3].obj;
			Assert.Equal(4, sniper.unitId);
			Assert.Equal(new[] { 2, 1 }, new[] { sniper.weapons[0].weaponLabel, sniper.weapons[1].weaponLabel });	// the platoon's weapons, which fire toward -x on this side
			Assert.Equal(100, sniper.battleData.hp);
			Assert.NotNull(sniper.status);
			Assert.Equal(3, GridManager.Instance.gridDataMap[7, 1].obj.unitId);
		}
	}
}
