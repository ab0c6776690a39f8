/*
 * Declares PvPMapEditObjectManager, an empty subclass that inherits all of ObjectManager's
 * behaviour.
 */
using PvP.MapEdit;

class PvPMapEditObjectManager : ObjectManager {
	public PvPMapEditObjectManager() { }
}
