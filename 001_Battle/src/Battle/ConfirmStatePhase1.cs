using UnityEngine;
using GameMath;

namespace Battle
{
    public class ConfirmStatePhase1 : Phase
    {
        /// <summary>
        /// Unity calls Awake before any Start, so _id is set early.
        /// </summary>
        private void Awake()
        {
            this._id = Infomation.PhaseID.CONFIRM_STATE1;
        }

        /// <summary>
        /// Start-of-turn confirmation: the stage cells learn that this phase passed, then the team
        /// gets its input.
        /// </summary>
        protected override System.Collections.IEnumerator Run(DataAccessor accessor)
        {
            if (accessor.stageInfluenceManager != null)
            {
                accessor.stageInfluenceManager.PassedNotice(
                    accessor.currentTeamID == Infomation.TeamID.USER ? StageInfluenceObject.FixDataBase.TeamTypeInPassedNotice.Player : StageInfluenceObject.FixDataBase.TeamTypeInPassedNotice.Enemy,
                    StageInfluenceObject.FixDataBase.PassedTypeInPassedNotice.ConfirmStatePhase1);
            }
            yield return null;
            // Co-op: the user team's turn is played player by player (multi phases); each starts with the players' sync
            // (and a pending comeback), which rebuilds the turn order.
            if (BattleDataInfo.InitBattleDataInfo.IsCoopBattle() && accessor.currentTeamID == Infomation.TeamID.USER)
                StartNextPhase(Infomation.PhaseID.MULTI_STARTUP, accessor);
            else
            StartNextPhase(Infomation.PhaseID.INPUT, accessor);
            Finished();
        }
    }
}
