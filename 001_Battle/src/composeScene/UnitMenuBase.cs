/*
 * Base component for a unit-menu screen that runs a phase machine once per frame. Start collects
 * the sibling managers and UI objects and begins loading. Update then steps through LOAD_RESOURCE,
 * INIT, REQUEST, WAIT, FADE_IN and MAIN, and on exit through FADE_OUT, AFTER_REQUEST and
 * AFTER_WAIT to FINALIZE. Subclasses supply Main and may override the load, initialize, request,
 * fade and finish hooks. FinishedScene starts the exit by storing a finish event that Finish runs
 * before the component removes itself. While a unit detail view exists, Escape handling is
 * suppressed and the object manager's visibility is backed up, then restored when the view
 * returns.
 */
using UnityEngine;
using System.Collections;

namespace composeScene
{
	/// <summary>
	/// 画面遷移毎に必ず管理する１シーン
	/// </summary>
	public abstract class UnitMenuBase : MonoBehaviour
	{
		/// <summary>
		/// fsm用の状態管理クラス
		/// </summary>
		[System.Serializable]
		protected enum SystemPhase
		{
			/// <summary>
			/// NONE is -1, so the named phases count up from zero; it is the value until
			/// LoadResource runs at the end of Start.
			/// </summary>
			NONE = -1,
			LOAD_RESOURCE,
			INIT,
			REQUEST,
			WAIT,
			FADE_IN,

			MAIN,

			FADE_OUT,

			AFTER_REQUEST,
			AFTER_WAIT,

			FINALIZE
		}
		/// <summary>
		/// Phase read by Update each frame; serialized so it shows in the inspector.
		/// </summary>
		[SerializeField]
		protected SystemPhase _systemPhase = SystemPhase.NONE;

		protected ComposeSceneManager _sceneManager;
		protected UnitObjectManager _objectManager;

		private GameObject _systemPanel;
		/// <summary>
		/// Set true by FinishedLoad or by the editor-debug branch of LoadResource, and polled in
		/// the LOAD_RESOURCE phase.
		/// </summary>
		[SerializeField]
		private bool _finishedLoad;
		/// <summary>
		/// Set by FinishedScene and read by Finish to decide whether character data is also
		/// unloaded.
		/// </summary>
		protected bool _finishedByPushFutter = false;

		// 終了コールバック
		private EventDelegate _finishedEvent;

		// 自身の更新フラグ
		[SerializeField]
		private bool _isActive;

		/// <summary>
		/// May stay null if the search finds nothing; SetShopButtonActive checks for that.
		/// </summary>
		private GameObject _shopButton;

		/// <summary>
		/// Non-null exactly while a detail view is open; it blocks a second CreateUnitDetail call
		/// and the Escape shortcut.
		/// </summary>
		protected UnitDetail.UnitDetailMain2 _unitDetail;

		void Start()
		{
			_sceneManager = gameObject.GetComponent<ComposeSceneManager>();
			// Both managers must sit on this same GameObject, because _objectManager is used on
			// the next line.
			_objectManager = gameObject.GetComponent<UnitObjectManager>();

			_objectManager.AllCleanObject();

			SetupReturenButton();

			_systemPanel = GameObject.Find("FrontPanel");

			GameObject _2DUI = GameObject.Find("2DUI");
			_shopButton = AttractInput.AttractUserInput.Singleton.SearchObject(_2DUI, "Btn_Shop_01");
			// The shop button stays disabled until SetActive(true) is called.
			SetShopButtonActive(false);

			SetupLayouts();
			// Runs after SetupLayouts, so layouts exist before any Load override starts.
			LoadResource();
		}

