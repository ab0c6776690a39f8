/*
 * Static entry point that passes the game init info on to CoopBattleCmdAccess and then logs a
 * battle-start entry; Reset only forwards to CoopBattleCmdAccess.Reset.
 */
using CoopBattle;
using DebugLogger = Battle.DebugSystem.Multi.DebugLogger;
using RPCMAIN;

namespace CoopBattle
{
    /// <summary>
    /// @brief  データアクセスのクラス
    /// </summary>
    public static class CoopBattleAccess
    {
        public static void Initialize(GAME_INIT_INFO initInfo)
        {
            CoopBattleCmdAccess.Initialize(initInfo);
            DebugLogger.BattleLog.Register(string.Format("Recv_BattleStart ()"));
        }

        public static void Reset()
        {
            CoopBattleCmdAccess.Reset();
        }
    }
}
