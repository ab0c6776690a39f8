// Stand-in for UnityEngine's SleepTimeout (engine not available here): the Screen.sleepTimeout constants.
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
