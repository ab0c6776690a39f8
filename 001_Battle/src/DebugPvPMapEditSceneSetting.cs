/*
 * Declares an empty public subclass of DebugSceneSetting that adds no members.
 */
using DebutTool;
using DebutTool.UnitCheckerItem;
using PvP.DebugSystem;

public class DebugPvPMapEditSceneSetting : DebugSceneSetting
{
}
