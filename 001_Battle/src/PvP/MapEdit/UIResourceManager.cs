/*
 * Provides a map-edit version of the battle UI manager, kept as a singleton in the inherited
 * instance field. CreateInstance hands back any existing instance and otherwise adds the component
 * to a given or new object. Initialize renames the map-edit UI root to MapEditCached before
 * running base initialization, then hides two resident in-game objects. Both
 * SearchMapEditUIInstantiate overloads look under that cached root, so they depend on Initialize
 * having run.
 */
using UnityEngine;

namespace PvP.MapEdit
{
	/// <summary>
	/// UIリソース管理(MapEdit用)
	/// </summary>
	public class UIResourceManager : UIMgr.BattleUIManager
	{
		const string CLASS_NAME = "UIResourceManager";

		GameObject mapEditCached = null;

		/// <summary>
		/// 唯一のインスタンスを取得する
		/// </summary>
		/// <param name="obj">コンポーネントを追加するオブジェクト</param>
		/// <returns></returns>
		public new static UIResourceManager CreateInstance(GameObject obj = null)
		{
			if (instance != null)
			{
				// If the stored instance is a different BattleUIManager subclass, the cast gives
				// null and no new instance is made.
				return instance as UIResourceManager;
			}

			if (obj == null)
			{
				// When no host object is given, a new object named CLASS_NAME holds the component.
				obj = new GameObject(CLASS_NAME);
			}
			instance = obj.AddComponent<UIResourceManager>();

			return instance as UIResourceManager;
		}

		/// <summary>
		/// インスタンスを取得する
		/// </summary>
		/// <returns></returns>
		public new static UIResourceManager GetInstance()
		{
			return GetInstance<UIResourceManager>();
		}

		/// <summary>
		/// インスタンスを取得する
		/// </summary>
		/// <returns></returns>
		public new static T GetInstance<T>() where T : UIMgr.BattleUIManager
		{
			return instance as T;
		}

		/// <summary>
		/// 初期化イベント
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			// After the rename, a later Find with this path no longer matches, so the root has to
			// be found before it is renamed.
			mapEditCached = GameObject.Find("2DUI/MapEditUI_Set01");
			mapEditCached.name = "MapEditCached";
			base.Initialize();

			// 常駐オブジェクトの表示設定
			if (UIMgr.BattleUIManager.Instance.INGameUIResident2())
			{
				GameObject obj;
				obj = UIMgr.BattleUIManager.Instance.SearchInGameUI(g_db.UIParam.get_ObjectName(286));							// 続けて出撃
				// Each object is switched off only when it was found and is currently active.
				if (obj && obj.activeSelf) { obj.SetActive(false); }
				obj = UIMgr.BattleUIManager.Instance.SearchInGameUI(g_db.UIParam.get_ObjectName(287));						// 次のミッションへ
				if (obj && obj.activeSelf) { obj.SetActive(false); }
			}
		}

		public GameObject SearchMapEditUIInstantiate(int index, bool isResidentUI = false)
		{
			return PackedSeekObject(mapEditCached, index, isResidentUI);
		}

		public GameObject SearchMapEditUIInstantiate(string objName, GameObject parent = null)
		{
			// A copy of the found object is reparented and activated; the template stays untouched.
			GameObject template = SearchObject(mapEditCached, objName);
			GameObject ret = (GameObject)Instantiate(template);
			// Instantiate adds "(Clone)" to the name, so the template name is restored to keep
			// later lookups by name matching.
			ret.name = template.name;
			if (parent != null)
			{
				ret.transform.parent = parent.transform;
			}
			ret.SetActive(true);
			return ret;
		}
	}
}
