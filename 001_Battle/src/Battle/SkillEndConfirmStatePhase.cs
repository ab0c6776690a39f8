/*
 * Wraps up a finished skill run. The phase checks whether the current team or the opposing team
 * has been wiped out and then runs one of two coroutines. NoAllDead reports the skill end to the
 * input manager and restores attack arrows and the coop timer so play can continue. AllDead flags
 * the move to the next wave and tears down combo, input, arrows and timer state. After either
 * branch, Run tells the skill scene manager the run is finished, clears the skill-running unit id
 * and calls Finished.
 */
namespace Battle
{
    using BattleDataInfo;
    using SkillRunScene;
    using System.Collections;
    using UIMgr;
    using UnityEngine;
    using UserInput;
    using unit;

    internal class SkillEndConfirmStatePhase : Battle.Multi.MultiBasePhase
    {
        public override Phase StartRun(DataAccessor accessor, Infomation.PhaseID phaseId = Infomation.PhaseID.NONE)
        {
            return base.StartRun(accessor, phaseId);
        }

        protected override IEnumerator Run(DataAccessor accessor)
        {
            // This flag is true only when neither the current team nor the opponent team is all
            // dead, so a wipe on either side takes the AllDead branch.
            bool isNoAllDead = !accessor.objectList.IsAllDead(accessor.currentTeamID);
            isNoAllDead = isNoAllDead && !accessor.objectList.IsAllDead(accessor.OpponentTeamID);
            bool isCoopBattle = InitBattleDataInfo.GetInitBattleType() == BattleDataInfo.BATTLE_TYPE_ENUM.COOP_BATTELE;
            // The AI state is read once here and passed to both branches, so each branch sees the
            // same value for the whole run.
            bool isAutoRunning = accessor.aiManager.IsRunning();
            if (isNoAllDead)
            {
                yield return base.StartCoroutine(this.NoAllDead(accessor, isAutoRunning));
            }
            else
            {
                // The next-wave flag is set before AllDead runs, so it is already true while the
                // teardown happens.
                accessor.isGoToNextWave = true;
                yield return base.StartCoroutine(this.AllDead(accessor, isAutoRunning));
            }
            TBsingletonMonoBehaviour<SkillRunSceneManager>.Instance.FinishedSkillSceneRun();
            // The id is cleared only after the branch coroutine ends, because both branches look
            // up the skill-running object by this id.
            accessor.unitUniqueIdAsSkillRun = 0;
            this.Finished();
        }

        private IEnumerator NoAllDead(DataAccessor accessor, bool isAutoRunning)
        {
            bool isCoopBattle = InitBattleDataInfo.GetInitBattleType() == BattleDataInfo.BATTLE_TYPE_ENUM.COOP_BATTELE;
            ObjectBase skillRunObject = accessor.objectList.GetObject(accessor.unitUniqueIdAsSkillRun);
            // Skill-end input handling runs only on the user's turn. For any other team, only the
            // coop timer step below applies.
            if (accessor.currentTeamID == Infomation.TeamID.USER)
            {
                SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE skillSceneStageType = accessor.skillSceneStageType;
                switch (skillSceneStageType)
                {
                    case SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE.NORMAL_TYPE:
                        // Attack arrows are rebuilt only when the AI is not driving the turn.
                        if (!isAutoRunning)
                        {
                            TBsingletonMonoBehaviour<unit.UnitManager>.Instance.AllSetupAttackArrows();
                        }
                        // The auto flag here is true if either the accessor's auto mode or the
                        // running AI is on. AllDead passes only the AI state.
                        TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.CallUseSkillEnd(skillRunObject, accessor.isAutoMode || isAutoRunning);
                        break;
                    // For server-driven skill runs, the end is reported by the unit's unique id
                    // rather than by the resolved object.
                    case SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE.FROM_SEVER_TYPE:
                        if (!isAutoRunning)
                        {
                            TBsingletonMonoBehaviour<unit.UnitManager>.Instance.AllSetupAttackArrows();
                        }
                        TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.CallUseEspAsSeverEnd(accessor.unitUniqueIdAsSkillRun);
                        break;
                }
            }
            // Null check here because the coop timer may be absent; the all-dead branch checks it too.
            if (isCoopBattle && (accessor.PhaseTimer != null))
            {
                // In the surviving case, the coop UI timer is restarted. AllDead deletes it
                // instead.
                accessor.PhaseTimer.RestartUITimer();
            }
            yield break;
        }

        private IEnumerator AllDead(DataAccessor accessor, bool isAutoRunning)
        {
            ObjectBase skillRunObject = accessor.objectList.GetObject(accessor.unitUniqueIdAsSkillRun);
            SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE skillSceneStageType = accessor.skillSceneStageType;
            switch (skillSceneStageType)
            {
                case SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE.NORMAL_TYPE:
                    TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.CallUseSkillEnd(skillRunObject, isAutoRunning);
                    break;
                case SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE.FROM_SEVER_TYPE:
                    TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.CallUseEspAsSeverEnd(accessor.unitUniqueIdAsSkillRun);
                    break;
            }
            // This is the teardown for a wiped-out side. It resets the combo, clears attack and
            // large-display state, and disables attack, input and back-key handling.
            UIMgr.BattleUIManager.Instance.ComboInitialize();
            TBsingletonMonoBehaviour<unit.UnitManager>.Instance.ClearAttackReciveAll();
            TBsingletonMonoBehaviour<unit.UnitManager>.Instance.ClearDispUILargeAllObj();
            TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.AttackButtonDisable();
            TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.DisableCanUserInputEnable();
            TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.UserInputDisable();
            TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.DisableBackKeyControl();
            TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.ClearNowUnitTypeDisplay();
            TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.ClearCurrentSelectCircle();
            if (InitBattleDataInfo.GetInitBattleType() == BattleDataInfo.BATTLE_TYPE_ENUM.COOP_BATTELE && accessor.PhaseTimer != null)
            {
                accessor.PhaseTimer.DeleteTimer();
            }
            UIMgr.BattleUIManager.Instance.DeleteOtherUserActivityFont();
            TBsingletonMonoBehaviour<unit.UnitManager>.Instance.AllClearArrows();
            // For each object of the current team, this restores the default ambient ratio and
            // hides its multi-active indicator in the battle UI.
            ObjectBase[] teamObjects = accessor.objectList.SearchObjects<ObjectBase>(accessor.currentTeamID, true);
            ObjectBase[] objectBaseArray = teamObjects;
            for (int i = 0; i < objectBaseArray.Length; i++)
            {
                ObjectBase teamObject = objectBaseArray[i];
                teamObject.SetupDefaultAmbientRatio();
                UIMgr.BattleUIManager.Instance.SetMultiActiveVisiblliy(teamObject.teamID, teamObject.uniqueId, false);
            }
            yield break;
        }

        private void Awake()
        {
            // Awake assigns the phase id, so this phase reports itself as SKILL_END_CONFIRM_STATE.
            this._id = Infomation.PhaseID.SKILL_END_CONFIRM_STATE;
        }
    }
}
