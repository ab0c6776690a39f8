using UnityEngine;

namespace brivovio
{
	/// <summary>
	/// Touch positions and the short key query (second half of TBinput; the state is kept by
	/// Update in TBtimeAndInput.cs). Positions are screen pixels of UnityEngine.Input's touches.
	/// </summary>
	static public partial class TBinput
	{
		// A touch that ends within this distance (pixels) of where it began counts as a tap.
		const float TAP_DISTANCE = 20.0f;

		// Leaves pos unchanged when touch t is not down.
		static void GetTouchPosition(int t, ref Vector2 pos)
		{
			if (t < Input.touchCount)
			{
				pos = Input.touches[t].position;
			}
		}

		// True on the frame touch t begins.
		public static bool GetBeganPosition(int t, ref Vector2 pos)
		{
			if (!GetInputEnable() || t >= TOUCHMAX || !_TouchPhasebegan[t])
			{
				return false;
			}
			pos = _TouchTameStart[t];
			return true;
		}

		// True while touch t is down (began, moved or stationary), with its current position.
		public static bool GetMovePosition(int t, ref Vector2 pos)
		{
			UnityEngine.TouchPhase phase = GetTouchLawPhase(t);
			if (t >= TOUCHMAX || t >= Input.touchCount || phase == UnityEngine.TouchPhase.Ended || phase == UnityEngine.TouchPhase.Canceled)
			{
				return false;
			}
			GetTouchPosition(t, ref pos);
			return GetInputEnable();
		}

		// True on the frame touch t ends.
		public static bool GetEndPosition(int t, ref Vector2 pos)
		{
			if (!GetInputEnable() || t >= TOUCHMAX || !_TouchFlagEnd[t])
			{
				return false;
			}
			pos = _TouchPosition[t];
			return true;
		}

		// True on the frame touch t ends close to where it began.
		public static bool GetTap(int t, ref Vector2 pos)
		{
			if (!GetInputEnable() || t >= TOUCHMAX || !_TouchFlagEnd[t] || Vector2.Distance(_TouchTameStart[t], _TouchPosition[t]) > TAP_DISTANCE)
			{
				return false;
			}
			pos = _TouchPosition[t];
			return true;
		}

		// The key pressed with no modifier keys held.
		public static bool GetKeyDown(KEYPAGE page, KeyCode key)
		{
			return GetKeyDown(page, key, false, false, false, false);
		}
	}
}
