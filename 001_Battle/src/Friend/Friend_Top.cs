/*
 * Runs the friend top menu on the base phase machine. Initialize loads the two assets listed in
 * rlx, builds the menu from the first, wires its three buttons, plays their intro tweens, then
 * requests the pending-request count and the invite code and sets _loadEnd once both return
 * without error. Search, Request and Overview leave the screen by choosing a FriendSceneManager
 * layout and setting FADE_OUT. The search dialog accepts up to nine digits; IDresult rejects
 * non-numbers and the player's own invite code, otherwise it sends a search, and SearchingID
 * either leaves for the result layout or shows a message dialog. AttractUserInput's IsInput is
 * used throughout as a busy lock: handlers return early while it is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AttractInput;
using Common.Menu;
using Constants;
using Friend;
using brivovio;

namespace Friend
{

	/// <summary>
	/// Friendトップクラス.
	/// </summary>
	public class Friend_Top : Friend_Base
	{
		/// <summary>
		/// Sub-state of the MAIN phase; TOP means the menu accepts clicks, and SEARCH means the
		/// search dialog is open.
		/// </summary>
		public enum FRIENDTOP_STATE
		{
			NONE = 0,
			INIT,
			TOP,
			SEARCH,
			SLIDEOUT,
			END  ,
		}
		/// <summary>
		/// Pending friend-request count shown on the Request button badge.
		/// </summary>
		protected int				friendReq = 0;
		private FRIENDTOP_STATE	_friendTopState	= FRIENDTOP_STATE.INIT;
		/// <summary>
		/// Static, so the code from the last successful invite-code response carries over to later
		/// instances of this screen.
		/// </summary>
		private	static int	IDInviteCode				=	0;
		/// <summary>
		/// Search dialog instance, created by CreateSearchDialog and destroyed by
		/// EndClearAnimation.
		/// </summary>
		private	GameObject				_searchDlg	= null;
		/// <summary>
		/// Set by CallFriendNetFailed; a non-null value after a request means its failure callback
		/// ran.
		/// </summary>
		private	NetworkManager.ResultData	_searchResult	= null;

		/// <summary>
		/// Builds a new two-element array on each read: rlx[0] is the menu asset and rlx[1] the
		/// search dialog asset.
		/// </summary>
		public override int[] rlx
		{
			get
			{
				int[] res =
				{
				170,
				173,
				};
				return res;
			}
		}

		protected override IEnumerator Initialize()
		{
			//ドラッグ禁止セット
			AttractInput.AttractUserInput.Singleton.IsInput	=	true;
			// Input is locked here and stays locked until the base MAIN setup clears it.
			TBaudio.Play(TBConstant.SOUND_ID.SE_PAGE_CHANGE);

			_objList	= new GameObject[rlx.Length];
			_tweenList	= new List<GameObject>();
			_tweenList.Clear();//事前にクリア

			//演出用ボタンの指定
			Common.Menu.MultiLoad.UIAssetLoad _AssetLoad = new Common.Menu.MultiLoad.UIAssetLoad();
			_AssetLoad.Initialize();
			//現レイアウトに必要なAssetを追加していく。
			for (int i = 0; i < rlx.Length; i++)
			{
				// Each table ID is queued, then the loop below runs the loader one step per frame
				// until it stops loading.
				_AssetLoad.AddLoadAsset(rlx[i]);
			}
			while (_AssetLoad._loadStart) {
				_AssetLoad.OnUpdate();
				yield return null;			
			}

			//create
			_objList[0] = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(rlx[0]);
			//メッセージ
			SetNavikoMessage();

			// 170 is rlx[0], the table ID that SetBtnEvent wires.
			SetBtnEvent(_objList[0], 170);

			//フォント
			AttractInput.AttractUserInput.Singleton.SettingRodinFont(_objList[0]);

			//初期のIDは非表示
			GameObject.Find("2DUI/FriendTop_Set01/Btn_FriendTop_003_Set01/Btn_FriendTop_003/Win_NewCount_Set01").SetActive(false);

			//遅延生成させるためにここでうっこみ
			for (int i = 2; i < 5; i++)
			{
				// "d3" pads i to three digits, so i = 2, 3, 4 finds Btn_FriendTop_002_Set01
				// through Btn_FriendTop_004_Set01; these are the tweens ButtonFade later reverses.
				GameObject _add = _objList[0].transform.FindChild("Btn_FriendTop_" + i.ToString("d3") + "_Set01").gameObject;
				_tweenList.Add(_add);
			}
			PlayForwardObj();

			SetupReturenButton();

			//サーバー情報要求
			_searchResult	= null;
			UserInfo.Instance.RequestFriendReqCount(CallFriendNetFailed);
			// The friend-request count and the invite-code request both report failure through
			// CallFriendNetFailed before one StartRequest call.
			NetworkManager.instance.RegisterClient(new NHandleGetIID(this, CallFriendNetFailed));
			NetworkManager.instance.StartRequest();
			while (NetworkManager.instance.IsRunning())
			{
				yield return null;
			}

			// On the failure paths the coroutine ends early with _loadEnd still false, so the base
			// MAIN setup never runs.
			if (_searchResult != null)
			{
				if (_searchResult.ErrorCode == string.Empty)
				{
					ErrorDlgManager.instance.SetError(string.Empty, ErrorInfo.PARAM_TYPE.HTTP_ERROR, 3, null);
					yield break;
				}
			}
			else
			{
				if (ErrorDlgManager.instance.IsRegisteredError())	{yield break;}
			}

			//ローディング待ちのフェードが必要な場合
			yield return StartCoroutine(AttractInput.AttractUserInput.Singleton.WaitStopLoading());

			AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");

			// Read only after the request has finished, so the badge reflects the fresh count.
			friendReq	= UserInfo.Instance.Get_FriendRequestCount();
			UpdateFriendReqNum();
			//インタラクティブ待ち状態へ
			_friendTopState	= FRIENDTOP_STATE.TOP;

			//ボタン機能を有効化
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(true);

			// Releases the base class's one-time MAIN setup.
			_loadEnd = true;		//ロード処理の終了
		}

		protected override void StartFadeIn()
		{
			_statePhase = STATE_PHASE.FADE_IN;		//シーンの開始。オーバーライドで変化
		}

		/// <summary>
		/// Each branch is empty; the sub-state is changed only by the click, dialog and network
		/// callbacks.
		/// </summary>
		protected override void Main()
		{
			if (_loadEnd)
			{
				//-----------------------------------------------
				//ユーザーインプットを可能とする。
				switch(_friendTopState)
				{
				case FRIENDTOP_STATE.INIT:
					break;
				case FRIENDTOP_STATE.TOP:
					break;
				case FRIENDTOP_STATE.SEARCH:
					break;
				case FRIENDTOP_STATE.SLIDEOUT:
					break;
				case FRIENDTOP_STATE.END:
					break;
				}
				//-- 終了処理 --------------------------------------
			}
		}

		public override void Finish()
		{
			// Clearing the delegate stops Escape from reaching this screen's handlers during
			// teardown.
			_escapeInput = null;

			_objList[0].SetActive(false);

			// Only _objList[0] is filled in this class; slots that stay null are skipped.
			for (int i = 0; i < rlx.Length; ++i)
			{
				if (_objList[i] != null)
				{
					Destroy(_objList[i]);
				}
			}
		}


//共通
		protected override void SetupReturenButton()
		{
			UIButtonMessage ret = GameObject.Find("FrontPanel/Main_BackBtn").GetComponent<UIButtonMessage>();
			ret.target = base.gameObject;
			// The back button calls OnClick_FriendTopReturn here instead of the base
			// OnClickReturn, and Escape is bound to the same handler.
			ret.functionName = "OnClick_FriendTopReturn";

			AttractInput.AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(160));
			//ESCボタン登録
			_escapeInput = OnClick_FriendTopReturn;
		}

		//---------------------------------

		protected void SetBtnEvent(GameObject parentObj, int tableId)
		{
			// Only the menu built from table 170 has these buttons; a missing child or UIButton is
			// skipped.
			if (tableId == 170)
			{
				Transform trans;
				trans = parentObj.transform.Find("Btn_FriendTop_002_Set01/Btn_FriendTop_002") as Transform;
				if (trans != null)
				{
					UIButton button = trans.GetComponent<UIButton>();
					if (button != null)
					{
						button.onClick.Add(new EventDelegate(CreateSearchDialog));
					}
				}
				trans = parentObj.transform.Find("Btn_FriendTop_003_Set01/Btn_FriendTop_003") as Transform;
				if (trans != null)
				{
					UIButton button = trans.GetComponent<UIButton>();
					if (button != null)
					{
						button.onClick.Add(new EventDelegate(OnClick_FriendBtnRequest));
					}
				}
				trans = parentObj.transform.Find("Btn_FriendTop_004_Set01/Btn_FriendTop_004") as Transform;
				if (trans != null)
				{
					UIButton button = trans.GetComponent<UIButton>();
					if (button != null)
					{
						button.onClick.Add(new EventDelegate(OnClick_FriendBtnOverView));
					}
				}
			}
		}

		//----------------------------------

		private void PlayReverseObj()
		{
			for (int i = 0; i < _tweenList.Count; i++)
			{
				PlayBack(_tweenList[i]);
			}
		}

		private void PlayForwardObj()
		{
			for (int i = 0; i < _tweenList.Count; i++)
			{
				PlayForward(_tweenList[i]);
			}
		}


		//----------------------------------
		protected void OnClick_FriendTopReturn()
		{
			//通信中なら処理を行わない
			if (NetworkManager.instance.IsRunning())	{return;}
			// Both guards run before the lock is taken, so a click during a request or another
			// transition is ignored.
			if (AttractInput.AttractUserInput.Singleton.IsInput) {
				return;
			}

			AttractInput.AttractUserInput.Singleton.IsInput	=	true;
			_escapeInput = null;
			// Base Update waits for the reversing tweens, then calls Finish.
			_statePhase = STATE_PHASE.FADE_OUT;
			FriendSceneManager.Instance.NextLayout(FriendSceneManager.FRIEND_LAYOUT.RETURNPAGE);
		}
		//----------------------------------
		//----------------------------------
		protected void OnClick_FriendBtnSearch()
		{
			//通信中なら処理を行わない
			if (NetworkManager.instance.IsRunning())	{return;}
			if (AttractInput.AttractUserInput.Singleton.IsInput) {
				return;
			}
			//ドラッグ禁止セット
			AttractInput.AttractUserInput.Singleton.IsInput	=	true;

			ButtonFade();
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(false);
			CreateSearchDialog();
		}
		//----------------------------------
		protected void OnClick_FriendBtnRequest()
		{
			//通信中なら処理を行わない
			if (NetworkManager.instance.IsRunning())	{return;}
			if (AttractInput.AttractUserInput.Singleton.IsInput) {
				return;
			}
			//ドラッグ禁止セット
			AttractInput.AttractUserInput.Singleton.IsInput	=	true;

			// Escape is cleared before the fade so it cannot trigger another transition.
			_escapeInput = null;
			ButtonFade();
			FriendSceneManager.Instance.NextLayout(FriendSceneManager.FRIEND_LAYOUT.REQUEST);
			_statePhase = STATE_PHASE.FADE_OUT;
		}
		//----------------------------------
		protected void OnClick_FriendBtnOverView()
		{
			//通信中なら処理を行わない
			if (NetworkManager.instance.IsRunning())	{return;}
			if (AttractInput.AttractUserInput.Singleton.IsInput) {
				return;
			}
			//ドラッグ禁止セット
			AttractInput.AttractUserInput.Singleton.IsInput	=	true;

			_escapeInput = null;
			ButtonFade();
			FriendSceneManager.Instance.NextLayout(FriendSceneManager.FRIEND_LAYOUT.OVERVIEW);
			_statePhase = STATE_PHASE.FADE_OUT;

		}

		//----------------------------------
		private void ButtonFade()
	{
		// Sets both enabled and isEnabled on every button under the menu, then reverses the three
		// intro tweens that gate FADE_OUT.
		UIButton[] uIButtons;

		GameObject _obj			=	GameObject.Find("FriendTop_Set01");
		uIButtons				=	_obj.gameObject.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < uIButtons.Length; i++)
		{
			uIButtons[i].enabled	=	false;
			uIButtons[i].isEnabled = false;
		}

		PlayReverseObj();
	}
		//----------------------------------
		private void UpdateFriendReqNum()
		{
			// Two digit sprites, ones and tens, are passed to UpdateNumberSprite with "D1".
			GameObject _2DUI		=	GameObject.Find("2DUI");

			//リクエスト数はここで変える
			GameObject _newNum		=	_2DUI.transform.FindChild("FriendTop_Set01/Btn_FriendTop_003_Set01/Btn_FriendTop_003/Win_NewCount_Set01").gameObject;

			//数字パーツの更新
			GameObject  [] _numObj	=	new GameObject[2];
			_numObj[0]				=	_newNum.transform.FindChild("Num_NewCount_Set/Num_NewCount_01").gameObject;
			_numObj[1]				=	_newNum.transform.FindChild("Num_NewCount_Set/Num_NewCount_10").gameObject;

			_newNum.SetActive(true);

			// A count of zero or less hides the whole badge; otherwise the digits come from
			// NumberNumData, and any sprite without a digit is hidden.
			if (friendReq > 0)
			{
				int[] numData	=	AttractInput.AttractUserInput.Singleton.NumberNumData(friendReq);
				UpdateNumberSprite(_numObj, numData, "Main_Num02_", "D1");
			}
			else
			{
				_newNum.SetActive(false);
			}
		}

		//----------------------------------
		protected void Call_ResultDlgEndAnim()
		{
			// Returns the sub-state to TOP so CreateSearchDialog's state check passes again.
			_friendTopState = FRIENDTOP_STATE.TOP;
		}
		//----------------------------------
		protected void SetNavikoMessage()
		{
			GameObject _navik;
			_navik			=	GameObject.Find("2DUI/Win_ShopMessage_Set01").gameObject;

			// INIT and TOP share one message; states without a case leave the text unchanged.
			switch (_friendTopState)
			{
			case FRIENDTOP_STATE.INIT:		//読み込み中
			case FRIENDTOP_STATE.TOP:		//メニュー選択
				_navik.transform.FindChild("Label_Message").GetComponent<UILabel>().text	=	g_db.UIMessageTable.get_message(41);
				break;
			case FRIENDTOP_STATE.SEARCH:
				_navik.transform.FindChild("Label_Message").GetComponent<UILabel>().text	=	g_db.UIMessageTable.get_message(43);
				break;

			}
		}


		//----------------------検索系----------------------------------
		private void CreateSearchDialog()
		{
			// Opens only from TOP, with no request running and input unlocked; the lock is held
			// while the dialog is built and released at the end.
			if (AttractInput.AttractUserInput.Singleton.IsInput) {
				return;
			}
			//通信中なら処理を行わない
			if (NetworkManager.instance.IsRunning())	{return;}

			if (_friendTopState	!=	FRIENDTOP_STATE.TOP)	{return;}

			AttractInput.AttractUserInput.Singleton.IsInput = true;

			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(false);
			_friendTopState		=	FRIENDTOP_STATE.SEARCH;
			SetNavikoMessage();
			// The dimming layer is named so that EndClearAnimation can remove it by the same name.
			AttractInput.AttractUserInput.Singleton.CreateFadeOut("2DUI/dlgPanel", FADE_COLOR.BLACK, 0.7f, "FADE_SCREEN");

			//為念入力値の初期化
			_searchDlg			=	AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(rlx[1]);
			// Prefills the player's own invite code; 123456789 renders as "123 456 789".
			_searchDlg.transform.FindChild("Label_Text_003").GetComponent<UILabel>().text	=	IDInviteCode.ToString("### ### ###");

			AttractInput.AttractUserInput.Singleton.SettingRodinFont(_searchDlg);

			setSearchdlgMessage();
			//入力コントロール上書き

			GameObject _inputFrame	=	_searchDlg.transform.FindChild("Frame_Input_001").gameObject;
			// The input is added at runtime: nine characters at most, number pad keyboard, bound
			// to the dialog's input label.
			_inputFrame.AddComponent<UIInput>();
			_inputFrame.GetComponent<UIInput>().label		=	_searchDlg.transform.FindChild("Label_Input_001").GetComponent<UILabel>();
			_inputFrame.GetComponent<UIInput>().value		=	string.Empty;
			_inputFrame.GetComponent<UIInput>().characterLimit	=	9;
			_inputFrame.GetComponent<UIInput>().keyboardType	=	UIInput.KeyboardType.NumberPad;
			_inputFrame.AddComponent<BoxCollider>();					//BoxColliderがないと入力不可
			// Sets the size of the tap area the input needs in order to receive taps.
			_inputFrame.GetComponent<BoxCollider>().size		=	new Vector3(464,48);
			_inputFrame.GetComponent<BoxCollider>().isTrigger	=	true;

			// Left runs dlgCancel and right runs IDresult; existing handlers are cleared first so
			// repeated openings don't stack them.
			Transform trans	= _searchDlg.transform.Find("Btn_Dialog_L") as Transform;
			if (trans != null)
			{
				UIButton button = trans.GetComponent<UIButton>();
				if (button != null)
				{
					button.onClick.Clear();
					button.onClick.Add(new EventDelegate(dlgCancel));
					button.isEnabled = true;
				}
			}

			trans	= _searchDlg.transform.Find("Btn_Dialog_R") as Transform;
			if (trans != null)
			{
				UIButton button = trans.GetComponent<UIButton>();
				if (button != null)
				{
					button.onClick.Clear();
					button.onClick.Add(new EventDelegate(IDresult));
					button.isEnabled = true;
				}
			}

			// Escape cancels the dialog while it is open.
			_escapeInput = dlgCancel;

			_searchDlg.GetComponent<TweenAlpha>().PlayForward();
			_searchDlg.GetComponent<TweenScale>().PlayForward();

			AttractInput.AttractUserInput.Singleton.IsInput = false;
		}

		//----------------------------------
		private void setSearchdlgMessage()
		{
			_searchDlg.transform.FindChild("Btn_Dialog_R/Label_BtnTxt").GetComponent<UILabel>().text		= 	g_db.UIMessageTable.get_btnR_Text(65);
			_searchDlg.transform.FindChild("Btn_Dialog_L/Label_BtnTxt").GetComponent<UILabel>().text		= 	g_db.UIMessageTable.get_btnL_Text(65);
			_searchDlg.transform.FindChild("Label_DialogHeader").GetComponent<UILabel>().text				=	g_db.UIMessageTable.get_header(65);
			_searchDlg.transform.FindChild("Label_Text_001").GetComponent<UILabel>().text					=	g_db.UIMessageTable.get_message(65);
			_searchDlg.transform.FindChild("Label_Input_001").GetComponent<UILabel>().text					= 	g_db.UIMessageTable.get_btnC_Text(65);
		}

		//ダイアログキャンセル
		private void dlgCancel()
		{
			// Setting the sub-state to NONE makes a second cancel return early until
			// friendSearchEnd restores TOP.
			if (AttractInput.AttractUserInput.Singleton.IsInput) {
				return;
			}
			if (_friendTopState != FRIENDTOP_STATE.SEARCH) {
				return;
			}
			_friendTopState		=	FRIENDTOP_STATE.NONE;
			AttractInput.AttractUserInput.Singleton.IsInput = true;
			_escapeInput	=	null;

			//サイズが見えない状態の初回のタップの場合は、エラーが起こるので、切り分け処理
			if (_searchDlg != null )
			{
				TweenAlpha _tween = _searchDlg.GetComponent<TweenAlpha>();

				// Replaces any pending finish callbacks so only friendSearchEnd runs when the
				// fade-out ends.
				_tween.onFinished.Clear();
				_tween.AddOnFinished(friendSearchEnd);

				_tween.PlayReverse();
				_searchDlg.GetComponent<TweenScale>().PlayReverse();
			}

		}

		//----------------------------------
		private void friendSearchEnd()
		{
			// Restores the menu: enables the buttons, returns to TOP, unlocks input, rebinds
			// Escape to back, and removes the dialog and its dim layer.
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(true);
			_friendTopState		=	FRIENDTOP_STATE.TOP;
			AttractInput.AttractUserInput.Singleton.IsInput = false;
			SetNavikoMessage();
			_escapeInput		=	OnClick_FriendTopReturn;
			EndClearAnimation();
		}

		//----------------------------------
		private void IDresult()
		{
			// Locks input and disables Escape before validating, so no second submit or cancel is
			// taken while the dialog animates out.
			if (AttractInput.AttractUserInput.Singleton.IsInput) {
				return;
			}
			AttractInput.AttractUserInput.Singleton.IsInput = true;
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(false);
			_escapeInput		=	null;

			//入力エラー
			UITweener _res	=	_searchDlg.GetComponent<UITweener>();
			int _num		=	0;
			string _txt		=	GameObject.Find("2DUI/dlgPanel/Win_FriendDialog_001/Frame_Input_001").GetComponent<UIInput>().value;
			// Nine digits at most means the largest input, 999999999, still fits in an int.
			bool _isNum		=	int.TryParse(_txt, out _num);

			// Non-numeric input such as "12a" fails to parse and, once the dialog has faded out,
			// shows message 53, whose close handler reopens the dialog.
			if (!_isNum)
			{
				EventDelegate.Add(_res.onFinished, delegate
				{
					CommonDlgCtrl002 _cal	= UIToolCommon.CreateCommonDialog();
					_cal.CommonDlg02_Initialize(false, 53, CallErrorEnd_AndSearchResultActive, false, false, "FADE_SCREEN", 1);
					_cal._atSameCanvas	=	true;
				}, true);
				PlayBack(_searchDlg);
			}
			else if (_num == IDInviteCode)
			{
				EventDelegate.Add(_res.onFinished, delegate
				{
					CommonDlgCtrl002 _cal	= UIToolCommon.CreateCommonDialog();
					_cal.CommonDlg02_Initialize(false, 52, CallErrorEnd_AndSearchResultActive, false, false, "FADE_SCREEN", 1);
					_cal._atSameCanvas	=	true;
				}, true);

			}
			else
			{
				AttractInput.AttractUserInput.Singleton.IsInput = true;
				int _serchNum;
				int.TryParse(GameObject.Find("2DUI/dlgPanel/Win_FriendDialog_001/Frame_Input_001").GetComponent<UIInput>().value, out _serchNum);

				FriendSceneManager.Instance.RequestSearchCID(_serchNum, CallFriendNetFailed);
				NetworkManager.instance.StartRequest();
				// Clears the queued callbacks so no message dialog fires; SearchingID handles the
				// outcome instead.
				_res.onFinished.Clear();

				StartCoroutine(SearchingID());
			}

			PlayBack(_searchDlg);
		}

		private IEnumerator SearchingID()
		{
			// Waits for the search request to finish, then unlocks input before deciding the
			// outcome.
			_searchResult = null;

			while (NetworkManager.instance.IsRunning())
			{
				yield return null;
			}

			AttractInput.AttractUserInput.Singleton.IsInput = false;

			if (FriendSceneManager.Instance.Get_SearchTar() != null)
			{

				if (FriendSceneManager.Instance.Get_SearchTar().isProcessSuccess())
				{
					//既にフレンドでないかチェック
					if (FriendSceneManager.Instance.Get_SearchTar()._friendCharacterData.is_friend != 1)
					{
						//たまたま同時リクエストが来ていて結果が返ってきたらヤバいので殺す
						EndClearAnimation();
						PlayReverseObj();
						AttractInput.AttractUserInput.Singleton.IsInput	=	true;
						FriendSceneManager.Instance.NextLayout(FriendSceneManager.FRIEND_LAYOUT.SEARCH_RESULT_ID);
						_statePhase = STATE_PHASE.FADE_OUT;
					}
					else
					{
						// Message 54 covers a player who is already a friend; closing it reopens
						// the search dialog.
						CommonDlgCtrl002 _cal	= UIToolCommon.CreateCommonDialog();
						_cal.CommonDlg02_Initialize(false, 54, CallErrorEnd_AndSearchResultActive, false, false, "FADE_SCREEN", 1);
						_cal._atSameCanvas	=	true;
					}
				}
				else
				{
					// One specific server error code gets message 51; other failures add no dialog
					// here.
					if (FriendSceneManager.Instance.Get_SearchTar().error_code == "E0510149")
					{
						AttractInput.AttractUserInput.Singleton.IsInput = true;
						CommonDlgCtrl002 _cal	= UIToolCommon.CreateCommonDialog();
						_cal.CommonDlg02_Initialize(false, 51, CallErrorEnd_AndSearchResultActive, false, false, "FADE_SCREEN", 1);
						_cal._atSameCanvas	=	true;

					}
					else
					{
						if (!ErrorDlgManager.instance.IsRegisteredError())
						{
						}
					}
				}
			}
			else
			{
				// No search result at all is reported as an HTTP error.
				ErrorDlgManager.instance.SetError(string.Empty, ErrorInfo.PARAM_TYPE.HTTP_ERROR, 3, null);
			}

			yield break;
		}
		//----------------------------------
		public void EndClearAnimation()
		{
			// Destroys the dialog and removes the dim layer named by CreateSearchDialog.
			GameObject.Destroy(_searchDlg);
			AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
		}

		//----------------------------------

		protected void CallErrorEnd_AndSearchResultActive()
		{
			// Close handler for the message dialogs: replays the search dialog, re-enables both
			// buttons, keeps the menu disabled, binds Escape to cancel and unlocks input.
			if (_searchDlg != null)
			{
				PlayForward(_searchDlg);
				AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(false);
				Transform trans	= _searchDlg.transform.Find("Btn_Dialog_L") as Transform;
				if (trans != null)
				{
					UIButton button = trans.GetComponent<UIButton>();
					if (button != null)
					{
						button.isEnabled = true;
					}
				}

				trans	= _searchDlg.transform.Find("Btn_Dialog_R") as Transform;
				if (trans != null)
				{
					UIButton button = trans.GetComponent<UIButton>();
					if (button != null)
					{
						button.isEnabled = true;
					}
				}

				_escapeInput		=	dlgCancel;
			}
			AttractInput.AttractUserInput.Singleton.IsInput = false;
		}
		public void CallFriendNetFailed(NetworkManager.ResultData result)
		{
			// Stores the result for Initialize and SearchingID to inspect after the request
			// finishes.
			_searchResult = result;
		}
#region ネットワーク処理
		//******************************************
		//内部で使っているネットワーク処理
		//******************************************
		#region NHandleGetIID
		private class NHandleGetIID : NetworkManager.Handler
		{
			/// <summary>
			/// Network handler for the invite-code request; both response and failure are routed
			/// back to this screen.
			/// </summary>
			public delegate	void CallFailed(NetworkManager.ResultData result);
			private CallFailed		PFailed;

			public NHandleGetIID(MonoBehaviour behaviour, CallFailed cb)
			{
				client = CreateWWWClient(behaviour);
				method = new NetworkManager.Method(ResponceMethod);
				failed = new NetworkManager.FailedMethod(FailedMethod);
				PFailed = cb;
			}

			private WWWClient CreateWWWClient(MonoBehaviour behaviour)
			{
				// The request body is the common friend request data.
				WWWClient wwwc = new WWWClient(behaviour, "main/friend/get_invite_code");
				//リクエストデータの作成 共通
				RQM_RENLANO_main_friend_common Request = new RQM_RENLANO_main_friend_common();
				Request.setRequestData(ref wwwc);
				return wwwc;
			}

			/// <summary>
			/// レスポンスメソッド
			/// </summary>
			/// <param name="res"></param>
			private REM_RENLANO_Base ResponceMethod(string res)
			{
				REM_RENLANO_main_friend_common response	=	new REM_RENLANO_main_friend_common();
				response.Init(res);

				// Only a successful response updates the shared invite code; the response is
				// returned either way.
				if (response.isProcessSuccess())
				{
					//招待コードの取得
					IDInviteCode	=	response._friendCommonData.resultCode;
				}

				return response;
			}

			/// <summary>
			/// 失敗時のメソッド
			/// </summary>
			private void FailedMethod()
			{
				// Passes a fresh ResultData, so a failure shows up as a non-null _searchResult.
				if (PFailed != null)
					PFailed(new NetworkManager.ResultData());
			}
		}
		#endregion
#endregion
}
}
