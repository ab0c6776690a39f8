/*
 * Carries coop-battle game-management commands between this client and the server. Sender methods
 * log a request through BattleLog and pass it to Client.Instance, while Reciever methods log what
 * arrived and forward it to the GameCommandManage singleton. Initialize must run first, because it
 * creates that singleton and sets the shared _isEnabled flag that nearly every method checks
 * before doing anything. Reset clears the flag, so further calls become no-ops. Receivers that
 * find no GameCommandManage instance return after logging, and each side has a nested Reconnect
 * class for the reconnection and come-back flow.
 */
using Battle;
using Battle.DebugSystem;
using Battle.Multi;
using Battle.DebugSystem.Multi.DebugLogger;
using BattleClient;

namespace CoopBattle
{
    /// <summary>
    /// 協力バトルで使用する、ゲーム管理コマンドをサーバーと行き来させるための
    /// ものです。
    /// </summary>
    public static class CoopBattleRpcCmd
    {
        /// <summary>
        /// コマンドアクセスが有効かどうか。
        /// </summary>
        static bool _isEnabled = false;

        //----------------------------------------------------------
        // コマンドアクセスの基本
        //----------------------------------------------------------

        /// <summary>
        /// CoopBattleNetworkAccess のコマンド外部アクセスを初期化します。
        /// </summary>
        public static void Initialize()
        {
            // The manager is created before the flag is set, so any receiver that passes the gate
            // can expect an instance to exist.
            GameCommandManage.CreateInstance();

            // This flag gates Sender, Reciever and both nested Reconnect classes alike; it is
            // false until this point and false again after Reset.
            _isEnabled = true;
        }

        /// <summary>
        /// CoopBattleNetworkAccess のコマンド外部アクセスをリセットします。
        /// </summary>
        public static void Reset()
        {
            // Only the flag is cleared, and the GameCommandManage instance is left as it is; a
            // later Initialize calls CreateInstance again.
            _isEnabled = false;
        }

        //----------------------------------------------------------
        // 送信コマンド
        //----------------------------------------------------------
        /// <summary>
        /// 送信コマンド。
        /// </summary>
        public static class Sender
        {
            // echo コマンド。
            public static void EchoCmdC2S(string dataStr, byte kind)
            {
                // Every Sender method starts with this gate, so a send made before Initialize or
                // after Reset is dropped silently, without even a log entry.
                if (!_isEnabled)
                {
                    return ;
                }

                // The payload string is written to the log next to the label, before it is sent.
                BattleLog.Register(
                    string.Format("SendCmdC2S ()"),
                    dataStr
                );
                
                // Both the payload and kind are passed to the client unchanged.
                Client.Instance.SendCmdC2S(dataStr, kind);
            }

            /// <summary>
            /// サーバーにてタイムトライアルタイマー開始要求を送信します。
            /// </summary>
            /// <param name="tname">Tname.</param>
            /// <param name="tval">Tval.</param>
            /// <param name="isStatic">True（true）の場合、スタティックを設定します。</param>
            public static void SetTimer (string tname, int tval, int isStatic, byte kind)
            {
                // isStatic is an int rather than a bool, and it is forwarded as is, together with
                // tval and kind.
                if (!_isEnabled)
                {
                    return ;
                }

                // Only the timer name goes into the log; tval, isStatic and kind do not.
                BattleLog.Register(
                    string.Format("SendSetTimer ()"),
                    tname
                );
                
                Client.Instance.SendSetTimer(tname, tval, isStatic, kind);
            }

            /// <summary>
            /// サーバーにてタイムトライアルタイマー停止要求を送信します。
            /// </summary>
            /// <param name="tname">Tname.</param>
            public static void CancelTimer (string tname)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("SendCancelTimer ()"),
                    tname
                );
                
                // Only the name is sent, with no value or kind, unlike SetTimer.
                Client.Instance.SendCancelTimer(tname);
            }

