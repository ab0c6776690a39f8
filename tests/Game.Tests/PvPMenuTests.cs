using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using PvP;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The PvP menu's requests (main/pvp/*) through the first commit's handlers to the game server stand-in, seeded from
	// data/server/state.json "pvp": season 3, class 1, 1200 trophies, 3 of 5 attacks, a defence report (3 defences,
	// 2 won, -15), a league end (class 1 -> 2), opponents Aoi then Ren, one defence log entry.
	public class PvPMenuTests
	{
		const int Port = 18198;

		static GameServer.Server Boot()
		{
			var server = TestDevice.Server(Port);
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			NetworkManager.instance = null;
			ErrorDlgManager.instance = null;
			NetworkManager.CreateInstance();
			ErrorDlgManager.CreateInstance();
			AppInfo.Initialize();
			AppInfo.access_url = "http://127.0.0.1:" + Port;
			return server;
		}

		// Runs one handler coroutine on the data manager (the PvP scenes' common object) until it has answered.
		static void Run(IEnumerator request)
		{
			bool done = false;
			DataManager.GetObject().StartCoroutine(Wrap(request, () => done = true));
			Assert.True(Engine.RunUntil(() => done, 600));
		}

		static IEnumerator Wrap(IEnumerator e, System.Action end) { yield return e; end(); }

		static NHInit.ResultData Init()
		{
			NHInit.ResultData result = null;
			NetworkManager.instance.RegisterClient(NHInit.SetupRequest(DataManager.GetObject(), r => result = r));
			NetworkManager.instance.StartRequest();
			Assert.True(Engine.RunUntil(() => !NetworkManager.instance.IsRunning(), 600));
			Assert.True(result.result);
			return result;
		}

		static bool NoDialog(string code, int status) { return false; }

		[Fact]
		public void OpeningShowsEventClassTrophiesAttacksAndTheDefenceReportOnce()
		{
			var server = Boot();
			try
			{
				NHInit.ResultData r = Init();
				Assert.Equal(3, r.eventInfo.seasonId);
				Assert.Equal(1, r.eventInfo.classId);
				Assert.Equal(1200, r.playerData.Trophy);
				Assert.Equal(3, r.playerData.AttackNum);
				Assert.Equal(5, r.playerData.AttackMax);
				Assert.Equal(2, r.defenseLogData.offensiveWins);
				Assert.Equal(1, r.defenseLogData.offensiveLoses);
				Assert.Equal(-15, r.defenseLogData.trophyChangeValue);
				Assert.Null(Init().defenseLogData);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void OpponentScreenGetsAMatchedOpponent()
		{
			var server = Boot();
			try
			{
				NHGetMatchingUserData.ResultData r = null;
				Run(NHGetMatchingUserData.StartRequest(DataManager.GetObject(), x => r = x));
				Assert.Equal("Rival Aoi", r.userData.Name);
				Assert.Equal(1250, r.userData.Trophy);
				Assert.Equal(3, r.userData.DefenseLose);
				Assert.Equal(new[] { 1, 2, 3 }, r.userData.DrawUnitIds);
				Assert.Equal(30, r.userData.WinTrophyNum);
			}
			finally { server.Stop(); }
		}

		// A pass costs an attack and brings the next opponent; with no attack left it is refused with control code 19.
		[Fact]
		public void PassingRematchesForAnAttackAndIsRefusedWithNoneLeft()
		{
			var server = Boot();
			try
			{
				JsonData info = server.State.Data["pvp"]["user_info"];
				info["last_attack_time"] = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				NHGetReMatchingUserData.ResultData r = null;
				Run(NHGetReMatchingUserData.StartRequest(DataManager.GetObject(), x => r = x));
				Assert.True(r.result);
				Assert.Equal("Rival Ren", r.userData.Name);
				Assert.Equal(2, (int)info["attack_num"]);

				info["attack_num"] = 0;
				Run(NHGetReMatchingUserData.StartRequest(DataManager.GetObject(), x => r = x, NoDialog));
				Assert.False(r.result);
				Assert.Equal(19, r.Code);
			}
			finally { server.Stop(); }
		}

		// The buy-back fills the attacks for 10 diamonds; with fewer diamonds it is refused and nothing changes.
		[Fact]
		public void BuyBackRestoresAttacksForDiamondsAndIsRefusedWithoutEnough()
		{
			var server = Boot();
			try
			{
				JsonData user = server.State.Data["user"], info = server.State.Data["pvp"]["user_info"];
				int diamonds = (int)user["diamond"];
				info["attack_num"] = 0;
				NetworkManager.ResultData r = null;
				Run(NHRecoveryAttackNum.StartRequest(DataManager.GetObject(), x => r = x, NoDialog));
				Assert.True(r.result);
				Assert.Equal(diamonds - 10, (int)user["diamond"]);
				Assert.Equal(5, (int)info["attack_num"]);

				user["diamond"] = 5;
				info["attack_num"] = 0;
				Run(NHRecoveryAttackNum.StartRequest(DataManager.GetObject(), x => r = x, NoDialog));
				Assert.False(r.result);
				Assert.Equal(5, (int)user["diamond"]);
				Assert.Equal(0, (int)info["attack_num"]);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void RecordHasThisAndLastSeason()
		{
			var server = Boot();
			try
			{
				LeagueRecordData record = Init().leagueRecordData;
				Assert.Equal(4, record.Now.AttackCount);
				Assert.Equal(1, record.Now.AttackLose);
				Assert.True(record.Before.IsExist);
				Assert.Equal(1, record.Before.ClassId);
			}
			finally { server.Stop(); }
		}

		// A won attack (main/pvp/end) adds 30 trophies and an attack entry to the log beside the seeded defence entry.
		[Fact]
		public void BattleLogListsAttacksAndDefences()
		{
			var server = Boot();
			try
			{
				NHBattleEnd.ResultData end = null;
				Run(NHBattleEnd.StartRequest(DataManager.GetObject(), true, new List<int>(), new JsonData(), x => end = x, NoDialog));
				Assert.True(end.result);
				Assert.Equal(1230, (int)server.State.Data["pvp"]["user_info"]["trophy"]);

				NHGetBattleLogList.ResultData r = null;
				Run(NHGetBattleLogList.StartRequest(DataManager.GetObject(), x => r = x, NoDialog));
				BattleLogData attack = r.Value.Single(l => l.attackerClassType == BattleLogType.RANKING_ATTACK);
				BattleLogData defence = r.Value.Single(l => l.attackerClassType == BattleLogType.RANKING_DEFENSE);
				Assert.True(attack.isWin);
				Assert.Equal(30, attack.getTrophyNum);
				Assert.Equal("Rival Aoi", attack.enemyData.name);
				Assert.Equal("Rival Mio", defence.enemyData.name);
			}
			finally { server.Stop(); }
		}

		// The league end (record, class change, rewards) comes with every opening until end_data_read is sent.
		[Fact]
		public void LeagueEndComesUntilItIsRead()
		{
			var server = Boot();
			try
			{
				LeagueEndData end = Init().leagueEndData;
				Assert.Equal(1180, end.recordData.trophy);
				Assert.Equal(2, end.liftPriceData.nextClassId);
				Assert.Equal(50, end.rewardData.leagueReward.itemList[0].amount);
				Assert.NotNull(Init().leagueEndData);

				NetworkManager.ResultData r = null;
				Run(NHEndLeague.StartRequest(DataManager.GetObject(), x => r = x, NoDialog));
				Assert.True(r.result);
				Assert.Null(Init().leagueEndData);
			}
			finally { server.Stop(); }
		}
	}
}
