/*
 * Declares an empty internal subclass of DebugManager that adds no members.
 */
using LitJson;
using Battle.Network;
using Battle.Modules;
using Battle;
using PvP;

internal class DebugPvPDataManager : DebugManager
{
}
