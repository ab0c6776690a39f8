/// <summary>
/// Internal subclass that adds nothing and inherits every behaviour of Battle.ConfirmContinuePhase
/// unchanged.
/// </summary>
internal class BattleConfirmContinuePhase : Battle.ConfirmContinuePhase
{
}
