using System;
using UnityEngine;

namespace LayoutEffect
{
	[Serializable]
	public class CurveFloat
	{
		[SerializeField]
		protected AnimationCurve _curve;

		// ------------------------- methods begin

		/// <summary>
		/// AnimationCurveデータ受け取り
		/// </summary>
		/// <param name="curve">受け取るAnimationCurve</param>
		public void SetCurve(AnimationCurve curve)
		{
			// A null argument leaves the current curve unchanged.
			if (curve == null) return;
			// Copies the keys so later edits to the caller's curve do not change this one.
			_curve = new AnimationCurve(curve.keys);
		}

		/// <summary>
		/// AnimationCurveを作成
		/// </summary>
		public AnimationCurve CloneCurve()
		{
			// Throws when no curve is set; check IsEmpty first.
			return new AnimationCurve(_curve.keys);
		}

		/// <summary>
		/// AnimationCurveが無いかチェック
		/// </summary>
		public bool IsEmpty()
		{
			return _curve == null;
		}

		/// <summary>
		/// 変換用
		/// </summary>
		/// <param name="self">AnimationCurve</param>
		/// <param name="time">変換時間</param>
		public static float ConvertFloat(CurveFloat self, float time)
		{
			// An unset curve samples as 0 at every time instead of throwing.
			if (self.IsEmpty())
				return 0.0f;

			return self._curve.Evaluate(time);
		}

		// ------------------------- methods end
	}
}
