/*
 * Gathers small helpers: debug-only log calls, lock hooks with empty bodies, hex formatting, time
 * since 1970, a millisecond stopwatch timer and integer wrap and clamp helpers.
 */
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using LZ4s;

namespace zalvano
{
public class Utility
{
	protected static DateTime	m_BaseTime = new DateTime(1970, 1, 1);

	/// <summary>
	/// Calls to these methods are compiled only when the "Debug" symbol is defined.
	/// </summary>
	[Conditional("Debug")] public static void DNALOG_DNA_DEBUG_RT (string str, params object[] param) { UnityEngine.Debug.Log(str); }
	[Conditional("Debug")] public static void DNALOG_DNA_NOTICE_RT (string str, params object[] param) { UnityEngine.Debug.Log(str); }
	[Conditional("Debug")] public static void DNALOG_DNA_WARNING_RT (string str, params object[] param) { UnityEngine.Debug.Log(str); }
	[Conditional("Debug")] public static void ZALVANO_TRACE_LOG (string str, params object[] param) { UnityEngine.Debug.Log(str); }

	public static void THREAD_SAFE_LOCK (int mtx)		{ }
	public static void THREAD_SAFE_UNLOCK  (int mtx)	{  }

	public static void THREAD_SAFE_CANCELABLE_LOCK  (int mtx) {  }
	public static void THREAD_SAFE_CANCELABLE_UNLOCK  () {  }

// internal Utility function
// RWLock
	public static void THREAD_SAFE_RWLOCK_LOCK_WRITE (int mtx)	{ }
	public static void THREAD_SAFE_RWLOCK_UNLOCK (int mtx)	{ }
	public static void THREAD_SAFE_RWLOCK_LOCK_READ (int mtx)	{ }

// Utility function

	/*-	binary to hashcode	-*/
	public static string ByteToHex (ref byte[] bt) {
		// Each byte becomes two uppercase hex digits, so {0x0A, 0xFF} gives "0AFF"; an empty array
		// gives "".
		string s = "";
		for(int i = 0; i < bt.Length; i++) {
			s += string.Format("{0:X2}", bt[i]);
		}
		return s;
	}

	public static string ToHex (uint value) {
		// Lowercase and not zero-padded, so 255 gives "ff".
		return value.ToString("x");
	}
	public static string ToHex (ulong value) {
		return value.ToString("x");
	}

	static LightTimer m_LibraryTimer = null;
	public static LightTimer LibraryTimer {
		get {
			// The timer is created on first access and reused after that.
			if(m_LibraryTimer == null) {
				m_LibraryTimer = new LightTimer();
			}
			return m_LibraryTimer;
		}
	}

	/**
	 * @brief get nanoseconds elapsed since 1970-01-01 (UTC)
	 * @return nanoseconds since the base time
	**/
	public static ulong GetNanoSecond()
	{
		var nanosec =  (UInt64) ((DateTime.UtcNow - m_BaseTime).TotalSeconds * 1000000000.0);
		return nanosec;
	}

	public static ulong GetMicroSecond()
	{
		var microsec = GetNanoSecond() / 1000;
		return microsec;
	}

	public static ulong GetSecond()
	{
		// Dividing microseconds by 1,000,000 gives whole seconds since 1970.
		var millisec =  GetMicroSecond() / 1000000;
		return millisec;
	}
}

/*============================= Timer class ===============================*/

public class MilliSecTimer
{
    private  long m_Elapse;

    private System.Diagnostics.Stopwatch m_StopWatch;

    public MilliSecTimer()
    {
        m_StopWatch = new System.Diagnostics.Stopwatch();
        m_Elapse = 0;
    }

    public void Start()
    {
        m_StopWatch.Reset();
        m_StopWatch.Start();
        m_Elapse = 0;
    }

    public long GetTick()
    {
        m_StopWatch.Stop();
        // Adds the ticks since the last restart, then restarts, so the total counts from Start.
        m_Elapse += m_StopWatch.Elapsed.Ticks ;
        m_StopWatch.Reset();
        m_StopWatch.Start();
        // The total is converted from ticks to milliseconds, so 15,000 ticks gives 1 ms.
        return m_Elapse / TimeSpan.TicksPerMillisecond;
    }
}

public class IntegerUtility
{
	public static int Loop(int num, int diff, int minimum, int maximum)
	{
		int ans = num + diff;
		// Wraps into [minimum, maximum) once: with 0 and 5, 0 + -1 gives 5 - (0 - -1) = 4, and 4 +
		// 2 gives 0 + (6 - 5) = 1.
		if (ans < minimum)
		{
			ans = minimum-ans;
			ans = maximum-ans;
		}
		else if (ans >= maximum)
		{
			ans -= maximum;
			ans = minimum+ans;
		}
		return ans;
	}

	public static int Clamp(int num, int minimum, int maximum)
	{
		if (num < minimum)
		{
			num = minimum;
		}
		// The maximum is exclusive, so 9 with 0 and 5 gives 4; this check runs last, so it wins
		// when maximum <= minimum.
		if (num >= maximum)
		{
			num = maximum - 1;
		}
		return num;
	}
}
}
