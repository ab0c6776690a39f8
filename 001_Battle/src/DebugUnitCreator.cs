/*
 * Declares an empty internal subclass of UnitCreator that adds no members.
 */
using Common.DebugSystem;

internal class DebugUnitCreator : UnitCreator
{
}
