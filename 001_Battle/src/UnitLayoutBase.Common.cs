/*
 * Re-exposes the composeScene layout base in the global namespace and adds no members of its own.
 */
using UnityEngine;

public class UnitLayoutBase : composeScene.UnitLayoutBase
{
}
