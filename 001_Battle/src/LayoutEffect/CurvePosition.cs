/*
 * Vector curve set whose three curves target the local position x, y and z.
 */
using System;
using UnityEngine;

namespace LayoutEffect
{
	[Serializable]
	public class CurvePosition : CurveVector
	{
		public static string[] PROPERTY_NAMES = { "m_LocalPosition.x", "m_LocalPosition.y", "m_LocalPosition.z" };
	}
}
