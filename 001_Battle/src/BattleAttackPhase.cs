using UnityEngine;
using Infomation;

/// <summary>
/// Empty subclass; all behaviour comes from Battle.AttackPhase.
/// </summary>
internal class BattleAttackPhase : Battle.AttackPhase
{
}
