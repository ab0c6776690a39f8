/*
 * An empty subclass that exposes Battle.MovePhase outside the namespace without adding behavior.
 */
using Battle;
using UnityEngine;
using Battle.StateAdditionalData;

public class BattleMovePhase : Battle.MovePhase
{
}
