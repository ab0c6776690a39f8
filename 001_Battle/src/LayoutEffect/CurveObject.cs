namespace LayoutEffect
{
	using UnityEngine;

	/// <summary>
	/// カーブする画像を制御するクラス
	/// </summary>
	internal partial class CurveObject : MonoBehaviour
	{
		/// <summary>
		/// 画像のインデックス
		/// </summary>
		protected int objectIndex;
		/// <summary>
		/// 画像の総数
		/// </summary>
		protected int objectMax;
		/// <summary>
		/// 画像のサイズ
		/// </summary>
		protected float boundSize;

		/// <summary>
		/// アニメーションの終了時間
		/// </summary>
		protected float endTime;
		/// <summary>
		/// タイムスケール
		/// </summary>
		protected float timeScale = 1.0f;
		/// <summary>
		/// 終端座標
		/// </summary>
		protected Vector3 _endPoint = Vector3.zero;

		protected UIWidget widget;

		/// <summary>
		/// 経過時間
		/// </summary>
		public float timeCount;


		/// <summary>
		/// カーブトランスフォーム
		/// </summary>
		[SerializeField]
		protected CurveTransform curveTransform;

		/// <summary>
		/// 移動終了したか
		/// </summary>
		[SerializeField]
		protected bool _isFinishedMovePosition;

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name='transform'>
		/// トランスフォーム
		/// </param>
		/// <param name='objectIndex'>
		/// そのオブジェクトのインデックス
		/// </param>
		/// <param name='objectMax'>
		/// オブジェクトの総数
		/// </param>
		/// <param name='boundSize'>
		/// バウンドサイズ
		/// </param>
		/// <param name='timeScale'>
		/// タイムスケール
		/// </param>
		/// <param name='endTime'>
		/// アニメーションの終了時間
		/// </param>
		public void Initialize(CurveTransform transform, int objectIndex, int objectMax, float boundSize, float timeScale, float endTime)
		{
			this.objectIndex = objectIndex;
			this.objectMax = objectMax;
			this.boundSize = boundSize;
			this.timeScale = timeScale;
			this.endTime = endTime;

			// Sets the curve last, because computing the end point reads objectIndex, objectMax,
			// boundSize and endTime.
			this.SetCurveTransform(transform);
		}

		protected virtual void Start()
		{
			this._isFinishedMovePosition = false;

			// カーブを適応するオブジェクトに対してのみ
			var go = this.gameObject.GetComponentInChildren<UISprite>().gameObject;

			// Depth is written to the first UISprite found under this object, so one must exist
			// before LateUpdate runs.
			this.widget = go.GetComponent<UIWidget>();
		}

		protected virtual void LateUpdate()
		{
			// ローカル座標
			var localPosition = Vector3.zero;
			// Drawing order comes from the position curve each frame, so it follows the picture
			// along its path.
			var depth = 0;
			// 現在座標を取得
			var convertPosition = CurveVector.ConvertVector3(this.curveTransform.position, this.timeCount * this.timeScale);
			// ローカル座標に変換
			this.ConvertPoiont(convertPosition, out localPosition, out depth);

			// ローカル座標を変更
			this.transform.localPosition = localPosition;
			// Depthを変更
			this.widget.depth = depth;

			// Only x is checked, within 0.01 of the end point; once set, the flag is not cleared
			// here, even if the picture moves away again.
			if(Mathf.Abs(this._endPoint.x - localPosition.x) <= 0.01f){
                this._isFinishedMovePosition = true;
            }

			// An empty rotation or scale curve leaves the transform's current value untouched.
			if (!this.curveTransform.rotation.IsEmpty())
			{
				// 現在の回転を取得
				var convertQuaternion = CurveQuaternion.ConvertQuaternion(this.curveTransform.rotation, this.timeCount * this.timeScale);

				this.transform.localRotation = convertQuaternion;
			}

			if (!this.curveTransform.scale.IsEmpty())
			{
				// 現在の拡縮を取得
				var convertScale = CurveVector.ConvertVector3(this.curveTransform.scale, this.timeCount * this.timeScale);
				// 拡縮を変更
				this.transform.localScale = convertScale;
			}
		}

		/// <summary>
		/// 終端座標を計算する
		/// </summary>
		/// <returns>
		/// 終端座標
		/// </returns>
		/// <param name='index'>
		/// このオブジェクトのインデックス
		/// </param>
		/// <param name='max'>
		/// オブジェクトの総数
		/// </param>
		protected Vector3 CalculateEndPoint(int index, int max)
		{
			// 終端X座標
			var width = this.boundSize * (max - 1);
			// 現在座標を取得
			var position = CurveVector.ConvertVector3(this.curveTransform.position, this.endTime);
			// 終端座標を計算
			position.x = -width / 2.0f + index * this.boundSize;
			// Example: boundSize 100 and max 3 give width 200, so indexes 0, 1, 2 land at x -100,
			// 0 and 100, a row centred on zero.
			return position;
		}

		/// <summary>
		/// 終端の角度を計算する
		/// </summary>
		/// <returns>
		/// 終端の角度
		/// </returns>
		protected Vector3 CalculateEndRotate()
		{
			return CurveQuaternion.ConvertQuaternion(this.curveTransform.rotation, this.endTime).eulerAngles;
		}

		/// <summary>
		/// カーブベクトルにキーを追加する
		/// </summary>
		/// <param name='vec'>
		/// ベクトル
		/// </param>
		/// <param name='time'>
		/// 現在の時間
		/// </param>
		/// <param name='position'>
		/// 現在座標
		/// </param>
		protected void SetKeyFrame(CurveVector vec, float time, Vector3 position)
		{
			vec[0].AddKey(new Keyframe(time, position.x));
			vec[1].AddKey(new Keyframe(time, position.y));
			vec[2].AddKey(new Keyframe(time, position.z));
		}
		/// <summary>
		/// カーブベクトルのキーを削除する
		/// </summary>
		/// <param name='vec'>
		/// ベクトル
		/// </param>
		protected void RemoveLastKeyFrame(CurveVector vec)
		{
			for (int i = 0; i < 3; i++)
			{
				// Drops the final key of each of the three axis curves; each curve needs at least
				// one key.
				vec[i].RemoveKey(vec[i].length - 1);
			}
		}
		/// <summary>
		/// アニメーションカーブのキーの値を変更する
		/// </summary>
		/// <param name='curve'>
		/// カーブ
		/// </param>
		/// <param name='index'>
		/// キーインデックス
		/// </param>
		/// <param name='value'>
		/// 変更する値
		/// </param>
		protected void SetValue(AnimationCurve curve, int index, float value)
		{
			// The key is copied, removed and re-added because AnimationCurve keys are returned as
			// copies and editing one in place has no effect on the curve.
			var key = this.CopyToKeyFrame(curve.keys[index]);
			key.value = value;
			curve.RemoveKey(index);
			curve.AddKey(key);
		}
		/// <summary>
		/// キーフレームをキーフレームにコピーする
		/// </summary>
		/// <param name='origin'>
		/// コピー元
		/// </param>
		protected Keyframe CopyToKeyFrame(Keyframe origin)
		{
			return new Keyframe(origin.time, origin.value, origin.inTangent, origin.outTangent);
		}

		/// <summary>
		/// カーブトランスフォームをセットする
		/// </summary>
		/// <param name='transform'>
		/// トランスフォーム
		/// </param>
		public void SetCurveTransform(CurveTransform transform)
		{
			// カーブトランスフォームをセット
			this.curveTransform = transform.Clone();
			// 終端座標の計算
			this._endPoint = this.CalculateEndPoint(this.objectIndex, this.objectMax);
			// Reset so a curve swapped in mid-move is not reported finished from the previous
			// curve.
			this._isFinishedMovePosition = false;

			// 終端座標をセット
			this.SetValue(this.curveTransform.position[0], this.curveTransform.position[0].length - 1, this._endPoint.x);
		}

		/// <summary>
		/// 終了時間に達しているか
		/// </summary>
		/// <returns>
		/// <c>true</c>if 終了時間に達しているか; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='bias'>
		/// 終了になる時間
		/// </param>
		public bool IsEndTime(float bias)
		{
			// Finished once the given time reaches the curve transform's Length.
			return bias >= this.curveTransform.Length;
		}
	}
}