		void Update()
		{
			switch (_systemPhase)
			{
				case SystemPhase.LOAD_RESOURCE:
					{
						// Initialize starts only once because the phase leaves LOAD_RESOURCE in
						// the same frame. Update has no INIT case, so the phase stays INIT until
						// something such as StartRequest changes it.
						if (_finishedLoad)
						{
							_systemPhase = SystemPhase.INIT;
							StartCoroutine("Initialize");
						}
						break;
					}

				case SystemPhase.REQUEST:
					{
						// Holds REQUEST until the network is idle, then calls PostRequest once and
						// moves on.
						if (!NetworkManager.instance.IsRunning())
						{
							PostRequest();
							_systemPhase = SystemPhase.WAIT;
						}
						break;
					}
				case SystemPhase.WAIT:
					{
						// In the base class WAIT lasts one frame, because StartFadeIn switches to
						// FADE_IN. An override that leaves the phase unchanged would repeat this
						// every frame.
						AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");

						StartFadeIn();
						break;
					}

				case SystemPhase.FADE_IN:
					{
						// The default IsFinishedFade returns true, so the base class leaves
						// FADE_IN on its first frame.
						if (IsFinishedFade())
						{
							PostFadeIn();
							_systemPhase = SystemPhase.MAIN;
							// IsInput is false in MAIN; CreateUnitDetail sets it true and
							// ReturnUnitDetail sets it false again.
							AttractInput.AttractUserInput.Singleton.IsInput = false;
						}
						break;
					}

				case SystemPhase.MAIN:
					{
						Main();
						// Escape reaches the same OnClickReturn handler that SetupReturenButton
						// wires to the back button, but only when no detail view is open.
						if (_unitDetail == null && brivovio.TBinput.GetKeyDown(brivovio.TBinput.KEYPAGE.DEFAULT, KeyCode.Escape, false, false, false, false))
						{
							OnClickReturn();
						}
						break;
					}
				case SystemPhase.FADE_OUT:
					{
						if (IsFinishedFade())
						{
							// Each exit runs this once: the deck change and the already-read
							// confirmation are queued as requests and then sent together by
							// StartRequest below. The error callback sets the isExitRequestFailed flag, and that
							// flag keeps AFTER_REQUEST from moving on.
							ComposeMgr.UnitComposeManager.Instance.ConfirmDeckChangeRequest();
							UnitDataInfo.ConfrimAlreadyReadRequest(delegate
							{
								ComposeMgr.UnitComposeManager.Instance.isExitRequestFailed = true;
								ErrorDlgManager.instance.SetError(string.Empty, 2, 3, null, 0);
							});
							NetworkManager.instance.StartRequest();
							_systemPhase = SystemPhase.AFTER_REQUEST;
						}
						break;
					}

				case SystemPhase.AFTER_REQUEST:
					{
						// Waits for the network to go idle and for isExitRequestFailed to be clear, so the
						// previous deck is backed up only after the new-character confirmation has
						// finished. If a request failed, isExitRequestFailed stays set and the screen stays in
						// this phase.
						if (!NetworkManager.instance.IsRunning() && !ComposeMgr.UnitComposeManager.Instance.isExitRequestFailed)
						{
							// 新キャラ確認が終わったのを受けてからバックアップを取る
							ComposeMgr.UnitComposeManager.Instance.BackupPrevDeckData();

							_systemPhase = SystemPhase.AFTER_WAIT;
						}
						break;
					}

				case SystemPhase.AFTER_WAIT:
					{
						// Holds one extra frame before FINALIZE.
						_systemPhase = SystemPhase.FINALIZE;
						break;
					}
				case SystemPhase.FINALIZE:
					{
						// Finish ends with Destroy(this), which removes only this component and
						// not its GameObject.
						Finish();
						break;
					}
			}
		}

		public virtual void SetupLayouts()
		{
		}

		protected void LoadResource()
		{
			// In editor debug the Load coroutine is skipped and loading counts as finished at
			// once.
			if (AttractInput.AttractUserInput.Singleton.IsEditorDebug())
			{
				_finishedLoad = true;
				AttractInput.AttractUserInput.Singleton.StopLoading();
				_systemPhase = SystemPhase.LOAD_RESOURCE;
				return;
			}

			_finishedLoad = false;
			StartCoroutine("Load");
			_systemPhase = SystemPhase.LOAD_RESOURCE;
		}

