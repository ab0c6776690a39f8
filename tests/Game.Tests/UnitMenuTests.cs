// Unit menu jobs against the game server stand-in (in this process, its own port): decks, build-up, evolution, sale, medals.
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UnitMenuTests
	{
		const int Port = 18185;

		// A device with tables loaded, the network managers and the user's data downloaded from the server.
		static GameServer.Server Start()
		{
			GameServer.Server server = TestDevice.Server(Port);
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			NetworkManager.instance = null;
			ErrorDlgManager.instance = null;
			NetworkManager.CreateInstance();
			ErrorDlgManager.CreateInstance();
			UnitDataInfo.Initialize();
			g_db.Initialize();
			Assert.True(Engine.RunUntil(() => !g_db.IsLoading, 3000));
			UserInfo.CreateInstance();
			Assert.True(Engine.RunUntil(() => UserInfo.Instance.bDownloadEnd, 600));
			UserInfo.Instance.UpdateUnitList();
			return server;
		}

		static void Run()
		{
			NetworkManager.instance.StartRequest();
			Assert.True(Engine.RunUntil(() => !NetworkManager.instance.IsRunning(), 600));
		}

		// Sends one unit-menu request built by the game's request class; the reply is stored by UserInfo.
		delegate void Fill(ref WWWClient client);

		class Send : NetworkManager.Handler
		{
			public REM_RENLANO_Base Reply;

			public Send(string path, Fill fill)
			{
				client = new WWWClient(UserInfo.Instance, path);
				fill(ref client);
				method = text =>
				{
					JsonData json = JsonMapper.ToObject(text);
					Reply = new REM_RENLANO_Base();
					Reply.Init(json);
					if (Reply.isProcessSuccess()) UserInfo.Instance.StoreUnitMenuReply(Reply, json["data"]);
					return Reply;
				};
			}
		}

		static REM_RENLANO_Base Request(string path, Fill fill)
		{
			Send s = new Send(path, fill);
			NetworkManager.instance.RegisterClient(s);
			Run();
			return s.Reply;
		}

		[Fact]
		public void EditedPlatoonIsSavedAsDeckAndPrimaryDeck()
		{
			GameServer.Server server = Start();
			try
			{
				UserInfo.Instance.UpdateDeckData();
				ComposeMgr.UnitComposeManager mgr = ComposeMgr.UnitComposeManager.Instance;
				Assert.Equal(1, mgr.GetPlatoonData(0).leaderReg);
				Assert.Equal(2, mgr.GetPlatoonData(0).unitIdArray[1]);
				mgr.BackupPrevDeckData();

				mgr.SetPlatoonNo(1);
				mgr.SetMain(3, 3, 0);
				mgr.SetMain(1, 1, 1);
				UserInfo.Instance.SetDeckDataFromPlatoons();
				Assert.True(mgr.ConfirmDeckChangeRequest());
				Run();

				JsonData decks = server.State.Data["decks"];
				Assert.Equal(3, (int)decks[1]["unique_unit_id_list"][0]);
				Assert.Equal(1, (int)decks[1]["unique_unit_id_list"][1]);
				Assert.Equal(1, (int)decks[0]["unique_unit_id_list"][0]);
				Assert.Equal(2, (int)server.State.Data["user"]["primary_deck"]);
				Assert.False(ErrorDlgManager.instance.IsRegisteredError());
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void BuildupLevelsFromMaterialsAndIsRefusedWithoutMoney()
		{
			GameServer.Server server = Start();
			try
			{
				RQM_RENLANO_main_unit_buildup req = new RQM_RENLANO_main_unit_buildup();
				req.buildup.setBaseUniqueUnitId(3);
				req.buildup.addMaterialUniqueUnitId(1);
				Assert.True(Request("main/unit/buildup", (ref WWWClient c) => req.setRequestData(ref c)).isProcessSuccess());

				// A material of level 5 gives 500 exp to a level-1 unit of unit id 3.
				int level = 1, exp = 500;
				while (exp >= UnitDataCalculation.CalcExpGrowthParam(3, level + 1)) { exp -= UnitDataCalculation.CalcExpGrowthParam(3, ++level); }
				Assert.True(level > 1);
				Assert.Equal(level, UnitDataInfo.GetDataLevel(3));
				Assert.Equal(exp, UnitDataInfo.GetDataExp(3));
				Assert.Null(UnitDataInfo.GetUnitData(1));
				Assert.Equal(50000 - 100 * 1 * 1, UserInfo.Instance.GetMoney());

				server.State.Data["user"]["money"] = 10;
				req = new RQM_RENLANO_main_unit_buildup();
				req.buildup.setBaseUniqueUnitId(3);
				req.buildup.addMaterialUniqueUnitId(2);
				Assert.False(Request("main/unit/buildup", (ref WWWClient c) => req.setRequestData(ref c)).isProcessSuccess());
				Assert.NotNull(UnitDataInfo.GetUnitData(2));
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void MaxLevelUnitEvolvesWithMedalsAndElixir()
		{
			GameServer.Server server = Start();
			try
			{
				RQM_RENLANO_main_unit_evolution req = new RQM_RENLANO_main_unit_evolution();
				req.evolution.setBaseUniqueUnitId(1);
				Assert.False(Request("main/unit/evolution", (ref WWWClient c) => req.setRequestData(ref c)).isProcessSuccess());	// level 5 of 50

				server.State.Data["units"][0]["level"] = 50;
				server.State.Data["user"]["elixir"] = 1500;
				req = new RQM_RENLANO_main_unit_evolution();
				req.evolution.setBaseUniqueUnitId(1);
				Assert.True(Request("main/unit/evolution", (ref WWWClient c) => req.setRequestData(ref c)).isProcessSuccess());
				Assert.Equal(2, UnitDataInfo.GetDataUnitId(1));
				Assert.Equal(1, UnitDataInfo.GetDataLevel(1));
				Assert.Equal(500, UserInfo.Instance.GetElixir());
				Assert.Equal(2, UserInfo.Instance.GetevoMedalsHashtable()[10]);
				Assert.Equal(2, UserInfo.Instance.GetevoMedalsHashtable()[11]);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void SoldUnitsLeaveAndTheirFundsAreAdded()
		{
			GameServer.Server server = Start();
			try
			{
				RQM_RENLANO_main_unit_sale req = new RQM_RENLANO_main_unit_sale();
				req.sale.addSaleUniqueUnitId(2);
				req.sale.addSaleUniqueUnitId(3);
				Assert.True(Request("main/unit/sale", (ref WWWClient c) => req.setRequestData(ref c)).isProcessSuccess());
				Assert.Equal(50000 + 100 * 3 + 100 * 1, UserInfo.Instance.GetMoney());
				Assert.Equal(1, UnitDataInfo.GetUnitDataTotal());
				Assert.Equal(0, (int)server.State.Data["decks"][0]["unique_unit_id_list"][1]);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void MedalsAreExchangedByTheItemTable()
		{
			GameServer.Server server = Start();
			try
			{
				server.State.Data["evolution_material"][1] = 7;
				RQM_RENLANO_main_character_exchange_evo_material req = new RQM_RENLANO_main_character_exchange_evo_material();
				req.exchange_evo_material.setLid(11);
				Assert.True(Request("main/character/exchange_evo_material", (ref WWWClient c) => req.setRequestData(ref c)).isProcessSuccess());
				Assert.Equal(4, UserInfo.Instance.GetevoMedalsHashtable()[11]);
				Assert.Equal(1, UserInfo.Instance.GetevoMedalsHashtable()[12]);

				server.State.Data["evolution_material"][1] = 2;	// fewer than Convert_BeforeNum
				Assert.False(Request("main/character/exchange_evo_material", (ref WWWClient c) => req.setRequestData(ref c)).isProcessSuccess());
			}
			finally { server.Stop(); }
		}
	}
}
