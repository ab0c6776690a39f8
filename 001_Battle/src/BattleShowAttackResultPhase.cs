/*
 * An empty subclass that exposes Battle.ShowAttackResultPhase outside the namespace without
 * changing behavior.
 */
using Battle;
using UnityEngine;

public class BattleShowAttackResultPhase : Battle.ShowAttackResultPhase
{
}
