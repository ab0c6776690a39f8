/*
 * Debug aging modes, numbered implicitly from NONE at zero upward.
 */
namespace Battle.DebugSystem
{
    public enum AgingMode
    {
        NONE,       // なし
        LOCAL_BATTLE,   // ローカルバトル用のデバッグモード
        NET_BATTLE,   // マルチバトル用のデバッグモード
        PVP_REPLAY,   // PvPのログデータのリプレイ
    };
}
