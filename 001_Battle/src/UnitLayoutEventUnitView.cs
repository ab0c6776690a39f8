/*
 * Adds nothing to EventUnitView; the empty constructor leaves all behavior to the base layout.
 */
using composeScene.Layout;

internal class UnitLayoutEventUnitView : EventUnitView
{
    public UnitLayoutEventUnitView()
    {
    }
}
