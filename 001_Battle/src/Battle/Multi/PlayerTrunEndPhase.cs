/*
 * Ends the local player's turn in a multiplayer battle. It disables every form of user input and
 * deletes the phase timer if one exists. It then clears other-user activity text, unit arrows and
 * attack-receive state, and starts the confirm phase, passing its own id.
 */
using System.Collections;
using static Battle.Infomation;
using page;
using UnityEngine;
using System.Collections.Generic;
using Battle;
using unit;
using btl.scr;
using UserInput;
using UIMgr;

namespace Battle.Multi
{
    class PlayerTrunEndPhase : MultiBasePhase
    {
        void Awake()
        {
            // The id is set in Awake so that it is ready before Run passes it to PhaseStarter.
            _id = PhaseID.MULTI_PLAYER_TURN_END;
        }

        protected override IEnumerator Run(DataAccessor accessor)
        {
            UserInputMgr.Instance.ClearInputInfoAndUnitMove();
            UserInputMgr.Instance.AttackButtonDisable();
            UserInputMgr.Instance.canUserInput = false;
            UserInputMgr.Instance.DisableCanUserInputEnable();
            UserInputMgr.Instance.UserInputDisable();

            if (accessor.PhaseTimer != null)
            {
                accessor.PhaseTimer.DeleteTimer();
            }

            BattleUIManager.Instance.DeleteOtherUserActivityFont();
            UnitManager.Instance.AllClearArrows();
            UnitManager.Instance.ClearAttackReciveAll();
            PhaseStarter.StartPhase(PhaseID.MULTI_CONFIRM, accessor, this._id);
            base.Run(accessor);
            yield break;
        }
    }
}
