using UnityEngine;
using static Battle.Infomation;

/// <summary>
/// Empty subclass; all behaviour comes from Battle.AttackPhase.
/// </summary>
internal class BattleAttackPhase : Battle.AttackPhase
{
}
