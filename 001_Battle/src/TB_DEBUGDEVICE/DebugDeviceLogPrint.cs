using UnityEngine;

namespace TB_DEBUGDEVICE
{
	/// <summary>
	/// On-device debug log: present only when a debug build puts it in the scene (callers test
	/// Inst for null); _printLog switches the printing off.
	/// </summary>
	public class DebugDeviceLogPrint : MonoBehaviour
	{
		public static bool _printLog = true;

		public static DebugDeviceLogPrint Inst { get; private set; }

		void Awake() { Inst = this; }

		void OnDestroy() { if (Inst == this) Inst = null; }

		public void DebugPrintDeviceLog(string text)
		{
			if (_printLog) Debug.Log(text);
		}
	}
}
