namespace RPCMAIN
{
    public enum GAME_CONST
    {
        // 바꾸지 마세요.
        // 카드 개수
        GAME_CONST_RPC_INIT_BATTLE_UNIT_REGIST_NUM = 2,

        // 바꾸지 마세요.
        // 플레이어-카드 연계 개수
        GAME_CONST_RPC_INIT_BATTLE_PLAYER_REGIST_NUM = 2
    }

    // 겟셋은 따로 배치하지 않고, 이파일에만 배치합니다
    public class HelperGAME_CONST
    {
		public static string GAME_CONSTToString(GAME_CONST p_GAME_CONST)
		{
			switch(p_GAME_CONST)
			{
				// Both members equal 2, so one case serves both (two labels of one value do not compile).
				case GAME_CONST.GAME_CONST_RPC_INIT_BATTLE_UNIT_REGIST_NUM:
					return "GAME_CONST_RPC_INIT_BATTLE_UNIT_REGIST_NUM";

				default:
					return "unknown";
			}
		}

		/// <summary>
		/// Reads a raw 32-bit value and casts it without checking, so an unlisted value passes
		/// through and prints as "unknown".
		/// </summary>
		public static uint get(zalvano.EndianStream source, out GAME_CONST target)
		{
			uint source_read = 0;
			source.get(out source_read);
			target = (GAME_CONST)source_read;
			return 4;
		}

		/// <summary>
		/// Always writes 4 bytes, so the wire size does not depend on which member is sent.
		/// </summary>
		public static uint set(zalvano.EndianStream target, GAME_CONST source)
		{
			target.put((uint)source);
			return 4;
		}
    }
}
