namespace composeScene
{
	/// <summary>
	/// Bits of UnitComposeManager.currentFilterMask: one per unit category; ALL is every category,
	/// NOT_SELECT no filter chosen.
	/// </summary>
	public static class FILTER_MASK
	{
		public const int NOT_SELECT = 0;
		public const int ASSULT = 1;
		public const int HEAVY = 2;
		public const int SUPPORT = 4;
		public const int MEDIC = 8;
		public const int UNATTRIBUTED = 16;
		public const int ALL = 31;
	}
}