		/// <summary>
		/// プレートや花火などの表示物のロード。必要であれば、継承先でOverrideして遅延実行をする
		/// </summary>
		protected virtual IEnumerator Load()
		{
			yield return null;//なんでもいいのでロードを開始するまでは一フレーム待つ

			yield return StartCoroutine(FinishedLoad());
		}

		protected IEnumerator FinishedLoad()
		{

			yield return StartCoroutine(AttractInput.AttractUserInput.Singleton.WaitStopLoading());
			_finishedLoad = true;
			// Stops the coroutine that LoadResource started by name, in case an override of Load
			// keeps running after FinishedLoad.
			StopCoroutine("Load");
		}

		/// <summary>
		/// この画面に遷移する場合に必要となるリクエストを投げる。Loadが終わった後に呼ばれる
		/// </summary>
		protected virtual IEnumerator Initialize()
		{
			yield return null;
		}

		// 自動的に遷移するタイプの場合は不要
		protected void StartRequest()
		{
			// Sends the queued requests; the REQUEST case then waits for idle before calling
			// PostRequest.
			NetworkManager.instance.StartRequest();
			_systemPhase = SystemPhase.REQUEST;
		}

		// 通信終了後、必要であれば呼ばれる
		protected virtual void PostRequest()
		{

		}

		// デフォルトは後処理無し。何か必要なら継承先でOverrideしよう
		protected virtual void PostFadeIn()
		{

		}

		protected abstract void Main();

		protected virtual void Finish()
		{
			if (_finishedEvent != null)
			{
				// When set by FinishedScene, this releases UI resources and then runs the caller's
				// callback.
				_finishedEvent.Execute();
			}
			if (_finishedByPushFutter)
			{
				AttractInput.AttractUserInput.Singleton.AllCharacterDataUnload();
			}
			Destroy(this);
		}

		// フェードイン
		protected virtual void StartFadeIn()
		{
			_systemPhase = SystemPhase.FADE_IN;
		}

		// フェードアウト
		protected virtual void StartFadeOut()
		{
			_systemPhase = SystemPhase.FADE_OUT;
		}

		public virtual void StartFrameIn(System.Action callback = null)
		{
			// Both frame methods only wait for IsFinishedFade before calling back; they never
			// change the phase.
			StartCoroutine(ConfirmFrameControl(callback));
		}
		public virtual void StartFrameOut(System.Action callback = null)
		{
			StartCoroutine(ConfirmFrameControl(callback));
		}

		protected IEnumerator ConfirmFrameControl(System.Action callback)
		{
			while (!IsFinishedFade()) 
			{ 
				yield return null; 
			}
			if (callback != null )
			{
				callback();
			}			
		}

		protected virtual bool IsFinishedFade()
		{
			return true;
		}

		protected IEnumerator Wait(float seconds, System.Action callback = null)
		{
			yield return new WaitForSeconds(seconds);

			if (callback != null)
			{
				callback();
			}
		}

		protected void ShowSystemPanel()
		{
			_systemPanel.SetActive(true);
			AttractInput.AttractUserInput.Singleton.InitHeaderInfo();
		}

		protected void HideSystemPanel()
		{
			_systemPanel.SetActive(false);
		}

		protected virtual bool CreateUnitDetail(int unitId)
		{
			// Returns false and changes nothing if a detail view is already open or unitId is 0.
			if (_unitDetail != null)
			{
				return false;
			}

			if (unitId == 0)
			{
				return false;
			}

			// A UnitMenuAliceDirectory component selects the directory path, which uses the
			// currently touched unit id instead of the unitId argument.
			bool flg = gameObject.GetComponent<UnitMenuAliceDirectory>() != null;
			if (!flg)
			{
				ComposeMgr.UnitComposeManager.Instance.SetCurrentTouch(unitId, UnitDataInfo.GetDataUnitId(unitId), 0, flg, true);
				UnitDataInfo.SetupIsNew(unitId);
			}
			else
			{
				return CreateUnitDetailForDirectory(ComposeMgr.UnitComposeManager.Instance.GetCurrentTouchUnitId());
			}
			AttractInput.AttractUserInput.Singleton.IsInput = true;

			GameObject obj = new GameObject();

			_unitDetail = obj.AddComponent<UnitDetail.UnitDetailMain2>();
			obj.name = "UnitDetailMain";
			_unitDetail.SetEndCallReturn(ReturnUnitDetail);

			// The backup taken here, before hiding everything, is what RepairBackup restores in
			// ReturnUnitDetail.
			_objectManager.RegisterBackup();

			_objectManager.SetAllVisibility(false);

			return true;
		}

