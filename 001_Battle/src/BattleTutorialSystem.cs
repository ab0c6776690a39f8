using Message;
using Battle;

/// <summary>
/// チュートリアル用サブシステム
/// </summary>
class BattleTutorialSystem : Battle.TutorialSystem {
	/// <summary>
	/// Adds no members of its own, so it behaves exactly like Battle.TutorialSystem.
	/// </summary>
	public BattleTutorialSystem() : base() {
	}
} // end of class
