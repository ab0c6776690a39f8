// Stand-in for the co-op entry (matching) server and battle server: rooms, hand-off, echo, timers, comeback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RPCMAIN;
using zalvano;

namespace BattleServer
{
	/// <summary>
	/// Both servers in one object. Every message is handled under one lock, so state needs no
	/// further care. Room tokens come from the web API stand-in: the high 32 bits carry the
	/// mission id. Ports 0 pick free ports (EntryPort/BattlePort tell which).
	/// </summary>
	public class CoopServer
	{
		public const int MaxPlayers = 4;

		private class Conn
		{
			public TcpClient tcp;
			public NetworkStream ns;
			public bool battle;
			public uint charaId;
			public Room room;
			public Player player;
		}

		private class Player
		{
			public int id;            // room slot 0-3
			public uint charaId;
			public bool ready;
			public ulong token;       // battle ticket
			public Conn conn;         // battle link while logged in
			public byte phase;        // PU_UnityClient.SERVER_PLAYER_CONNECT_PHASE
			public bool endSent;
			public bool comeback;
			public Conn entry;
		}

		private class Room
		{
			public long token;
			public int missionId;
			public ulong battleId;
			public List<Player> players = new List<Player>();
			public List<int> order = new List<int>();
			public bool started;
			public bool gameStarted;
			public List<KeyValuePair<int, string>> log = new List<KeyValuePair<int, string>>();
			public Dictionary<string, Timer> timers = new Dictionary<string, Timer>();
			public Dictionary<string, Timer> roomTimers = new Dictionary<string, Timer>();
			public HashSet<int> comebackAnswers = new HashSet<int>();
		}

		private readonly object m_Lock = new object();
		private readonly TcpListener m_Entry, m_Battle;
		private readonly Dictionary<long, Room> m_Rooms = new Dictionary<long, Room>();
		private readonly Dictionary<ulong, Player> m_Tickets = new Dictionary<ulong, Player>();
		private readonly Dictionary<ulong, Room> m_TicketRooms = new Dictionary<ulong, Room>();
		private ulong m_NextId = 1000;
		private bool m_Stopped;

		public CoopServer(int entryPort, int battlePort)
		{
			m_Entry = new TcpListener(IPAddress.Loopback, entryPort);
			m_Battle = new TcpListener(IPAddress.Loopback, battlePort);
		}

		public int EntryPort { get { return ((IPEndPoint)m_Entry.LocalEndpoint).Port; } }
		public int BattlePort { get { return ((IPEndPoint)m_Battle.LocalEndpoint).Port; } }

		public void Start()
		{
			m_Entry.Start();
			m_Battle.Start();
			new Thread(() => AcceptLoop(m_Entry, false)) { IsBackground = true }.Start();
			new Thread(() => AcceptLoop(m_Battle, true)) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			m_Stopped = true;
			m_Entry.Stop();
			m_Battle.Stop();
		}

		private void AcceptLoop(TcpListener listener, bool battle)
		{
			while (!m_Stopped)
			{
				TcpClient tcp;
				try { tcp = listener.AcceptTcpClient(); } catch (Exception) { return; }
				tcp.NoDelay = true;
				Conn c = new Conn { tcp = tcp, ns = tcp.GetStream(), battle = battle };
				new Thread(() => ReadLoop(c)) { IsBackground = true }.Start();
			}
		}

