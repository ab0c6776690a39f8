/*
 * Event info view that adds nothing to its MenuEventInfoView base.
 */
using UnityEngine;

internal class PvPEventInfoView : PvP.Menu.MenuEventInfoView
{
}
