/*
 * Co-op battle player input phase, reusing PlayerInputPhase with no members of its own.
 */
using Battle.Multi;
using btl.scr;
using static Battle.Infomation;
using page.multi;

class CoopBattlePlayerInputPhase : PlayerInputPhase
{
}
