using System.Diagnostics;

namespace zalvano
{
	/// <summary>
	/// Monotonic millisecond clock shared by the library (Utility.LibraryTimer).
	/// </summary>
	public class LightTimer
	{
		private readonly Stopwatch m_Watch = Stopwatch.StartNew();

		public ulong GetMilliSecond() { return (ulong)m_Watch.ElapsedMilliseconds; }
	}
}
