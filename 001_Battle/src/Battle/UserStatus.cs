namespace Battle
{
    /// <summary>
    /// ユーザステータス
    /// </summary>
    public enum UserStatus
    {
        NONE        = 0,    // 警告:0以外は非同期通信の処理でエラーコードと被らないように!!
        ACTIVE      = 1,    // プレイ中
        RECONNECT   = 2,    // ユーザステータスが「プレイ中」に戻る為のテンポラリステータス
        /// <summary>
        /// DISCONNECT (3) is the highest value, and any new state must also avoid the error codes
        /// noted at NONE.
        /// </summary>
        DISCONNECT  = 3,    // 切断
    }
}
