// Missing own class: base of the PvP menu screens (on LayoutBase): the scene manager link, bundle loads, stand sprites, frame-out by menu, back key, error dialog.
using System;
using System.Collections;
using AttractInput;
using UnityEngine;

namespace PvP.Menu
{
	abstract class MenuBase : LayoutBase
	{
		protected SceneManager _sceneManager;

		public T SetupManager<T>(SceneManager manager) where T : MenuBase
		{
			_sceneManager = manager;
			// Stores the scene manager and returns this as T for chaining, or null if this is not
			// a T.
			return this as T;
		}

		public virtual IEnumerator SetupObject(DataManager dataManager, Action finishedCallback)
		{
			// The default setup only starts the frame-in with finishedCallback.
			StartFrameIn(finishedCallback);
			yield break;
		}

		public virtual void PreloadResource()
		{
		}

		protected virtual IEnumerator LoadBundleResource(int resourceId)
		{
			return LoadBundleResource(AttractUserInput.Singleton.GetUITool(), resourceId);
		}

		protected IEnumerator LoadBundleResource(UITool tool, int resourceId)
		{
			// Ends at once in editor debug, or when the bundle is already loaded.
			if (tool.IsEditorDebug() || tool.IsLoaded(resourceId)) yield break;
			bool done = false;
			tool.GetUIBundle().AddLoadQue(resourceId, () => done = true, false);
			while (!done && !tool.IsLoaded(resourceId)) yield return null;
		}

		protected IEnumerator LoadBundleResourceFromUnitId(int unitId)
		{
			return LoadBundleResourceFromUnitId(AttractUserInput.Singleton.GetUITool(), unitId);
		}

		protected IEnumerator LoadBundleResourceFromUnitId(UITool tool, int unitId)
		{
			// Unit ids of 0 or less, and units with no atlas label, load nothing.
			int label = unitId > 0 ? g_db.UnitParam.get_atlasBundleLabel(unitId) : 0;
			return label > 0 ? LoadBundleResource(tool, label) : NoLoad();
		}

		static IEnumerator NoLoad() { yield break; }

		// Starts the bundle load ahead of the screen that needs it.
		protected void PreloadBundleResource(int resourceId, TBCacheManager.PreloadType type)
		{
			// The load runs as a coroutine on this component, so Unity stops it if this object is
			// deactivated or destroyed.
			StartCoroutine(LoadBundleResource(resourceId));
		}

		protected void SetupUnitStandSprite(GameObject target, int unitId)
		{
			SetupUnitStandSprite(AttractUserInput.Singleton.GetUITool(), target, unitId);
		}

		protected void SetupUnitStandSprite(UITool tool, GameObject target, int unitId)
		{
			int label = unitId > 0 ? g_db.UnitParam.get_atlasBundleLabel(unitId) : 0;
			UISprite sprite = target.GetComponent<UISprite>();
			// Without an atlas label or a UISprite, the target is left unchanged.
			if (label <= 0 || sprite == null) return;
			GameObject atlas = tool.GetUIBundle().CreateBundleGameObjectFromTable(label);
			// If no atlas object is created, the sprite keeps its current atlas but still gets the
			// unit's large sprite name.
			if (atlas != null) sprite.atlas = atlas.GetComponent<UIAtlas>();
			sprite.spriteName = g_db.UnitParam.get_SpriteName_Large(unitId);
		}

		protected virtual void StartFrameOut(PvPMenuType nextMenu, Action callback)
		{
			// The default frame-out is the same whichever menu comes next.
			StartFrameOut(callback);
		}

		protected virtual void OnClickReturn()
		{
		}

		protected void SetupReturnCallback()
		{
			// Both calls do nothing until SetupManager has linked a scene manager.
			if (_sceneManager != null) _sceneManager.SetReturnCallback(OnClickReturn);
			SetActiveBackKey(true);
		}

		protected void SetActiveBackKey(bool flag)
		{
			if (_sceneManager != null) _sceneManager.SetActiveBackKey(flag);
		}

		protected IEnumerator ShowErrorDialog(NetworkManager.ResultData result, bool isOpenDialog, Error.DialogManage.ClosedCallback closedCallback)
		{
			return Error.DialogManage.ShowErrorDialog(this, result, isOpenDialog, closedCallback);
		}

		public virtual IEnumerator TutorialProcess(int commandId)
		{
			yield break;
		}

		protected virtual void Update()
		{
		}
	}
}
