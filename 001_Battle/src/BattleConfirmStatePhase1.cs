/// <summary>
/// Public, empty subclass: runs the start-of-turn confirmation, then hands off to co-op startup or
/// input.
/// </summary>
public class BattleConfirmStatePhase1 : Battle.ConfirmStatePhase1
{
}
