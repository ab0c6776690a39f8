/*
 * Declares an empty class that specializes ScrollManage for UnitData items and adds nothing.
 */
using Common.Menu;
using Common.Menu.Scroll;
using Common.Scene;
using PvP;
using PvP.DebugSystem;
using UICommon.ListEnumurator;

namespace DebutTool.UnitCheckerItem
{
    class UnitScrollManage : ScrollManage<UnitData>
    {
    }
}
