/*
 * Keeps a reference-counted registry of asset-bundle resources keyed by integer asset label, with
 * each request tagged by a LoadCategory. Callers first register requests through
 * SetLoadResourceByUnitAssetBundleLabel (directly or via LoadCommon, LoadStageBG and LoadUnit) and
 * receive _LoadCategoryHandle values, but nothing loads until LoadResourceByInputLoadCaregory
 * attaches a Loader to each matching resource. The Loader's coroutine fetches up to five
 * dependency bundles and then the main bundle. Callers poll CheckFinish... for completion and read
 * results with GetLoadResourceByUnitAssetBundleLabel. Unloading releases handles, and a resource
 * whose reference count drops to zero has its bundles closed and is dropped from the registry.
 * InitializeLoad, run from Start, must come before any registration because it creates the
 * collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace BattleLoad
{
	//---------------------------------------
	public class BattleLoadManager : TBsingletonMonoBehaviour<BattleLoadManager>
	{
		/// <summary>
		/// Set false in Awake and true one frame after Start has built the collections.
		/// </summary>
		[SerializeField]
		bool					_flagInitialized;

		//---------------------------------------
		[SerializeField]
		List<_LoadCategoryHandle>	_listLoadCategoryHandle;

		/// <summary>
		/// Holds one _ResourceHandle per non-zero label, so every request for the same label shares
		/// it. _dicAssetBundleList below holds the same values in a serializable list, and both are
		/// added to and removed from together.
		/// </summary>
		Dictionary<int, _ResourceHandle>	_dicAssetBundle;
		[SerializeField]
		List<_ResourceHandle>				_dicAssetBundleList;

		//---------------------------------------
		public bool IsInitialized{ get{ return _flagInitialized; } }

		//---------------------------------------
		int[] mNpcType
		{
			// Builds a new array on each read. These are the three labels LoadCommon registers.
			get{ return new int[] {35, 36, 38}; }
		}

		//==========================
		// Unityイベント系
		//==========================
		void Awake()
		{
			// A duplicate component removes only itself, not its GameObject. The surviving
			// instance persists across scene loads.
			if (this != TBsingletonMonoBehaviour<BattleLoadManager>.Instance) {
				GameObject.Destroy(this);
				return;
			}
			GameObject.DontDestroyOnLoad(gameObject);
			_flagInitialized = false;
		}

		/// <summary>
		/// Runs as a coroutine so IsInitialized turns true only on the frame after the collections
		/// exist.
		/// </summary>
		IEnumerator Start()
		{
			InitializeLoad();
			yield return null;
			_flagInitialized = true;
		}

		//==========================
		// 実態生成
		//==========================
		static public BattleLoadManager CreateInstance()
		{
			// Returns the existing singleton if there is one. Otherwise it creates a new
			// GameObject, and AddComponent runs Awake at once.
			if (TBsingletonMonoBehaviour<BattleLoadManager>.Instance == null) {
				GameObject obj = new GameObject("BattleLoadManager");
				BattleLoadManager mgr = obj.AddComponent<BattleLoadManager>();
				return mgr;
			} else {
				return TBsingletonMonoBehaviour<BattleLoadManager>.Instance;
			}
		}

		//==========================
		// ロード管理
		//==========================
		// 共通ロード
		public void LoadCommon()
		{
			// Only registers requests under BATTLE. Loading starts later through
			// LoadResourceByInputLoadCaregory.
			foreach (int iNpcType in mNpcType) {
				SetLoadResourceByUnitAssetBundleLabel(iNpcType, LoadCategory.BATTLE);
			}
		}
		/// <summary>
		/// ロード開始
		/// </summary>
		/// <param name="iStageBg">playMakerのstage予定グローバル変数のindex</param>
		public void LoadStageBG(int iStageBg)
		{
			// Registers the stage's front and ground labels. A label of 0 just yields an empty
			// handle.
			int iBGFrontAssetBundle = g_db.MissionStageBGType.get_frontABLabel(iStageBg);
			SetLoadResourceByUnitAssetBundleLabel(iBGFrontAssetBundle, LoadCategory.BATTLE);
			int iBGGroundAssetBundle = g_db.MissionStageBGType.get_groundABLabel(iStageBg);
			SetLoadResourceByUnitAssetBundleLabel(iBGGroundAssetBundle, LoadCategory.BATTLE);
		}

		//=============================================================
		public List<_LoadCategoryHandle> LoadUnit(int unitNo){
			return LoadUnit (unitNo, LoadCategory.BATTLE);
		}
		//=============================================================
		//=============================================================
		public List<_LoadCategoryHandle> LoadUnit(int unitNo, LoadCategory loadCategory){
			// Returns 11 handles in a fixed order: model, four face textures, shadow, four weapon
			// slots, and animation controller. Entries whose label is 0 are empty handles.
			// Repeated labels, such as two weapons of one category, share one resource but each
			// adds a reference.
			List<_LoadCategoryHandle> pList = new List<_LoadCategoryHandle>();
			//=============================================================
			DBaccessor.UNITPARAM unitParam = g_db.UnitParam [unitNo];
			//=============================================================
			_LoadCategoryHandle pHnd =
				SetLoadResourceByUnitAssetBundleLabel(g_db.UnitModelRelatedParam.get_unitModelAssetBundleLabel(unitParam.unitModelRelatedLabel), loadCategory);
			pList.Add(pHnd);
			//=============================================================
			for (int cnt = 0; cnt < 4; cnt++) {
				_LoadCategoryHandle pHndForTex =
					SetLoadResourceByUnitAssetBundleLabel(g_db.UnitModelRelatedParam.get_texFaceAssetBundleLabel(unitParam.unitModelRelatedLabel, cnt), loadCategory);
				pList.Add(pHndForTex);
			}
			//=============================================================
			_LoadCategoryHandle pHndShadow =
				SetLoadResourceByUnitAssetBundleLabel(g_db.UnitModelRelatedParam.get_shadowAssetBundleLabel(unitParam.unitModelRelatedLabel), loadCategory);
			pList.Add(pHndShadow);
			//=============================================================
			for (int cnt = 0; cnt < 4; cnt++) {
				// Maps weapon slot cnt to that weapon's category and then to the category's bundle
				// label.
				int weaponCategory = g_db.WeaponParam.get_weaponCategory(g_db.UnitParam.get_weapons(unitNo, cnt));
				_LoadCategoryHandle pHndWaepon =
					SetLoadResourceByUnitAssetBundleLabel(g_db.WeaponCategory.get_assetsBundleLabel(weaponCategory), loadCategory);
				pList.Add(pHndWaepon);
			}
			//=============================================================
			_LoadCategoryHandle HndAc =
				SetLoadResourceByUnitAssetBundleLabel(g_db.UnitCategory.get_unitAnimationControllerLabel(unitParam.unitCategoryLabel), loadCategory);
			pList.Add(HndAc);
			//=============================================================
			return pList;
		}


		//=============================================================
		public void LoadResourceByBATTLECaregory()
		{
			LoadResourceByInputLoadCaregory(LoadCategory.BATTLE);
		}
		//=============================================================
		public bool CheckFinishLoadByBATTLECaregory()
		{
			// Queries the singleton rather than this object.
			return Instance.CheckFinishLoadByInputLoadCaregory(LoadCategory.BATTLE);
		}
		//=============================================================
		public void UnloadResourceByBATTLECaregory()
		{
			UnloadResourceByInputLoadCaregory(LoadCategory.BATTLE);
		}


		//=============================================================
		// バトル用資源ロード予定 生成
		public void InitializeLoad()
		{
			// Replaces all three collections, so calling it again forgets every registered handle
			// without closing any bundle.
			_dicAssetBundle = new Dictionary<int, _ResourceHandle>();
			_listLoadCategoryHandle = new List<_LoadCategoryHandle>();
			_dicAssetBundleList = new List<_ResourceHandle> ();
		}
		//=============================================================
		// ロード予定 追加（ロードは開始されていない）
		public _LoadCategoryHandle SetLoadResourceByUnitAssetBundleLabel(int assetLabel, LoadCategory loadCategory)
		{
			return SetLoadResource(assetLabel, loadCategory);
		}
		//=============================================================
		private _LoadCategoryHandle SetLoadResource(int assetLabel, LoadCategory loadCategory)
		{
			// Label 0 gives a handle with a null resource that is never added to the list. The
			// finish check treats it as done, and load and unload ignore it.
			if (assetLabel == 0) {
				return _LoadCategoryHandle.CreateNone();
			}
			_ResourceHandle pResourceHandle = null;
			// Example: registering label 12 twice under BATTLE creates one _ResourceHandle with
			// two references and adds two list entries. Unloading one of them keeps the bundles
			// open.
			if (_dicAssetBundle.ContainsKey(assetLabel)) {
				pResourceHandle = _dicAssetBundle[assetLabel];
			} else {
				pResourceHandle = new _ResourceHandle(assetLabel);
				_dicAssetBundle.Add(assetLabel, pResourceHandle);
				_dicAssetBundleList.Add (pResourceHandle);
			}
			// If the shared resource is already loading or finished, the new handle does not
			// restart it and reports finished as soon as the resource does.
			_LoadCategoryHandle pLoadCategoryHandle = new _LoadCategoryHandle(pResourceHandle, loadCategory);
			_listLoadCategoryHandle.Add(pLoadCategoryHandle);
			pResourceHandle.AddRef(pLoadCategoryHandle);
			return pLoadCategoryHandle;
		}

		//=============================================================
		// 指定されたロードカテゴリのロード完了を確認
		public bool CheckFinishLoadByInputLoadCaregory(LoadCategory loadCategory)
		{
			LoadCategory i_loadCategory = loadCategory;
			// Matching goes through isEqual because each LoadCategory property builds a new
			// object, so reference equality would never match. An empty selection makes TrueForAll
			// return true.
			List<_LoadCategoryHandle> pList = _listLoadCategoryHandle.FindAll(a => LoadCategory.isEqual(i_loadCategory, a._loadCategory));
			return pList.TrueForAll(a => CheckFinishLoadByHandle(a));
		}
		//------------------------------------------------------
		public bool CheckFinishLoadByHandle(_LoadCategoryHandle pLoadCategoryHandle)
		{
			// An empty handle from label 0 counts as finished.
			if (pLoadCategoryHandle._pResourceHandle == null) {
				return true;
			}

			_ResourceHandle pResource = pLoadCategoryHandle._pResourceHandle;
			return pResource.GetFinish();
		}

		//=============================================================
		// 指定されたロードカテゴリのロードを開始
		public void LoadResourceByInputLoadCaregory(LoadCategory loadCategory)
		{
			LoadCategory i_loadCategory = loadCategory;

			//----------------
			List<_LoadCategoryHandle> pList = _listLoadCategoryHandle.FindAll(a => LoadCategory.isEqual(i_loadCategory, a._loadCategory));
			foreach (_LoadCategoryHandle pLoadCategoryHandle in pList) {
				LoadResourceByHandle(pLoadCategoryHandle);
			}
		}
		//------------------------------------------------------
		public void LoadResourceByHandle(_LoadCategoryHandle pLoadCategoryHandle)
		{
			if (pLoadCategoryHandle._pResourceHandle == null) {
				return;
			}

			// Several handles can point at one resource, so this flag keeps a second Loader from
			// being created for it.
			if (pLoadCategoryHandle._pResourceHandle.GetLoadingFlag()) {
				return;
			}
			pLoadCategoryHandle._pResourceHandle.SetLoading();
		}


		//=============================================================
		// バトル開始とともに 指定されたカテゴリのアンロードを開始
		public void UnloadResourceByInputLoadCaregory(LoadCategory loadCategory, bool WhenSceneChange = false)
		{
			LoadCategory i_loadCategory = loadCategory;
			//---------------
			List<_LoadCategoryHandle> pList = _listLoadCategoryHandle.FindAll(a => LoadCategory.isEqual(i_loadCategory, a._loadCategory));
			for (int cnt = 0; cnt < pList.Count; cnt++) {
				UnloadResourceByHandle(pList[cnt], WhenSceneChange);
			}
		}

		public void UnloadResourceByHandle(_LoadCategoryHandle pLoadCategoryHandle, bool WhenSceneChange = false)
		{
			if (pLoadCategoryHandle._pResourceHandle == null)
			{
				return;
			}

			// Handles are structs, so Contains and Remove compare their fields: the resource
			// reference and the LoadCategory object reference. A copy of a returned handle
			// therefore matches, and unloading the same handle twice reaches the warning branch.
			if (_listLoadCategoryHandle.Contains(pLoadCategoryHandle))
			{
				_ResourceHandle pResource = pLoadCategoryHandle._pResourceHandle;
				pResource.Release(pLoadCategoryHandle);

				// When the last reference goes, the main bundle and every dependency bundle opened
				// so far are closed. The Loader is then stopped and the label is dropped, so a
				// later request for it builds a fresh _ResourceHandle.
				if (pResource.GetRef() <= 0)
				{
					//-----------
					// Unload
					Debug.Log("battleLoadManager remove :"+pResource._assetLabelName_debug);
					if (pResource._mainBundleHandle != null)
					{
						brivovio.TBassetBundleManager.CloseHandle(pResource._mainBundleHandle, WhenSceneChange);
						Debug.Log("unload AssetLabel "+pResource._assetLabelName_debug);
					}
					foreach(TBassetBundleHandle handle in pResource._bundleHandleList)
					{
						if (handle != null) { 
							brivovio.TBassetBundleManager.CloseHandle(handle, WhenSceneChange);
							Debug.Log("unload : "+handle.GetHandle().key+" in AssetLabel "+pResource.GetAssetLabel());
						}
					}
					//---
					pResource.StopLoading();
					_dicAssetBundle.Remove(pResource.GetAssetLabel());
					_dicAssetBundleList.Remove (pResource);
				}

				//-------
				_listLoadCategoryHandle.Remove (pLoadCategoryHandle);
			} 
			else 
			{
				Debug.LogWarning("notice : Input Handle was unloaded in more one time");
			}
		}

		//=============================================================
		//=============================================================
		private UnityEngine.Object GetLoadResource(int strListFileName)
		{
			// Returns only the main loaded object. The result is null when the label is not
			// registered or while its Loader has not yet finished.
			if (_dicAssetBundle.ContainsKey(strListFileName))
			{
				_ResourceHandle pResourceHandle = _dicAssetBundle[strListFileName];
				return pResourceHandle._loadedObject;
			}
			return null;
		}

		//=============================================================
		public UnityEngine.Object GetLoadResourceByUnitAssetBundleLabel(int assetLabel)
		{
			string nameListFile = g_db.UnitAssetBundleDependenciesData.get_mainName(assetLabel);
			// The lookup is keyed by the label itself.
			return GetLoadResource(assetLabel);
		}

		//=============================================================
		// 内部クラス
		//=============================================================
		[System.Serializable]
		public class _ResourceHandle
		{
			/// <summary>
			/// Shows "label:name", and after AddRef or Release it also shows the current reference
			/// count.
			/// </summary>
			[SerializeField]
			public string						_assetLabelName_debug;

			[SerializeField]
			int									_iAssetLabel;
			[SerializeField]
			public TBassetBundleHandle			_mainBundleHandle;
			[SerializeField]
			public List<TBassetBundleHandle>	_bundleHandleList;
			//---------------------
			[SerializeField]
			bool								_loadingFlag;
			[SerializeField]
			bool								_finish;
			//---------------------
			[SerializeField]
			public UnityEngine.Object			_loadedObject;
			[SerializeField]
			public List<UnityEngine.Object>		_loadedObjectList;

			/// <summary>
			/// The reference count is this list's length, with one entry per registration.
			/// </summary>
			List<_LoadCategoryHandle>			_pRefListForRelease;
			//-------------------
			[SerializeField]
			GameObject							_loaderObj;
			//==========================
			public _ResourceHandle(int iAssetLabel)
			{
				_iAssetLabel = iAssetLabel;
				_assetLabelName_debug = _iAssetLabel + ":" + g_db.UnitAssetBundleDependenciesData.get_labelName (_iAssetLabel);
				//-------------
				_bundleHandleList = new List<TBassetBundleHandle>();
				_loadingFlag = false;
				_finish = false;
				//-------------
				_loadedObject = null;
				_loadedObjectList = new List<UnityEngine.Object>();
				//---------------
				_pRefListForRelease = new List<_LoadCategoryHandle>();
			}
			//-----------------------
			public void AddRef(_LoadCategoryHandle refFlag)
			{
				_pRefListForRelease.Add(refFlag);

				_assetLabelName_debug = _iAssetLabel + ":" + g_db.UnitAssetBundleDependenciesData.get_labelName (_iAssetLabel) + " ref:"+GetRef();
			}
			//-----------------------
			public void Release(_LoadCategoryHandle refFlag)
			{
				// A handle that is not in the list leaves the count unchanged and logs an error.
				if (!_pRefListForRelease.Remove (refFlag))
				{
					Debug.LogError("notice : release is faild");
				}
				
				_assetLabelName_debug = _iAssetLabel + ":" + g_db.UnitAssetBundleDependenciesData.get_labelName (_iAssetLabel) + " ref:"+GetRef();
			}
			//-----------------------
			public int GetRef()
			{
				return _pRefListForRelease.Count;
			}
			//-----------------------
			public bool GetLoadingFlag()
			{
				return _loadingFlag;
			}
			//-----------------------
			public int GetAssetLabel()
			{
				return _iAssetLabel;
			}
			//-----------------------

			//-----------------------
			public void SetFinish()
			{
				_finish = true;
			}
			//-----------------------
			public bool GetFinish()
			{
				return _finish;
			}
			//-----------------------
			public void SetLoading()
			{
				// The Loader is added and initialized while its object is inactive, so the
				// resource is in place before the component wakes. Its Start then begins the load
				// coroutine. The object is parented under the manager, which itself survives scene
				// loads.
				_loadingFlag = true;

				//----- create gameObject
				//--- なぜか何かコンポーネントをつけないとロードされないので、適用
				_loaderObj = new GameObject();
				_loaderObj.name = "BattleLoaderObj " + _assetLabelName_debug;

				//-- このままアクティブにすると、コンポーネントのアーウェイクやスタートががこの場で呼ばれてしまう
				_loaderObj.SetActive(false);
				_loaderObj.transform.parent = TBsingletonMonoBehaviour<BattleLoadManager>.Instance.transform;
				Loader pLoader = _loaderObj.AddComponent<Loader>();
				pLoader.Initialize(this);

				_loaderObj.SetActive(true);

				//---
				GameObject.DontDestroyOnLoad(_loaderObj);
			}
			//-----------------------
			public void StopLoading()
			{
				// After a successful load the Loader destroys its own GameObject, so Unity's null
				// check makes this a no-op for finished resources.
				if (_loaderObj != null)
				{
					Loader pLoader = _loaderObj.GetComponent<Loader>();
					if (pLoader != null)
					{
						pLoader.StopLoading();
						_loaderObj.SetActive(false);
						GameObject.Destroy(_loaderObj);
						_loaderObj = null;
					}
				}
			}
			//----------------------------------
			//----------------------------------
			//----------------------------------
			//----------------------------------
			//----------------------------------
			//----------------------------------
			public class Loader : brivovio.TBmonoBehaviour
			{
				[SerializeField]
				private _ResourceHandle	_pResourceHandle;
				private IEnumerator		loadControl;

				public Loader()
				{
				}
				//------------------------
				public void Initialize(_ResourceHandle pResourceHandle)
				{
					this._pResourceHandle = pResourceHandle;
				}
				//------------------------
				void Start()
				{
					// Keeps the enumerator so StopLoading can stop this exact coroutine.
					loadControl = Core();
					StartCoroutine(loadControl);
				}
				//------------------------
				IEnumerator Core()
				{
					Debug.Log("battleLoadManager load Assetlabel index:" + _pResourceHandle.GetAssetLabel() + ", label name:" + g_db.UnitAssetBundleDependenciesData.get_labelName(_pResourceHandle.GetAssetLabel()) + "\n");
					//---------------
					for (int cnt = 0; cnt < 5; cnt++)
					{
						string strLoadList = g_db.UnitAssetBundleDependenciesData.get_loadName(_pResourceHandle.GetAssetLabel(), cnt);
						if (strLoadList != null && strLoadList != String.Empty)
						{
							TBassetBundleHandle pBundle = brivovio.TBassetBundleManager.LoadObjectWWWAsync(strLoadList, String.Empty, typeof(UnityEngine.Object));

							// Stored before waiting, so unloading mid-load can still close a
							// bundle that was only partly loaded.
							_pResourceHandle._bundleHandleList.Add(pBundle);

							while (true)
							{
								// WaitSync is polled once per frame until it reports completion.
								if (pBundle.WaitSync())
								{
									_pResourceHandle._loadedObjectList.Add(brivovio.TBassetBundleManager.CreateObject(pBundle));
									break;
								}
								yield return null;
							}
						}
					}
					//---------------
					string strMainFileName = g_db.UnitAssetBundleDependenciesData.get_mainName(_pResourceHandle.GetAssetLabel());
					//---------------
					_pResourceHandle._mainBundleHandle = brivovio.TBassetBundleManager.LoadObjectWWWAsync(strMainFileName, g_db.UnitAssetBundleDependenciesData.get_resourceFileName(_pResourceHandle.GetAssetLabel()), typeof(UnityEngine.Object));
					while (true)
					{
						if (_pResourceHandle._mainBundleHandle.WaitSync())
						{
							_pResourceHandle._loadedObject = brivovio.TBassetBundleManager.CreateObject(_pResourceHandle._mainBundleHandle);
							break;
						}
						yield return null;
					}
					//---------------
					_pResourceHandle.SetFinish();
					GameObject.Destroy(gameObject);
				}
				//------------------------
				public void StopLoading()
				{
					StopCoroutine(loadControl);
					// Stopping before SetFinish has run logs a warning. The bundles opened so far
					// stay in the resource's lists.
					if (_pResourceHandle.GetFinish() == false)
					{
						Debug.LogWarning(" notice : StopLoading in Loading +"+_pResourceHandle._assetLabelName_debug);
					}
					GameObject.Destroy(gameObject);
					Destroy(this);
				}

			}


		}


		//=============================================================
		[System.Serializable]
		public struct _LoadCategoryHandle
		{
			/// <summary>
			/// Pairs a shared resource with the category that requested it. An empty handle has a
			/// null resource and category NONE.
			/// </summary>
			[SerializeField]
			public _ResourceHandle	_pResourceHandle;
			[SerializeField]
			public LoadCategory		_loadCategory;

			public _LoadCategoryHandle(	_ResourceHandle pResourceHandle, LoadCategory loadCategory)
			{
				this._pResourceHandle = pResourceHandle;
				this._loadCategory = loadCategory;
			}

			public static _LoadCategoryHandle CreateNone()
			{
				_ResourceHandle pResourceHandle =null;
				return new _LoadCategoryHandle(pResourceHandle, LoadCategory.NONE);
			}
		}
		//=============================================================
		[System.Serializable]
		public enum LOAD_CATEGORY_TYPE
		{
			/// <summary>
			/// Only NONE, BATTLE and UNIT_COMMON have factory properties in LoadCategory.
			/// </summary>
			NONE		= 0,
			BATTLE		= 1,
			//---------
			UNIT_COMMON	= 2,
			UNIT		= 3,
			STAGEOBJ	= 4,
			TERRAINOBJ	= 5,
			AC			= 6,
			STAGE		= 7,
		}
		[System.Serializable]
		public class LoadCategory
		{
			[SerializeField]
			LOAD_CATEGORY_TYPE loadCategory;
			[SerializeField]
			int loadIndex;

			public LoadCategory()
			{
			}

			public LOAD_CATEGORY_TYPE CategoryType {
				get {
					return loadCategory;
				}
			}

			/// <summary>
			/// Two categories match when both their type and their index are equal. A null argument
			/// throws.
			/// </summary>
			public static bool isEqual(LoadCategory a, LoadCategory b)
			{
				if (a.loadCategory == b.loadCategory && a.loadIndex == b.loadIndex) {
					return true;
				} else {
					return false;
				}
			}

			/// <summary>
			/// Every public property calls this and returns a new object with index 1. Callers must
			/// therefore compare with isEqual, not ==.
			/// </summary>
			static LoadCategory SetLoadCategory(LOAD_CATEGORY_TYPE loadCategory, int loadIndex)
			{
				LoadCategory r = new LoadCategory();
				r.loadCategory = loadCategory;
				r.loadIndex = loadIndex;
				return r;
			}

			public static LoadCategory NONE {
				get {
					LoadCategory r = SetLoadCategory (LOAD_CATEGORY_TYPE.NONE, 1);
					return r;
				}
			}

			public static LoadCategory BATTLE {
				get {
					LoadCategory r = SetLoadCategory (LOAD_CATEGORY_TYPE.BATTLE, 1);
					return r;
				}
			}

			public static LoadCategory UNIT_COMMON {
				get {
					LoadCategory r = SetLoadCategory (LOAD_CATEGORY_TYPE.UNIT_COMMON, 1);
					return r;
				}
			}
		}




		//=============================================================
		//=============================================================
		//=============================================================
		//=============================================================



	}
}
