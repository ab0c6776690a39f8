/// <summary>
/// Declares no members of its own, so it behaves exactly as PvP.MapEdit.GridCellManager.
/// </summary>
class PvPMapEditGridCellManager : PvP.MapEdit.GridCellManager
{
}
