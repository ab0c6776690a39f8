/*
 * Declares a global-namespace menu type that inherits MenuSelectMap unchanged.
 */
using System.Runtime.CompilerServices;
using PvP.Menu;

internal class PvPMapSelect : MenuSelectMap
{
}
