namespace Battle.DebugSystem
{
	/// <summary>Battle debug switches; isNeverSleep keeps the screen awake (DataAccessor.IsNeverSleep). Off in a release run.</summary>
	public static class DebugDataManager
	{
		public static bool isNeverSleep = false;
	}
}
