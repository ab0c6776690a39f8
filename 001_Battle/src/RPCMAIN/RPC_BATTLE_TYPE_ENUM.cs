/*
 * Tags a battle as single (1) or co-op (2), and turns the tag into its name or moves it to and
 * from a 4-byte unsigned value in a zalvano.EndianStream.
 */
using UnityEngine;

namespace RPCMAIN
{
    public enum RPC_BATTLE_TYPE_ENUM
    {
        // 싱글배틀
        RPC_BATTLE_TYPE_ENUM_RPC_SINGLE_BATTLE = 1,

        // 코옵배틀
        RPC_BATTLE_TYPE_ENUM_RPC_COOP_BATTELE = 2
    }

    // 겟셋은 따로 배치하지 않고, 이파일에만 배치합니다
    public class HelperRPC_BATTLE_TYPE_ENUM
    {
		/// <summary>
		/// No member is 0, so a default-initialised field or a zero read from the stream prints as
		/// unknown.
		/// </summary>
		public static string RPC_BATTLE_TYPE_ENUMToString(RPC_BATTLE_TYPE_ENUM p_RPC_BATTLE_TYPE_ENUM)
		{
			switch(p_RPC_BATTLE_TYPE_ENUM)
			{
				case RPC_BATTLE_TYPE_ENUM.RPC_BATTLE_TYPE_ENUM_RPC_SINGLE_BATTLE:
					return "RPC_BATTLE_TYPE_ENUM_RPC_SINGLE_BATTLE";

				case RPC_BATTLE_TYPE_ENUM.RPC_BATTLE_TYPE_ENUM_RPC_COOP_BATTELE:
					return "RPC_BATTLE_TYPE_ENUM_RPC_COOP_BATTELE";

				default:
					return "unknown";
			}
		}

		public static uint get(zalvano.EndianStream source, out RPC_BATTLE_TYPE_ENUM target)
		{
			uint source_read = 0;
			source.get(out source_read);
			target = (RPC_BATTLE_TYPE_ENUM)source_read;
			return 4;
		}

		public static uint set(zalvano.EndianStream target, RPC_BATTLE_TYPE_ENUM source)
		{
			target.put((uint)source);
			return 4;
		}
    }
}
