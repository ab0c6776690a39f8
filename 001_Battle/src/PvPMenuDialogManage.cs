/// <summary>
/// Adds no members to the PvP menu dialog manager, so all its behavior is inherited unchanged.
/// </summary>
class PvPMenuDialogManage : PvP.Menu.DialogManage
{
}
