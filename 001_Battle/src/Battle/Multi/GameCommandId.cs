/*
 * Integer IDs tagging multiplayer game commands, grouped by range: 32 to 35 for battle actions, 48
 * and 49 for continue handling, then 64, 96, 153 and 513; NONE is zero.
 */
using Battle;
namespace Battle.Multi
{
    /// <summary>
    /// ゲームコマンドのID
    /// </summary>
    internal static class GameCommandId
    {
        public const int NONE = 0;
        public const int SYNC = 32;
        public const int MOVE_UNIT = 33;
        public const int USE_SKILL = 34;
        public const int PHASE_END = 35;
        public const int CONTINUE_BATTLE = 48;
        public const int CANCEL_CONTINUE = 49;
        public const int REGISTER_AUTO_RUN = 64;
        public const int FIXED_MESSAGE_CHAT = 513;  // 定型文のチャット(バトル中)
        public const int COMPLETE_MISSION = 96;  // 全滅ミッション発生(マルチ同期)
        public const int DEBUG_PRINT = 153;         // デバック専用のプリント
    }
}
