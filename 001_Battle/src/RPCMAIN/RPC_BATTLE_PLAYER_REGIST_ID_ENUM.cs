/*
 * Numbers the player slots in a battle from 0 to 3, with a helper that names a slot and moves it
 * through a zalvano.EndianStream as a 4-byte unsigned value.
 * RPC_InitCoOpBattleDataPerInitBattleUnitClassData uses get and set to read and write which player
 * controls a unit.
 */
namespace RPCMAIN
{
    public enum RPC_BATTLE_PLAYER_REGIST_ID_ENUM
    {
        RPC_BATTLE_PLAYER_REGIST_ID_ENUM_RPC_BATTLE_PLAYER_REGIST_ID_1 = 0,

        RPC_BATTLE_PLAYER_REGIST_ID_ENUM_RPC_BATTLE_PLAYER_REGIST_ID_2 = 1,

        RPC_BATTLE_PLAYER_REGIST_ID_ENUM_RPC_BATTLE_PLAYER_REGIST_ID_3 = 2,

        RPC_BATTLE_PLAYER_REGIST_ID_ENUM_RPC_BATTLE_PLAYER_REGIST_ID_4 = 3
    }

    // 겟셋은 따로 배치하지 않고, 이파일에만 배치합니다
    public class HelperRPC_BATTLE_PLAYER_REGIST_ID_ENUM
    {
		/// <summary>
		/// Returns the member name as written; any value outside 0 to 3 gives unknown.
		/// </summary>
		public static string RPC_BATTLE_PLAYER_REGIST_ID_ENUMToString(RPC_BATTLE_PLAYER_REGIST_ID_ENUM p_RPC_BATTLE_PLAYER_REGIST_ID_ENUM)
		{
			switch(p_RPC_BATTLE_PLAYER_REGIST_ID_ENUM)
			{
				case RPC_BATTLE_PLAYER_REGIST_ID_ENUM.RPC_BATTLE_PLAYER_REGIST_ID_ENUM_RPC_BATTLE_PLAYER_REGIST_ID_1:
					return "RPC_BATTLE_PLAYER_REGIST_ID_ENUM_RPC_BATTLE_PLAYER_REGIST_ID_1";

				case RPC_BATTLE_PLAYER_REGIST_ID_ENUM.RPC_BATTLE_PLAYER_REGIST_ID_ENUM_RPC_BATTLE_PLAYER_REGIST_ID_2:
					return "RPC_BATTLE_PLAYER_REGIST_ID_ENUM_RPC_BATTLE_PLAYER_REGIST_ID_2";

				case RPC_BATTLE_PLAYER_REGIST_ID_ENUM.RPC_BATTLE_PLAYER_REGIST_ID_ENUM_RPC_BATTLE_PLAYER_REGIST_ID_3:
					return "RPC_BATTLE_PLAYER_REGIST_ID_ENUM_RPC_BATTLE_PLAYER_REGIST_ID_3";

				case RPC_BATTLE_PLAYER_REGIST_ID_ENUM.RPC_BATTLE_PLAYER_REGIST_ID_ENUM_RPC_BATTLE_PLAYER_REGIST_ID_4:
					return "RPC_BATTLE_PLAYER_REGIST_ID_ENUM_RPC_BATTLE_PLAYER_REGIST_ID_4";

				default:
					return "unknown";
			}
		}

		/// <summary>
		/// Reads one uint and casts it without checking, so a read value of 4 comes back as an
		/// undefined member. The fixed return of 4 is the byte count that callers add to their
		/// running totals.
		/// </summary>
		public static uint get(zalvano.EndianStream source, out RPC_BATTLE_PLAYER_REGIST_ID_ENUM target)
		{
			uint source_read = 0;
			source.get(out source_read);
			target = (RPC_BATTLE_PLAYER_REGIST_ID_ENUM)source_read;
			return 4;
		}

		public static uint set(zalvano.EndianStream target, RPC_BATTLE_PLAYER_REGIST_ID_ENUM source)
		{
			target.put((uint)source);
			return 4;
		}
    }
}
