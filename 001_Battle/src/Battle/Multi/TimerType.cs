/*
 * Timer identifiers for multiplayer battle, coded in hex by group: 0x01xx for phase starts, 0x02xx
 * for waits, and 0x0300 for the room timer.
 */
namespace Battle.Multi
{
    /// <summary>
    /// タイマー用定数
    /// </summary>
    internal enum TimerType
    {
        NONE                                    = 0,

        //---- フェイズスタート
        PlayerPhaseStart                        = 0x0100, // プレイヤーフェイズスタート
        /// <summary>
        /// Per-player entries add the player number to the group base, e.g. Player3PhazeStart =
        /// 0x0100 + 3 = 0x0103.
        /// </summary>
        Player1PhazeStart                       = 0x0101, // プレイヤーフェイズ1スタート
        Player2PhazeStart                       = 0x0102, // プレイヤーフェイズ2スタート
        Player3PhazeStart                       = 0x0103, // プレイヤーフェイズ3スタート
        Player4PhazeStart                       = 0x0104, // プレイヤーフェイズ4スタート

        //---- その他
        WaitSyncMissionStart                    = 0x0201, // タスクMission取得待機中
        WaitSyncStartup                         = 0x0202, // タスクSync(起動時)待機中

        /// <summary>
        /// Start waits use 0x0210 plus the player number, so WaitPlayer2PhazeStart is 0x0212.
        /// </summary>
        WaitPlayer1PhazeStart                   = 0x0211, // ターン開始Player1待機中
        WaitPlayer2PhazeStart                   = 0x0212, // ターン開始Player2待機中
        WaitPlayer3PhazeStart                   = 0x0213, // ターン開始Player3待機中
        WaitPlayer4PhazeStart                   = 0x0214, // ターン開始Player4待機中
        /// <summary>
        /// End waits use 0x0250 plus the player number: 0x0251 to 0x0254 for players 1 to 4.
        /// </summary>
        WaitPlayer1PhazeEnd                     = 0x0251, // ターン終了Player1待機中
        WaitPlayer2PhazeEnd                     = 0x0252, // ターン終了Player2待機中
        WaitPlayer3PhazeEnd                     = 0x0253, // ターン終了Player3待機中
        WaitPlayer4PhazeEnd                     = 0x0254, // ターン終了Player4待機中
        /// <summary>
        /// Skill, turn-end and continue waits take their own sub-ranges 0x022x, 0x023x and 0x024x,
        /// so no two members share a value.
        /// </summary>
        WaitSyncSkillStart                      = 0x0221, // ターン開始待機中
        WaitSyncSkillEnd                        = 0x0222, // ターン終了待機中
        WaitSyncTurnEnd                         = 0x0231, // タスクtterm.autoデータ以外を取得する

        WaitContinuePhaseStart                  = 0x0241, // バトルコンティニュー開始待機中
        WaitContinuePhaseEnd                    = 0x0242, // バトルコンティニュ終了待機中
        RoomTimer                               = 0x0300, // ルームゾーン制限時間
    };
}
