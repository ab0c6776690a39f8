namespace Battle.DataInfo
{
    /// <summary>
    /// バトル起動情報
    /// </summary>
    public class StartupData
    {
        /// <summary>
        /// バトルモード
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// NONE is -1, so the default enum value 0 means NORMAL and not NONE.
            /// </summary>
            NONE = -1,	// 無し
            NORMAL = 0, // 救出出撃
            PVP,		// 交流戦
        };

        /// <summary>
        /// 現在のバトルモード
        /// </summary>
        public Mode mode;

        public int missionId; // マスタ参照用

        public int resultId; // 結果データチェック用

        /// <summary>
        /// 継続バトル時のキー
        /// </summary>
        public int continueKey;

    }
}
