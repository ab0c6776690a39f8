namespace Battle.DebugSystem.Multi.DebugLogger
{
	/// <summary>
	/// Co-op battle trace: each RPC step is written to the engine log, with its data if given.
	/// </summary>
	public static class BattleLog
	{
		public static void Register(string text)
		{
			UnityEngine.Debug.Log("[BattleLog] " + text);
		}

		public static void Register(string text, string data)
		{
			UnityEngine.Debug.Log("[BattleLog] " + text + " " + data);
		}
	}
}
