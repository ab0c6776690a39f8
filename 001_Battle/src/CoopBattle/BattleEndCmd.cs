using System;

using UnityEngine;
using CoopBattle;

namespace CoopBattle
{
#if OFFLINE_SINGLE_MODE

#else

    #region CoopCmdReceive

    public static class BattleEndCmd
    {
        public static void ReceiveCmd()
        {
            try
            {
                Debug.Log("receive BattleEndCmd p:");
                CoopBattle.CoopBattleCmdControlManager.ReceiveBattleEnd();
            }
            catch (System.Exception)
            {
            }
        }
    }

    #endregion

#endif


}
