using System;
using System.Collections.Generic;
using LitJson;
using CoopBattle;

namespace Battle.Multi
{
	/// <summary>
	/// Co-op command engine. A player's command is sent to the battle server as JSON and comes back
	/// (echo) to every player with its log index; received commands wait in order until the battle
	/// phases take them. It also keeps the server's named timers (TimerSyncManage), passes chat to
	/// MultiChatManager and runs the comeback steps of Reconnection.Status.
	/// </summary>
	public class GameCommandManage
	{
		private static GameCommandManage s_instance;

		/// <summary>Life of the battle room on the server (seconds).</summary>
		public const int ROOM_TIMER_SEC = 3600;

		private readonly Queue<RecieveData> _commands = new Queue<RecieveData>();
		private readonly Dictionary<string, TimerSyncManage> _timers = new Dictionary<string, TimerSyncManage>();
		private int _lastLogIndex = -1;
		private int _latestLogIndex = -1;

		// Comeback of a dropped player.
		private Reconnection.Status _reconnectStatus = Reconnection.Status.NONE;
		private Action<Reconnection.Status, object> _waitReconnectCallback;
		private sbyte[] _comebackFlags;
		private bool _comebackPending;

		public static GameCommandManage GetInstance() { return s_instance; }

		/// <summary>Each battle's engine starts empty (no commands or log indexes of an earlier battle).</summary>
		public static GameCommandManage CreateInstance()
		{
			s_instance = new GameCommandManage();
			return s_instance;
		}

		public static void ReleaseInstance() { s_instance = null; }

		private static int MyPlayerId { get { return (int)BattleDataInfo.InitBattleDataInfo.GetMyInitBattlePlayerRegistId(); } }

		// ---- sending

		private JsonData NewCommand(int commandId)
		{
			JsonData json = new JsonData();
			json["CMD"] = commandId;
			json["spId"] = MyPlayerId;
			json["tc"] = DataAccessor.Instance != null ? DataAccessor.Instance.turnCount : 0;
			json["ts"] = Common.UnixTime.NowServerOffetUnixTime();
			json["rc"] = SystemInfomation.Instance != null ? SystemInfomation.Instance.RandomNumberGenerator.GetCount() : 0;
			return json;
		}

		private static void Send(JsonData json)
		{
			CoopBattleRpcCmd.Sender.EchoCmdC2S(json.ToJson(), 0);
		}

		private static JsonData Move(int registerId, int x, int z)
		{
			JsonData m = new JsonData();
			m["rId"] = registerId;
			m["x"] = x;
			m["z"] = z;
			return m;
		}

		public void SendFixedMessageChat(int fixedPhraseId)
		{
			JsonData json = NewCommand(GameCommandId.FIXED_MESSAGE_CHAT);
			json["FixedPhraseID"] = fixedPhraseId;
			Send(json);
		}

		/// <summary>MOVE_UNIT: a unit (register id) goes to grid (x, z).</summary>
		public void SendMoveUnit(int registerId, int gridX, int gridZ)
		{
			JsonData json = NewCommand(GameCommandId.MOVE_UNIT);
			json["rId"] = registerId;
			json["x"] = gridX;
			json["z"] = gridZ;
			Send(json);
		}

		/// <summary>USE_SKILL: the unit that acts, with where each of the player's units stands.</summary>
		public void SendUseSkill(int registerId, List<ObjectBase> units)
		{
			JsonData json = NewCommand(GameCommandId.USE_SKILL);
			json["rId"] = registerId;
			json["ut"] = MoveList(units);
			Send(json);
		}

		/// <summary>PHASE_END: the player's input ends (type = player index).</summary>
		public void SendPhaseEnd(PhazeEndType endType, List<ObjectBase> units)
		{
			JsonData json = NewCommand(GameCommandId.PHASE_END);
			json["peType"] = (int)endType;
			json["ut"] = MoveList(units);
			Send(json);
		}

