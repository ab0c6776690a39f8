/*
 * Makes the composeScene layout manager available under the same name outside that namespace.
 */
using composeScene;

public class UnitObjectManager : composeScene.UnitObjectManager
{
}
