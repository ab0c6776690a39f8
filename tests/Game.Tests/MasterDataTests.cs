/*
 * Loads the master tables through g_db and reads single fields back by row id, then checks that a
 * table file holding another table's records is refused and that the load log records it.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MasterDataTests
	{
		static void LoadTables()
		{
			g_db.Initialize();
			// Loading is asynchronous, so the engine is stepped until IsLoading clears; RunUntil
			// returns false if 3000 passes first.
			Assert.True(Engine.RunUntil(() => !g_db.IsLoading, 3000));
		}

		[Fact]
		public void LoadsTablesAndLooksUpRows()
		{
			TestDevice.New();
			LoadTables();

			Assert.True(g_db.IsInitializeEnd);
			Assert.Equal(50, g_db.UnitParam.get_levelMax(1));
			Assert.Equal("face_0002", g_db.UnitParam.get_faceIconName(2));
			Assert.Equal("Are you sure?", g_db.UIMessageTable.get_message(3));
			Assert.Equal(0.5f, g_db.BattleAdjustmentParam.get_floatValue(1));
			Assert.Equal(30, g_db.BattleAdjustmentParam.get_intArrayValue(1, 2));
		}

		[Fact]
		public void RefusesTableOfAnotherRecordSize()
		{
			TestDevice.New();
			string table = Path.Combine(Application.persistentDataPath, "table");
			// Overwriting UnitType.bytes with UserParam.bytes gives UnitType records of the wrong
			// size.
			File.Copy(Path.Combine(table, "UserParam.bytes"), Path.Combine(table, "UnitType.bytes"), true);
			LoadTables();

			byte[] raw = g_db.UnitType.DecodeCompressedTable(File.ReadAllBytes(Path.Combine(table, "UnitType.bytes")));
			// attach rejects the decoded bytes with -3 rather than reading rows of the wrong size.
			Assert.Equal(-3, g_db.UnitType.attach(raw));
			string log = File.ReadAllText(Path.Combine(Application.persistentDataPath, "db_log.txt"));
			// The log holds one line per table file with its load result, so the good table still
			// reads True.
			Assert.Contains("UnitType.bytes : False", log);
			Assert.Contains("UnitParam.bytes : True", log);
		}
	}
}
