/*
 * Enemy info view that adds nothing to its MenuEnemyInfoView base.
 */
using UnityEngine;

internal class PvPEnemyInfo : PvP.Menu.MenuEnemyInfoView
{
}
