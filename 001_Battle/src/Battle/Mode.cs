namespace Battle
{
    /// <summary>
    /// バトルのモード
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// Numbers are explicit, so a new mode gets a new value rather than renumbering these.
        /// </summary>
        NONE = -1, // 初期値は-1
        SINGLE = 0, // シングル
        MULTI = 1, // マルチ
        PVP = 2, // PVP
        PVP_TEST_PLAY = 3, // PvP練習
        PVP_REPLAY = 4, // PvPの対戦ログ
    }
}
