using UnityEngine;
using Infomation;

/// <summary>
/// Empty subclass; all behaviour comes from Battle.Phase.
/// </summary>
internal class BattleBasePhase : Battle.Phase
{
}
