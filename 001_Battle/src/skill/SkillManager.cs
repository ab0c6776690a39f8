/*
 * Holds one SkillBase for a battle object: InitializeSkill creates and sets it up, and the
 * attack-phase entry and exit calls are forwarded to it.
 */
using System;
using UnityEngine;
using Battle;

namespace skill
{
    [Serializable]
    public class SkillManager
    {
        [SerializeField] protected SkillBase _skillBase;

        public SkillManager() { }

        public void InitializeSkill(ObjectBase baseObj, int skillId)
        {
            _skillBase = new SkillBase();
            _skillBase.Initialize(baseObj, skillId);
        }



        public SkillBase GetSkill()
        {
            return _skillBase;
        }

        /// <summary>
        /// Call after InitializeSkill, which is where this code assigns _skillBase.
        /// </summary>
        public void EnterAttackPhase() { _skillBase.EnterAttackPhase(); }
        public void ExitAttackPhase() { _skillBase.ExitAttackPhase(); }

    }


}