		private void ReadLoop(Conn c)
		{
			try
			{
				byte[] head = new byte[PACKET_HEADER.LENGTH];
				while (true)
				{
					c.ns.ReadExactly(head, 0, head.Length);
					EndianStream s = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
					s.write(head, head.Length);
					PACKET_HEADER h = new PACKET_HEADER();
					h.get(s);
					byte[] body = new byte[h.size];
					c.ns.ReadExactly(body, 0, body.Length);
					s.write(body, body.Length);
					lock (m_Lock)
					{
						if (c.battle) OnBattle(c, h.type, s); else OnEntry(c, h.type, s);
					}
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is EndOfStreamException || e is SocketException) { }
			lock (m_Lock) { Closed(c); }
		}

		// ---- sending

		private delegate void Body(EndianStream s);

		private static void Send(Conn c, uint type, Body body)
		{
			if (c == null) return;
			EndianStream b = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			if (body != null) body(b);
			EndianStream s = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			new PACKET_HEADER { type = type, dadr = c.battle ? RPCRouter.RPC_PROCESSIF_ID_BATTLE : RPCRouter.RPC_PROCESSIF_ID_ENTRY, sadr = 0, size = (ushort)b.Length }.put(s);
			s.write(b.ToArray(), b.Length);
			try { c.ns.Write(s.ToArray(), 0, s.Length); } catch (Exception) { }
		}

		private static void Send(Conn c, TCPMAIN_MESSAGE type, Body body) { Send(c, (uint)type, body); }

		private static void PutString(EndianStream s, string str)
		{
			cRPC_ID.SetStringToStream(str, s, (uint)Encoding.UTF8.GetByteCount(str));
		}

		private static string GetString(EndianStream s)
		{
			string str; uint len;
			cRPC_ID.GetStringFromStream(out str, s, out len);
			return str;
		}

		private static void Int(EndianStream s, int v) { s.put(v); }

		// ---- entry server

		private void OnEntry(Conn c, uint type, EndianStream s)
		{
			switch (type)
			{
			case (uint)RPCMAIN_MESSAGE.SERVER_QUERY_CONN_REQ:
				Send(c, TCPMAIN_MESSAGE.SERVER_QUERY_CONN_RETURN, b => b.put((byte)0));
				break;
			case (uint)TCPMAIN_MESSAGE.QUERY_HEALTH_CHECK_ENTRY:
				Send(c, TCPMAIN_MESSAGE.QUERY_HEALTH_CHECK_ENTRY_RESULT, null);
				break;
			case (uint)RPCMAIN_MESSAGE.CS_PU_ENTRY_LOGIN:
				s.get(out c.charaId);
				break;
			case (uint)RPCMAIN_MESSAGE.NEW_CREATE_ROOM:
			case (uint)RPCMAIN_MESSAGE.NEW_ENTER_ROOM:
			{
				uint charaId; long token;
				s.get(out charaId); s.get(out token);
				bool create = type == (uint)RPCMAIN_MESSAGE.NEW_CREATE_ROOM;
				TCPMAIN_MESSAGE reply = create ? TCPMAIN_MESSAGE.NEW_CREATE_ROOM_RESULT : TCPMAIN_MESSAGE.NEW_ENTER_ROOM_RESULT;
				Room room;
				bool exists = m_Rooms.TryGetValue(token, out room);
				bool ok = c.room == null && (create ? !exists : exists && !room.started && room.players.Count < MaxPlayers);
				if (!ok)
				{
					Send(c, reply, b => { b.put(0); DETAIL_ROOM_INFO.set(b, new DETAIL_ROOM_INFO()); });
					break;
				}
				if (create)
				{
					room = new Room { token = token, missionId = (int)(token >> 32), battleId = m_NextId++ };
					m_Rooms[token] = room;
				}
				Player p = new Player { charaId = charaId, entry = c, id = FreeSlot(room) };
				room.players.Add(p);
				room.order.Add(p.id);
				c.room = room; c.player = p; c.charaId = charaId;
				Send(c, reply, b => { b.put(1); DETAIL_ROOM_INFO.set(b, Detail(room)); });
				PushRoomInfo(room);
				break;
			}
			case (uint)RPCMAIN_MESSAGE.SET_READYSTATUS:
			{
				int ready; s.get(out ready);
				if (c.player == null) break;
				c.player.ready = ready != 0;
				Send(c, TCPMAIN_MESSAGE.SET_READYSTATUS_RESULT, b => b.put(1));
				PushRoomInfo(c.room);
				break;
			}
			case (uint)RPCMAIN_MESSAGE.START_SETTING_ACTIONORDER:
			{
				if (c.room == null) break;
				bool all = c.room.players.TrueForAll(p => p.ready);
				if (!all) { Send(c, TCPMAIN_MESSAGE.START_SETTING_ACTIONORDER_RESULT, b => b.put(0)); break; }
				foreach (Player p in c.room.players) Send(p.entry, TCPMAIN_MESSAGE.START_SETTING_ACTIONORDER_RESULT, b => b.put(1));
				break;
			}
			case (uint)RPCMAIN_MESSAGE.SET_ACTIONORDER:
			{
				int i1, i2; s.get(out i1); s.get(out i2);
				Room room = c.room;
				if (room == null) break;
				bool ok = i1 >= 0 && i2 >= 0 && i1 < room.order.Count && i2 < room.order.Count;
				if (ok) { int t = room.order[i1]; room.order[i1] = room.order[i2]; room.order[i2] = t; }
				foreach (Player p in room.players)
				{
					Send(p.entry, TCPMAIN_MESSAGE.SET_ACTIONORDERESULT, b => { b.put(ok ? 1 : 0); b.put((uint)room.order.Count); foreach (int o in room.order) b.put(o); });
				}
				PushRoomInfo(room);
				break;
			}
			case (uint)RPCMAIN_MESSAGE.EXIT_ROOM:
				LeaveRoom(c, 2);
				break;
			case (uint)RPCMAIN_MESSAGE.START_BATTLE:
				StartBattle(c);
				break;
			case (uint)RPCMAIN_MESSAGE.GET_BATTLERESULTS:
				Send(c, TCPMAIN_MESSAGE.GET_BATTLERESULTS_RESULT, b => b.put(0UL));
				break;
			case (uint)RPCMAIN_MESSAGE.MATCHING_RPCCHECK:
				Send(c, TCPMAIN_MESSAGE.MATCHING_RPCCHECK_RESULT, b => b.put(1));
				break;
			case (uint)TCPMAIN_MESSAGE.MATCHING_DISCONNECTED:
				c.tcp.Close();
				break;
			}
		}

		private static int FreeSlot(Room room)
		{
			for (int i = 0; ; i++) if (!room.players.Exists(p => p.id == i)) return i;
		}

		private static ROOM_PLAYER_INFO PlayerInfo(Player p)
		{
			string name = "Player" + p.charaId;
			UNIT_INFO u = new UNIT_INFO(p.id + 1, 1, "Unit", 4, 1, 0, p.id, 0, 0, 0, 1, 1, 100, 100, 100, 1);
			return new ROOM_PLAYER_INFO(p.charaId, name, (uint)Encoding.UTF8.GetByteCount(name), 1, new[] { u }, 1, (ulong)(p.charaId * 100 + 1), 0, 1);
		}

		private static DETAIL_ROOM_INFO Detail(Room room)
		{
			List<ROOM_PLAYER_INFO> list = new List<ROOM_PLAYER_INFO>();
			foreach (Player p in room.players) list.Add(PlayerInfo(p));
			ROOM_PLAYER_INFO[] arr = new ROOM_PLAYER_INFO[MaxPlayers];
			for (int i = 0; i < MaxPlayers; i++) arr[i] = i < list.Count ? list[i] : new ROOM_PLAYER_INFO();
			return new DETAIL_ROOM_INFO(room.missionId, arr, (uint)list.Count);
		}

		private static UI_ROOM_INFO UiInfo(Room room, Player me)
		{
			UI_UNIT_INFO[] slots = new UI_UNIT_INFO[MaxPlayers];
			for (int i = 0; i < MaxPlayers; i++)
			{
				Player p = room.players.Find(x => x.id == i);
				string name = p == null ? "" : "Player" + p.charaId;
				// Each player shows a unit of its own in the room: unit p.id + 1 (unique and master id), level 1.
				slots[i] = p == null ? new UI_UNIT_INFO(-1, "", 0, 0, 0, 0, 0, 0)
					: new UI_UNIT_INFO(p.id, name, (uint)Encoding.UTF8.GetByteCount(name), 1, p.id + 1, p.id + 1, 1, p.ready ? 1 : 0);
			}
			return new UI_ROOM_INFO(me.id, slots, MaxPlayers);
		}

		private void PushRoomInfo(Room room)
		{
			DETAIL_ROOM_INFO detail = Detail(room);
			foreach (Player p in room.players)
			{
				UI_ROOM_INFO ui = UiInfo(room, p);
				Send(p.entry, TCPMAIN_MESSAGE.ROOMINFO_CHANGED, b => { DETAIL_ROOM_INFO.set(b, detail); UI_ROOM_INFO.set(b, ui); });
			}
		}

		private void LeaveRoom(Conn c, uint reason)
		{
			Room room = c.room;
			if (room == null || room.started) return;
			Send(c, TCPMAIN_MESSAGE.EXIT_ROOM_RESULT, b => b.put(reason));
			room.players.Remove(c.player);
			room.order.Remove(c.player.id);
			bool host = c.player.id == 0;
			c.room = null; c.player = null;
			if (host || room.players.Count == 0)
			{
				foreach (Player p in room.players) { Send(p.entry, TCPMAIN_MESSAGE.EXIT_ROOM_RESULT, b => b.put(1u)); p.entry.room = null; p.entry.player = null; }
				m_Rooms.Remove(room.token);
			}
			else PushRoomInfo(room);
		}

		private void StartBattle(Conn c)
		{
			Room room = c.room;
			bool ok = room != null && c.player.id == 0 && !room.started && room.players.TrueForAll(p => p.ready);
			Send(c, TCPMAIN_MESSAGE.START_BATTLE_RESULT, b => b.put(ok ? 1u : 0u));
			if (!ok) return;
			room.started = true;
			m_Rooms.Remove(room.token);
			foreach (Player p in room.players)
			{
				p.token = m_NextId++;
				m_Tickets[p.token] = p;
				m_TicketRooms[p.token] = room;
				Send(p.entry, TCPMAIN_MESSAGE.BATTLESERVER_DATA, b =>
				{
					b.put(p.id); PutString(b, "127.0.0.1"); b.put((ulong)BattlePort); b.put(room.battleId); b.put(p.token);
					b.put(0); b.put(0); b.put(30UL);
				});
			}
		}

		// ---- battle server

		private IEnumerable<Player> Others(Room room, Player me)
		{
			foreach (Player p in room.players) if (p != me && p.conn != null) yield return p;
		}

		private void ToAll(Room room, TCPMAIN_MESSAGE type, Body body)
		{
			foreach (Player p in room.players) if (p.conn != null) Send(p.conn, type, body);
		}

		private void OnBattle(Conn c, uint type, EndianStream s)
		{
			if (type == (uint)TCPMAIN_MESSAGE.SERVER_QUERY_CONN_REQ) { Send(c, TCPMAIN_MESSAGE.SERVER_QUERY_CONN_RETURN, b => b.put((byte)0)); return; }
			if (type == (uint)TCPMAIN_MESSAGE.QUERY_HEALTH_CHECK_BATTLEMAIN) { Send(c, TCPMAIN_MESSAGE.QUERY_HEALTH_CHECK_BATTLEMAIN_RESULT, null); return; }
			if (type == (uint)TCPMAIN_MESSAGE.SERVER_LOGIN_REQ) { Login(c, s); return; }
			Player me = c.player;
			Room room = c.room;
			if (me == null) return;
			switch (type)
			{
			case (uint)TCPMAIN_MESSAGE.ECHO_CMD_C2S:
			{
				string json = GetString(s);
				int idx = room.log.Count;
				room.log.Add(new KeyValuePair<int, string>(me.id, json));
				Send(c, TCPMAIN_MESSAGE.ECHO_CMD_C2S_RESULT, b => b.put(1));
				ToAll(room, TCPMAIN_MESSAGE.ECHO_CMD_S2C, b =>
				{
					b.put(me.id); PutString(b, json); b.put(idx); b.put(idx);
					b.put((uint)MaxPlayers);
					for (int i = 0; i < MaxPlayers; i++) b.put((byte)(room.players.Exists(p => p.id == i && p.comeback) ? 1 : 0));
				});
				break;
			}
			case (uint)TCPMAIN_MESSAGE.SET_TIMER:
			{
				string name = GetString(s); int sec; s.get(out sec);
				bool ok = !room.timers.ContainsKey(name);
				if (ok) room.timers[name] = After(sec, () => { room.timers.Remove(name); ToAll(room, TCPMAIN_MESSAGE.TIMER_TIMEOUT, b => PutString(b, name)); });
				Send(c, TCPMAIN_MESSAGE.SET_TIMER_RESULT, b => { b.put(ok ? 1 : 0); PutString(b, name); b.put(me.id); });
				break;
			}
			case (uint)TCPMAIN_MESSAGE.CANCEL_TIMER:
			{
				string name = GetString(s);
				bool ok = Cancel(room.timers, name);
				Send(c, TCPMAIN_MESSAGE.CANCEL_TIMER_RESULT, b => { PutString(b, name); b.put(ok ? 1 : 0); });
				break;
			}
			case (uint)TCPMAIN_MESSAGE.CHECK_TIMER_RUN:
			{
				string name = GetString(s);
				bool run = room.timers.ContainsKey(name);
				Send(c, TCPMAIN_MESSAGE.CHECK_TIMER_RUN_RESULT, b => { b.put(1); PutString(b, name); b.put((byte)(run ? 1 : 0)); });
				break;
			}
			case (uint)TCPMAIN_MESSAGE.SET_ROOM_TIMER:
			case (uint)TCPMAIN_MESSAGE.SET_RESTART_ROOM_TIMER:
			{
				string name = GetString(s); int sec; s.get(out sec);
				bool restart = type == (uint)TCPMAIN_MESSAGE.SET_RESTART_ROOM_TIMER;
				bool ok = restart || !room.roomTimers.ContainsKey(name);
				if (ok)
				{
					Cancel(room.roomTimers, name);
					room.roomTimers[name] = After(sec, () => { room.roomTimers.Remove(name); ToAll(room, TCPMAIN_MESSAGE.ROOM_TIMER_TIMEOUT, b => PutString(b, name)); });
				}
				ToAll(room, restart ? TCPMAIN_MESSAGE.RESTART_ROOM_TIMER_RESULT : TCPMAIN_MESSAGE.SET_ROOM_TIMER_RESULT, b => { b.put(ok ? 1 : 0); PutString(b, name); b.put(me.id); });
				break;
			}
			case (uint)TCPMAIN_MESSAGE.CANCEL_ROOM_TIMER:
			{
				string name = GetString(s);
				bool ok = Cancel(room.roomTimers, name);
				ToAll(room, TCPMAIN_MESSAGE.CANCEL_ROOM_TIMER_RESULT, b => { PutString(b, name); b.put(ok ? 1 : 0); });
				break;
			}
			case (uint)TCPMAIN_MESSAGE.GET_OTHERS_CONNECTION_PHASE:
			{
				int pid; s.get(out pid);
				Player p = room.players.Find(x => x.id == pid);
				Send(c, TCPMAIN_MESSAGE.GET_OTHERS_CONNECTION_PHASE_RESULT, b => { b.put(p != null ? 1 : 0); b.put(pid); b.put(p != null ? p.phase : (byte)0); });
				break;
			}
			case (uint)TCPMAIN_MESSAGE.KICK_SELF:
			{
				byte pid; s.get(out pid);
				Send(c, TCPMAIN_MESSAGE.KICK_SELF_RESULT, b => b.put(1));
				Player p = room.players.Find(x => x.id == pid);
				if (p != null && p.conn != null) p.conn.tcp.Close();
				break;
			}
			case (uint)TCPMAIN_MESSAGE.EXIT_BATTLE:
				Send(c, TCPMAIN_MESSAGE.EXIT_BATTLE_RESULT, b => b.put(1));
				me.phase = 6;
				foreach (Player p in Others(room, me)) Send(p.conn, TCPMAIN_MESSAGE.ANNOUNCE_EXIT_BATTLE, b => b.put(me.id));
				break;
			case (uint)TCPMAIN_MESSAGE.CHANGE_STATE_BATTLE_END:
				me.endSent = true;
				Send(c, TCPMAIN_MESSAGE.CHANGE_STATE_BATTLE_END_RESULT, b => b.put(1));
				if (room.players.TrueForAll(p => p.endSent || p.conn == null)) ToAll(room, TCPMAIN_MESSAGE.SERVER_BATTLE_END, b => b.put((byte)0));
				break;
			case (uint)TCPMAIN_MESSAGE.RPCCHECK:
				Send(c, TCPMAIN_MESSAGE.RPCCHECK_RESULT, b => b.put(1));
				break;
			case (uint)TCPMAIN_MESSAGE.MAKE_COMEBACK_BATTLE:
				me.comeback = true;
				me.phase = 2;
				room.comebackAnswers.Clear();
				Send(c, TCPMAIN_MESSAGE.MAKE_COMEBACK_BATTLE_RESULT, b => b.put(1));
				foreach (Player p in Others(room, me)) Send(p.conn, TCPMAIN_MESSAGE.WAIT_GUEST_COMEBACK_BATTLE, b => b.put(me.id));
				IntermitIfAnswered(room);
				break;
			case (uint)TCPMAIN_MESSAGE.WAIT_GUEST_COMEBACK_BATTLE_RESULT:
				room.comebackAnswers.Add(me.id);
				IntermitIfAnswered(room);
				break;
			case (uint)TCPMAIN_MESSAGE.IS_WAITING_GUEST_COMEBACK_BATTLE:
				Send(c, TCPMAIN_MESSAGE.IS_WAITING_GUEST_COMEBACK_BATTLE_RESULT, b => b.put(room.players.Exists(p => p.comeback) ? 1 : 0));
				break;
			case (uint)TCPMAIN_MESSAGE.WANT_CMD_LOG:
			{
				int idx; s.get(out idx);
				bool ok = idx >= 0 && idx < room.log.Count;
				me.phase = 3;
				Send(c, TCPMAIN_MESSAGE.WANT_CMD_LOG_RESULT, b => { b.put(ok ? 1 : 0); PutString(b, ok ? room.log[idx].Value : ""); b.put(idx); b.put(room.log.Count - 1); });
				break;
			}
			case (uint)TCPMAIN_MESSAGE.FINISH_PLAY_CMD_LOGS:
			{
				me.phase = 4;
				Send(c, TCPMAIN_MESSAGE.FINISH_PLAY_CMD_LOGS_RESULT, b => { b.put(1); b.put(room.log.Count - 1); });
				sbyte[] flags = new sbyte[MaxPlayers];
				foreach (Player p in room.players) if (p.comeback) { flags[p.id] = 1; p.comeback = false; p.phase = 5; }
				ToAll(room, TCPMAIN_MESSAGE.COMEBACK_BATTLE, b => { b.put((uint)flags.Length); foreach (sbyte f in flags) b.put(f); });
				break;
			}
			case (uint)TCPMAIN_MESSAGE.BATTLE_DISCONNECTED_RESULT:
				c.tcp.Close();
				break;
			}
		}

		private void IntermitIfAnswered(Room room)
		{
			foreach (Player p in room.players) if (!p.comeback && p.conn != null && !room.comebackAnswers.Contains(p.id)) return;
			int latest = room.log.Count - 1;
			ToAll(room, TCPMAIN_MESSAGE.INTERMIT_BATTLE_WAITING_COMEBACK, b => b.put(latest));
		}

		private void Login(Conn c, EndianStream s)
		{
			ulong now, token;
			s.get(out now); s.get(out token);
			Player p; Room room;
			if (!m_Tickets.TryGetValue(token, out p) || p.conn != null)
			{
				Send(c, TCPMAIN_MESSAGE.SERVER_LOGIN_RETURN, b => b.put(0));
				return;
			}
			room = m_TicketRooms[token];
			p.conn = c; c.player = p; c.room = room;
			p.phase = (byte)(room.gameStarted ? 1 : 5);
			Send(c, TCPMAIN_MESSAGE.SERVER_LOGIN_RETURN, b => b.put(1));
			if (room.gameStarted || !room.players.TrueForAll(x => x.conn != null)) return;
			room.gameStarted = true;
			foreach (Player x in room.players)
			{
				GAME_INIT_INFO info = InitInfo(room, x);
				Send(x.conn, TCPMAIN_MESSAGE.SERVER_GAME_START, b => GAME_INIT_INFO.set(b, info));
			}
		}

		private static GAME_INIT_INFO InitInfo(Room room, Player me)
		{
			GAME_INIT_INFO g = new GAME_INIT_INFO();
			int n = room.players.Count;
			foreach (Player p in room.players)
			{
				g.initBattleUnitClassDataDict[p.id] = new RPC_InitBattleUnitClassData(new RPC_BattleUnitClassBaseData(p.id, 1, 1, 0, 0, 0, 1, 1, 100, 100, 100));
				string name = "Player" + p.charaId;
				g.initBattlePlayerClassDataDict[p.id] = new RPC_InitBattlePlayerClassData(new RPC_PlayerClassData(p.id, name, (uint)Encoding.UTF8.GetByteCount(name)), p.id, new[] { p.id, 0 }, 1, (ulong)(p.charaId * 100 + 1));
				g.initCoOpBattleDataPerInitBattleUnitClassDataDict[p.id] = new RPC_InitCoOpBattleDataPerInitBattleUnitClassData(p.id, (RPC_BATTLE_PLAYER_REGIST_ID_ENUM)p.id);
			}
			g.initBattleUnitClassDataDict_len = (uint)n;
			g.initBattlePlayerClassDataDict_len = (uint)n;
			g.initCoOpBattleDataPerInitBattleUnitClassDataDict_len = (uint)n;
			g.myInitBattlePlayerRegistId = (RPC_BATTLE_PLAYER_REGIST_ID_ENUM)me.id;
			g.initBattleType = RPC_BATTLE_TYPE_ENUM.RPC_BATTLE_TYPE_ENUM_RPC_COOP_BATTELE;
			g.initRandamSeed = (int)room.battleId;
			g.missionId = room.missionId;
			for (int i = 0; i < room.order.Count; i++) g.playerIdByActionOrder[i] = room.order[i];
			g.playerIdByActionOrder_len = (uint)room.order.Count;
			g.resultDataUId = (ulong)(me.charaId * 100 + 1);
			return g;
		}

		private Timer After(int sec, Action fire)
		{
			return new Timer(_ => { lock (m_Lock) { fire(); } }, null, Math.Max(0, sec) * 1000, Timeout.Infinite);
		}

		private static bool Cancel(Dictionary<string, Timer> timers, string name)
		{
			Timer t;
			if (!timers.TryGetValue(name, out t)) return false;
			t.Dispose();
			timers.Remove(name);
			return true;
		}

		private void Closed(Conn c)
		{
			c.tcp.Close();
			if (!c.battle) { if (c.room != null) LeaveRoom(c, 3); return; }
			Player me = c.player;
			if (me == null || me.conn != c) return;
			me.conn = null;
			me.phase = 6;
			foreach (Player p in Others(c.room, me)) Send(p.conn, TCPMAIN_MESSAGE.PLAYER_DISCONNECTED, b => b.put(me.id));
		}
	}
}
