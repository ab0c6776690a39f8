using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Battle;
using Battle.Multi;
using CoopBattle;
using LitJson;
using BattleClient;
using BattleDataInfo;
using Matching;
using Multi.UI.ChatViewItem;
using UnityEngine;
using Xunit;
using static Game.Tests.CoopMatchingTests;

namespace Game.Tests
{
	// Co-op battle in "GameMain": the game is the host (player 0), the peer (player 1) speaks the protocol on the battle
	// server stand-in. The peer's device has its own command engine (what it receives).
	public class CoopBattleTests
	{
		static readonly FieldInfo CommandEngine = typeof(GameCommandManage).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static);
		static readonly FieldInfo Chat = typeof(MultiChatManager).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static);
		static GameCommandManage peerView;
		static MultiChatManager peerChat;
		static bool peerReconnect;
		static int peerSeed;
		static readonly List<RecieveData> seen = new List<RecieveData>();

		// The peer's device (its command engine, chat and comeback flag in place of the game's) does what.
		static void AsPeer(Action what)
		{
			object game = CommandEngine.GetValue(null), gameChat = Chat.GetValue(null);
			bool gameReconnect = CoopBattleCmdAccess._isReconnect;
			CommandEngine.SetValue(null, peerView);
			Chat.SetValue(null, peerChat);
			CoopBattleCmdAccess._isReconnect = peerReconnect;
			peer.Run(what);
			peerReconnect = CoopBattleCmdAccess._isReconnect;
			CommandEngine.SetValue(null, game);
			Chat.SetValue(null, gameChat);
			CoopBattleCmdAccess._isReconnect = gameReconnect;
		}

		// The peer's links run on its device.
		static void PeerUpdate()
		{
			AsPeer(peer.Update);
			for (RecieveData d; (d = peerView.PopCommand()) != null; )
			{
				seen.Add(d);
				// the peer's device joins each sync step of the game
				if (d is RecieveSyncData sync && sync.senderPlayerId == 0) PeerSends("{\"CMD\":32,\"spId\":1,\"st\":" + sync.currentState + "}");
			}
		}

		static bool Play(Func<bool> until, int frames = 3000)
		{
			return Engine.RunUntil(() => { PeerUpdate(); Thread.Sleep(1); return until(); }, frames);
		}

		static void PeerSends(string json) { peer.SendCmdC2S(json, 0); }

		// Host and peer in a room, the host starts. The game logs in to the battle server first; the peer's login starts the
		// battle and the peer takes its battle data before the game does, so the game's own (player 0) is what it keeps.
		static void StartBattle()
		{
			Boot();
			peerView = new GameCommandManage();
			Chat.SetValue(null, null);	// the peer's chat is the instance a moment: the game has none yet
			peerChat = new GameObject("PeerChat").AddComponent<MultiChatManager>();
			UnityEngine.Object.DontDestroyOnLoad(peerChat.gameObject);
			Chat.SetValue(null, null);
			seen.Clear();
			Matching_HostSelectOrder order = HostRoomToOrder(() => { });
			order.OnClickStart();
			Assert.True(Engine.RunUntil(() => { Thread.Sleep(2); return Client.Instance.IsAliveBattleSocket(); }, 600));
			Engine.RunUntil(() => { Thread.Sleep(2); return false; }, 20);
			for (int i = 0; i < 500 && InitBattleDataInfo.GetMyInitBattlePlayerRegistId() == BATTLE_PLAYER_REGIST_ID_ENUM.NULL; i++) { PeerUpdate(); Thread.Sleep(5); }
			Assert.Equal(1, (int)InitBattleDataInfo.GetMyInitBattlePlayerRegistId());
			peerSeed = InitBattleDataInfo.GetInitRandamSeed();
			Assert.True(Play(() => Start.StartScenes.Loaded.Contains("GameMain") && (int)InitBattleDataInfo.GetMyInitBattlePlayerRegistId() == 0));
		}

		// The battle started and the game's first input awaited: test runs, then the servers stop.
		static void InBattle(Action<DataAccessor> test)
		{
			StartBattle();
			try
			{
				Assert.True(Play(() => PlayerInputPhase.IsWaitingUserInput()));
				test(DataAccessor.Instance);
			}
			finally { Stop(); }
		}

		[Fact]
		public void PlayersMoveInTurnOrderAndBothSeeTheSameResult()
		{
			InBattle(data =>
			{
				ObjectBase mine = data.objectList.GetObject(1), theirs = data.objectList.GetObject(2);
				Assert.Equal(new[] { 1, 2 }, new[] { mine.playerId, theirs.playerId });
				Assert.False(PlayerInputPhase.RequestMove(theirs.uniqueId, new Vector3(2, 0, 3)));	// not the game's unit
				Assert.True(PlayerInputPhase.RequestMove(mine.uniqueId, new Vector3(3, 0, 4)));
				// the peer's turn comes when the game's input has come back to it
				Assert.True(Play(() => data.CurrentPhaseID == Infomation.PhaseID.MULTI_OTHER_INPUT_SYNC && data.currentCoopPlayerId == 1));
				Assert.Equal(new Vector3(3, 0, 4), mine.GetGridPosition());
				// the peer's unit moves into the row of enemy 101 (its commands carry its draws so far: 2)
				PeerSends("{\"CMD\":33,\"spId\":1,\"rc\":2,\"rId\":2,\"x\":2,\"z\":3}");
				PeerSends("{\"CMD\":35,\"spId\":1,\"rc\":2,\"peType\":1,\"ut\":[]}");
				// both have acted: the user team attacks, then the enemy's turn
				Assert.True(Play(() => data.currentTeamID == Infomation.TeamID.CPU));
				Assert.Equal(new Vector3(2, 0, 3), theirs.GetGridPosition());
				ObjectBase enemy = data.objectList.GetObject(101);
				Assert.Equal(100 - 3 * AttackPhase.CalculateDamage(theirs, theirs.weapons[0], enemy), enemy.battleData.hp);
				Assert.Equal(100, data.objectList.GetObject(100).battleData.hp);

				// the peer saw the game's input as the game applied it, in log order, with the game's draw count; both
				// draw from the seed the server gave both, and the game caught up with the peer's draws
				RecieveData[] cmds = seen.FindAll(d => !(d is RecieveSyncData)).ToArray();
				RecieveMoveUnitData move = Assert.IsType<RecieveMoveUnitData>(cmds[0]);
				Assert.Equal(new[] { 0, 1, 3, 4, 0 }, new[] { move.senderPlayerId, move.registerId, move.gridX, move.gridY, move.randomCount });
				Assert.IsType<RecievePhaseEndData>(cmds[1]);
				Assert.Equal(new[] { 1, 2 }, new[] { cmds[2].senderPlayerId, ((RecieveMoveUnitData)cmds[2]).registerId });
				Assert.True(cmds[0].logIndex < cmds[1].logIndex && cmds[1].logIndex < cmds[2].logIndex);
				Assert.Equal(peerSeed, InitBattleDataInfo.GetInitRandamSeed());
				Assert.Equal(2, SystemInfomation.Instance.RandomNumberGenerator.GetCount());
			});
		}

		// The game's player takes its unit by touch and drags it two cells right: the move goes through the co-op input and the
		// peer gets it.
		[Fact]
		public void TouchesMoveTheGamesUnitInItsTurnAndThePeerGetsTheMove()
		{
			InBattle(data =>
			{
				foreach (var (x, z, down) in new[] { (1, 4, true), (1, 4, false), (1, 4, true), (3, 4, true), (3, 4, false) })
				{
					Engine.SetTouch(GameObject.Find("GameCamera").GetComponent<Camera>().WorldToScreenPoint(new Vector3(x, 0, z)), down);
					Play(() => false, 5);
				}
				RecieveMoveUnitData move = null;
				Assert.True(Play(() => (move = (RecieveMoveUnitData)seen.Find(d => d is RecieveMoveUnitData)) != null));
				Assert.Equal(new[] { 0, 1, 3, 4 }, new[] { move.senderPlayerId, move.registerId, move.gridX, move.gridY });
			});
		}

		// The game's player holds the auto button in its turn: the AI moves the game's unit, and the move goes out.
		[Fact]
		public void HoldingTheAutoButtonHandsTheGamesCoopTurnToTheAI()
		{
			InBattle(data =>
			{
				GameObject auto = GameObject.Find("2DUI/IngameUI_Set02/Btn_Auto");
				auto.SendMessage("OnPress", true);
				Assert.True(Play(() => data.isAutoMode, 30));
				auto.SendMessage("OnPress", false);
				Assert.True(Play(() => data.CurrentPhaseID == Infomation.PhaseID.MULTI_OTHER_INPUT_SYNC && data.currentCoopPlayerId == 1, 600));
				RecieveMoveUnitData move = Assert.IsType<RecieveMoveUnitData>(seen.Find(d => !(d is RecieveSyncData)));	// the AI's move
				Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { move.senderPlayerId, move.registerId, move.gridX, move.gridY });
			});
		}

		// The game's player uses its unit's ready skill from the face panel: it plays on the game's start and goes to the peer with
		// where the player's units stand. The peer's skill comes back to the game, which walks the unit to where it was used and
		// plays it there.
		[Fact]
		public void ASkillUsedInAPlayersTurnPlaysOnTheOthersStart()
		{
			InBattle(data =>
			{
				ObjectBase mine = data.objectList.GetObject(1), theirs = data.objectList.GetObject(2), enemy = data.objectList.GetObject(101);
				mine.UpdateSkillCountDown(-mine.SkillTurn());
				Engine.Click(UIMgr.BattleUIManager.Instance.GetFacePanel(0).gameObject);
				Assert.True(Play(() => PlayerInputPhase.IsWaitingUserInput()));
				Assert.Equal(5, mine.SkillTurn());
				RecieveUseSkillData sent = null;
				Assert.True(Play(() => (sent = (RecieveUseSkillData)seen.Find(d => d is RecieveUseSkillData)) != null));
				Assert.Equal(new[] { 0, 1, 1, 4 }, new[] { sent.senderPlayerId, sent.registerId, sent.currentGridX, sent.currentGridY });
				Assert.True(PlayerInputPhase.RequestEndInput());
				Assert.True(Play(() => data.CurrentPhaseID == Infomation.PhaseID.MULTI_OTHER_INPUT_SYNC && data.currentCoopPlayerId == 1));
				Assert.Equal(5, mine.SkillTurn());											// its own skill's echo is not played again
				PeerSends("{\"CMD\":34,\"spId\":1,\"rId\":2,\"ut\":[{\"rId\":2,\"x\":2,\"z\":3}]}");
				Assert.True(Play(() => theirs.battleData.SkillActiveCount == 1 && !TBsingletonMonoBehaviour<SkillRunScene.SkillRunSceneManager>.Instance.IsSkillSceneRun()));
				Assert.Equal(new Vector3(2, 0, 3), theirs.GetGridPosition());
				Assert.True(enemy.battleData.hp < enemy.battleData.maxHp);					// in the row it fired along
			});
		}

		// The game's skill ends its input with the wave's last enemies down: no move is waited for, the next wave comes in.
		[Fact]
		public void ASkillThatWinsTheWaveEndsThePlayersInput()
		{
			InBattle(data =>
			{
				ObjectBase mine = data.objectList.GetObject(1);
				foreach (ObjectBase enemy in data.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.CPU, true)) enemy.battleData.hp = 0;
				mine.UpdateSkillCountDown(-mine.SkillTurn());
				Engine.Click(UIMgr.BattleUIManager.Instance.GetFacePanel(0).gameObject);
				Assert.True(Play(() => data.WaveNumber == 2 && PlayerInputPhase.IsWaitingUserInput()));
				Assert.Null(seen.Find(d => d is RecieveMoveUnitData));
			});
		}

		// The game's player does nothing: the turn timer's warning comes up, then the timer ends the input with no move and
		// the next player's turn starts.
		[Fact]
		public void AnIdlePlayerIsPassedByTheTurnTimerAfterItsWarning()
		{
			InBattle(data =>
			{
				UIMgr.BattleUIManager ui = UIMgr.BattleUIManager.Instance;
				Assert.True(Engine.RunUntil(() => { PeerUpdate(); return ui.MultiPlayTimer_IsExist(); }, 4000));	// no waits on the links: game time only
				Assert.True(PlayerInputPhase.IsWaitingUserInput());
				Assert.True(Play(() => data.CurrentPhaseID == Infomation.PhaseID.MULTI_OTHER_INPUT_SYNC && data.currentCoopPlayerId == 1));
				Assert.Equal(new Vector3(1, 0, 4), data.objectList.GetObject(1).GetGridPosition());
				RecieveData pass = seen.Find(d => !(d is RecieveSyncData));
				Assert.Equal(0, Assert.IsType<RecievePhaseEndData>(pass).senderPlayerId);
			});
		}

		// A fixed phrase picked on the game's chat console reaches the other (and the sender, by the echo); one the peer
		// sends shows on the game's chat view in the peer's colour.
		[Fact]
		public void AFixedPhraseChatReachesTheOtherPlayer()
		{
			InBattle(data =>
			{
				MultiChatManager chat = MultiChatManager.Instance;
				Transform hud = MultiChatCtrl.SearchObject().transform;
				UILabel line = hud.Find("Label_001").GetComponent<UILabel>();
				Engine.Click(hud.Find("Btn_Phrase_1").gameObject);
				// the peer's phrase comes once the view has its lines
				Assert.True(Play(() => peerChat.ReceivedList.Length == 1 && Array.TrueForAll(hud.GetComponentsInChildren<LineObject>(), l => l.initialized)));
				PeerSends("{\"CMD\":513,\"spId\":1,\"FixedPhraseID\":2}");
				Assert.True(Play(() => line.text == "[00DC00]Thanks![-]" && peerChat.ReceivedList.Length == 2));
				foreach (MultiChatManager view in new[] { chat, peerChat })
				{
					Assert.Equal(new[] { 0, 1 }, Array.ConvertAll(view.ReceivedList, m => m.playerId));
					Assert.Equal(new[] { "Hello!", "Thanks!" }, Array.ConvertAll(view.ReceivedList, m => m.messageText));
				}
			});
		}

		// Each wave is won in the game's input (its enemies fall); the last one clears the mission, reported by clear_multi.
		[Fact]
		public void ClearingTheMissionIsReportedAsACoopClear()
		{
			StartBattle();
			try
			{
				for (int wave = 1; wave <= g_db.MissionBattleParam.get_waveNum(1); wave++)
				{
					Assert.True(Play(() => PlayerInputPhase.IsWaitingUserInput()));
					foreach (ObjectBase enemy in DataAccessor.Instance.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.CPU, true)) enemy.battleData.hp = 0;
					Assert.True(PlayerInputPhase.RequestEndInput());
				}
				JsonData cleared = null;
				Assert.True(Play(() => server.State.Data.ContainsKey("battle") && (cleared = server.State.Data["battle"]["cleared"]).Count == 1));
				Assert.Equal(InitBattleDataInfo.GetResultId(), (int)cleared[0]);
				Assert.Equal(Infomation.WAVE_RESULT.PLAYER_WIN, DataAccessor.Instance.result);
			}
			finally { Stop(); }
		}

		// The peer drops in the game's input: the game has it away. The game moves meanwhile. The peer comes back through the
		// comeback steps, replaying the game's logged commands it missed; at the next user turn the game has it back.
		[Fact]
		public void ADroppedPlayerIsAwayAndComesBackWithTheMissedCommandsReplayed()
		{
			InBattle(data =>
			{
				peer.Send_Disconnect();
				Assert.True(Play(() => !CoopBattleCmdControlManager.IsConnectAlivePlayerInThisLocal(1)));
				Assert.Contains(UnityEngine.Object.FindObjectsOfType<UnitFacePanel>(), p => p.UnitId == 2 && p.transform.Find("Label_Withdrawal").gameObject.activeSelf);
				Assert.True(PlayerInputPhase.RequestMove(1, new Vector3(3, 0, 4)));
				Assert.True(Play(() => data.CurrentPhaseID == Infomation.PhaseID.MULTI_OTHER_INPUT_SYNC && data.currentCoopPlayerId == 1));
				int seenBefore = seen.Count;

				AsPeer(peerView.ResetStartReconnection);
				Assert.True(Play(() => peerView.ReconnectStatus == Battle.Multi.Reconnection.Status.SUCCESS));
				RecieveMoveUnitData missed = Assert.IsType<RecieveMoveUnitData>(seen.Find(d => seen.IndexOf(d) >= seenBefore && !(d is RecieveSyncData)));
				Assert.Equal(new[] { 0, 1, 3, 4 }, new[] { missed.senderPlayerId, missed.registerId, missed.gridX, missed.gridY });
				// back in the battle: the peer ends its input, and the game takes the comeback at the next user turn
				PeerSends("{\"CMD\":35,\"spId\":1,\"peType\":1,\"ut\":[]}");
				Assert.True(Play(() => CoopBattleCmdControlManager.IsConnectAlivePlayerInThisLocal(1), 6000));
			});
		}
	}
}