		protected virtual bool CreateUnitDetailForDirectory(int unitId)
		{
			if (_unitDetail != null)
			{
				return false;
			}

			if (unitId == 0)
			{
				return false;
			}

			int openState = UserInfo.Instance.GetDirectoryOpenStateFromUnitId(unitId);
			// The last flag is true only when the open state equals 2.
			ComposeMgr.UnitComposeManager.Instance.SetCurrentTouch(0, unitId, 0, true, openState == 2);
			AttractInput.AttractUserInput.Singleton.IsInput = true;

			GameObject obj = new GameObject();

			_unitDetail = obj.AddComponent<UnitDetail.UnitDetailMain2>();
			obj.name = "UnitDetailMain";
			_unitDetail.SetEndCallReturn(ReturnUnitDetail);

			_objectManager.RegisterBackup();

			_objectManager.SetAllVisibility(false);

			return true;
		}

		// 詳細表示から戻ってきた場合の処理
		protected virtual void ReturnUnitDetail()
		{
			SetupReturenButton();

			// 個別表示を廃棄する
			Destroy(_unitDetail.gameObject);

			// Restores the visibility saved by RegisterBackup.
			_objectManager.RepairBackup();

			AttractInput.AttractUserInput.Singleton.IsInput = false;

			// Clearing this allows CreateUnitDetail and the Escape shortcut again.
			_unitDetail = null;

			// Also re-enables the shop button through SetActive.
			SetActive(true);
		}

		protected void SetupReturenButton()
		{
			GameObject retbtn = GameObject.Find( "FrontPanel/Main_BackBtn" );
			// If the back button is not found, nothing is wired and only Escape reaches
			// OnClickReturn.
			if (retbtn != null)
			{
				UIButtonMessage retButtonMsg = retbtn.GetComponent<UIButtonMessage>();
				retButtonMsg.target = gameObject;
				retButtonMsg.functionName = "OnClickReturn";
			}
		}

		/// <summary>
		/// 終了時コールバック
		/// </summary>
		/// <param name="_callback">終了後のコールバック.</param>
		/// <param name="_finishedByPushFutter">フッターによる終了の場合、終了後にAllCharacterDataUnloadも呼ぶ.</param>
		public void FinishedScene(EventDelegate _callback, bool _finishedByPushFutter)
		{
			var callback = _callback;

			// With no detail view, the exit goes through FADE_OUT and the callback waits until
			// Finish. With a detail view open, resources are released and the callback runs at
			// once, with the phase unchanged and the component left in place.
			if (_unitDetail == null)
			{
				StartFadeOut();
				this._finishedByPushFutter = _finishedByPushFutter;
				_finishedEvent = new EventDelegate(() =>
				{
					ReleaseUIResources();
					if (callback != null)
					{
						callback.Execute();
					}
				});
			}
			else
			{
				ReleaseUIResources();
				if (callback != null)
				{
					callback.Execute();
				}
			}
		}
		private void ReleaseUIResources()
		{
			AttractInput.AttractUserInput.Singleton.AllUIDataUnload();
			// UnloadUnusedAssets returns an AsyncOperation that is not awaited here.
			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// ボタンが押された
		/// </summary>
		protected virtual void OnClickReturn()
		{
		}

		public virtual void SetActive(bool _isActive)
		{
			this._isActive = _isActive;
			SetShopButtonActive(_isActive);
		}

		protected void SetShopButtonActive(bool isVisible)
		{
			// A Unity object converts to false both when it is null and when it has been
			// destroyed.
			if (_shopButton)
			{
				_shopButton.GetComponent<UIImageButton>().isEnabled = isVisible;
			}
		}

		public virtual bool IsActive()
		{
			return _isActive;
		}
	}
}
