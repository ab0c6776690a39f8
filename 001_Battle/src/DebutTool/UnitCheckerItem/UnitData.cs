using Common.Menu.Scroll;

namespace DebutTool.UnitCheckerItem
{
    /// <summary>
    /// One entry of the unit checker's scroll list.
    /// </summary>
    class UnitData : DATA
    {
    }
}
