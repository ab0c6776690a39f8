/// <summary>
/// Global-namespace subclass of the multiplayer startup phase that adds no members.
/// </summary>
class CoopBattleStartupPhase : Battle.Multi.StartupPhase
{
}
