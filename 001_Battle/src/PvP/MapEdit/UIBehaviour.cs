using UnityEngine;

namespace PvP.MapEdit
{
	/// <summary>
	/// UI用ビヘイビア
	/// </summary>
	public class UIBehaviour : Battle.BattleBehaviour
	{
		public UIBehaviour() { }

		/// <summary>
		/// フォント設定を行なう
		/// </summary>
		/// <param name="obj">ターゲットオブジェクト</param>
		protected static void AttachFont(GameObject obj)
		{
			UIResourceManager.Instance.SettingRodinFont(obj);
		}

		/// <summary>
		/// UI要素がヒットするか確認する
		/// </summary>
		/// <param name="ui">UIWidget</param>
		/// <param name="touchPoint">タッチ座標</param>
		/// <returns>判定結果</returns>
		public static bool ConfirmHit(UIWidget ui, Vector2 touchPoint)
		{
			return ConfirmHit(ui.gameObject.layer, ui.gameObject.collider, touchPoint);
		}

		/// <summary>
		/// UI要素がヒットするか確認する
		/// </summary>
		/// <param name="obj">GameObject</param>
		/// <param name="touchPoint">タッチ座標</param>
		/// <returns>判定結果</returns>
		public static bool ConfirmHit(GameObject obj, Vector2 touchPoint)
		{
			return ConfirmHit(obj.layer, obj.collider, touchPoint);
		}

		/// <summary>
		/// UI要素がヒットするか確認する2
		/// </summary>
		/// <param name="layerName">レイヤ名</param>
		/// <param name="collider">判定するコライダ</param>
		/// <param name="touchPoint">タッチ座標</param>
		/// <returns>判定結果</returns>
		protected static bool ConfirmHit(string layerName, Collider collider, Vector2 touchPoint)
		{
			return ConfirmHit(LayerMask.NameToLayer(layerName), collider, touchPoint);
		}

		/// <summary>
		/// UI要素がヒットするか確認する2
		/// </summary>
		/// <param name="layer">当たり判定を行うべきレイヤ(NGUI側から渡されるレイヤ)</param>
		/// <param name="collider">判定するコライダ</param>
		/// <param name="touchPoint">タッチ座標</param>
		/// <returns>判定結果</returns>
		protected static bool ConfirmHit(int layer, Collider collider, Vector2 touchPoint)
		{
			// Layer 0 or a missing collider always counts as a miss, before any camera lookup.
			if (layer == 0 || collider == null)
			{
				return false;
			}

			Camera uiCamera = NGUITools.FindCameraForLayer(layer);	// レイヤから抽出してくる
			Ray ray = uiCamera.ScreenPointToRay(touchPoint);		// レイを飛ばす
			RaycastHit hit;

			// The ray only reaches 1000 units, so a collider farther than that from the UI camera
			// is never hit.
			if (collider.Raycast(ray, out hit, 1000.0f))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// レイヤー名をセットする
		/// </summary>
		/// <param name="layerName">レイヤ名</param>
		public void SetLayerName(string layerName)
		{
			SetLayerName(this.gameObject, layerName);
		}

		/// <summary>
		/// レイヤー名をセットする
		/// </summary>
		/// <param name="obj">ターゲットオブジェクト</param>
		/// <param name="layerName">レイヤ名</param>
		public static void SetLayerName(GameObject obj, string layerName)
		{
			// Sets the layer on this object and recursively on every descendant, so the hit tests
			// find the same camera for the whole hierarchy.
			obj.layer = LayerMask.NameToLayer(layerName);
			Transform child = null;
			for (int i = 0 ; i < obj.transform.childCount ; ++i)
			{
				child = obj.transform.GetChild(i);
				SetLayerName(child.gameObject, layerName);
			}
		}

		/// <summary>
		/// 画像数値調整
		/// </summary>
		/// <param name="sprite">スプライト</param>
		/// <param name="value">数値</param>
		/// <param name="numCount">桁数</param>
		protected void SetupSpriteNumber(UISprite sprite, int value, int numCount = 3)
		{
			string name = sprite.spriteName;
			// The last numCount characters of the sprite name are treated as the digit suffix and
			// replaced. For example, "num_005" with value 12 and numCount 3 becomes "num_012".
			name = name.Remove(name.Length - numCount, numCount);	// 桁数分削る
			// With numCount 3 this builds the format "D03", which zero-pads the value to three
			// digits. A value with more digits than numCount makes the name longer.
			string format = string.Format("D0{0}", numCount);
			sprite.spriteName = name + value.ToString(format);
		}

		/// <summary>
		/// 汎用デリゲートの型定義
		/// </summary>
		public delegate void DefaultDelegate();
	}
}
