/// <summary>
/// Debug output of the master-data loader.
/// </summary>
public static class CDebugCtrl
{
	public static void Warning(string message)
	{
		UnityEngine.Debug.LogWarning(message);
	}
}
