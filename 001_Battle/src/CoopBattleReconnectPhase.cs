/*
 * Co-op reconnect phase that adds nothing to its base reconnect phase.
 */
using Battle.Multi;
using Battle.Multi.Network;
using HeartLoad;
using Holiday;
using UnityEngine;

internal class CoopBattleReconnectPhase : ReconnectPhase
{
	public CoopBattleReconnectPhase()
	{
	}
}
