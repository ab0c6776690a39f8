namespace BattleDataInfo
{
    public enum BATTLE_PLAYER_REGIST_ID_ENUM
    {
        NULL = -1,
        BATTLE_PLAYER_REGIST_ID_1 = 0, //プレイヤー1にあたる部分 攻撃陣営 シングルの場合はこれ一つになる
        BATTLE_PLAYER_REGIST_ID_2 = 1, //プレイヤー2 シングルでは設定しない
        BATTLE_PLAYER_REGIST_ID_3 = 2, //プレイヤー3 シングルでは設定しない
        BATTLE_PLAYER_REGIST_ID_4 = 3, //プレイヤー4 シングルでは設定しない
    }

    /// <summary>
    /// Holds the same numbers as BATTLE_PLAYER_REGIST_ID_ENUM as int constants, usable as array
    /// indexes without casts; keep the two in step when editing.
    /// </summary>
    public struct BattlePlayerRegistId
    {
        public const int NULL = -1;
        public const int BATTLE_PLAYER_REGIST_ID_1 = 0; //プレイヤー1にあたる部分 攻撃陣営 シングルの場合はこれ一つになる
        public const int BATTLE_PLAYER_REGIST_ID_2 = 1; //プレイヤー2 シングルでは設定しない
        public const int BATTLE_PLAYER_REGIST_ID_3 = 2; //プレイヤー3 シングルでは設定しない
        public const int BATTLE_PLAYER_REGIST_ID_4 = 3; //プレイヤー4 シングルでは設定しない
    }
}
