using System;
using UnityEngine;

namespace LayoutEffect
{
	/// <summary>
	/// Rotation
	/// </summary>
	[Serializable]
	public class CurveRotation : CurveQuaternion
	{
		/// <summary>
		/// Names local rotation components x, y, z, w, matching the order ConvertQuaternion
		/// evaluates its four curves.
		/// </summary>
		public static string[] PROPERTY_NAMES = { "m_LocalRotation.x", "m_LocalRotation.y", "m_LocalRotation.z", "m_LocalRotation.w" };
	}
}
