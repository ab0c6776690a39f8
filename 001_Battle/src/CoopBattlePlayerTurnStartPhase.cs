/*
 * Co-op player turn start phase that adds nothing to its base phase.
 */
using Battle.Multi;
using Battle.Multi.Network;
using Common.BattleTerrains;
using UnityEngine;

internal class CoopBattlePlayerTurnStartPhase : PlayerTurnStartPhase
{
	public CoopBattlePlayerTurnStartPhase()
	{
	}
}
