/*
 * An empty internal subclass of Battle.SkillPhase that adds no members or behavior.
 */
using Battle;
using UnityEngine;

internal class BattleSkillPhase : Battle.SkillPhase
{
}
