/*
 * Vector curve set whose three curves target the local scale x, y and z.
 */
using System;
using UnityEngine;

namespace LayoutEffect
{
	/// <summary>
	/// スケール
	/// </summary>
	[Serializable]
	public class CurveScale : CurveVector
	{
		public static string[] PROPERTY_NAMES = { "m_LocalScale.x", "m_LocalScale.y", "m_LocalScale.z" };
	}
}
