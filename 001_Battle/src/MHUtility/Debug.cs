namespace MHUtility
{
	/// <summary>
	/// Log wrapper named by REM_RENLANO_Base; writes through UnityEngine.Debug.
	/// </summary>
	public static class Debug
	{
		public static void Log( object message )
		{
			UnityEngine.Debug.Log( message );
		}
	}
}