            /// <summary>
            /// サーバーに同一端末から送られてきたSendSetTimerコマンドの全プレイヤーへの送信開始を許可します。
            /// </summary>
            /// <param name="tname">Tname.</param>
            public static void ConfirmSetTimer (string tname)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("ConfirmSetTimer ()"),
                    tname
                );
                
                // The log label reads ConfirmSetTimer while the client call is SendCheckTimerRun,
                // so search the log for the former when tracing this request.
                Client.Instance.SendCheckTimerRun(tname);
            }

            /// <summary>
            /// サーバーからルームタイマーを開始します
            /// </summary>
            /// <param name="tname">タイマー名を指定します.</param>
            /// <param name="tval">タイムを指定します（単位は秒）.</param>
            /// <param name="kind">どのゲームか</param>
            public static void SetRoomTimer (string tname, int tval, byte kind)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("SendSetRoomTimer ()"),
                    tname
                );
                
                // Unlike RestartRoomTimer, this method takes kind from the caller and forwards it.
                Client.Instance.SendSetRoomTimer(tname, tval, kind);
            }

            /// <summary>
            /// サーバーからルームタイマーを停止します
            /// </summary>
            /// <param name="tname">タイマー名を指定します.</param>
            public static void CancelRoomTimer (string tname)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("SendCancelRoomTimer ()"),
                    tname
                );
                
                // Only the name is forwarded, with no value or kind.
                Client.Instance.SendCancelRoomTimer(tname);
            }

            /// <summary>
            /// サーバーからルームタイマーをリスタートします
            /// </summary>
            /// <param name="tname">タイマー名を指定します.</param>
            /// <param name="tval">タイムを指定します（単位は秒）.</param>
            public static void RestartRoomTimer (string tname, int tval)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("SendRestartRoomTimer ()"),
                    tname
                );
                
                // The third argument is fixed at 1 rather than taken from the caller, so every
                // restart sends the same value there.
                Client.Instance.SendRestartRoomTimer(tname, tval, 1);
            }

            /// <summary>
            /// サーバーにプレイヤーを指定して強制退出を依頼します.
            /// </summary>
            /// <param name="pid">プレイヤーIDを指定します.</param>
            public static void KickPlayer (int pid)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                // pid is not written to the log; only the label is recorded, although the id is
                // still sent.
                BattleLog.Register(
                    string.Format("SendKickPlayer ()")
                );
                
                Client.Instance.SendKickPlayer (pid);
            }

            /// <summary>
            /// サーバーに協力バトルを退室することを送信します.
            /// </summary>
            public static void ExitBattle ()
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("SendExitBattle ()")
                );
                
                // Takes no arguments, so nothing from this side identifies the room or the player
                // in the call.
                Client.Instance.SendExitBattle ();
            }

            /// <summary>
            /// @brief サーバーにバトル終了時点からの状態にすることを依頼します（要求）
            /// </summary>
            /// <param name="rid">連続挑戦判定用ルームID.</param>
            /// <param name="key">連続挑戦判定用キー.</param>
            /// <param name="cb">エラー発生時コールバック</param>
            /// <param name="sucMethod">コールバック（正常時）</param>
            /// <param name="failedMethod">コールバック（失敗時）.</param>
            public static void ContinueBattle (int rid, int key, NetworkManager.FailedMethod cb, Client.NHandleContinueBattle.SucceedResponceMethod sucMethod, Client.NHandleContinueBattle.FailedResponceMethod failedMethod)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                // rid and key are logged, and the three callbacks are handed to the client
                // untouched, so when and how they run is decided by Client.
                string infostr = string.Format("Send_ContinueBattle () : rid={0}, key={1}", rid, key);
                BattleLog.Register(infostr);
                
                Client.Instance.Send_ContinueBattle (rid, key, cb, sucMethod, failedMethod);
            }

            /// <summary>
            /// サーバーに、クライアントがバトル終了になったことを能動送信します
            /// </summary>
            public static void ChangeStateBattleEnd ()
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("SendChangeStateBattleEnd ()")
                );

                // No value is passed and nothing here waits for an answer; the reply is only
                // logged by Reciever.ChangeStateBattleEndResult.
                Client.Instance.SendChangeStateBattleEnd ();
            }

            /// <summary>
            /// 指定したプレイヤーの接続状態を依頼します.
            /// </summary>
            /// <param name="pid">プレイヤーIDを指定します.</param>
            public static void GetOthersConnectionState (int pid)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("SendGetOthersConnectionState () : pid={0}", pid)
                );
                
                // pid is both logged and sent.
                Client.Instance.SendGetOthersConnectionState(pid);
            }

            /// <summary>
            /// 再接続リクエスト関連メソッド
            /// </summary>
            public static class Reconnect
            {

                /// <summary>
                /// 切断（中断 or 失敗 or 終了）後、再接続を始めることを通知します.
                /// </summary>
                public static void StartReconnectFlow ()
                {
                    // The nested Reconnect methods reuse the outer _isEnabled flag, so Reset
                    // disables them as well.
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    BattleLog.Register(
                        string.Format("SendStartReconnectFlow ()")
                    );

                    // This calls Client.Instance.StartReconnectFlow, which, unlike the other
                    // client calls here, has no Send prefix.
                    Client.Instance.StartReconnectFlow ();
                }

                /// <summary>
                /// 帰還フラグを立てます
                /// </summary>
                public static void MakeComeBackBattle ()
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    BattleLog.Register(
                        string.Format("SendMakeComeBackBattle ()")
                    );

                    // Takes no arguments and forwards nothing but the request itself.
                    Client.Instance.SendMakeComeBackBattle ();
                }

                /// <summary>
                /// サーバーに、帰還待ちのゲストがいるかを問い合わせます
                /// </summary>
                public static void IsWaitingGuestComeBackBattle ()
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    BattleLog.Register(
                        string.Format("SendIsWaitingGuestComeBackBattle ()")
                    );

                    // Takes no arguments; the answer is handled by
                    // Reciever.Reconnect.IsWaitingGuestComeBackBattleResult, which only logs it.
                    Client.Instance.SendIsWaitingGuestComeBackBattle ();
                }

                /// <summary>
                /// 途中参戦フラグをチェックを終えたという事を伝える
                /// </summary>
                public static void IntermitBattleWaitingComeBackResult()
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    BattleLog.Register(
                        string.Format("SendIntermitBattleWaitingComeBackResult ()")
                    );

                    // Reciever.Reconnect.IntermitBattleWaitingComeBack also calls this method
                    // after its local handler runs.
                    Client.Instance.SendIntermitBattleWaitingComeBackResult ();
                }

                /// <summary>
                /// 指定インデックスのコマンドログを依頼します
                /// </summary>
                /// <param name="idx">インデックスを指定します.</param>
                public static void WantCmdLog(int idx)
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    BattleLog.Register(
                        string.Format("SendWantCmdLog () : lidx={0}", idx)
                    );

                    // The index is logged under the label lidx, the same name that
                    // Reciever.Reconnect.WantCmdLogResult uses for its first parameter.
                    Client.Instance.SendWantCmdLog (idx);
                }

                /// <summary>
                /// コマンド再生終了を伝えます.
                /// </summary>
                /// <param name="isChangeMode">Is change mode.</param>
                public static void FinishPlayCmdLogs (int isChangeMode)
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    BattleLog.Register(
                        string.Format("SendFinishPlayCmdLogs ()")
                    );

                    // isChangeMode is an int flag forwarded unchanged, and it is not logged.
                    Client.Instance.SendFinishPlayCmdLogs (isChangeMode);
                }

                /// <summary>
                /// 帰還時の引き継ぎデータを設定し、クライアントへ送信します.
                /// </summary>
                public static void ComeBackBattleResult()
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    BattleLog.Register(
                        string.Format("SendComeBackBattleResult ()")
                    );

                    // Carries no arguments from this side.
                    Client.Instance.SendComeBackBattleResult ();
                }
            }
        }

        //----------------------------------------------------------
        // 受信コマンド
        //----------------------------------------------------------

        /// <summary>
        /// 受信コマンド。
        /// </summary>
        public static class Reciever
        {
            /// <summary>
            /// @brief ログイン結果
            /// </summary>
            /// <param name="rslt">Rslt.</param>
            public static void LoginResult(int rslt)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                // rslt is logged here but not checked anywhere in this method.
                BattleLog.Register(
                    string.Format("Recv_LoginResult ({0})", rslt)
                );

                // Inside Reciever, the name Reconnect resolves to Reciever.Reconnect, so a
                // reconnecting client sends nothing at this point and goes straight to the local
                // handler that calls RecieveReconnectionRequest, whatever the login result was.
                if (CoopBattleCmdAccess._isReconnect == true)
                {
                    Reconnect.StartReconnectFlow ();
                }
            }

            /// <summary>
            /// echo コマンド。
            /// </summary>
            /// <param name="uid">ユーザーＩＤ。</param>
            /// <param name="dataStr">Data string.</param>
            /// <param name="time">Time.</param>
            /// <param name="pid">プレイヤーＩＤ。</param>
            /// <param name="dataAry">バイトＡＲＹ形式のコマンドデータ</param>
            /// <param name="gidx">コマンドインデックス.</param>
            public static void EchoCmdS2C(
				int uid,
                string dataStr,
                int time,
                int pid,
				byte[] dataAry,
                uint gidx
            ) {
				if (!_isEnabled)
                {
                    return ;
                }

				// The log records pid and the payload string, while uid is not used anywhere in
				// this method.
				BattleLog.Register(
					string.Format("Recv_EchoCmdS2C () : {0}", pid),
					dataStr
				);

                // Each receiver below fetches the singleton afresh and returns quietly when it is
                // null, after the log entry has already been written.
                GameCommandManage man = GameCommandManage.GetInstance();
                if (man == null)
                {
                    return;
                }

                // The manager receives the payload string, the time, the raw byte array and the
                // command index gidx, but not uid or pid.
                man.RecieveEchoCommand(dataStr, time, dataAry, gidx);
            }

            /// <summary>
            /// タイムトライアルタイマー開始要求の返信.
            /// </summary>
            public static void SetTimerResult (string tname, int rslt)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("Recv_SetTimerResult ({0})", rslt),
                    tname
                );
                
                GameCommandManage man = GameCommandManage.GetInstance();
                if (man == null)
                {
                    return;
                }

                // rslt is only logged, and the manager is told about the timer by name whatever
                // the server answered.
                man.RecieveSetTimer (tname);
            }

            /// <summary>
            /// タイムトライアルタイマー停止要求の返信.
            /// </summary>
            public static void CancelTimerResult (string tname, int rslt)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("Recv_CancelTimerResult ({0})", rslt),
                    tname
                );
                
                GameCommandManage man = GameCommandManage.GetInstance();
                if (man == null)
                {
                    return;
                }

                // As with SetTimerResult, rslt only reaches the log, and the manager gets just the
                // name.
                man.RecieveCancelTimer (tname);
            }

            /// <summary>
            /// サーバーに同一端末から送られてきたSendSetTimerコマンドの全プレイヤーへの送信開始を許可を通知します。
            /// </summary>
            /// <param name="tname">Tname.</param>
            /// <param name="rslt">Rslt.</param>
            public static void ConfirmSetTimerResult (string tname, byte rslt)
            {
                if (!_isEnabled)
                {
                    return ;
                }
                
                // The result byte is not included in this log line.
                BattleLog.Register(
                    string.Format("Recv_ConfirmSetTimerResult ()"),
                    tname
                );
                
                // After the null check, the byte result is turned into a bool: only exactly 1
                // counts as confirmed, so 0 or any other value passes false.
                GameCommandManage man = GameCommandManage.GetInstance();
                if (man == null)
                {
                    return;
                }
                // 処理ここから。
                man.RecieveConfirmSetTimer (tname, rslt == 1);
            }

            /// <summary>
            /// 指定したタイマーが時間切れになった事を受信します.
            /// </summary>
            /// <param name="tname">Timer name: e.g: REACHED_FIXED_POINT:123</param>
            public static void TimerTimeOut (string tname)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("Recv_TimerTimeOut ()"),
                    tname
                );
                
                GameCommandManage man = GameCommandManage.GetInstance();
                if (man == null)
                {
                    return;
                }

                // The name is forwarded as the raw string; it is not split into type and value
                // here.
                man.RecieveTimeOutServerTimer (tname);
            }

            /// <summary>
            /// サーバーからのルームタイマーの時間切れを受信します
            /// </summary>
            /// <param name="tname">タイマー名.</param>
            public static void RoomTimerTimeOut (string tname)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("Recv_RoomTimerTimeOut ()"),
                    tname
                );
                
                GameCommandManage man = GameCommandManage.GetInstance();
                if (man == null)
                {
                    return;
                }

                // Room-timer timeouts go to a handler separate from the one used for the timer
                // timeouts above.
                man.RecieveRoomTimerTimeOut (tname);
            }

            /// <summary>
            /// サーバーからミッションルームタイマーの開始の応答を受信します.
            /// </summary>
            /// <param name="tname">タイマー名.</param>
            /// <param name="rslt">結果.</param>
            public static void SetRoomTimerResult (string tname, int rslt)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("Recv_SetRoomTimerResult ({0})", rslt),
                    tname
                );

                GameCommandManage man = GameCommandManage.GetInstance();
                if (man == null)
                {
                    return;
                }

                // rslt is only logged, and the manager is called the same way for every result
                // value.
                man.RecieveSetRoomTimer (tname);
            }

            /// <summary>
            /// サーバーからミッションルームタイマーの停止の応答を受信します.
            /// </summary>
            /// <param name="tname">タイマー名.</param>
            /// <param name="rslt">結果.</param>
            public static void CancelRoomTimerResult (string tname, int rslt)
            {
                // This receiver has no _isEnabled check and no manager call, so it only writes the
                // log, even before Initialize or after Reset.
                BattleLog.Register(
                    string.Format("Recv_CancelRoomTimerResult ({0})", rslt),
                    tname
                );
            }

            /// <summary>
            /// サーバーからミッションルームタイマーのリスタートの応答を受信します
            /// </summary>
            /// <param name="time">Time.</param>
            /// <param name="tname">タイマー名.</param>
            /// <param name="rslt">結果.</param>
            public static void RestartRoomTimer (int time, string tname, int rslt)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("Recv_RestartRoomTimer ()"),
                    tname
                );
                
                GameCommandManage man = GameCommandManage.GetInstance();
                if (man == null)
                {
                    return;
                }

                // A restart reply goes to the same RecieveSetRoomTimer handler as a set reply;
                // time is unused and rslt is not logged.
                man.RecieveSetRoomTimer (tname);
            }

            /// <summary>
            /// プレイヤーキックの応答を受信します
            /// </summary>
            /// <param name="rslt">Rslt.</param>
            public static void KickPlayerResult (int rslt)
            {
                // Logs only, and it does so without an _isEnabled check.
                BattleLog.Register(
                    string.Format("Recv_KickPlayerResult ({0})", rslt)
                );
            }

            /// <summary>
            /// 退室の前にサーバーから送られくる、退室したいと通知した事に対する応答を受信します
            /// </summary>
            /// <param name="rslt">Rslt.</param>
            public static void ExitBattleResult (int rslt)
            {
                // There is no _isEnabled check here, so this logs and, if the manager exists,
                // forwards even before Initialize or after Reset.
                BattleLog.Register(
                    string.Format("Recv_ExitBattleResult ({0})", rslt)
                );

                GameCommandManage man = GameCommandManage.GetInstance();
                if (man == null)
                {
                    return;
                }

                // A constant 0 is passed instead of rslt, so the manager sees the same value
                // whatever the server returned.
                man.RecieveExitBattle (0);
            }

            /// <summary>
            /// @brief バトル終了を受信します。
            /// </summary>
            public static void BattleEnd ()
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("Recv_BattleEnd ()")
                );

                // This goes to the static BattleEndCmd.ReceiveCmd instead of GameCommandManage, so
                // it does not depend on the manager instance existing.
                BattleEndCmd.ReceiveCmd ();
            }

            /// <summary>
            /// @brief サーバーからクライアントにバトル終了時点からの状態にすることを依頼されます
            /// </summary>
            /// <param name="coopDId">協力バトルID.</param>
            /// <param name="wave">ウェーブ.</param>
            /// <param name="key">キー.</param>
            /// <param name="budge">バッジ.</param>
            public static void ContinueBattleS2C(
                uint coopDId, uint wave, int key, int budge
            ) {
                if (!_isEnabled)
                {
                    return ;
                }

                // wave is passed on to the manager but is not logged; the log shows coopDId, key
                // and budge.
                string infoStr = string.Format("Recv_ContinueBattleS2C () : c={0}-k={1}-d{2}", coopDId, key, budge);
                BattleLog.Register(infoStr);

                GameCommandManage man = GameCommandManage.GetInstance();
                if (man == null)
                {
                    return;
                }

                // 処理ここから
                man.RecieveContinueBattle(coopDId, wave, key, budge);
            }

            /// <summary>
            /// 管理プレイヤー切断確認の結果を受信します。
            /// </summary>
            /// <param name="rslt">Rslt.</param>
            public static void CheckHostDisconnectResult (int rslt)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                // Logs only; the result does not reach the manager.
                BattleLog.Register(
                    string.Format("Recv_CheckHostDisconnectResult ({0})", rslt)
                );
            }

            /// <summary>
            /// サーバーからクライアントへ新しい管理プレイヤーを知らせます
            /// </summary>
            /// <param name="pid">プレイヤーID.</param>
            public static void AnnounceNewHost (int pid)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                // The new host's pid is logged only, and nothing here records it.
                BattleLog.Register(
                    string.Format("Recv_AnnounceNewHost () : {0}", pid)
                );
            }

            /// <summary>
            /// 協力バトルがバトル終了状態になったことをサーバーに知らせたので、知らせたクライアントが受けとることになります
            /// </summary>
            /// <param name="rslt">Rslt.</param>
            public static void ChangeStateBattleEndResult (int rslt)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                // Logs only; the reply to ChangeStateBattleEnd triggers no further action.
                BattleLog.Register(
                    string.Format("Recv_ChangeStateBattleEndResult ({0})", rslt)
                );
            }

            /// <summary>
            /// GetOthersConnectionStateの返信を受信します.
            /// </summary>
            /// <param name="rslt">Rslt.</param>
            /// <param name="pid">プレイヤーID.</param>
            /// <param name="c">c プレイヤーの接続状態、CONNECTION_STATE_IN,CONNECTION_STATE_OUT.</param>
            public static void GetOthersConnectionStateResult (int rslt, int pid, byte c)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("Recv_GetOthersConnectionStateResult ({0}) : pid={1}, c={2}", rslt, pid, c)
                );

                GameCommandManage man = GameCommandManage.GetInstance();
                if (man == null)
                {
                    return;
                }

                // c is forwarded as the raw state byte, and rslt is not passed on.
                man.RecieveGetPlayerConnecionState (pid, c);
            }

            /// <summary>
            /// 切断されたことを知らせるために、切断情報を受信します
            /// </summary>
            /// <param name="pid">プレイヤーID.</param>
            public static void PlayerDisconnected (int pid)
            {
                if (!_isEnabled)
                {
                    return ;
                }

                BattleLog.Register(
                    string.Format("Recv_PlayerDisconnected () : pid={0}", pid)
                );

                GameCommandManage man = GameCommandManage.GetInstance();
                if (man == null)
                {
                    return;
                }

                // Only the pid is forwarded.
                man.RecievePlayerDisconnect (pid);
            }

            /// <summary>
            /// 再接続リクエスト関連メソッド
            /// </summary>
            public static class Reconnect
            {
                /// <summary>
                /// 再接続リクエスト.
                /// </summary>
                public static void StartReconnectFlow ()
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    BattleLog.Register(
                        string.Format("Recv_StartReconnectFlow ()")
                    );

                    GameCommandManage man = GameCommandManage.GetInstance();
                    if (man == null)
                    {
                        return;
                    }

                    // Reached both by a direct server call and from LoginResult when
                    // CoopBattleCmdAccess._isReconnect is true.
                    man.RecieveReconnectionRequest ();
                }

                /// <summary>
                /// 帰還バトル作成の応答を受信します。
                /// </summary>
                public static void MakeComeBackBattle (int ret)
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    BattleLog.Register(
                        string.Format("Recv_MakeComeBackBattleResult ({0})", ret)
                    );

                    GameCommandManage man = GameCommandManage.GetInstance();
                    if (man == null)
                    {
                        return;
                    }

                    // ret is only logged, and the manager handler takes no argument, so it runs
                    // whatever the result was.
                    man.RecieveMakeComebackBattle ();
                }

                /// <summary>
                /// サーバーから、帰還待ちのゲストがいるかの応答を受信します.
                /// </summary>
                /// <param name="ret">Ret.</param>
                public static void IsWaitingGuestComeBackBattleResult (int ret)
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    // Logs only; the server's answer is not forwarded.
                    BattleLog.Register(
                        string.Format("Recv_IsWaitingGuestComeBackBattleResult ({0})", ret)
                    );
                }

                /// <summary>
                /// 途中参戦の帰還待ちによるバトル中断を受信し、チェック終了をサーバーへ伝えます。
                /// </summary>
                /// <param name="sceneId">Scene identifier.</param>
                public static void IntermitBattleWaitingComeBack (int sceneId)
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    BattleLog.Register(
                        string.Format("Recv_IntermitBattleWaitingComeBack () : {0}", sceneId)
                    );

                    GameCommandManage man = GameCommandManage.GetInstance();
                    if (man == null)
                    {
                        return;
                    }

                    // The local handler runs first and then the check-finished notice goes back
                    // through Sender; if the manager is missing, the method returns before this
                    // point, so no reply is sent.
                    man.RecieveIntermitBattleWaitingComeback (sceneId);
                    Sender.Reconnect.IntermitBattleWaitingComeBackResult ();
                }

                /// <summary>
                /// 依頼したコマンドログを受信します。
                /// </summary>
                /// <param name="lidx">Lidx.</param>
                /// <param name="dataStr">Data string.</param>
                /// <param name="pid">プレイヤーID.</param>
                /// <param name="time">Time.</param>
                public static void WantCmdLogResult(int lidx, string dataStr, int pid, int time)
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    // The log shows pid and time, while lidx is received but neither logged nor
                    // forwarded.
                    string infoStr = string.Format("Recv_WantCmdLogResult () : {0}-{1}", pid, time);
                    BattleLog.Register(infoStr, dataStr);

                    GameCommandManage man = GameCommandManage.GetInstance();
                    if (man == null)
                    {
                        return;
                    }

                    // The manager gets the payload, the sender's pid and the time, in that order.
                    man.RecieveWantCmdLog (dataStr, pid, time);
                }

                /// <summary>
                /// サーバーからコマンド再生終了を受信します.
                /// </summary>
                /// <param name="rslt">Rslt.</param>
                /// <param name="pid">プレイヤーID.</param>
                public static void FinishPlayCmdLogsResult(int rslt, int pid)
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    // Logs only; pid is not used.
                    BattleLog.Register(
                        string.Format("Recv_FinishPlayCmdLogsResult ({0})", rslt)
                    );
                }

                /// <summary>
                /// ゲストの帰還待ちの通知を受信します。
                /// </summary>
                /// <param name="flag">Flag.</param>
                public static void WaitGuestComeBackBattle (int flag)
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    BattleLog.Register(
                        string.Format("Recv_WaitGuestComeBackBattle () : {0}", flag)
                    );

                    GameCommandManage man = GameCommandManage.GetInstance();
                    if (man == null)
                    {
                        return;
                    }

                    // The flag is forwarded as an int and is not converted to a bool.
                    man.RecieveWaitComebackBattle (flag);
                }

                /// <summary>
                /// 帰還時の引き継ぎデータのコールバック。
                /// </summary>
                /// <param name="ret">Ret.</param>
                public static void ComeBackBattle (sbyte[] ret)
                {
                    if (!_isEnabled)
                    {
                        return ;
                    }

                    BattleLog.Register(
                        string.Format("ComeBackBattle ()")
                    );

                    GameCommandManage man = GameCommandManage.GetInstance();
                    if (man == null)
                    {
                        return;
                    }

                    // The raw sbyte array goes to the manager unchanged, and ret being null or
                    // empty is not checked here.
                    man.RecieveComeBackBattle (ret);
                }
            }
        }
    }
}
