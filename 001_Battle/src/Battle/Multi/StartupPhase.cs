/*
 * Runs the startup step of a multiplayer battle. It first makes sure the chat and system-message
 * objects exist. It then does one of three things: diverts to the wait-for-reconnect phase when
 * the server reports a player coming back, waits for the startup sync with the other players, or,
 * when resuming after its own reconnection, zeroes the coop turn counters. Finally it rebuilds the
 * coop input order and hands the accessor to the confirm phase.
 */
using System.Collections;
using System.Collections.Generic;

namespace Battle.Multi
{
    class StartupPhase : MultiBasePhase
    {
        void Awake()
        {
            _id = Infomation.PhaseID.MULTI_STARTUP;
        }

        protected override IEnumerator Run(DataAccessor accessor)
        {
            GameCommandManage command = GameCommandManage.GetInstance();
            Recorder recorder = Recorder.ConfirmObject();
            if (CoopBattle.MultiChatManager.Instance == null) MultiChatView.CreateObject();  // the fixed-phrase chat of the battle scene (its view, once)
            CoopBattle.MultiChatManager.CreateInstance();  // and its manager
            if (SystemMessageView.Instance == null) SystemMessageView.CreateObject();  // and its telop

            // On a normal start the server is asked first whether another player is returning, and
            // only when none is does the phase block on the startup sync.
            if( accessor.isReconnectionMode==false )
            {
                if( command.SendIsWaitingComebackBattle() )
                {
                    PhaseStarter.StartPhase(Infomation.PhaseID.MULTI_WAIT_OTHER_RECONNECT, accessor, this._id);
                    Finished();
                    yield break;
                }

                yield return StartCoroutine( ConfirmMultiSyncRequest(accessor, TimerType.WaitSyncStartup) );
            }
            else
            {
                //! 再接続処理を行った場合は、現在のターンと行動処理側の要員データを初期化
                accessor.passedPlayerCoopturn = 0;
                accessor.currentPassedPlayerCoopTurn = 0;
                accessor.isStartCoopTurn = false;
            }

            // The input order is recomputed on every startup. The passed list is created if
            // missing and emptied, and the current player is set to -1, so the confirm phase
            // begins with no player having taken an input turn.
            accessor.playerIdArrayAsCoopPlayerInputPhaseOrder = SystemInfomation.Instance.CaluculateCoopPlayerTurn();
            if (accessor.playerIdListAsPassedCoopPlayerInputPhase == null)
            {
                accessor.playerIdListAsPassedCoopPlayerInputPhase = new List<int>();
            }
            accessor.playerIdListAsPassedCoopPlayerInputPhase.Clear();
            accessor.currentCoopPlayerId = -1;
            PhaseStarter.StartPhase(Infomation.PhaseID.MULTI_CONFIRM, accessor, this._id);

            Finished();
        }
    }
}
