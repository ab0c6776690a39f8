/*
 * Empty subclass that inherits everything from ConfirmUnitInfomationView.
 */
using UnityEngine;
using PvP.MapEdit.Panel;
using Battle;
using PvP;
using PvP.MapEdit;

class PvPMapEditConfirmUnitInfomationView : ConfirmUnitInfomationView
{
}
