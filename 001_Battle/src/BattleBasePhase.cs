using UnityEngine;
using static Battle.Infomation;

/// <summary>
/// Empty subclass; all behaviour comes from Battle.Phase.
/// </summary>
internal class BattleBasePhase : Battle.Phase
{
}
