namespace RPCMAIN
{
	public enum RPC_BATTLE_TYPE_ENUM
	{
		/// <summary>
		/// Single battle is 0 and coop battle is 1.
		/// </summary>
		RPC_BATTLE_TYPE_ENUM_RPC_SINGLE_BATTLE,
		RPC_BATTLE_TYPE_ENUM_RPC_COOP_BATTELE
	}
}
