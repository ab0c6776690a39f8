/*
 * Base for a shop layout component that advances through a per-frame phase machine. Start launches
 * the subclass's Initialize coroutine by name. Update then moves INIT to WAIT after PostRequest
 * once no network call is running, WAIT to FADE_IN, and FADE_IN to MAIN after PostFadeIn, and it
 * calls Main every frame while in MAIN. A subclass leaves MAIN by calling StartFadeOut. FADE_OUT
 * waits for the objects in _tweenList, and FINALIZE calls Finish and destroys the component, which
 * lets ShopSceneManager add the next layout. m_LoadIDList and _objList are read in parallel by
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Menu.MultiLoad;
using Network;

namespace Shop
{
	public abstract class Shop_Base : MonoBehaviour
	{
		protected enum STATE_PHASE : int
		{
			NONE = -1,
			INIT = 0,
			REQUEST,	// 挿入レイアウトの初回リクエスト
			WAIT,
			FADE_IN,
			MAIN,	// 挿入レイアウトの初期化から遷移開始まで
			FADE_OUT,
			FINALIZE,
		}

		/// <summary>
		/// Serialized so the current phase shows in the Inspector.
		/// </summary>
		[SerializeField]
		protected STATE_PHASE _statePhase = STATE_PHASE.NONE;

		protected bool _networkRequest;
		/// <summary>
		/// Not set here; the one-time setup in MAIN waits for _loadEnd to be true, and _initEnd
		/// keeps that setup from repeating.
		/// </summary>
		protected bool _loadEnd;
		protected bool _initEnd;

		/// <summary>
		/// Objects whose fade-out must finish before FINALIZE; PlayBack and AllPlayReverseObject
		/// fill it.
		/// </summary>
		protected List<GameObject> _tweenList;
		protected GameObject[] _objList;

		/// <summary>
		/// Subclasses return their ids; Finish and AllPlayReverseObject loop over its length and
		/// index _objList with the same i, so _objList needs at least as many entries.
		/// </summary>
		virtual public int[] m_LoadIDList
		{
			get
			{
				return null;
			}
		}

		protected Shop_net m_network;

		void Start()
		{
			_loadEnd = false;
			_initEnd = false;
			_statePhase = STATE_PHASE.INIT;
			// Started by name so that the subclass's override runs.
			StartCoroutine("Initialize");
		}

		public void SetNetPtr(Shop_net ptr)
		{
			m_network = ptr;
		}

		void Update()
		{
			switch (_statePhase)
			{
				case STATE_PHASE.INIT:
				// Holds INIT until NetworkManager reports no running request, so the first request
				// is not sent while another is in progress.
				if (!NetworkManager.instance.IsRunning())
				{
					PostRequest();	// リクエスト
					_statePhase = STATE_PHASE.WAIT;
				}
				break;

				case STATE_PHASE.WAIT:
				// The base StartFadeIn moves straight to FADE_IN; an override can start a fade
				// first.
				StartFadeIn();
				break;

				case STATE_PHASE.FADE_IN:
				// The base version returns true, so by default FADE_IN passes to MAIN in one
				// frame.
				if (IsFinishedFadeIn())
				{
					PostFadeIn();
					_statePhase = STATE_PHASE.MAIN;
				}
				break;

				case STATE_PHASE.MAIN:
				{
					// Runs once, on the first MAIN frame with _loadEnd true: input is turned off,
					// the back button points at this layout, the shop button is disabled and the
					// main menu finishes initializing.
					if( (_loadEnd == true) && (_initEnd == false) )
					{
						_initEnd = true;
						AttractInput.AttractUserInput.Singleton.IsInput = false;

						// 戻るボタンを有効にする
						SetupReturenButton();							// 戻るボタンを有効

						//shopから別UIメニューへ移動するための非活性処理
						UIToolCommon.ShopMoveEnavle(false);

						//戻るボタン無効化していたメニューのを活性化する
						GameObject Obj_Main_MenuWindow = GameObject.Find( "MainMenu_Window" );
						if( Obj_Main_MenuWindow )
						{
							Obj_Main_MenuWindow.GetComponentInChildren<MenuControl>().InitializeEnd();
						}
					}
							
					Main();		// メイン更新
	            }
	            break;

				case STATE_PHASE.FADE_OUT:
				if (IsFinishedFadeOut())
				{
					_statePhase = STATE_PHASE.FINALIZE;
				}
				break;

				case STATE_PHASE.FINALIZE:
				//削除コールバック
				Finish();	// 終了

				// Destroy(this) removes only this component; the manager's layout reference then
				// tests as null.
				Destroy(this);
				break;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		virtual protected IEnumerator Initialize()
		{
			return null;
		}

		/// <summary>
		/// 挿入レイアウトの初回リクエスト
		/// </summary>
		virtual protected void PostRequest()
		{
		}

		virtual protected void PostFadeIn()
		{
		}

		abstract protected void Main();

		virtual public void Finish()
		{
			for( int i=0;i<m_LoadIDList.Length;i++  )
			{
				if( _objList[ i ] != null ){
					Destroy( _objList[ i ] );
				}
			}
		}

		virtual protected void StartFadeIn()
		{
			_statePhase = STATE_PHASE.FADE_IN;
		}

		virtual protected void StartFadeOut()
		{
			_statePhase = STATE_PHASE.FADE_OUT;
		}

		virtual protected bool IsFinishedFadeIn()
		{
			return true;
		}

		virtual protected bool IsFinishedFadeOut()
		{
			bool bRet = true;
			for (int i = 0; i < _tweenList.Count; i++)
			{
				// Fade-out counts as finished when no listed object has an enabled TweenAlpha; an
				// empty list finishes at once.
				TweenAlpha ta = _tweenList[i].GetComponent<TweenAlpha>();
				if (ta != null && ta.enabled == true)
				{
					bRet = false;
					break;
				}
			}

			return bRet;

		}

		virtual protected void OnClickReturn()
		{
		}

		/// <summary>
		/// リターンボタンセットアップ
		/// </summary>
		virtual protected void SetupReturenButton()
		{
			// The back button sends OnClickReturn to this GameObject by name, so the subclass's
			// override handles the click.
			UIButtonMessage fc_ubm = GameObject.Find("FrontPanel/Main_BackBtn").GetComponent<UIButtonMessage>();
			fc_ubm.target = this.gameObject;
			fc_ubm.functionName = "OnClickReturn";
		}

		/// <summary>
		/// Plays alpha, scale and position tweens backwards where present; only an object with a
		/// TweenAlpha is added to _tweenList, because IsFinishedFadeOut checks TweenAlpha alone.
		/// </summary>
		protected void PlayBack(GameObject panelObj)
		{
			TweenAlpha alpha = panelObj.GetComponent<TweenAlpha>();
			if (alpha != null)
			{
				alpha.PlayReverse();
				_tweenList.Add(panelObj);		// リストに登録
			}

			TweenScale scale = panelObj.GetComponent<TweenScale>();
			if (scale != null)
			{
				scale.PlayReverse();
			}

			TweenPosition pos = panelObj.GetComponent<TweenPosition>();
			if (pos != null)
			{
				pos.PlayReverse();
			}
		}

		protected void AllPlayReverseObject()
		{
			// Reverses every non-null loaded object and lists it for the fade-out check.
			for (int i = 0; i < m_LoadIDList.Length; i++)
			{
				if (_objList[i] != null)
				{
					PlayBack(_objList[i]);
					_tweenList.Add(_objList[i]);		// リストに登録
				}
			}
		}

	}	// class Shop_Base

} // namespace Shop
