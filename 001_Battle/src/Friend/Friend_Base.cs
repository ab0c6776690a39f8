/*
 * Drives a Friend screen through a fixed phase sequence: Start fills the sort labels, sets INIT
 * and starts the subclass's Initialize coroutine, while Update polls Escape each frame and then
 * handles the current phase. INIT waits for the network to go idle, WAIT starts the fade-in,
 * FADE_IN waits for it and moves to MAIN, and MAIN runs a one-time unlock once the coroutine sets
 * _loadEnd and then calls Main every frame. A subclass moves the phase to FADE_OUT; Update then
 * waits until no TweenAlpha in _tweenList is enabled, calls Finish and removes this component. The
 * shared tween, number-sprite and Escape helpers work on _objList, _tweenList and _escapeInput,
 * which subclasses fill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Friend;
using AttractInput;

namespace Friend
{

	//*****************************************************************************
	//	クラス：Friendシーン遷移用ベースクラス
	//*****************************************************************************
	public abstract class Friend_Base : MonoBehaviour
	{
		//シーンの状態
		protected enum STATE_PHASE
		{
			/// <summary>
			/// Update moves INIT to WAIT to FADE_IN to MAIN on its own; FADE_OUT has to be set by a
			/// subclass, and FINALIZE follows it.
			/// </summary>
			NONE = -1,
			INIT,
			REQUEST	,
			WAIT  ,
			FADE_IN,
			MAIN  ,
			FADE_OUT,
			FINALIZE	,
		}
		/// <summary>
		/// Start overwrites whatever the inspector holds with INIT.
		/// </summary>
		[SerializeField]
		protected STATE_PHASE	_statePhase	=	STATE_PHASE.NONE;	//シーンフェーズ

		/// <summary>
		/// Twelve slots: Start fills the first ten from the message table and sets the last two to
		/// empty strings.
		/// </summary>
		protected string[]	_sortLabelName;

		protected bool		_networkRequest;				//ネットワークリクエスト中
		/// <summary>
		/// Set by the subclass at the end of its Initialize coroutine; MAIN's one-time setup waits
		/// for it.
		/// </summary>
		protected bool		_loadEnd;						//ロード処理の終了
		/// <summary>
		/// Ensures the MAIN setup block runs exactly once, on the first MAIN frame after _loadEnd.
		/// </summary>
		protected bool		_initEnd;						//初期化の終了
		/// <summary>
		/// Objects whose TweenAlpha gates the end of FADE_OUT; the list must be created before that
		/// phase is reached.
		/// </summary>
		protected	List<GameObject>		_tweenList;		//ソート用ターゲット
		/// <summary>
		/// Indexed in step with rlx; Finish and AllPlayReverseObject loop to rlx.Length, so the
		/// array must be at least that long.
		/// </summary>
		protected	GameObject[]	_objList;		//ソート用ターゲット
		/// <summary>
		/// Called by Escape; subclasses point it at whichever back or cancel action is current, or
		/// null to ignore Escape.
		/// </summary>
		protected	CallEscapeInput	_escapeInput;

		/// <summary>
		/// Subclasses return their table IDs; Finish and AllPlayReverseObject read its Length, so a
		/// subclass that reaches them must override it with a non-null array.
		/// </summary>
		public virtual int[] rlx
		{
			get { return null; }
		}
		// Use this for initialization
		void Start ()
		{
			_loadEnd					= false;
			_initEnd					= false;
			_statePhase					= STATE_PHASE.INIT;		//シーンの開始。オーバーライドで変化
			_sortLabelName				= new string[12];
			_sortLabelName[0]			= g_db.UIMessageTable.get_message(353);	//"IDの更新順"
			_sortLabelName[1]			= g_db.UIMessageTable.get_message(354);	//"所属中隊の更新順"
			_sortLabelName[2]			= g_db.UIMessageTable.get_message(355);	//"最終ログインの新しい順"
			_sortLabelName[3]			= g_db.UIMessageTable.get_message(356);	//"最終ログインの古い順"
			_sortLabelName[4]			= g_db.UIMessageTable.get_message(357);	//"リーダースキル発動回数多い順"
			_sortLabelName[5]			= g_db.UIMessageTable.get_message(350);	//"総エネルギー発生回数多い順"
			_sortLabelName[6]			= g_db.UIMessageTable.get_message(358);	//"最大スコア高い順"
			_sortLabelName[7]			= g_db.UIMessageTable.get_message(359);	//"最単位消化量多い順"
			_sortLabelName[8]			= g_db.UIMessageTable.get_message(351);	//"お気に入り関数"
			_sortLabelName[9]			= g_db.UIMessageTable.get_message(352);	//"フレンド"
			_sortLabelName[10]			= "";
			_sortLabelName[11]			= "";


			// Runs concurrently with Update's phase machine; the phases keep advancing while
			// loading continues, and only the MAIN setup waits for _loadEnd.
			StartCoroutine("Initialize");
		}

		// Update is called once per frame
		protected virtual void Update ()
		{
			// Polled before the switch, so Escape is handled in every phase.
			UpdateKeyDownEscapeKey();

			//常駐物での状態遷移は半分ずつ一旦ゲートで止める
			//セットアップ時の初回呼出以外は常にWARIT,
			//SetActiveしない事で回避できる　PANEL表示の回避とボタン制御
			switch (_statePhase)
			{
				// PostRequest is held back until no request is running, and the phase leaves INIT
				// only then.
				case STATE_PHASE.INIT:
					//事前にソートオブジェクトを取っときたい（設計的に期待しない取得方法）
					if (!NetworkManager.instance.IsRunning())
					{
						PostRequest();
						_statePhase = STATE_PHASE.WAIT;
					}
					break;
				case STATE_PHASE.WAIT:
					StartFadeIn();
					break;
				case STATE_PHASE.FADE_IN:
					if (IsFinishedFadeIn())
					{
						PostFadeIn();
						_statePhase	= STATE_PHASE.MAIN;
					}
					break;
				case STATE_PHASE.MAIN:
					//-----------------------------------------------
					//ユーザーインプットを可能とする。
					//ロード完了の保険
					if (_loadEnd && !_initEnd)
					{
						// Clears the input lock, rebinds the back button, enables shop movement
						// and tells the main menu loading has finished.
						_initEnd = true;
						AttractInput.AttractUserInput.Singleton.IsInput			= false;
						SetupReturenButton();
						UIToolCommon.ShopMoveEnavle(true);
						//ローディング画面の閉鎖
						GameObject menuObj	=	GameObject.Find("MainMenu_Window");
						if(menuObj)
							menuObj.GetComponentInChildren<MenuControl>().InitializeEnd();
					}
					// Main is called on every MAIN frame, including frames before _loadEnd is set.
					Main();
					break;
				case STATE_PHASE.FADE_OUT:
					if (IsFinishedFadeOut())
					{
						_statePhase = STATE_PHASE.FINALIZE;
					}
					break;
				// Finish runs before Destroy(this), which removes only this component, not its
				// GameObject.
				case STATE_PHASE.FINALIZE:
					Finish ();
					Destroy (this);
					break;
			}
		}

		/// <summary>
		/// 初期化処理用。
		/// ターゲットファイルに対する情報を保持したゲームオブジェクトの生成
		/// </summary>
		protected virtual IEnumerator Initialize()
		{
			return null;
		}

		protected virtual void PostRequest(){}

		protected virtual void PostFadeIn(){}

		protected abstract void Main();

		//終了
		public virtual void Finish()
		{
			// Destroys each created object listed in _objList, skipping empty slots.
			for (int i = 0; i < rlx.Length; ++i)
			{
				if (_objList[i] != null)
				{
					Destroy(_objList[i]);
				}
			}
		}

		//処理モードの繊維権の発行はここで
		protected virtual void StartFadeIn()
		{
			_statePhase	= STATE_PHASE.FADE_IN;
		}

		protected virtual void StartFadeOut()
		{
			_statePhase	= STATE_PHASE.FADE_OUT;
		}

		protected virtual bool IsFinishedFadeIn()
		{
			return true;
		}

		protected virtual bool IsFinishedFadeOut()
		{
			// Returns false while any listed object has an enabled TweenAlpha; for example, three
			// objects with one tween still enabled gives false, and an empty list gives true.
			bool res	= true;
			for (int i = 0; i < _tweenList.Count; i++)
			{
				TweenAlpha tween = _tweenList[i].GetComponent<TweenAlpha>();
				if (tween != null && tween.enabled)
				{
					res	= false;
					break;
				}
			}
			return res;
		}


		//共通
		protected virtual void OnClickReturn()
		{

		}


		protected virtual void SetupReturenButton()
		{
			// Routes the back button's message, by method name, to OnClickReturn on this
			// GameObject.
			UIButtonMessage ret = GameObject.Find("FrontPanel/Main_BackBtn").GetComponent<UIButtonMessage>();
			ret.target = base.gameObject;
			ret.functionName = "OnClickReturn";

		}

		//**********************************************
		//	演出関数
		//**********************************************
		#region 演出関数
		protected void PlayForward(GameObject obj)
		{
			// Enables and plays forward whichever of TweenAlpha, TweenScale and TweenPosition the
			// object has; a null object is ignored.
			if (obj != null)
			{
				TweenAlpha tween = obj.GetComponent<TweenAlpha>();
				if (tween != null)
				{
					tween.enabled = true;
					tween.PlayForward();
				}

				TweenScale tweenScl	= obj.GetComponent<TweenScale>();
				if (tweenScl!= null)
				{
					tweenScl.enabled	=	true;
					tweenScl.PlayForward();
				}
				TweenPosition tweenPos	= obj.GetComponent<TweenPosition>();
				if (tweenPos != null)
				{
					tweenPos.enabled	=	true;
					tweenPos.PlayForward();
				}
			}
		}

		/// <summary>
		/// Mirror of PlayForward: enables each tween so IsFinishedFadeOut sees it as running, then
		/// plays it in reverse.
		/// </summary>
		protected void PlayBack(GameObject obj)
		{
			if (obj != null)
			{
				TweenAlpha tween = obj.GetComponent<TweenAlpha>();
				if (tween != null)
				{
					tween.enabled = true;
					tween.PlayReverse();
				}

				TweenScale tweenScl	= obj.GetComponent<TweenScale>();
				if (tweenScl!= null)
				{
					tweenScl.enabled	=	true;
					tweenScl.PlayReverse();
				}
				TweenPosition tweenPos	= obj.GetComponent<TweenPosition>();
				if (tweenPos != null)
				{
					tweenPos.enabled	=	true;
					tweenPos.PlayReverse();
				}
			}

		}

		public bool	IsStopAnimation(TweenPosition tweenData)
		{
			if(tweenData.enabled)
				return false;
			for(int i = 0; i < _tweenList.Count; ++i)
			{
				if(tweenData.enabled )
					return false;
			}
			return true;
		}

		protected	void	AllPlayReverseObject()
		{
			// Reverses each created object and adds it to _tweenList, so FADE_OUT waits for those
			// fades too.
			for (int i = 0; i < rlx.Length; i++)
			{
				if (_objList[i] != null)
				{
					PlayBack(_objList[i]);
					_tweenList.Add(_objList[i]);
				}
			}
		}
		#endregion

		//**********************************************
		//	画像更新系
		//**********************************************
		#region 画像更新系処理関数
		protected static void UpdateNumberSprite(GameObject[] sprObj, int[] NumData, string sprPath, string strFormat = "D02")
		{
			// One sprite per slot: with NumData {5} and two slots using "D02", slot 0 shows
			// sprPath + "05" and slot 1 is hidden; with empty NumData, slot 0 shows a zero and the
			// rest are hidden.
			for (int i = 0; i < sprObj.Length; ++i)
			{
				UISprite spr				= sprObj[i].GetComponent<UISprite>();
				if (i < NumData.Length)
				{
					spr.gameObject.SetActive(true);
					spr.spriteName			= sprPath + NumData[i].ToString(strFormat);
				}
				else if(i==0 && NumData.Length==0)
				{
					int	num				= 0;
					spr.gameObject.SetActive(true);
					spr.spriteName			= sprPath + num.ToString(strFormat);
				}
				else
				{
					spr.gameObject.SetActive(false);
				}
			}
		}
		#endregion

		//**********************************************
		//	エスケープキー
		//**********************************************
		#region エスケープキー処理関数
		//はじめはキャンセルボタンのファンクションを呼び出すだけの関数
		protected delegate void	CallEscapeInput();

		protected void UpdateKeyDownEscapeKey()
		{
			// Only the default key page is checked, and only the frame the key goes down.
			if(brivovio.TBinput.GetKeyDown( brivovio.TBinput.KEYPAGE.DEFAULT , KeyCode.Escape , false , false , false , false ))
			{
				KeyDownEscapeKey();
			}
		}

		/// <summary>
		/// Does nothing while _escapeInput is null, which the subclass uses to disable Escape
		/// during transitions.
		/// </summary>
		protected virtual void KeyDownEscapeKey()
		{
			if (_escapeInput != null)
			{
				_escapeInput();
			}
		}
		#endregion
	}

}
