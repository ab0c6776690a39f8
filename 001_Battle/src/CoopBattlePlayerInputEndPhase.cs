/*
 * Co-op battle input-end phase that inherits all its behaviour from PlayerTrunEndPhase unchanged.
 */
using Battle.Multi;
using static Battle.Infomation;
using page.multi;

class CoopBattlePlayerInputEndPhase : PlayerTrunEndPhase
{
}
