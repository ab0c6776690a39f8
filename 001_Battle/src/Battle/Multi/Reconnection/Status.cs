/*
 * Steps of a reconnection sequence, mostly as WAIT, SUCCESS and FAILED sets for each stage:
 * starting reconnection, rejoining the battle, waiting for the others, asking for play logs,
 * sending the finish log, and final success. Members after NONE take implicit values, so inserting
 * one renumbers every later member.
 */
namespace Battle.Multi.Reconnection
{
    /// <summary>
    /// 再接続の進行を表すステータス
    /// </summary>
    [System.Serializable]
    internal enum Status
    {
        /// <summary>
        /// NONE is -1, so the first real step, WAIT_START_RECONNECTION, gets 0.
        /// </summary>
        NONE = -1,

        WAIT_START_RECONNECTION,                // サーバへ接続要求リクエスト送信
        SUCCESS_START_RECONNECTION,             // 再接続に成功
        FAILED_START_RECONNECTION,              // 再接続に失敗

        WAIT_MAKE_COMEBACK_BATTLE,              // 再接続に成功するとサーバまで再接続
        SUCCESS_MAKE_COMEBACK_BATTLE,           // メッシゾーンまで再接続が出来た
        FAILED_MAKE_COMEBACK_BATTLE,            // メッシゾーンまでの再接続が失敗した

        WAIT_OTHER_SYNC,                        // 全員分の再接続を待つ
        START_RECONNECTION,                     // 再接続開始

        WAIT_WANT_LOG_ARRAY,                    // 相手方にプレイログ配列を希望する
        SUCCESS_WAIT_WANT_LOG_ARRAY,            // プレイログの希望に成功した
        FIALED_WANT_LOG_ARRAY,                  // プレイログの希望に失敗した

        SEND_FINISH_PLAY_LOG,                   // 終了判定のログ配列を送る

        WAIT_OTHER_RECONNECTION,                // 全員分のreconnectを待つ
        FAILED_WAIT_OTHER_RECONNECTION,         // 全員分のreconnectを待つに差し失敗

        SUCCESS,                                    // 無事接続開始に成功し、他ユーザーからプレイログを貰った
    }
}
