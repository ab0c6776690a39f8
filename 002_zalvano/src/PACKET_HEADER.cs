namespace zalvano
{
	/// <summary>
	/// Header in front of every RPC body on the wire: type (uint), dadr (ulong, the interface id),
	/// sadr (ulong, the sender's stamp), size (ushort, body bytes). 22 bytes in the stream's order.
	/// </summary>
	public class PACKET_HEADER
	{
		public const int LENGTH = 22;

		public uint type;
		public ulong dadr;
		public ulong sadr;
		public ushort size;

		public void put(EndianStream stream)
		{
			stream.put(type);
			stream.put(dadr);
			stream.put(sadr);
			stream.put(size);
		}

		public void get(EndianStream stream)
		{
			stream.get(out type);
			stream.get(out dadr);
			stream.get(out sadr);
			stream.get(out size);
		}
	}

	/// <summary>
	/// Notice that a link closed (the library posts it to its unit as MSG_PKTTYPE_RPC_NET_RECV):
	/// the link's PUUID and why it closed.
	/// </summary>
	public class PACKET_CLC_CONDISCONNECTED
	{
		public ulong puuid;
		public uint reason;

		public void put(EndianStream stream)
		{
			stream.put(puuid);
			stream.put(reason);
		}

		public void get(EndianStream stream)
		{
			stream.get(out puuid);
			stream.get(out reason);
		}
	}
}
