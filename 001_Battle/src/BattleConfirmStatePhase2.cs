/// <summary>
/// Internal subclass with an empty body; all behaviour comes from Battle.ConfirmStatePhase2.
/// </summary>
internal class BattleConfirmStatePhase2 : Battle.ConfirmStatePhase2
{

}
