/*
 * Gives the battle code a static entry point for co-op commands. CoopBattleCmdAccess.Initialize
 * collects the filled player slots, records this client's regist id and starts
 * CoopBattleCmdControlManager. Until that has run, every send or query method here returns early
 * or returns false. Chat, move and skill commands go to Battle.Multi.GameCommandManage, while
 * disconnects go through CoopBattleClientCmd to the battle client. CoopBattleClientCmd has its own
 * flag, which the manager sets and clears, and it passes server RPC time-outs back to the manager.
 */
using System.Collections.Generic;
using Battle;

namespace CoopBattle
{
    public static class CoopBattleClientCmd
    {
        /// <summary>
        /// Set by CoopBattleCmdControlManager.Initialize and cleared by its Reset; while false,
        /// Send_Disconnect does nothing and OnServerRpcTimeOut only logs.
        /// </summary>
        private static bool m_IsInitialized = false;

        public static void Initialize()
        {
            m_IsInitialized = true;
        }
        public static void Reset()
        {
            m_IsInitialized = false;
        }

        public static void Send_Disconnect()
        {
            if(m_IsInitialized == false)
            {
                return;
            }

            UnityEngine.Debug.Log("call SendDisconnect");

            // ConfirmInstance is checked first so that Instance is read only when a client exists;
            // with no client the disconnect is dropped without a message.
            if(BattleClient.Client.ConfirmInstance() == null)
            {
                return;
            }

            BattleClient.Client.Instance.Send_Disconnect();

        }

        public static void OnServerRpcTimeOut()
        {
            // The error is logged before the flag check, so a time-out that arrives after Reset
            // still appears in the log but no longer reaches the manager.
            UnityEngine.Debug.LogError("receive OnServerRpcTimeOut");
            if (m_IsInitialized == false)
            {
                return;
            }

            CoopBattleCmdControlManager.OnServerRpcTimeOut();
        }
    }

    
    public static class CoopBattleCmdAccess
    {
        /// <summary>
        /// Zero is also the start value of the live-room id, so IsIRoomRequestRegistId is true
        /// straight after Initialize whenever this client's own regist id is 0.
        /// </summary>
        private static readonly int INVALID_PLAYER_ID = 0;
        /// <summary>This client is coming back into the battle after its link dropped (the login then leads to the comeback steps).</summary>
        public static bool _isReconnect = false;
        /// <summary>Chat line value (LineObject._textTimer) at which a shown line frees one chat send slot.</summary>
        public const int TEXT_CHANGE_NONE = 0;
        private static int m_myRegistId = 0;
        public static int myRegistId { get { return m_myRegistId; } }

        private static int currentLiveRoomRegistId = INVALID_PLAYER_ID;
        public static int LiveRoomRegistId { get { return currentLiveRoomRegistId; } set { currentLiveRoomRegistId = value; } }

        public static bool IsIRoomRequestRegistId { get { return (LiveRoomRegistId == myRegistId); } }

        private static bool m_isInitialize = false;
        public static bool IsInitialize { get { return m_isInitialize; } }

        public static void Initialize(RPCMAIN.GAME_INIT_INFO gameInitInfo)
        {

            // Slots 1 to 4 map to ids 0 to 3 in slot order, and empty slots are skipped; for
            // example, with slots 1, 2 and 4 filled the list is [0, 1, 3].
            List<int> playerIdList = new List<int>();

            if (BattleDataInfo.InitBattleDataInfo.IsExistInitBattlePlayerData(BattleDataInfo.BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_1))
            {
                playerIdList.Add(0);
            }
            if (BattleDataInfo.InitBattleDataInfo.IsExistInitBattlePlayerData(BattleDataInfo.BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_2))
            {
                playerIdList.Add(1);
            }
            if (BattleDataInfo.InitBattleDataInfo.IsExistInitBattlePlayerData(BattleDataInfo.BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_3))
            {
                playerIdList.Add(2);
            }
            if (BattleDataInfo.InitBattleDataInfo.IsExistInitBattlePlayerData(BattleDataInfo.BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_4))
            {
                playerIdList.Add(3);
            }

            int playerId = (int)BattleDataInfo.InitBattleDataInfo.GetMyInitBattlePlayerRegistId();

            // The manager is started first; it builds the control object that
            // RegisterGameEndCallBack and the connection queries reach later.
            CoopBattleCmdControlManager.Initialize(playerId, playerIdList);
            m_myRegistId = playerId;
            currentLiveRoomRegistId = INVALID_PLAYER_ID;

            // The flag must be true before the next call, because SetPlayer1LiveRoomTimer returns
            // at once while it is false.
            m_isInitialize = true;

            SetPlayer1LiveRoomTimer();

            return;
        }

