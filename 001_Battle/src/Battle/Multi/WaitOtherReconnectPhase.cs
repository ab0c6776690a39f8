/*
 * Holds a multiplayer battle while another player reconnects. It shows a waiting telop and
 * registers a callback that stores the reconnection status and payload. The loop polls these once
 * per frame. On success, every player flagged in the payload is marked reconnected; both success
 * and a failed wait then continue to mission clear if the wave was won, otherwise back to multi
 * startup. If this client's own battle socket dies, it instead kicks its own player id and
 * switches to the start-reconnect phase.
 */
using System.Collections;
using Battle.Multi.Reconnection;
using System.Collections.Generic;
using BattleClient;

namespace Battle.Multi
{
    class WaitOtherReconnectPhase : MultiBasePhase
    {
        void Awake()
        {
            this._id = Infomation.PhaseID.MULTI_WAIT_OTHER_RECONNECT;
        }

        protected override IEnumerator Run(DataAccessor accessor)
        {
            GameCommandManage command = GameCommandManage.GetInstance();

            Reconnection.Status status = Reconnection.Status.NONE;
            object args = null;
            SystemMessageView.Instance.RegisterMessage(0, 7, -1, true); 
            //! 接続レディになるまで待つ
            command.StartWaitReconnectProcess((i_status, i_args) => { status = i_status; args = i_args; });
            while (true)
            {
                if (status == Reconnection.Status.SUCCESS) //! 回復
                {
                    // The wait process is torn down before the telop returns to default, with a
                    // frame yielded on each side; breaking out leads to the payload handling
                    // below.
                    command.ResetWaitReconnectProcess();
                    yield return null;
                    SystemMessageView.Instance.RegisterDefaultMessage();
                    yield return null;
                    break;
                }

                // A failed wait still moves the battle on: the waiting telop is replaced by a
                // different registered message, and the next phase is chosen by the wave result,
                // the same way as on success.
                if (status == Reconnection.Status.FAILED_WAIT_OTHER_RECONNECTION)
                {
                    SystemMessageView.Instance.RegisterDefaultMessage();
                    SystemMessageView.Instance.RegisterMessage(0, 8, 0, true);
                    if(accessor.result == Infomation.WAVE_RESULT.PLAYER_WIN)
                    {
                        StartNextPhase(Infomation.PhaseID.CLEAR_MISSION, accessor);
                    }
                    else
                    {
                        StartNextPhase(Infomation.PhaseID.MULTI_STARTUP, accessor);
                    }
                    command.ResetWaitReconnectProcess();
                    Finished();
                    yield break;
                }

                // Tested after both status checks, so a status that arrived in the same frame
                // takes priority over a dead socket.
                if (command.IsAliveBattleSocket() == false)
                {
                    command.ResetWaitReconnectProcess();
                    FailedRequest(accessor, command); //! プレイヤー離脱
                    yield break;
                }

                //! 他プレイヤーの再接続
                yield return null;
            }

            // The payload holds one flag per player index; for example {0,1,0} reconnects only
            // player 1.
            var i_sbytes = (sbyte[])args;
                
            for (var i = 0; i < i_sbytes.Length; i++)
            {
                if (i_sbytes[i] == 1)
                {
                    ReconnectPlayer(i);
                }
            }
            string idList = string.Empty;
            for (var i = 0; i < i_sbytes.Length; i++)
            {
                idList += string.Format("{0}", i_sbytes[i]);
                if (i + 1 < i_sbytes.Length)
                {
                    idList += ",";
                }
            }

            if (accessor.result == Infomation.WAVE_RESULT.PLAYER_WIN)
            {
                StartNextPhase(Infomation.PhaseID.CLEAR_MISSION, accessor);
            }
            else
            {
                StartNextPhase(Infomation.PhaseID.MULTI_STARTUP, accessor);
            }
            base.Run(accessor);
        }

        /// <summary>
        /// Reached only when the battle socket is gone. It sends a kick for this client's own
        /// registered player id, clears the telop and the reconnection state, then starts the phase
        /// that begins reconnecting.
        /// </summary>
        private void FailedRequest(DataAccessor accessor, GameCommandManage command)
        {
            int playerId = (int)BattleDataInfo.InitBattleDataInfo.GetMyInitBattlePlayerRegistId();
            Client.ConfirmInstance().SendKickPlayer(playerId);
            SystemMessageView.Instance.RegisterDefaultMessage();
            command.ResetStartReconnection();
            PhaseStarter.StartPhase(Infomation.PhaseID.MULTI_START_RECONNECT, accessor, this._id);
            Finished();
        }
    }
}
