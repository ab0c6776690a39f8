/*
 * Title kinds shown for a player; NONE is -1, DEFAULT is zero.
 */
namespace Battle
{
    public static class TITLE_TYPE
    {
        public const int NONE = -1; // タイトル無し
        public const int DEFAULT = 0; // タイトル[なし]
        public const int LEADER = 1; // タイトル[Leader]
        public const int FRIEND = 2; // タイトル[Friend]
    }
}
