using BattleLoad;
using Battle;

class BattleTrapManager : Battle.TrapManager {
	/// <summary>
	/// Adds no members of its own, so it behaves exactly like Battle.TrapManager.
	/// </summary>
	public BattleTrapManager() : base() {
	}
} // end of class
