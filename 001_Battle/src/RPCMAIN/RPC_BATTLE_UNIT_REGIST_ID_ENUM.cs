/*
 * Numbers the battle unit slots, with four main slots 0 to 3 and two sub slots at 100 and 101. A
 * helper names a slot and moves it through a zalvano.EndianStream as a 4-byte unsigned value.
 * Values from 4 to 99 belong to no member.
 */
namespace RPCMAIN
{
    public enum RPC_BATTLE_UNIT_REGIST_ID_ENUM
    {
        // 왼쪽 위
        RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_MAIN_BATTLE_UNIT_REGIST_ID_1 = 0,

        // 오른쪽 위
        RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_MAIN_BATTLE_UNIT_REGIST_ID_2 = 1,

        // 왼쪽 아래
        RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_MAIN_BATTLE_UNIT_REGIST_ID_3 = 2,

        // 오른쪽 아래
        RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_MAIN_BATTLE_UNIT_REGIST_ID_4 = 3,

        // 서브 첫번째(지금은 의미가 없음)
        RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_SUB_BATTLE_UNIT_REGIST_ID_1 = 100,

        // 서브 두번째(지금은 의미가 없음)
        RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_SUB_BATTLE_UNIT_REGIST_ID_2 = 101
    }

    // 겟셋은 따로 배치하지 않고, 이파일에만 배치합니다
    public class HelperRPC_BATTLE_UNIT_REGIST_ID_ENUM
    {
		/// <summary>
		/// Sub slots match on their own values, 100 and 101, not on positions after the main slots;
		/// anything else returns unknown.
		/// </summary>
		public static string RPC_BATTLE_UNIT_REGIST_ID_ENUMToString(RPC_BATTLE_UNIT_REGIST_ID_ENUM p_RPC_BATTLE_UNIT_REGIST_ID_ENUM)
		{
			switch(p_RPC_BATTLE_UNIT_REGIST_ID_ENUM)
			{
				case RPC_BATTLE_UNIT_REGIST_ID_ENUM.RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_MAIN_BATTLE_UNIT_REGIST_ID_1:
					return "RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_MAIN_BATTLE_UNIT_REGIST_ID_1";

				case RPC_BATTLE_UNIT_REGIST_ID_ENUM.RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_MAIN_BATTLE_UNIT_REGIST_ID_2:
					return "RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_MAIN_BATTLE_UNIT_REGIST_ID_2";

				case RPC_BATTLE_UNIT_REGIST_ID_ENUM.RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_MAIN_BATTLE_UNIT_REGIST_ID_3:
					return "RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_MAIN_BATTLE_UNIT_REGIST_ID_3";

				case RPC_BATTLE_UNIT_REGIST_ID_ENUM.RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_MAIN_BATTLE_UNIT_REGIST_ID_4:
					return "RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_MAIN_BATTLE_UNIT_REGIST_ID_4";

				case RPC_BATTLE_UNIT_REGIST_ID_ENUM.RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_SUB_BATTLE_UNIT_REGIST_ID_1:
					return "RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_SUB_BATTLE_UNIT_REGIST_ID_1";

				case RPC_BATTLE_UNIT_REGIST_ID_ENUM.RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_SUB_BATTLE_UNIT_REGIST_ID_2:
					return "RPC_BATTLE_UNIT_REGIST_ID_ENUM_RPC_SUB_BATTLE_UNIT_REGIST_ID_2";

				default:
					return "unknown";
			}
		}

		/// <summary>
		/// The read uint goes straight into the enum, so a 5, for example, yields an undefined
		/// member that ToString reports as unknown; 4 is returned as the bytes consumed.
		/// </summary>
		public static uint get(zalvano.EndianStream source, out RPC_BATTLE_UNIT_REGIST_ID_ENUM target)
		{
			uint source_read = 0;
			source.get(out source_read);
			target = (RPC_BATTLE_UNIT_REGIST_ID_ENUM)source_read;
			return 4;
		}

		/// <summary>
		/// Writes the raw number, so a sub slot goes out as 100 or 101, not as 4 or 5.
		/// </summary>
		public static uint set(zalvano.EndianStream target, RPC_BATTLE_UNIT_REGIST_ID_ENUM source)
		{
			target.put((uint)source);
			return 4;
		}
    }
}
