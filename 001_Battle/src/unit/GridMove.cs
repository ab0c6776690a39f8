namespace unit
{
	/// <summary>Move range of a unit: how each cell of the range is reached.</summary>
	public static class GridMove
	{
		public enum GRIDTYPE
		{
			NONE = 0,
			MOVE,			// reachable
			ATTACK,			// in weapon range from a reachable cell
			NONEINRANGE,	// outside the move range
		}
	}
}
