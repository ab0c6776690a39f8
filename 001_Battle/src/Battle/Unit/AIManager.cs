/*
 * Drives one team's units through a turn of AI actions as chained Unity coroutines. Run sorts the
 * units and runs the skill step, where ConfirmSkillAIMethod calls RunSkillAction for each eligible
 * unit. It then adds any units summoned there and runs the move step, where ConfirmMoveAIMethod
 * hands normal and large units to UpdateMoveAI. StartRunSkill runs only the skill step. isStarted
 * keeps a second start from overlapping a running one, phase records the current step for
 * IsRunning, and ResetStatus returns both to idle; each step waits frame by frame on flags from
 * each unit's ai object or the skill scene.
 */
namespace Battle.Unit
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class AIManager : BattleBehaviour
    {
        /// <summary>
        /// The step in progress; any value other than NONE makes IsRunning return true.
        /// </summary>
        [SerializeField]
        private Phase phase;
        private Infomation.PhaseID phaseID;
        /// <summary>
        /// True only while a skill scene started by RunSkillAction is running.
        /// </summary>
        [SerializeField]
        private bool isRunningSkill;
        /// <summary>
        /// Guards all three start methods; it is set when a run begins and cleared only by
        /// ResetStatus.
        /// </summary>
        [SerializeField]
        private bool isStarted;
        private Dictionary<ObjectBase, IEnumerator> coroutines;

        public AIManager()
        {
            this.coroutines = new Dictionary<ObjectBase, IEnumerator>();
        }

        /// <summary>
        /// Unity runs an IEnumerator Start as a coroutine; this one only sets the inherited
        /// initialized flag.
        /// </summary>
        private IEnumerator Start()
        {
            this.initialized = true;
            yield break;
        }

        /// <summary>
        /// Only units that exist and are not move-disabled take part, split by isLarge into two
        /// groups that are handled one after the other.
        /// </summary>
        private IEnumerator ConfirmMoveAIMethod(DataAccessor accessor, List<ObjectBase> targetList)
        {
            this.phase = Phase.CONFIRM_MOVE_AI;
            List<ObjectBase> normalUnits = new List<ObjectBase>();
            List<ObjectBase> largeUnits = new List<ObjectBase>();
            ObjectBase unit = null;
            for (int i = 0; i < targetList.Count; i++)
            {
                unit = targetList[i];
                if (unit == null || unit.isMoveDisabled)
                {
                    continue;
                }
                if (!unit.isLarge)
                {
                    normalUnits.Add(unit);
                }
                else
                {
                    largeUnits.Add(unit);
                }
            }
            // Waits a tuned delay, read from BattleAdjustmentParam entry 38, before any unit
            // moves.
            float waitTime = g_db.BattleAdjustmentParam.get_floatValue(38);
            yield return new WaitForSeconds(waitTime);
            // A one-second gap separates the groups only when both have units; for example, 3
            // normal and 0 large units give no gap.
            waitTime = (normalUnits.Count > 0 && largeUnits.Count > 0) ? 1f : 0f;
            this.phase = Phase.ACTION_MOVE_NORMAL;
            yield return base.StartCoroutine(this.UpdateMoveAI(accessor, normalUnits, true));
            yield return new WaitForSeconds(waitTime);
            this.phase = Phase.ACTION_MOVE_LARGE;
            yield return base.StartCoroutine(this.UpdateMoveAI(accessor, largeUnits, false));
        }

        /// <summary>
        /// Units act one at a time in targetList order; a unit is skipped if it is dead,
        /// skill-disabled, has a nonzero SkillTurn, or its skill type is already over the limit
        /// count.
        /// </summary>
        private IEnumerator ConfirmSkillAIMethod(DataAccessor accessor, List<ObjectBase> targetList, Action<ObjectBase[]> callback)
        {
            this.phase = Phase.CONFIRM_SKILL_AI;
            ObjectBase unit = null;
            List<ObjectBase> addedUnits = new List<ObjectBase>();
            for (int i = 0; i < targetList.Count; i++)
            {
                unit = targetList[i];
                if (!unit.isAlive || !unit.isSkillEnabled || unit.SkillTurn() != 0 || accessor.SkillCounts.IsOverLimitCount(unit.skillType))
                {
                    continue;
                }
                yield return base.StartCoroutine(this.RunSkillAction(accessor, unit));
                if (accessor.isGoToNextWave)
                {
                    // Leaving for the next wave skips the callback, so the caller gets no summoned
                    // units.
                    yield break;
                }
                // Summoned units not already in targetList are collected for the caller; this loop
                // does not run them through the skill step.
                for (int j = 0; j < unit.summonedUnits.Count; j++)
                {
                    if (!targetList.Contains(unit.summonedUnits[j]))
                    {
                        addedUnits.Add(unit.summonedUnits[j]);
                    }
                }
                // RunSkillAction set phase to ACTION_SKILL, so it is set back before the next
                // unit.
                this.phase = Phase.CONFIRM_SKILL_AI;
            }
            callback(addedUnits.ToArray());
        }

        public bool IsRunning()
        {
            return (this.phase != Phase.NONE);
        }

        public bool IsRunningSkill()
        {
            return this.isRunningSkill;
        }

        private void ResetStatus()
        {
            this.phaseID = Infomation.PhaseID.NONE;
            this.phase = Phase.NONE;
            this.isStarted = false;
        }

        /// <summary>
        /// Skill types 2, 3 and 5 start the skill scene directly, while every other type first asks
        /// the unit's skill AI for a position and waits for its answer. On both paths the coroutine
        /// then waits until the skill scene reports it has stopped.
        /// </summary>
        private IEnumerator RunSkillAction(DataAccessor accessor, ObjectBase target)
        {
            this.phase = Phase.ACTION_SKILL;
            accessor.unitUniqueIdAsSkillRun = target.uniqueId;
            switch (target.skillType)
            {
                case 2:
                case 3:
                case 5:
                    // With target type 7, type 3 is skipped when the caster has full HP, and type
                    // 2 is skipped when every unit returned by the caster's team search has full
                    // HP.
                    if (target.skillTargetType == 7)
                    {
                        if (target.skillType == 3 && target.battleData.hp == target.battleData.maxHp)
                        {
                            yield break;
                        }
                        if (target.skillType == 2)
                        {
                            ObjectBase[] allies = accessor.objectList.SearchObjects<ObjectBase>(target.teamID, true, true, false);
                            int fullHpCount = 0;
                            for (int i = 0; i < allies.Length; i++)
                            {
                                if (allies[i].battleData.maxHp == allies[i].battleData.hp)
                                {
                                    fullHpCount++;
                                }
                            }
                            if (fullHpCount == allies.Length)
                            {
                                yield break;
                            }
                        }
                    }
                    target.SetActiveSkill();
                    TBsingletonMonoBehaviour<SkillRunScene.SkillRunSceneManager>.Instance.SetSkillRunUnit(target.CreateATKOBJDATA(), SkillRunScene.SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE.NORMAL_TYPE);
                    this.isRunningSkill = true;
                    PhaseStarter.StartPhase(Infomation.PhaseID.SKILL, accessor, Infomation.PhaseID.NONE);
                    while (TBsingletonMonoBehaviour<SkillRunScene.SkillRunSceneManager>.Instance.IsSkillSceneRun())
                    {
                        yield return null;
                    }
                    this.isRunningSkill = false;
                    accessor.unitUniqueIdAsSkillRun = 0;
                    yield break;
            }

            RESULT_POS_AND_COUNT result = RESULT_POS_AND_COUNT.FAILED;
            // The callback copies the AI's result; it stays FAILED unless the callback runs.
            target.ai.StartRunSkillAI(accessor, r => result = new RESULT_POS_AND_COUNT(ref r));
            while (!target.ai.isConfirmSkillAI)
            {
                yield return null;
            }
            // A failed check abandons the skill without starting the scene.
            if (!result.bCheck)
            {
                this.isRunningSkill = false;
                accessor.unitUniqueIdAsSkillRun = 0;
                yield break;
            }
            // The skill AI may have moved the unit, so its grid position is refreshed only after
            // that move ends.
            while (target.isMoving)
            {
                yield return null;
            }
            target.UpdateGridPosition();
            target.SetActiveSkill();
            TBsingletonMonoBehaviour<SkillRunScene.SkillRunSceneManager>.Instance.SetSkillRunUnit(target.CreateATKOBJDATA(), SkillRunScene.SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE.NORMAL_TYPE);
            this.isRunningSkill = true;
            PhaseStarter.StartPhase(Infomation.PhaseID.SKILL, accessor, Infomation.PhaseID.NONE);
            while (TBsingletonMonoBehaviour<SkillRunScene.SkillRunSceneManager>.Instance.IsSkillSceneRun())
            {
                yield return null;
            }
            // On this path unitUniqueIdAsSkillRun is reset to 0 once the skill scene ends.
            this.isRunningSkill = false;
            accessor.unitUniqueIdAsSkillRun = 0;
        }

        private IEnumerator Run(DataAccessor accessor, List<ObjectBase> targetList)
        {
            // This is set inside the coroutine, which runs synchronously up to its first yield, so
            // isStarted is already true when StartRun returns.
            this.isStarted = true;
            for (int i = 0; i < targetList.Count; i++)
            {
                targetList[i].ai.ConfirmActive(accessor);
            }
            // User units go by ascending actionOrder and CPU units by descending uniqueId (ids 3,
            // 7, 5 become 7, 5, 3), while other teams keep their order; List.Sort is not stable,
            // so ties may come out in any order.
            switch (accessor.currentTeamID)
            {
                case Infomation.TeamID.USER:
                    targetList.Sort((a, b) => a.actionOrder - b.actionOrder);
                    break;
                case Infomation.TeamID.CPU:
                    targetList.Sort((a, b) => b.uniqueId - a.uniqueId);
                    break;
            }
            ObjectBase[] addedUnits = null;
            yield return base.StartCoroutine(this.ConfirmSkillAIMethod(accessor, targetList, units => addedUnits = units));
            // Summoned units join the list and are activated so they take part in the move step.
            if (addedUnits != null)
            {
                targetList.AddRange(addedUnits);
                for (int i = 0; i < addedUnits.Length; i++)
                {
                    addedUnits[i].ai.ConfirmActive(accessor);
                }
            }
            // Going to the next wave ends the turn here, without the move step.
            if (accessor.isGoToNextWave)
            {
                this.ResetStatus();
                yield break;
            }
            yield return base.StartCoroutine(this.ConfirmMoveAIMethod(accessor, targetList));
            this.ResetStatus();
        }

        /// <summary>
        /// Collects the current team's units from the object list, drops dead ones and runs the
        /// full turn; it does nothing while a run is in progress.
        /// </summary>
        public void StartRun(DataAccessor accessor, Infomation.PhaseID nextPhaseID = Infomation.PhaseID.INPUT)
        {
            List<ObjectBase> targetList = new List<ObjectBase>(accessor.objectList.SearchObjects<ObjectBase>(accessor.currentTeamID, true, true, false));
            if (!this.isStarted)
            {
                this.phaseID = nextPhaseID;
                List<ObjectBase> list = targetList;
                list.RemoveAll(unit => unit.isDead);
                base.StartCoroutine(this.Run(accessor, targetList));
            }
        }

        /// <summary>
        /// The skill step alone on the caller's units (the user's with Auto ESP); IsRunning stays
        /// true until it ends.
        /// </summary>
        public void StartRunSkill(DataAccessor accessor, List<ObjectBase> targetList)
        {
            if (!this.isStarted)
            {
                this.isStarted = true;
                this.phase = Phase.CONFIRM_SKILL_AI;
                base.StartCoroutine(this.RunSkill(accessor, targetList));
            }
        }

        private IEnumerator RunSkill(DataAccessor accessor, List<ObjectBase> targetList)
        {
            for (int i = 0; i < targetList.Count; i++)
            {
                targetList[i].ai.ConfirmActive(accessor);
            }
            // Summoned units are discarded, and no move step follows.
            yield return base.StartCoroutine(this.ConfirmSkillAIMethod(accessor, targetList, units => { }));
            this.ResetStatus();
        }

        /// <summary>
        /// Uses the caller's list as given, with no dead-unit filter; Run sorts that list and
        /// appends summoned units to it in place.
        /// </summary>
        public void StartRun(DataAccessor accessor, List<ObjectBase> targetList, Infomation.PhaseID nextPhaseID = Infomation.PhaseID.INPUT)
        {
            if (!this.isStarted)
            {
                this.phaseID = nextPhaseID;
                base.StartCoroutine(this.Run(accessor, targetList));
            }
        }

        /// <summary>
        /// Each unit's move AI is started and confirmed in turn, and units that did not reserve a
        /// move are dropped. With isAllUpdate every remaining unit starts moving at once and the
        /// loop then waits for each; otherwise each unit moves and finishes before the next one
        /// starts.
        /// </summary>
        private IEnumerator UpdateMoveAI(DataAccessor accessor, List<ObjectBase> targetList, bool isAllUpdate)
        {
            // This is a copy, so removing units from it does not disturb the loop over targetList.
            List<ObjectBase> movingUnits = new List<ObjectBase>(targetList);
            ObjectBase unit = null;
            for (int i = 0; i < targetList.Count; i++)
            {
                unit = targetList[i];
                unit.ai.StartRunMoveAI(accessor);
                while (!unit.ai.isConfirmMoveAI)
                {
                    yield return null;
                }
                if (!unit.ai.isReserveMove)
                {
                    movingUnits.Remove(unit);
                }
            }
            if (isAllUpdate)
            {
                for (int i = 0; i < movingUnits.Count; i++)
                {
                    unit = movingUnits[i];
                    unit.ai.RunMoveAction();
                }
                for (int i = 0; i < movingUnits.Count; i++)
                {
                    unit = movingUnits[i];
                    while (unit.isMoving)
                    {
                        yield return null;
                    }
                    unit.UpdateGridPosition();
                }
            }
            else
            {
                for (int i = 0; i < movingUnits.Count; i++)
                {
                    unit = movingUnits[i];
                    unit.ai.RunMoveAction();
                    while (unit.isMoving)
                    {
                        yield return null;
                    }
                    unit.UpdateGridPosition();
                }
            }
        }

        /// <summary>
        /// NONE is the idle value that ResetStatus restores.
        /// </summary>
        [Serializable]
        private enum Phase
        {
            NONE,
            CONFIRM_SKILL_AI,
            ACTION_SKILL,
            CONFIRM_MOVE_AI,
            ACTION_MOVE_NORMAL,
            ACTION_MOVE_LARGE,
            FINISHED
        }
    }
}
