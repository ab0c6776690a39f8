/*
 * Mission clear phase for battles, adding nothing to its base class.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using Battle;

internal class BattleMissionClearPhase : MissionClearPhase
{
    public BattleMissionClearPhase() : base()
    {
    }
}
