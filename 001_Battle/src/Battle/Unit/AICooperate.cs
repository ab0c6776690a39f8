/*
 * Declares AICooperate as an AIBase subclass with no members of its own, plus an empty internal
 * subclass of it.
 */
namespace Battle.Unit
{
    public class AICooperate : AIBase
    {
    }
}

internal class BattleUnitAICooperate : Battle.Unit.AICooperate
{
}
