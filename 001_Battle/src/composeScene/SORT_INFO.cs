namespace composeScene
{
	// Per sort key (CURRENT_SORT order, the bits of SORT_MASK): its button text and whether it starts ascending.
	public static class SORT_INFO
	{
		public static readonly bool[] DEFAULT_ORDERS = { true, false, false, true, false, false, false, false, false, true, true, false };
		public static readonly string[] TEXTS = { "Type", "HP", "ATK", "Weapon", "Move", "Charisma", "Level", "Rarity", "Time", "No.", "Ability", "Lock" };
	}
}
