namespace zalvano
{
	/// <summary>
	/// Library log: info lines go to the engine log.
	/// </summary>
	public class Logger
	{
		public static void MLNLOG_INFO(string str)
		{
			UnityEngine.Debug.Log(str);
		}
	}
}
