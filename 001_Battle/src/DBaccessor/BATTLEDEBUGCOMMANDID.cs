/*
 * Battle debug command IDs, numbered 1 to 24 with no gaps after NONE at zero; several come as
 * paired on/off or forward/back values. The InteropServices import supplies the StructLayout
 * attribute.
 */
using System.Runtime.InteropServices;

namespace DBaccessor
{
    /// <summary>
    /// Sequential layout with Pack = 1 and Unicode strings; the struct declares only constants,
    /// which take no space in an instance.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    public struct BATTLEDEBUGCOMMANDID
    {
        public const int NONE                   = 0;     // 初期値
        public const int ID_SWITCH_AGING        = 1;     // エージング
        public const int ID_WAVE_SKIP           = 2;     // 次Wave
        public const int ID_WAVE_BACK           = 3;     // 前Wave
        public const int ID_BOSS_WARP           = 4;     // ボスWarp
        public const int ID_SWITCH_AUTO         = 5;     // AUTO切り替え
        public const int ID_MISSION_COMPLETE    = 6;     // ミッション成功
        public const int ID_MISSION_FAILED      = 7;     // ミッション失敗
        public const int ID_HIGH_SPEED_MODE     = 8;     // 高速モード
        public const int ID_FULL_HP             = 9;     // HP FULL
        public const int ID_EMPTY_HP            = 10;    // HP 1/3下回る
        public const int ID_CHAGE_ESP_GAUGE     = 11;    // ブリッジシステムゲージMAX
        public const int ID_INFINITE_MOVE_VALUE = 12;    // 移動力無限
        public const int ID_RELEASE_MOVE_VALUE  = 13;    // 移動力開放
        /// <summary>
        /// 14 and 15 are a pair that switch off and back on the use of move points.
        /// </summary>
        public const int ID_ON_DONT_MOVE        = 14;    // 移動力使用なし
        public const int ID_OFF_DONT_MOVE       = 15;    // 移動力使用あり
        public const int ID_REPAIR_BAD_STATUS   = 16;    // 状態異常治癒
        /// <summary>
        /// 17 to 22 each grant one bad status; 16 heals them.
        /// </summary>
        public const int ID_BAD_STATUS_PISON    = 17;    // 毒の状態異常付与
        public const int ID_BAD_STATUS_PARALYSIS = 18;   // 麻痺の状態異常付与
        public const int ID_BAD_STATUS_SEAL     = 19;    // 封印の状態異常付与
        public const int ID_BAD_STATUS_SLOWLY   = 20;    // 徐々治癒状態の状態異常付与
        public const int ID_BAD_STATUS_FREEZE   = 21;    // 凍結の状態異常付与
        public const int ID_BAD_STATUS_TEMPTATION = 22;  // 魅了の状態異常付与
        /// <summary>
        /// 23 grants invincibility and 24 removes it.
        /// </summary>
        public const int ID_ON_STATUS_INVINCIBLE = 23;   // 無敵の状態異常付与
        public const int ID_OFF_STATUS_INVINCIBLE = 24;  // 無敵の状態異常解除

        // 構造体のバイトサイズ
        public const int RECORD_SIZE = 0;
    }
}
