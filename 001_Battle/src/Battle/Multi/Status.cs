namespace Battle.Multi
{
    /// <summary>
    /// 処理ステータス
    /// </summary>
    internal enum Status
    {
        /// <summary>
        /// NONE is 0, so a default-initialized field starts here.
        /// </summary>
        NONE = 0,            // ステータス初期化
        MAIN,                // 通常時実行メインステータス
        RECONNECT,           // 再接続
    }
}
