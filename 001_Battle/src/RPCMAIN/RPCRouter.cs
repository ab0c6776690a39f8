namespace RPCMAIN
{
	/// <summary>
	/// Interface ids carried in PACKET_HEADER.dadr: which link (and decoder) a message belongs to.
	/// The numbers follow INTFID (ENTRY = 2, BATTLEMAIN = 5).
	/// </summary>
	public class RPCRouter
	{
		public const uint RPC_PROCESSIF_ID_ENTRY = 2;
		public const uint RPC_PROCESSIF_ID_BATTLE = 5;
	}
}
