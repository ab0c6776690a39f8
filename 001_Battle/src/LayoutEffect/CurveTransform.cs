/*
 * Groups a clip name with position, rotation and scale curve sets, reporting their longest
 * duration and producing deep copies. Clone gives the copy new AnimationCurve objects rebuilt from
 * the source keys, so editing one copy leaves the other unchanged.
 */
using System;
using UnityEngine;

namespace LayoutEffect
{
	[Serializable]
	public class CurveTransform
	{
		/// <summary>
		/// AnimationClip名
		/// </summary>
		[SerializeField]
		public string clipName = string.Empty;

		/// <summary>
		/// 位置
		/// </summary>
		[SerializeField]
		public CurvePosition position = new CurvePosition();
		/// <summary>
		/// 回転
		/// </summary>
		[SerializeField]
		public CurveRotation rotation = new CurveRotation();
		/// <summary>
		/// スケール
		/// </summary>
		[SerializeField]
		public CurveScale scale = new CurveScale();

		/// <summary>
		/// 最大時間
		/// </summary>
		public float Length
		{
			get
			{
				// With every set empty this stays 0; e.g. position 1.5, rotation 2, scale 0.5
				// yields 2.
				float length = 0f;
				if (length < position.Length)
					length = position.Length;
				if (length < rotation.Length)
					length = rotation.Length;
				if (length < scale.Length)
					length = scale.Length;
				return length;
			}
		}

		/// <summary>
		/// コピー用
		/// </summary>
		public static CurveTransform Clone(CurveTransform src)
		{
			CurveTransform tex = new CurveTransform();
			tex.clipName = src.clipName;
			// Each source set must already hold a curves array, since CloneCurves reads its
			// length.
			tex.position.SetCurves(src.position.CloneCurves());
			tex.rotation.SetCurves(src.rotation.CloneCurves());
			tex.scale.SetCurves(src.scale.CloneCurves());
			return tex;
		}

		/// <summary>
		/// コピー用
		/// </summary>
		public CurveTransform Clone()
		{
			return Clone(this);
		}
	}
}
