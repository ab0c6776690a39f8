/*
 * Owns the single CoopBattleCmdControl used during a co-op battle and gives static access to it.
 * Initialize starts CoopBattleRpcCmd and CoopBattleClientCmd, rebuilds a root object kept across
 * scene loads, and adds a new control object under that root. Reset undoes all of this and
 * destroys the root. Each public method checks the initialized flag and that the control still
 * exists, then forwards one call. Before Initialize or after Reset, these methods do nothing and
 * return false or null.
 */
using System.Collections.Generic;

using UnityEngine;
using brivovio;

namespace CoopBattle
{
    public static class CoopBattleCmdControlManager
    {
        private static CoopBattleCmdControl m_coopBattleCmdControlObj;

        private static GameObject m_coopBattleCmdControlLogicRootObj;


        private static bool m_IsInitialize = false;

        /// <summary>
        /// -1 while not initialized; otherwise it holds the same id that is passed to the control
        /// object.
        /// </summary>
        private static int m_playerId = -1;

        public static void Initialize(int playerId, List<int> playerIdList)
        {
            m_playerId = playerId;
            CoopBattleRpcCmd.Initialize();
            CoopBattleClientCmd.Initialize();

            // The root must exist first, because the new control object is parented to it at the
            // end of CreateCoopBattleCmdControlLogic.
            CreateCoopBattleCmdControlLogicRoot();
            CreateCoopBattleCmdControlLogic(playerId, playerIdList);

            m_IsInitialize = true;
        }


        public static void Reset()
        {
            m_playerId = -1;
            CoopBattleRpcCmd.Reset();
            CoopBattleClientCmd.Reset();

            // The reference is cleared before the root is destroyed; the control object is a child
            // of the root, so Unity destroys it with the root at the end of the frame.
            m_coopBattleCmdControlObj = null;
            GameObject.Destroy(m_coopBattleCmdControlLogicRootObj);
            m_coopBattleCmdControlLogicRootObj = null;

            m_IsInitialize = false;
        }

        private static void CreateCoopBattleCmdControlLogicRoot()
        {
            // Any earlier root, with its control child, is destroyed first, so a repeated
            // Initialize does not pile up roots and controls.
            m_coopBattleCmdControlObj = null;
            GameObject.Destroy(m_coopBattleCmdControlLogicRootObj);
            m_coopBattleCmdControlLogicRootObj = null;


            m_coopBattleCmdControlLogicRootObj = new GameObject();
            m_coopBattleCmdControlLogicRootObj.name = "CoopLogicRoot";
            GameObject.DontDestroyOnLoad(m_coopBattleCmdControlLogicRootObj);
        }

        private static void CreateCoopBattleCmdControlLogic(int playerId, List<int> playerIdList)
        {
            GameObject coopBattleCmdControlObj = new GameObject();
            // The name carries the local player id, for example "CoopLogicInPlayerId2" for id 2.
            coopBattleCmdControlObj.name = "CoopLogicInPlayerId" + playerId;

            CoopBattleCmdControl handlerComponent = coopBattleCmdControlObj.AddComponent<CoopBattleCmdControl>();
            // The component is initialized before it is stored in m_coopBattleCmdControlObj, so
            // callers reach it only after its records exist.
            handlerComponent.Initialize(playerId, playerIdList);


            m_coopBattleCmdControlObj = handlerComponent;

            coopBattleCmdControlObj.transform.parent = m_coopBattleCmdControlLogicRootObj.transform;
        }
        