		/// <summary>SYNC: the player reached a state (the sync id of a timer type).</summary>
		public void SendSync(int state)
		{
			JsonData json = NewCommand(GameCommandId.SYNC);
			json["st"] = state;
			Send(json);
		}

		/// <summary>CONTINUE_BATTLE / CANCEL_CONTINUE: the player's continue answer (flag, key, diamonds).</summary>
		public void SendContinue(bool isContinue, int continueKey, int continueDiamond)
		{
			JsonData json = NewCommand(isContinue ? GameCommandId.CONTINUE_BATTLE : GameCommandId.CANCEL_CONTINUE);
			json["cf"] = isContinue;
			json["ck"] = continueKey;
			json["cd"] = continueDiamond;
			Send(json);
		}

		internal void SendAutoRun(SendAutoRunData data)
		{
			JsonData json = NewCommand(GameCommandId.REGISTER_AUTO_RUN);
			json["spId"] = data.playerID;
			json["ar"] = data.autoRun;
			Send(json);
		}

		private static JsonData MoveList(List<ObjectBase> units)
		{
			JsonData list = new JsonData();
			list.SetJsonType(JsonType.Array);
			if (units != null)
			{
				foreach (ObjectBase o in units) list.Add(Move(o.uniqueId, o.gridPosX, o.gridPosY));
			}
			return list;
		}

		// ---- received commands

		/// <summary>Echo of a command (ours or another player's): parsed and queued in log order; chat goes to the chat manager.</summary>
		public void RecieveEchoCommand(string dataStr, int logIndex, byte[] comebackFlags, uint flagCount)
		{
			if (logIndex >= 0 && logIndex <= _lastLogIndex) return;
			if (logIndex > _latestLogIndex) _latestLogIndex = logIndex;
			RecieveData data = Parse(dataStr, logIndex);
			if (logIndex >= 0) _lastLogIndex = logIndex;
			if (data == null) return;
			if (data.commandId == GameCommandId.FIXED_MESSAGE_CHAT)
			{
				if (MultiChatManager.Instance != null)
					MultiChatManager.Instance.RegisterReceiveData(data.senderPlayerId, ((RecieveFixedChatData)data).fixedChatId);
				return;
			}
			_commands.Enqueue(data);
		}

		/// <summary>Turns command JSON into its typed record (null when it is not JSON).</summary>
		public static RecieveData Parse(string dataStr, int logIndex)
		{
			JsonData json;
			try { json = JsonMapper.ToObject(dataStr); }
			catch (Exception) { return null; }
			switch (RecieveData.ConvertCommandId(json))
			{
			case GameCommandId.SYNC: return new RecieveSyncData(json);
			case GameCommandId.MOVE_UNIT: return new RecieveMoveUnitData(json, logIndex);
			case GameCommandId.USE_SKILL: return new RecieveUseSkillData(json, logIndex);
			case GameCommandId.PHASE_END: return new RecievePhaseEndData(json, logIndex);
			case GameCommandId.CONTINUE_BATTLE:
			case GameCommandId.CANCEL_CONTINUE: return new RecieveContinueLogData(json, logIndex);
			case GameCommandId.REGISTER_AUTO_RUN: return new RecieveAutoRunData(json, logIndex);
			case GameCommandId.FIXED_MESSAGE_CHAT: return new RecieveFixedChatData(json);
			default: return new RecieveData(json, logIndex);
			}
		}

		public int CommandCount { get { return _commands.Count; } }
		public RecieveData PeekCommand() { return _commands.Count > 0 ? _commands.Peek() : null; }
		public RecieveData PopCommand() { return _commands.Count > 0 ? _commands.Dequeue() : null; }
		public int LatestLogIndex { get { return _latestLogIndex; } }

		// ---- server timers ("<TimerType>:<value>")

		internal string SetServerTimer(TimerType type, int value, int sec)
		{
			string name = TimerSyncManage.ConvertTimerName(type, value);
			TimerSyncManage t = new TimerSyncManage();
			t.StartSync(name);
			_timers[name] = t;
			CoopBattleRpcCmd.Sender.SetTimer(name, sec, 0, 0);
			return name;
		}

