// Stand-in for the SmartBeat crash-report SDK: nothing is reported; only the enabled switch is kept.
using UnityEngine;

namespace SmartBeat
{
	public static class SmartBeat
	{
		public static bool enabled;
		public static void init(string apiKey, bool enable) { enabled = enable; }
		public static void onPause(bool pause) { }
		public static void enable() { enabled = true; }
		public static void disable() { enabled = false; }
		public static void HandleLog(string logString, string stackTrace, LogType type) { }
	}
}
