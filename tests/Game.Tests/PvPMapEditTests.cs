using System.IO;
using LitJson;
using PvP;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The PvP map editor's defence data (PvP.DataManager, map-edit half) on PvPMissionParam row 1 (2 waves of 3 units),
	// with the player's units 1-8, and its save (main/pvp/set_data) to the game server stand-in.
	public class PvPMapEditTests
	{
		const int Port = 18192;
		const int OK = 0, CELL_TAKEN = 4354, WAVE_FULL = 4355;

		static DataManager Open()
		{
			g_db.Initialize();
			Assert.True(Engine.RunUntil(() => !g_db.IsLoading, 3000));
			UnitDataInfo.Initialize();
			for (int i = 1; i <= 8; i++)
			{
				UnitDataInfo.UnitClassData unit = new UnitDataInfo.UnitClassData();
				unit.UniqueUnitId = 100 + i;
				unit.UnitId = 1 + i % 2;
				unit.Level = 10;
				UnitDataInfo.SetUnitDataList(unit);
			}
			DataManager dm = DataManager.GetObject();
			Run(dm.LoadMapData(1, 1));
			return dm;
		}

		static void Run(System.Collections.IEnumerator e) { while (e.MoveNext()) { } }

		// Places the free units of one wave as auto-place does: highest free cell first.
		static void Fill(DataManager dm, int wave)
		{
			int max = g_db.PvPMissionParam.get_activeUnitCount(1, wave - 1);
			foreach (UNIT_DATA unit in dm._units)
			{
				if (dm.GetRegisterdCount(wave) >= max) break;
				if (unit.isRegisterd) continue;
				UNIT_DATA d = unit;
				for (int x = 8; x >= 1 && !d.isRegisterd; x--)
					for (int z = 4; z >= 1 && !d.isRegisterd; z--)
						if (dm.IsCanRegisterGrid(wave, x, z)) dm.RegisterUnitDataToMap(wave, x, z, ref d);
				dm.AddRegisterdCount(wave);
			}
		}

		[Fact]
		public void PlacingStopsAtTheWaveCountAndOnTakenCells()
		{
			TestDevice.New();
			DataManager dm = Open();
			Assert.Equal(2, dm._waveMax);
			Assert.Equal(8, dm._unitSameCostTable.Count);
			Battle.ObjectBase.DATA data = Battle.ObjectBase.DATA.NONE;

			Assert.Equal(OK, dm.ConfirmCanRegister(null, PvP.MapEdit.GridCellManager.CELL_PLACEABLE, ref data));
			Assert.Equal(CELL_TAKEN, dm.ConfirmCanRegister(null, PvP.MapEdit.GridCellManager.CELL_USED, ref data));
			Assert.Equal(CELL_TAKEN, dm.ConfirmCanRegister(null, PvP.MapEdit.GridCellManager.CELL_OUTSIDE, ref data));
			Fill(dm, 1);
			Assert.Equal(3, dm._restricted);
			Assert.Equal(3, dm._maxRestricted);
			Assert.Equal(WAVE_FULL, dm.ConfirmCanRegister(null, PvP.MapEdit.GridCellManager.CELL_PLACEABLE, ref data));
			Assert.False(dm.IsCanRegisterGrid(1, 8, 4));
			Assert.True(dm.IsCanRegisterGrid(2, 8, 4));

			dm.AddWaveCount();
			Assert.Equal(2, dm._waveNo);
			Assert.Equal(OK, dm.ConfirmCanRegister(null, PvP.MapEdit.GridCellManager.CELL_PLACEABLE, ref data));
			dm.AddWaveCount();
			Assert.Equal(1, dm._waveNo);
		}

		[Fact]
		public void EveryWaveFullIsNeededAndResetClears()
		{
			TestDevice.New();
			DataManager dm = Open();
			Fill(dm, 2);
			Assert.False(dm.IsRegisteredAllObjects());
			Fill(dm, 1);
			Assert.True(dm.IsRegisteredAllObjects());
			JsonData units = dm.GetMissionJsonData()["UNIT_DATA_ARRAY"];
			Assert.Equal(6, units.Count);
			Assert.Equal(8, (int)units[0]["GRID_X"]);

			dm.Reset();
			Assert.False(dm.IsRegisteredAllObjects());
			Assert.Equal(0, dm.GetMissionJsonData()["UNIT_DATA_ARRAY"].Count);
			Assert.Equal(0, dm._restricted);
		}

		[Fact]
		public void SaveSendsTheMapAndATestPlayEditComesBack()
		{
			var server = TestDevice.Server(Port);
			server.Start();
			try
			{
				TestDevice.New("http://127.0.0.1:" + Port);
				DataManager dm = Open();
				Fill(dm, 1);
				Fill(dm, 2);
				JsonData map = dm.GetMissionJsonData();

				NetworkManager.instance = null;
				ErrorDlgManager.instance = null;
				NetworkManager.CreateInstance();
				ErrorDlgManager.CreateInstance();
				AppInfo.Initialize();
				AppInfo.access_url = "http://127.0.0.1:" + Port;
				NetworkManager.ResultData result = null;
				NetworkManager.instance.RegisterClient(NHSetMapData.SetupRequest(NetworkManager.instance, map, r => result = r));
				NetworkManager.instance.StartRequest();
				Assert.True(Engine.RunUntil(() => !NetworkManager.instance.IsRunning(), 600));
				Assert.True(result.result);
				Assert.Equal(6, server.State.Data["pvp"]["constitution_data"]["UNIT_DATA_ARRAY"].Count);

				// the edit kept for a test play is put back when the editor opens again after it
				Common.JsonParser.FileSave(DataManager.SaveDataPath, map.ToJson());
				dm.ImportMapInfoFromTmpJson(DataManager.TmpLoadType.SUCCEED);
				Run(dm.LoadMapData(1, 1));
				Assert.True(dm.IsRegisteredAllObjects());
				dm.ImportMapInfoFromTmpJson(DataManager.TmpLoadType.NONE);
				Run(dm.LoadMapData(1, 1));
				Assert.False(dm.IsRegisteredAllObjects());
			}
			finally { server.Stop(); }
		}
	}
}
