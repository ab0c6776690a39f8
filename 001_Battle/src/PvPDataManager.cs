/// <summary>
/// Declares no members of its own, so it behaves exactly as PvP.DataManager.
/// </summary>
class PvPDataManager : PvP.DataManager
{
}