        public static void DisconnectPlayer(int playerId)
        {
            if (m_IsInitialize == false)
            {
                return;
            }
            
            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return;
            }
            // Disconnects made from here are always recorded with the WaitTimer type; a player who
            // is already disconnected keeps the earlier type.
            coopBattleCmdControl.Disconnect(playerId, CoopBattleCmdControl.PlayerDataManager.DisConnectType.WaitTimer);
        }

        
        public static void ReconnectPlayer(int playerId)
        {
            if (m_IsInitialize == false)
            {
                return;
            }
            
            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return;
            }
            // The results of Reconnect and FinishReconnect are dropped, so a call made in the
            // wrong state is ignored without notice.
            coopBattleCmdControl.Reconnect(playerId);
        }

        public static void FinishReconnectPlayer(int playerId)
        {
            if (m_IsInitialize == false)
            {
                return;
            }
            
            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return;
            }
            coopBattleCmdControl.FinishReconnect(playerId);
        }

        public static void ReconnectSelf()
        {
            if (m_IsInitialize == false)
            {
                return;
            }
            
            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return;
            }

            // Clears only the control's latched game-end state; the player records stay as they
            // are.
            coopBattleCmdControl.ReconnectSelf();
        }

        /// <summary>
        /// Unity's overloaded null comparison makes a destroyed component count as null, so callers
        /// fall back to their default results once the root is gone.
        /// </summary>
        private static CoopBattleCmdControl GetCoopBattleCmdControl()
        {
            CoopBattleCmdControl coopBattleCmdControl = m_coopBattleCmdControlObj;
            if (coopBattleCmdControl != null)
            {
                return coopBattleCmdControl;
            }
            return null;
        }

        public static void RegisterGameEndCallBack(CoopBattleCmdControl.Callback callback)
        {

            if (m_IsInitialize == false)
            {
                return;
            }
            
            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return;
            }
            coopBattleCmdControl.RegisterGameEndCallBack(callback);
        }

        public static bool IsConnectAlivePlayerInThisLocal(int playerId)
        {
            if (m_IsInitialize == false)
            {
                return false;
            }

            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return false;
            }
            return coopBattleCmdControl.IsConnectAlivePlayerInThisLocal(playerId);
        }
        public static bool IsReconnectPlayerInThisLocal(int playerId)
        {
            if (m_IsInitialize == false)
            {
                return false;
            }

            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return false;
            }
            return coopBattleCmdControl.IsReconnectPlayerInThisLocal(playerId);
        }

        /// <summary>
        /// Returns null rather than an empty list when not initialized, so callers must check for
        /// null.
        /// </summary>
        public static List<int> GetPlayerIdList()
        {
            if (m_IsInitialize == false)
            {
                return null;
            }

            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return null;
            }
            return coopBattleCmdControl.GetPlayerIdList();
        }

        public static List<int> GetConnectAlivePlayerIdList()
        {
            if (m_IsInitialize == false)
            {
                return null;
            }

            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return null;
            }
            return coopBattleCmdControl.GetConnectAlivePlayerIdList();
        }

        public static List<int> GetConnectActivePlayerIdList()
        {
            if (m_IsInitialize == false)
            {
                return null;
            }

            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return null;
            }
            return coopBattleCmdControl.GetConnectActivePlayerIdList();
        }

        public static bool DequeueContinueBattle()
        {
            if (m_IsInitialize == false)
            {
                return false;
            }

            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return false;
            }
            // Takes at most one queued continue-battle command per call.
            return coopBattleCmdControl.DequeueReceiveContinueBattleIfPeek();
        }

        public static void ReceiveBattleEnd()
        {
            if (m_IsInitialize == false)
            {
                return;
            }

            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return;
            }
            coopBattleCmdControl.ReceiveBattleEnd();
        }

        public static void ReceiveContinueBattle()
        {
            if (m_IsInitialize == false)
            {
                return;
            }

            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return;
            }
            // Always queues a continue value of true.
            coopBattleCmdControl.ReceiveContinueBattle(true);
        }

        public static void OnServerRpcTimeOut()
        {
            if (m_IsInitialize == false)
            {
                return;
            }

            CoopBattleCmdControl coopBattleCmdControl = GetCoopBattleCmdControl();
            if (coopBattleCmdControl == null)
            {
                return;
            }
            // Leads to ON_SERVER_RPC_TIMEOUT only if no other end cause was stored first.
            coopBattleCmdControl.OnServerRpcTimeOut();
        }
    }
}
