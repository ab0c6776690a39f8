/// <summary>
/// Declares an internal class that adds nothing to Battle.Multi.GameCommandManage.
/// </summary>
internal class BattleMultiGameCommand : Battle.Multi.GameCommandManage
{
}
