/*
 * Declares an icon selector subclass that adds no members of its own.
 */
using UnityEngine;

using Common.Menu.Scroll;



internal class UnitLayoutIconSelector : composeScene.Layout.IconSelector
{
	
}
