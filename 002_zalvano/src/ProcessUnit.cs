using System;
using System.Collections.Generic;
using System.Threading;

namespace zalvano
{
	/// <summary>
	/// Messages the library posts to a process unit (MessageMeta.id).
	/// </summary>
	public enum PROCUNIT_MESSAGE : uint
	{
		MSG_RPC_FINISH_SYNC_PROCESS_INFO = 1,
		MSG_PKTTYPE_RPC_NET_RECV = 2,
	}

	/// <summary>
	/// A message posted to a process unit: its id, the PUUID it concerns and a raw body.
	/// </summary>
	public class MessageMeta
	{
		public uint id;
		public ulong sadr;
		private readonly byte[] m_Data;

		public MessageMeta(uint id, ulong sadr, byte[] data)
		{
			this.id = id;
			this.sadr = sadr;
			m_Data = data ?? new byte[0];
		}

		public byte[] data() { return m_Data; }
		public int size() { return m_Data.Length; }
	}

	/// <summary>
	/// A unit of processing driven by its manager: ProcUpdate once per frame, library messages
	/// through ProcProcessUnitMessage.
	/// </summary>
	public class ProcessUnit
	{
		public enum MSGPROC_RET_CODE { MSGPROC_RET_OK = 0, MSGPROC_RET_ERROR = 1 }

		public ulong PUUID { get; internal set; }

		protected virtual int ProcUpdate() { return 0; }

		public virtual MSGPROC_RET_CODE ProcProcessUnitMessage(MessageMeta packet)
		{
			return MSGPROC_RET_CODE.MSGPROC_RET_OK;
		}

		internal int Update() { return ProcUpdate(); }
	}

	/// <summary>
	/// The application's maker of its process unit; the manager calls CreateProcessUnit.
	/// </summary>
	public class ProcessUnitFactory
	{
		public virtual ProcessUnit CreateProcessUnit() { return new ProcessUnit(); }
	}

	/// <summary>
	/// Owns the process units, hands out PUUIDs (also for links to remote units) and updates the
	/// units each frame. Without a given factory it uses the application's ProcessUnitFactory
	/// subclass.
	/// </summary>
	public class ProcessUnitManager
	{
		public const ulong INVALID_PUUID = 0;

		private static long s_NextPUUID;
		private readonly ProcessUnitFactory m_Factory;
		private readonly List<ProcessUnit> m_Units = new List<ProcessUnit>();

		public static ulong NewPUUID() { return (ulong)Interlocked.Increment(ref s_NextPUUID); }

		public ProcessUnitManager(ProcessUnitFactory factory = null)
		{
			m_Factory = factory ?? FindFactory();
		}

		private static ProcessUnitFactory FindFactory()
		{
			foreach (Type t in typeof(ProcessUnitFactory).Assembly.GetTypes())
			{
				if (t.IsSubclassOf(typeof(ProcessUnitFactory)) && !t.IsAbstract)
				{
					return (ProcessUnitFactory)Activator.CreateInstance(t);
				}
			}
			return new ProcessUnitFactory();
		}

		public ProcessUnit CreateProcessUnit()
		{
			ProcessUnit pu = m_Factory.CreateProcessUnit();
			pu.PUUID = NewPUUID();
			m_Units.Add(pu);
			return pu;
		}

		public void Update()
		{
			for (int i = 0; i < m_Units.Count; i++)
			{
				m_Units[i].Update();
			}
		}
	}
}
