/*
 * Tracks which players in a co-op battle are connected, and latches the first reason the game
 * ended. CoopBattleCmdControl is a Unity component that CoopBattleCmdControlManager creates and
 * forwards calls to. Its Initialize must run before anything else, because it builds the player
 * records and the receive queue and clears the callback. PlayerDataManager keeps one record per
 * player id and moves it from connected to disconnected, then reconnecting, then connected again.
 * Received continue-battle commands wait in a FIFO queue until polled, while end notices set
 * m_gameEndState once and call the single registered callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using brivovio;

using Battle.Multi;
using DebugLogger = Battle.DebugSystem.Multi.DebugLogger;


namespace CoopBattle
{
    /// <summary>
    /// These are the values of m_gameEndState and the first argument of the game-end callback; NONE
    /// (0) means the game has not ended.
    /// </summary>
    public class GameEndState
    {
        public const int NONE = 0;
        public const int RECEIVE_BATTLE_END = 1;
        public const int DISCONNECT_SELF = 2;               // 回線切断
        public const int ON_SERVER_RPC_TIMEOUT = 3;         // タイムアウト
        public const int RECEIVE_DISCONNECT_TIMEROUT = 4;
    }

    public class CoopBattleCmdControl : TBmonoBehaviour
    {
        [System.Serializable]
        public class PlayerDataManager
        {
            /// <summary>
            /// Looked up by linear search, and each lookup stops at the first record with a
            /// matching id; CreatePlayerData does not check for duplicate ids.
            /// </summary>
            [SerializeField]
            private List<PlayerData> m_playerDataList; //the order is registration order
            public enum DisConnectType
            {
                None,
                WaitTimer,
                PlayerTurnTimer,
                DisconnectCmd,
            }
            [System.Serializable]
            public class PlayerData
            {
                public int playerId;
                /// <summary>
                /// A record starts connected, and the transitions below never leave isConnect and
                /// isReconnect both true. DisConnect clears isConnect, Reconnect sets isReconnect
                /// while the player is still disconnected, and FinishReconnect sets isConnect and
                /// clears isReconnect.
                /// </summary>
                public bool isConnect;
                public bool isReconnect;
                public DisConnectType disConnectType;

                public PlayerData(int playerId)
                {
                    this.playerId = playerId;
                    isConnect = true;
                    isReconnect = false;
                    disConnectType = DisConnectType.None;
                }
            }
            public PlayerDataManager(int myPlayerId)
            {
                m_playerDataList = new List<PlayerData>();
                m_myPlayerId = myPlayerId;
            }

            [SerializeField]
            private int m_myPlayerId;
            public int myPlayerId
            {
                get { return m_myPlayerId; }
            }

            public void CreatePlayerData(int playerId)
            {
                PlayerData playerData = new PlayerData(playerId);
                m_playerDataList.Add(playerData);
            }

            /// <summary>
            /// Acts only on a connected player and returns false for an unknown id or one already
            /// disconnected, so a second disconnect keeps the first DisConnectType.
            /// </summary>
            public bool DisConnect(int disconnectPlayerId, DisConnectType disConnectType)
            {
                bool result = false;
                foreach (PlayerData playerData in m_playerDataList)
                {
                    if ((playerData.playerId == disconnectPlayerId) && (playerData.isConnect == true))
                    {
                        playerData.isConnect = false;
                        playerData.disConnectType = disConnectType;
                        result = true;
                        break;
                    }
                }
                return result;
            }
            /// <summary>
            /// Succeeds only once per disconnection: the player must be disconnected and not
            /// already reconnecting. The disconnect type goes back to None here, but isConnect
            /// stays false until FinishReconnect.
            /// </summary>
            public bool Reconnect(int playerId)
            {
                bool result = false;
                foreach (PlayerData playerData in m_playerDataList)
                {
                    if ((playerData.playerId == playerId) && (playerData.isConnect == false) && (playerData.isReconnect == false))
                    {
                        playerData.isReconnect = true;
                        playerData.disConnectType = DisConnectType.None;
                        result = true;
                        break;
                    }
                }
                return result;
            }

            /// <summary>
            /// Completes the step begun by Reconnect; without a successful Reconnect first, it
            /// returns false and changes nothing.
            /// </summary>
            public bool FinishReconnect(int playerId)
            {
                bool result = false;
                foreach (PlayerData playerData in m_playerDataList)
                {
                    if ((playerData.playerId == playerId) && (playerData.isConnect == false) && (playerData.isReconnect == true))
                    {
                        playerData.isConnect = true;
                        playerData.isReconnect = false;
                        result = true;
                        break;
                    }
                }
                return result;
            }

            public bool IsExistInit(int playerId)
            {
                bool result = false;
                foreach (PlayerData playerData in m_playerDataList)
                {
                    if (playerData.playerId == playerId)
                    {
                        result = true;
                        break;
                    }
                }
                return result;
            }
            /// <summary>
            /// Returns false for an id with no record, the same as for a disconnected player;
            /// IsExistInit tells the two cases apart.
            /// </summary>
            public bool IsConnectAlive(int playerId)
            {
                bool result = false;

                foreach (PlayerData playerData in m_playerDataList)
                {
                    if (playerData.playerId == playerId)
                    {
                        result = playerData.isConnect;
                        break;
                    }
                }
                return result;
            }
            public bool IsReconnecting(int playerId)
            {
                bool result = false;

                foreach (PlayerData playerData in m_playerDataList)
                {
                    if (playerData.playerId == playerId)
                    {
                        result = playerData.isReconnect;
                        break;
                    }
                }
                return result;
            }

            /// <summary>
            /// The three list methods differ only in where a reconnecting player counts: it is in
            /// the active and dead lists but not the alive list. For example, with players 0 and 1
            /// connected and player 2 reconnecting, alive is [0, 1], active is [0, 1, 2] and dead
            /// is [2]. Each list follows registration order.
            /// </summary>
            public List<int> GetConnectAlivePlayerIdList()
            {
                List<int> ret = new List<int>();
                m_playerDataList.ForEach((playerData) =>
                {
                    if (playerData.isConnect)
                    {
                        ret.Add(playerData.playerId);
                    }
                });
                return ret;
            }

            public List<int> GetConnectActivePlayerIdList()
            {
                List<int> ret = new List<int>();
                m_playerDataList.ForEach((playerData) =>
                {
                    if (playerData.isConnect || playerData.isReconnect)
                    {
                        ret.Add(playerData.playerId);
                    }
                });
                return ret;
            }

            public List<int> GetConnectDeadPlayerIdList()
            {
                List<int> ret = new List<int>();
                m_playerDataList.ForEach((playerData) =>
                {
                    if (playerData.isConnect == false)
                    {
                        ret.Add(playerData.playerId);
                    }
                });
                return ret;
            }

            public List<int> GetPlayerIdList()
            {
                List<int> ret = new List<int>();
                m_playerDataList.ForEach((playerData) =>
                {
                    ret.Add(playerData.playerId);
                });
                return ret;
            }

        }
        private class CoopBattleCmdDataQueueBase
        {
        }

        /// <summary>
        /// Base for objects that wait on some condition; subclasses report the wait type and the
        /// finished state, and the base keeps the ids of players that were disconnected when the
        /// wait finished.
        /// </summary>
        public abstract class WaitCheckHundleBase
        {
            private List<int> m_disconnectPlayerIdList;

            public abstract Type GetWaitType();
            public abstract void SetFinish();
            public abstract bool GetFinish();

            protected WaitCheckHundleBase()
            {
                m_disconnectPlayerIdList = new List<int>();
            }

            /// <summary>
            /// Appends rather than replaces, so repeated calls add up ids, including duplicates.
            /// </summary>
            public void SetDisconnectedPlayerIdListWhenFinish(List<int> playerId)
            {
                foreach (int id in playerId)
                {
                    m_disconnectPlayerIdList.Add(id);
                }
            }

            /// <summary>
            /// Returns a new list on each call, so a caller can change it without touching the
            /// stored ids.
            /// </summary>
            public List<int> GetDisconnectedPlayerIdListWhenFinish()
            {
                List<int> ret = new List<int>();
                foreach (int id in m_disconnectPlayerIdList)
                {
                    ret.Add(id);
                }
                return ret;
            }
        }

        private class ReceiveContinueBattleQueueData : CoopBattleCmdDataQueueBase
        {
            private bool m_isContinue;
            public bool IsContinue { get { return m_isContinue; } }
            public ReceiveContinueBattleQueueData(bool isContinue)
            {
                m_isContinue = isContinue;
            }
        }



        /// <summary>
        /// Tolerates a missing wait object: with null it never reports finished and returns a null
        /// id list, so callers must check the list for null.
        /// </summary>
        public class WaitSyncHundle
        {
            private WaitCheckHundleBase m_waitHundle;
            public WaitSyncHundle(WaitCheckHundleBase waitHundle)
            {
                if (waitHundle == null)
                {
                    Debug.Log("notice : create null WaitHundle");
                    m_waitHundle = null;
                }
                else
                {
                    Debug.Log("notice : create WaitHundle " + waitHundle.GetWaitType());

                    m_waitHundle = waitHundle;
                }
            }
            public bool GetFinish()
            {
                if (m_waitHundle == null)
                {
                    return false;
                }
                return m_waitHundle.GetFinish();
            }
            public List<int> GetDisconnectedPlayerIdListWhenFinish()
            {
                if (m_waitHundle == null)
                {
                    return null;
                }
                return m_waitHundle.GetDisconnectedPlayerIdListWhenFinish();
            }
            /// <summary>
            /// Gives a handle that never finishes, for callers that need a handle but have nothing
            /// to wait on.
            /// </summary>
            public static WaitSyncHundle CreateNone()
            {
                WaitSyncHundle ret = new WaitSyncHundle(null);
                return ret;
            }
        }

        [SerializeField]
        private PlayerDataManager m_PlayerData;

        /// <summary>
        /// Holds received commands until game logic polls them; ReceiveContinueBattle is the method
        /// here that adds entries.
        /// </summary>
        private Queue<CoopBattleCmdDataQueueBase> m_notConfirmReceiveCmdQueue;
        private List<WaitCheckHundleBase> m_waitHundleList;
        private bool m_isNetDebug;


        /// <summary>
        /// gameEndState is one of the GameEndState values, and sender is the short tag stored with
        /// it, such as "ReceiveBattleEnd".
        /// </summary>
        public delegate void Callback(int gameEndState, string sender);
        private int m_gameEndState = GameEndState.NONE;
        private string m_senderName = string.Empty;
        /// <summary>
        /// Only one listener is kept: RegisterGameEndCallBack assigns rather than adds, so a new
        /// registration replaces the previous one.
        /// </summary>
        private event Callback _gameEndCallback;

        void Awake()
        {
            // Keeps the control across scene loads; the manager also places it under a root object
            // that is kept the same way.
            DontDestroyOnLoad(this.gameObject);
        }

        /// <summary>
        /// Calling this again rebuilds every record and the queue and drops the callback and any
        /// latched end state, so callbacks must be registered after this call.
        /// </summary>
        public void Initialize(int myPlayerId, List<int> playerIdList, bool isNetDebug = false)
        {
            m_notConfirmReceiveCmdQueue = null;
            m_notConfirmReceiveCmdQueue = new Queue<CoopBattleCmdDataQueueBase>();

            m_waitHundleList = null;
            m_waitHundleList = new List<WaitCheckHundleBase>();

            m_PlayerData = new PlayerDataManager(myPlayerId);
            playerIdList.ForEach((playerId) =>
            {
                m_PlayerData.CreatePlayerData(playerId);
            });

            m_isNetDebug = isNetDebug;

            m_gameEndState = GameEndState.NONE;
            m_senderName = string.Empty;

            _gameEndCallback = null;
        }

        /// <summary>
        /// Receiving is separate from handling: the value waits in the queue until
        /// DequeueReceiveContinueBattleIfPeek takes it, one entry per poll.
        /// </summary>
        public void ReceiveContinueBattle(bool isContinue)
        {
            ReceiveContinueBattleQueueData bd = new ReceiveContinueBattleQueueData(isContinue);
            m_notConfirmReceiveCmdQueue.Enqueue(bd);

            DebugLogger.BattleLog.Register(string.Format("ReceiveContinueBattle"));
        }

        public void ReceiveBattleEnd()
        {
            NoticeReceiveBattleEndToLogic();
            DebugLogger.BattleLog.Register(string.Format("ReceiveBattleEnd"));
        }

        /// <summary>
        /// Clears only the latched end state so a later end notice can fire again; the player
        /// records and the queue are kept.
        /// </summary>
        public void ReconnectSelf()
        {
            ResetState();
        }

        public void OnServerRpcTimeOut()
        {
            NoticeOnServerRpcTimeOutToLogic();
        }

        /// <summary>
        /// Takes the head only if it is a continue-battle entry; any other head, or an empty queue,
        /// leaves the queue unchanged. A dequeued entry holding false also returns false, so the
        /// result alone does not show whether an entry was taken.
        /// </summary>
        public bool DequeueReceiveContinueBattleIfPeek()
        {
            ReceiveContinueBattleQueueData bd = null;
            if (DequeueCoopBattleCmdDataQueueBaseIfPeek(out bd)) // peekガードされている
            {
                return bd.IsContinue;
            }
            return false;
        }

        public bool IsConnectAlivePlayerInThisLocal(int playerId)
        {
            return m_PlayerData.IsConnectAlive(playerId);
        }

        public bool IsReconnectPlayerInThisLocal(int playerId)
        {
            return m_PlayerData.IsReconnecting(playerId);
        }

        public List<int> GetPlayerIdList()
        {
            return m_PlayerData.GetPlayerIdList();
        }
        public List<int> GetConnectAlivePlayerIdList()
        {
            return m_PlayerData.GetConnectAlivePlayerIdList();
        }
        public List<int> GetConnectActivePlayerIdList()
        {
            return m_PlayerData.GetConnectActivePlayerIdList();
        }

        /// <summary>
        /// Compares exact runtime types, so an entry whose type derives from T does not match.
        /// </summary>
        private bool CheckPeekDataTypeInQueue<T>() where T : CoopBattleCmdDataQueueBase
        {
            if (m_notConfirmReceiveCmdQueue.Count == 0)
            {
                return false;
            }

            CoopBattleCmdDataQueueBase coopBattleCmdDataQueueBase = m_notConfirmReceiveCmdQueue.Peek();
            if (coopBattleCmdDataQueueBase == null)
            {
                return false;
            }

            if (coopBattleCmdDataQueueBase.GetType() != typeof(T))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The peek check runs first so the cast below cannot fail, and the element is removed only
        /// after its type has matched.
        /// </summary>
        private bool DequeueCoopBattleCmdDataQueueBaseIfPeek<T>(out T queueElement) where T : CoopBattleCmdDataQueueBase
        {
            queueElement = null;
            if (this.CheckPeekDataTypeInQueue<T>())
            {
                CoopBattleCmdDataQueueBase coopBattleCmdDataQueueBase = m_notConfirmReceiveCmdQueue.Peek();
                T receiveRoomCreateCmdQueueData = (T)coopBattleCmdDataQueueBase;
                if (receiveRoomCreateCmdQueueData.GetType() == typeof(T))
                {
                    queueElement = receiveRoomCreateCmdQueueData;
                    m_notConfirmReceiveCmdQueue.Dequeue();
                    Debug.Log("deque:" + coopBattleCmdDataQueueBase.GetType());
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Copies the queue, removes one occurrence of each listed item from the copy, then gives
        /// the caller a new queue in the same order. It returns true if at least one item was
        /// found. Because the parameter is ref, the caller's variable points at the new queue
        /// afterwards.
        /// </summary>
        private bool RemoveReferenceDataInQueue<T>(ref List<T> deleteRefereceData, ref Queue<T> removeQueue)
        {
            List<T> cacheData = new List<T>();
            T[] arrayData = removeQueue.ToArray();
            for (int i = 0; i < arrayData.Length; i++)
            {
                cacheData.Add(arrayData[i]);
            }

            bool result = false;
            foreach (T deleteData in deleteRefereceData)
            {
                if (cacheData.Remove(deleteData))
                {
                    result = true;
                }
            }

            removeQueue = null;
            removeQueue = new Queue<T>();
            foreach (T data in cacheData)
            {
                removeQueue.Enqueue(data);
            }
            return result;
        }

        public bool Disconnect(int playerId, PlayerDataManager.DisConnectType disConnectType)
        {
            return m_PlayerData.DisConnect(playerId, disConnectType);
        }

        public bool Reconnect(int playerId)
        {
            return m_PlayerData.Reconnect(playerId);
        }
        public bool FinishReconnect(int playerId)
        {
            return m_PlayerData.FinishReconnect(playerId);

        }

        private void SendDisconnectedPlayerNoticeToSever(int disconnectedPlayerId)
        {
            KickPlayerCmd.SendCmd(disconnectedPlayerId);
        }

        private void NoticeDescconectedHostEndToLogic()
        {
        }

        /// <summary>
        /// If the game ended before registration, the stored state and sender are reported at once
        /// so a late listener does not miss them; the call happens synchronously inside this
        /// method.
        /// </summary>
        public void RegisterGameEndCallBack(Callback callback)
        {
            _gameEndCallback = callback;
            if (m_gameEndState != GameEndState.NONE)
            {
                _gameEndCallback(m_gameEndState, this.m_senderName);
            }
        }

        private void ResetState()
        {
            m_gameEndState = GameEndState.NONE;
        }

        /// <summary>
        /// All four Notice methods follow one rule: only the first cause since Initialize or
        /// ResetState is stored and reported, and later causes are only logged. For example, a
        /// server time-out after a received battle end leaves the state at RECEIVE_BATTLE_END (1).
        /// </summary>
        private void NoticeReceiveBattleEndToLogic()
        {
            DebugLogger.BattleLog.Register("notice : NoticeReceiveBattleEndToLogic");
            if (m_gameEndState == GameEndState.NONE)
            {
                m_gameEndState = GameEndState.RECEIVE_BATTLE_END;
                m_senderName = "ReceiveBattleEnd";

                if (_gameEndCallback != null)
                {
                    _gameEndCallback(m_gameEndState, m_senderName);
                }
            }
        }
        private void NoticeDisconnectedSelfToLogic()
        {
            DebugLogger.BattleLog.Register("notice : NoticeDisconnectedSelfToLogic");
            if (m_gameEndState == GameEndState.NONE)
            {
                m_gameEndState = GameEndState.DISCONNECT_SELF;
                m_senderName = "DisconnectedSelf";

                if (_gameEndCallback != null)
                {
                    _gameEndCallback(m_gameEndState, m_senderName);
                }
            }
        }
        private void NoticeOnServerRpcTimeOutToLogic()
        {
            DebugLogger.BattleLog.Register("notice : NoticeOnServerRpcTimeOutToLogic");
            if (m_gameEndState == GameEndState.NONE)
            {
                m_gameEndState = GameEndState.ON_SERVER_RPC_TIMEOUT;
                m_senderName = "OnServerRpcTimeOut";
                if (_gameEndCallback != null)
                {
                    _gameEndCallback(m_gameEndState, m_senderName);
                }
            }
        }
        private void NoticeReceiveDisconnectTimerOutToLogic()
        {
            DebugLogger.BattleLog.Register("notice : NoticeReceiveDisconnectTimerOutToLogic");
            if (m_gameEndState == GameEndState.NONE)
            {
                m_gameEndState = GameEndState.RECEIVE_DISCONNECT_TIMEROUT;
                m_senderName = "ReceiveDisconnectTimerOut";
                if (_gameEndCallback != null)
                {
                    _gameEndCallback(m_gameEndState, m_senderName);
                }
            }
        }
    }
}