		internal void CancelServerTimer(TimerType type, int value)
		{
			CoopBattleRpcCmd.Sender.CancelTimer(TimerSyncManage.ConvertTimerName(type, value));
		}

		/// <summary>The timer's manager, or null if none was started under that name.</summary>
		internal TimerSyncManage GetTimer(TimerType type, int value)
		{
			TimerSyncManage t;
			return _timers.TryGetValue(TimerSyncManage.ConvertTimerName(type, value), out t) ? t : null;
		}

		private TimerSyncManage Timer(string name)
		{
			TimerSyncManage t;
			if (!_timers.TryGetValue(name, out t))
			{
				t = new TimerSyncManage();
				t.StartSync(name);
				_timers[name] = t;
			}
			return t;
		}

		public void RecieveSetTimer(string name) { Timer(name); }
		public void RecieveCancelTimer(string name) { Timer(name).Cancel(); }
		public void RecieveConfirmSetTimer(string name, bool running) { if (!running) Timer(name).Verifield(); }
		public void RecieveTimeOutServerTimer(string name) { Timer(name).TimeOut(); }

		/// <summary>The room timer is run by the player who holds the room (CoopBattleCmdAccess.SetPlayer1LiveRoomTimer).</summary>
		public void SetupRoomTimer()
		{
			CoopBattleRpcCmd.Sender.SetRoomTimer(TimerSyncManage.ConvertTimerName(TimerType.RoomTimer, 0), ROOM_TIMER_SEC, 0);
		}

		public void RecieveSetRoomTimer(string name) { Timer(name); }

		/// <summary>The room's time is up: the battle ends as a server timeout.</summary>
		public void RecieveRoomTimerTimeOut(string name)
		{
			Timer(name).TimeOut();
			CoopBattleCmdControlManager.OnServerRpcTimeOut();
		}

		// ---- players

		public void RecieveExitBattle(int result) { }

		public void RecieveContinueBattle(uint coopDataId, uint wave, int continueKey, int continueDia)
		{
			CoopBattleCmdControlManager.ReceiveContinueBattle();
		}

		/// <summary>Connection phase of another player (PU_UnityClient.SERVER_PLAYER_CONNECT_PHASE); 6 = gone.</summary>
		public void RecieveGetPlayerConnecionState(int playerId, byte phase)
		{
			if (phase == 6) RecievePlayerDisconnect(playerId);
		}

		/// <summary>A player is gone: it is away, and the face panels of its units show it withdrawn.</summary>
		public void RecievePlayerDisconnect(int playerId)
		{
			CoopBattleCmdControlManager.DisconnectPlayer(playerId);
			UIMgr.BattleUIManager ui = UIMgr.BattleUIManager.Instance;
			DataAccessor data = DataAccessor.Instance;
			if (ui == null || data == null) return;
			foreach (ObjectBase o in data.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.USER, false))
				if (o.playerId == playerId + 1) ui.SetFacePanelWithdrawalText(o.uniqueId, o.playerId);
		}

		public bool IsAliveBattleSocket()
		{
			return BattleClient.Client.ConfirmInstance() != null && BattleClient.Client.Instance.IsAliveBattleSocket();
		}

		// ---- comeback (steps of Reconnection.Status)

		internal Reconnection.Status ReconnectStatus { get { return _reconnectStatus; } }

		/// <summary>Starts this client's comeback: a new battle link whose login leads to MAKE_COMEBACK_BATTLE.</summary>
		public void ResetStartReconnection()
		{
			CoopBattleCmdAccess._isReconnect = true;
			_reconnectStatus = Reconnection.Status.WAIT_START_RECONNECTION;
			CoopBattleRpcCmd.Sender.Reconnect.StartReconnectFlow();
		}

		/// <summary>Logged in again: asks to come back into the battle.</summary>
		public void RecieveReconnectionRequest()
		{
			_reconnectStatus = Reconnection.Status.WAIT_MAKE_COMEBACK_BATTLE;
			CoopBattleRpcCmd.Sender.Reconnect.MakeComeBackBattle();
		}

