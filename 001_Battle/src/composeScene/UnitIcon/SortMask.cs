namespace composeScene.UnitIcon
{
	// The directory screen's sort keys, as SORT_MASK bits: category (unit type), rarity, directory
	// number, and the owned/unowned choices on HP, attack, weapon and move.
	public static class SortMask
	{
		public const int CATEGORY = SORT_MASK.UNIT_TYPE;
		public const int SORT_ASC = SORT_MASK.RARITY;
		public const int DESC = SORT_MASK.DIRECTORY_NO;
		public const int SEL_OWNED = SORT_MASK.HP;
		public const int SEL_UN = SORT_MASK.ATTACK;
		public const int COMP_OWNED = SORT_MASK.WEAPON;
		public const int COMP_UN = SORT_MASK.MOVE_VALUE;
	}

	// Opens the detail of an icon's unit (unique id, or unit id in the directory); false when there is none.
	public delegate bool ShowDatailMethod(int id);
}