        public static void Reset()
        {
            CoopBattleCmdControlManager.Reset();
            m_isInitialize = false;
        }

        /// <summary>
        /// A callback registered before Initialize is dropped, not kept for later; if the game has
        /// already ended, the control object calls it at once.
        /// </summary>
        public static void RegisterGameEndCallBack(CoopBattleCmdControl.Callback callback)
        {
            if(m_isInitialize == false)
            {
                return;
            }

            CoopBattleCmdControlManager.RegisterGameEndCallBack(callback);
        }

        //-----------------------------------------------------
        // battle cmd

        /// <summary>
        /// chat cmd send
        /// </summary>
        /// <param name="message"></param>
        public static void SendChatMessage(int message)
        {

            if(m_isInitialize == false)
            {
                return;
            }
            
            Battle.Multi.GameCommandManage.GetInstance().SendFixedMessageChat(message);
        }

        /// <summary>
        /// move cmd
        /// </summary>
        /// <param name="myUnitId">my unit id</param>
        /// <param name="communicationUnitId">communication unit id</param>
        /// <param name="time">time</param>
        public static void SendMoveUnit(int myUnitId, int communicationUnitId, int time)
        {
            if (m_isInitialize == false)
            {
                return;
            }
            
            Battle.Multi.GameCommandManage.GetInstance().SendMoveUnit(myUnitId, communicationUnitId, time);
        }

        /// <summary>
        /// skill use cmd
        /// </summary>
        /// <param name="skillId">skill id</param>
        public static void SendUseSkill(int skillId)
        {
            if (m_isInitialize == false)
            {
                return;
            }
            
            
            Battle.DataAccessor battleData = Battle.DataAccessor.Instance;
            List<Battle.ObjectBase> objectBaseList = new List<Battle.ObjectBase>();

            Battle.ObjectBase[] objectBaseArray = battleData.objectList.SearchObjects<Battle.ObjectBase>(
                Battle.Infomation.TeamID.USER, true, true, false);

            //仮にユニット一覧が変化していても、同じplayerIdのユニットを送れる状態
            foreach (Battle.ObjectBase object_base in objectBaseArray)
            {
                if(object_base != null)
                {
                    // A unit belongs to this client when its playerId is one above the battle's
                    // current co-op player id; for example, currentCoopPlayerId 2 selects units
                    // with playerId 3. The resulting list may be empty.
                    if ((object_base.playerId == (battleData.currentCoopPlayerId + 1)))
                    {
                        objectBaseList.Add(object_base);
                    }
                }
            }

            
            Battle.Multi.GameCommandManage.GetInstance().SendUseSkill(skillId, objectBaseList);
        }

        public static void SendDisconnect()
        {
            if (m_isInitialize == false)
            {
                return;
            }
            
            CoopBattleClientCmd.Send_Disconnect();
        }

        public static bool IsConnectAlivePlayerInThisLocal(int playerId)
        {
            if (m_isInitialize == false)
            {
                return false;
            }
            // Returns false before Initialize and also for ids that were not among the filled
            // slots.
            return CoopBattleCmdControlManager.IsConnectAlivePlayerInThisLocal(playerId);
        }

        public static void SetPlayer1LiveRoomTimer()
        {
            if (m_isInitialize == false)
            {
                return;
            }
            // Only the client whose regist id equals the live-room id sets up the room timer.
            if (m_myRegistId != currentLiveRoomRegistId)
            {
                return;
            }
            Battle.Multi.GameCommandManage.GetInstance().SetupRoomTimer();

            return;
        }

        
    }
}
