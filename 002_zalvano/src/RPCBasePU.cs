/*
 * Keeps one Link per remote unit, keyed by PUUID, each with a background reader thread that splits
 * the TCP byte stream into frames. Reader threads touch only their own Link and the concurrent
 * queue. ProcUpdate drains that queue on the update thread: it passes frames to RPC_RecvBase,
 * turns null entries into disconnects, then runs the health check. The RPC messages themselves
 * come from subclasses through the four virtual hooks. GetSendID hands out the ids last set by
 * ResolveSendID or ClearSendID.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace zalvano
{
	/// <summary>
	/// RPC process unit over TCP. Each link to a remote unit has its own PUUID and interface id.
	/// Frames are PACKET_HEADER + body; a reader thread per link queues them and ProcUpdate
	/// dispatches them on the caller's thread through RPC_RecvBase. Links are health-checked and
	/// a closed link is reported to ProcProcessUnitMessage as MSG_PKTTYPE_RPC_NET_RECV carrying
	/// PACKET_CLC_CONDISCONNECTED.
	/// </summary>
	public class RPCBasePU : ProcessUnit
	{
		public enum DISCONNECT_STATE : uint { CONNECT_COMPLETE = 0, CLOSED_BY_PEER = 1, HEALTH_TIMEOUT = 2 }

		private class Link
		{
			public ulong puuid;
			public uint ifType;
			public TcpClient tcp;
			public NetworkStream ns;
			/// <summary>
			/// Cleared once by OnDisconnectedRPC; a dead link stays in m_Links but is skipped
			/// everywhere.
			/// </summary>
			public bool alive;
			public ulong lastHealth;
			/// <summary>
			/// 0 means no health query is pending; otherwise it holds the time the query was sent.
			/// </summary>
			public ulong healthSent;
		}

		public ulong HealthCheckIntervalMs = 10000;
		public ulong HealthCheckTimeoutMs = 30000;

		private readonly Dictionary<ulong, Link> m_Links = new Dictionary<ulong, Link>();
		/// <summary>
		/// Filled by reader threads and by send failures; a null body marks a closed link.
		/// </summary>
		private readonly ConcurrentQueue<KeyValuePair<ulong, byte[]>> m_Recv = new ConcurrentQueue<KeyValuePair<ulong, byte[]>>();
		private ulong m_SendPUUID = ProcessUnitManager.INVALID_PUUID;
		private ulong m_SendConnID = ProcessUnitManager.INVALID_PUUID;

		public RPCBasePU() { }

		private static ulong Now() { return Utility.LibraryTimer.GetMilliSecond(); }

		/// <summary>
		/// Opens a link to host:port for interface ifType and sends the connect query. Returns the
		/// link's PUUID, or INVALID_PUUID when the connection is refused.
		/// </summary>
		public ulong Connect(string host, int port, uint ifType)
		{
			TcpClient tcp = new TcpClient();
			// A refused connection frees the client and returns INVALID_PUUID without registering
			// a link.
			try { tcp.Connect(host, port); }
			catch (SocketException) { tcp.Dispose(); return ProcessUnitManager.INVALID_PUUID; }
			// Nagle's algorithm is turned off, so small frames go out at once.
			tcp.NoDelay = true;
			Link link = new Link { puuid = ProcessUnitManager.NewPUUID(), ifType = ifType, tcp = tcp, ns = tcp.GetStream(), alive = true, lastHealth = Now() };
			m_Links[link.puuid] = link;
			// A background thread, so an open link does not keep the process alive.
			Thread t = new Thread(() => ReadLoop(link)) { IsBackground = true, Name = "RPCBasePU link " + link.puuid };
			t.Start();
			// The link is registered before the connect query goes out, so its PUUID is already
			// known when the hook runs.
			RPC_ConnectRequestBase(link.puuid, ifType, Utility.GetMicroSecond(), false);
			return link.puuid;
		}

		private void ReadLoop(Link link)
		{
			try
			{
				byte[] head = new byte[PACKET_HEADER.LENGTH];
				while (true)
				{
					// ReadExactly blocks until the whole header has arrived and throws if the
					// stream ends first.
					link.ns.ReadExactly(head, 0, head.Length);
					// The body length is header bytes 20 and 21, high byte first: 0x01 and 0x2C
					// give 300, and at most 65535 body bytes follow.
					int size = (head[20] << 8) | head[21];
					// Header and body are kept in one array, so ProcUpdate can parse the header
					// again.
					byte[] frame = new byte[head.Length + size];
					Array.Copy(head, frame, head.Length);
					link.ns.ReadExactly(frame, head.Length, size);
					m_Recv.Enqueue(new KeyValuePair<ulong, byte[]>(link.puuid, frame));
				}
			}
			catch (Exception) { }
			// Any read error or closed socket ends the loop and queues a null body. ProcUpdate
			// turns that into a CLOSED_BY_PEER disconnect unless the link is already dead.
			m_Recv.Enqueue(new KeyValuePair<ulong, byte[]>(link.puuid, null));
		}

		public bool IsConnected(ulong puuid)
		{
			Link link;
			return m_Links.TryGetValue(puuid, out link) && link.alive;
		}

		public uint GetInterfaceID(ulong puuid)
		{
			Link link;
			// Returns 0 for an unknown PUUID.
			return m_Links.TryGetValue(puuid, out link) ? link.ifType : 0;
		}

		/// <summary>
		/// Tells the other side that this link ends, then closes it.
		/// </summary>
		public void Disconnect(ulong puuid)
		{
			if (!IsConnected(puuid)) return;
			// The query goes out before the link is closed, and the reason reported is
			// CONNECT_COMPLETE.
			RPC_QueryDisconnect(puuid);
			OnDisconnectedRPC(puuid, DISCONNECT_STATE.CONNECT_COMPLETE);
		}

		public void GetSendID(out ulong destPUUID, out ulong destConnID, out ulong sendTime)
		{
			destPUUID = m_SendPUUID;
			destConnID = m_SendConnID;
			sendTime = Now();
		}

		public void ResolveSendID(ulong puuid)
		{
			// A PUUID that is not connected resolves to INVALID_PUUID; the connection id is always
			// set to the same value as the PUUID.
			m_SendPUUID = IsConnected(puuid) ? puuid : ProcessUnitManager.INVALID_PUUID;
			m_SendConnID = m_SendPUUID;
		}

		public void ClearSendID()
		{
			m_SendPUUID = ProcessUnitManager.INVALID_PUUID;
			m_SendConnID = ProcessUnitManager.INVALID_PUUID;
		}

		protected void RPCSendPUBase(EndianStream bs, ulong destPUUID, ulong destConnID)
		{
			Link link;
			// Sends to unknown or dead links are dropped without notice.
			if (!m_Links.TryGetValue(destPUUID, out link) || !link.alive) return;
			// A write failure only queues a null body, so the disconnect runs later on the update
			// thread rather than inside the send.
			try { link.ns.Write(bs.ToArray(), 0, bs.Length); }
			catch (Exception e) when (e is IOException || e is ObjectDisposedException) { m_Recv.Enqueue(new KeyValuePair<ulong, byte[]>(destPUUID, null)); }
		}

		public void EndHealthCheck(ulong puuid)
		{
			Link link;
			if (m_Links.TryGetValue(puuid, out link))
			{
				// Marks the pending query as answered and restarts the interval from now.
				link.healthSent = 0;
				link.lastHealth = Now();
			}
		}

		/// <summary>
		/// Closes the link and posts the disconnect notice to this unit.
		/// </summary>
		public void OnDisconnectedRPC(ulong puuid, DISCONNECT_STATE state)
		{
			Link link;
			// Runs at most once per link. Later calls return here, including the one from the null
			// body the reader queues after tcp.Close.
			if (!m_Links.TryGetValue(puuid, out link) || !link.alive) return;
			link.alive = false;
			link.tcp.Close();
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			// The notice is encoded in big-endian order, like incoming frames, and passed straight
			// to ProcProcessUnitMessage.
			new PACKET_CLC_CONDISCONNECTED { puuid = puuid, reason = (uint)state }.put(bs);
			ProcProcessUnitMessage(new MessageMeta((uint)PROCUNIT_MESSAGE.MSG_PKTTYPE_RPC_NET_RECV, puuid, bs.ToArray()));
		}

		protected override int ProcUpdate()
		{
			KeyValuePair<ulong, byte[]> item;
			while (m_Recv.TryDequeue(out item))
			{
				if (item.Value == null)
				{
					OnDisconnectedRPC(item.Key, DISCONNECT_STATE.CLOSED_BY_PEER);
					continue;
				}
				// Frames still queued for a dead link are discarded.
				if (!IsConnected(item.Key)) continue;
				EndianStream stream = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
				// The frame is copied into a fresh stream. Reading the header moves the cursor, so
				// RPC_RecvBase starts at the body.
				stream.write(item.Value, item.Value.Length);
				PACKET_HEADER hdr = new PACKET_HEADER();
				hdr.get(stream);
				RPC_RecvBase(stream, hdr.type, (uint)hdr.dadr, hdr.size, item.Key);
			}
			ulong now = Now();
			// Works on a copy of the values, so the dictionary may change during the calls made
			// here.
			foreach (Link link in new List<Link>(m_Links.Values))
			{
				if (!link.alive) continue;
				// With the defaults, a query is sent 10000 ms after the last answer. If no
				// EndHealthCheck arrives within the next 30000 ms, the link is closed with
				// HEALTH_TIMEOUT.
				if (link.healthSent != 0 && now - link.healthSent > HealthCheckTimeoutMs)
				{
					OnDisconnectedRPC(link.puuid, DISCONNECT_STATE.HEALTH_TIMEOUT);
				}
				else if (link.healthSent == 0 && now - link.lastHealth >= HealthCheckIntervalMs)
				{
					// Math.Max keeps the value non-zero even if the timer reads 0, because 0 means
					// no query is pending.
					link.healthSent = Math.Max(now, 1);
					RPC_QueryHealthCheck(link.puuid);
				}
			}
			return 0;
		}

		/// <summary>
		/// The default hooks do nothing and return 0.
		/// </summary>
		public virtual uint RPC_ConnectRequestBase(ulong destPUUID, uint IfType, ulong now, bool isReturn) { return 0; }

		public virtual uint RPC_RecvBase(EndianStream stream, uint type, uint IfType, ushort size, ulong destPUUID) { return 0; }

		public virtual void RPC_QueryHealthCheck(ulong destPUUID) { }

		public virtual void RPC_QueryDisconnect(ulong destPUUID) { }
	}
}