		public void RecieveMakeComebackBattle()
		{
			_reconnectStatus = Reconnection.Status.WAIT_OTHER_SYNC;
		}

		/// <summary>Another player is coming back: answer, and wait for them at the next startup.</summary>
		public void RecieveWaitComebackBattle(int playerId)
		{
			_comebackPending = true;
			BattleClient.Client.Instance.SendWaitGuestComeBackBattleResult(MyPlayerId);
		}

		/// <summary>Everybody waits; the returning player replays the log from the first command it lacks.</summary>
		public void RecieveIntermitBattleWaitingComeback(int latestLogIndex)
		{
			_latestLogIndex = Math.Max(_latestLogIndex, latestLogIndex);
			if (!CoopBattleCmdAccess._isReconnect)
			{
				_reconnectStatus = Reconnection.Status.WAIT_OTHER_RECONNECTION;
				return;
			}
			_reconnectStatus = Reconnection.Status.START_RECONNECTION;
			RequestNextLog();
		}

		private void RequestNextLog()
		{
			if (_lastLogIndex < _latestLogIndex)
			{
				_reconnectStatus = Reconnection.Status.WAIT_WANT_LOG_ARRAY;
				CoopBattleRpcCmd.Sender.Reconnect.WantCmdLog(_lastLogIndex + 1);
			}
			else
			{
				_reconnectStatus = Reconnection.Status.SEND_FINISH_PLAY_LOG;
				CoopBattleRpcCmd.Sender.Reconnect.FinishPlayCmdLogs(_lastLogIndex);
			}
		}

		public void RecieveWantCmdLog(string dataStr, int logIndex, int latestLogIndex)
		{
			_latestLogIndex = Math.Max(_latestLogIndex, latestLogIndex);
			if (!string.IsNullOrEmpty(dataStr)) RecieveEchoCommand(dataStr, logIndex, null, 0);
			else _lastLogIndex = Math.Max(_lastLogIndex, logIndex);
			RequestNextLog();
		}

		/// <summary>The comeback is done (one flag per slot, 1 = back).</summary>
		public void RecieveComeBackBattle(sbyte[] flags)
		{
			_comebackFlags = flags;
			bool self = CoopBattleCmdAccess._isReconnect;
			CoopBattleCmdAccess._isReconnect = false;
			_reconnectStatus = Reconnection.Status.SUCCESS;
			if (self) CoopBattleRpcCmd.Sender.Reconnect.ComeBackBattleResult();
			NotifyWait();
		}

		/// <summary>Asks the server whether a comeback is under way; true when one is pending here.</summary>
		public bool SendIsWaitingComebackBattle()
		{
			CoopBattleRpcCmd.Sender.Reconnect.IsWaitingGuestComeBackBattle();
			return _comebackPending;
		}

		internal void StartWaitReconnectProcess(Action<Reconnection.Status, object> callback)
		{
			_waitReconnectCallback = callback;
			if (_reconnectStatus == Reconnection.Status.NONE) _reconnectStatus = Reconnection.Status.WAIT_OTHER_RECONNECTION;
			NotifyWait();
		}

		private void NotifyWait()
		{
			if (_waitReconnectCallback == null) return;
			if (_reconnectStatus == Reconnection.Status.SUCCESS) _waitReconnectCallback(Reconnection.Status.SUCCESS, _comebackFlags);
			else if (_reconnectStatus == Reconnection.Status.FAILED_WAIT_OTHER_RECONNECTION) _waitReconnectCallback(_reconnectStatus, null);
		}

		/// <summary>The wait is over (the comeback was taken by the waiting phase).</summary>
		public void ResetWaitReconnectProcess()
		{
			_comebackPending = false;
			_waitReconnectCallback = null;
			_comebackFlags = null;
			_reconnectStatus = Reconnection.Status.NONE;
		}
	}
}
