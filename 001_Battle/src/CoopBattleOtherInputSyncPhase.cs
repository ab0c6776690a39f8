/*
 * Co-op battle sync phase for other players' input, adding no members to OtherInputSyncPhase.
 */
using Battle;
using Battle.Multi;
using page.multi;

class CoopBattleOtherInputSyncPhase : OtherInputSyncPhase
{
}
