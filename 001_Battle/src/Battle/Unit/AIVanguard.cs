/*
 * Declares AIVanguard as an AIBase subclass with no members of its own, plus an empty internal
 * subclass of it.
 */
namespace Battle.Unit
{
    public class AIVanguard : AIBase
    {
    }
}

internal class BattleUnitAIVanguard : Battle.Unit.AIVanguard
{
}
