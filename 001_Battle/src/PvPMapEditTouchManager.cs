/*
 * Declares PvPMapEditTouchManager, an empty subclass that inherits all of TouchManager's
 * behaviour.
 */
using PvP.MapEdit;

class PvPMapEditTouchManager : TouchManager {
	public PvPMapEditTouchManager() { }
}
