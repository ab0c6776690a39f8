/*
 * Declares AINormal as an AIBase subclass with no members of its own, plus an empty internal
 * subclass of it.
 */
namespace Battle.Unit
{
    public class AINormal : AIBase
    {
    }
}

internal class BattleUnitAINormal : Battle.Unit.AINormal
{
}
