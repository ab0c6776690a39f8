using System;
using UnityEngine;

namespace LayoutEffect
{
	[Serializable]
	public class CurveVector
	{
		[SerializeField]
		protected AnimationCurve[] _curves;

		// ------------------------- properties begin
		public float Length
		{
			get
			{
				// An empty or unset array has length 0.
				if (_curves == null || IsEmpty())
					return 0.0f;

				float length = 0f;
				foreach (AnimationCurve curve in _curves)
				{
					// Skips null or keyless curves, so they add nothing to the length.
					if (curve == null || curve.keys.Length < 1)
						continue;
					int keyNum = curve.keys.Length - 1;
					// The last key's time is taken as the curve's end; for example, keys at 0 and
					// 1.5 give 1.5.
					float keyLength = curve.keys[keyNum].time;
					if (length < keyLength)
						length = keyLength;
				}
				return length;
			}
		}

		// ------------------------- properties end

		/// <summary>
		/// インデクサー プロパティ
		/// </summary>
		/// <param name="index">インデックス番号</param>
		public AnimationCurve this[int index]
		{
			get
			{
				return _curves[index];
			}
		}

		// ------------------------- methods begin
		/// <summary>
		/// AnimationCurveの配列を作る
		/// </summary>
		/// <param name="cnt">AnimationCurve数</param>
		public void CreateCurveArray(int cnt)
		{
			_curves = new AnimationCurve[cnt];
		}

		/// <summary>
		/// AnimationCurveを受け取る
		/// </summary>
		/// <param name="index">受け取る配列番号</param>
		/// <param name="curve">受け取るAnimationCurve</param>
		public void SetCurve(int index, AnimationCurve curve)
		{
			// Stores a copy of the keys, not the caller's curve.
			_curves[index] = new AnimationCurve(curve.keys);
		}

		/// <summary>
		/// AnimationCurve配列からデータを受け取る
		/// </summary>
		/// <param name="curves">受け取る配列</param>
		public void SetCurves(AnimationCurve[] curves)
		{
			// Keeps the given array itself, so the caller and this object share it.
			_curves = curves;
		}

		/// <summary>
		/// AnimationCurveを作る
		/// </summary>
		/// <param name="index">配列番号</param>
		private AnimationCurve CloneCurve(int index)
		{
			return new AnimationCurve(_curves[index].keys);
		}

		/// <summary>
		/// AnimationCurveのクローンを作る
		/// </summary>
		public AnimationCurve[] CloneCurves()
		{
			// Every slot must hold a curve, since cloning reads each one's keys.
			AnimationCurve[] curves = new AnimationCurve[_curves.Length];
			for (int i = 0; i < curves.Length; i++)
			{
				curves[i] = CloneCurve(i);
			}
			return curves;
		}

		/// <summary>
		///  AnimationCurveがあるかチェック
		/// </summary>
		public bool IsEmpty()
		{
			// Only slot 0 is checked; later slots may still be null. Throws if _curves is null.
			return _curves.Length <= 0 || _curves[0] == null;
		}

		/// <summary>
		/// 型変換用
		/// </summary>
		/// <param name="self">CurveVector型 対象</param>
		/// <param name="time">変換用時間</param>
		public static Vector3 ConvertVector3(CurveVector self, float time)
		{
			// Needs at least three curves, read in x, y, z order.
			return new Vector3(self[0].Evaluate(time), self[1].Evaluate(time), self[2].Evaluate(time));
		}
		// ------------------------- methods end
	}
}
