/*
 * Subclasses ActionDamage under a global-namespace name and adds no members.
 */
using UnityEngine;
using Battle;

public class BattleActionDamage : ActionDamage
{

}
