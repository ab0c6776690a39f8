/*
 * Adds nothing to Evolution; the empty constructor leaves all behavior to the base layout.
 */
using composeScene.Layout;

internal class UnitLayoutEvolution : Evolution
{
    public UnitLayoutEvolution()
    {
    }
}
