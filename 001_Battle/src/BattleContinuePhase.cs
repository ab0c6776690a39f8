/// <summary>
/// Internal subclass that declares no members, so it behaves exactly like Battle.ContinuePhase.
/// </summary>
internal class BattleContinuePhase : Battle.ContinuePhase
{
}
