/*
 * Declares a global-namespace internal subclass of AIManager that adds nothing.
 */
using Battle;

internal class BattleUnitAIManager : Battle.Unit.AIManager
{
};
