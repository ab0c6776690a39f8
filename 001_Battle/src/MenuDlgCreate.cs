/*
 * Toggles the in-battle menu dialog from its button. The first click locks input, starts the menu
 * button fade, picks a dialog kind from the battle mode, and loads or builds that dialog. A later
 * click closes the dialog again. _isCreateDlg and _enableClick gate both directions,
 * CallBackMenu_BundleLoaded finishes the opening once the parameters are loaded, and Reset clears
 * this state and the fade when the scene moves.
 */
using UnityEngine;
using MultiChat;
using UserInput;


public class MenuDlgCreate : DlgCtrlCreateBase
{
	/// <summary>
	/// OnClick selects only BASE, PVP_BASE, PVP_TEST_PLAY or PVP_REPLAY; CloseDialog and
	/// CallBackMenu_BundleLoaded branch on the value.
	/// </summary>
	public enum CURRENT_DIALOG
	{
		NONE = 0,
		BASE,
		ITEM,
		ACTUAL,
		GIVEUP,
		HELP,
		PVP_BASE,
		PVP_ITEM,
		PVP_ACTUAL,
		PVP_GIVEUP,
		PVP_TEST_PLAY,
		PVP_REPLAY,
	}

	/// <summary>
	/// Read by CloseDialog and CallBackMenu_BundleLoaded to choose the dialog object; it keeps its
	/// last value after the dialog closes.
	/// </summary>
	public CURRENT_DIALOG _currentDialog;

	// Use this for initialization
	public override void Start()
	{
		// Registers Reset with the scene-move event so the open/close flags and the menu fade are
		// cleared on a scene change.
		Common.Menu.CommonMoveScene._moveSceneEvent += Reset;

		base.Initialize(248);
	}

	private void OnEnable()
	{
		Common.Menu.CommonMoveScene._moveSceneEvent += Reset;
	}

	/// <summary>
	/// Undoes what OnClick leaves behind: hides the menu button's fade overlay and clears the
	/// dialog reference, so the next click opens a fresh dialog with clicks enabled.
	/// </summary>
	public void Reset()
	{
		// メニューボタンのフェードを外す
		GameObject menuButtonSet_object = UIMgr.BattleUIManager.Instance.GetMenuButtonSetObject();
		if (menuButtonSet_object)
		{
			Transform winfadetran = menuButtonSet_object.transform.Find("Fade");
			if (winfadetran)
			{
				TweenAlpha fade = winfadetran.GetComponent<TweenAlpha>();
				fade.enabled     = false;
				winfadetran.gameObject.SetActive(false);
			}
		}

		_dlgObj       = null;
		_isCreateDlg  = false;
		_enableClick  = true;
	}

	// クリック時に呼ばれるコールバック
	public void OnClick()
	{
		// ＳＴＡＲＴ演出が終わっていない場合は、しまう処理を行わない
		GameObject ojb = GameObject.Find("GameMain");
		// Clicks are ignored until GameMain reports that its start sequence has finished; if no
		// GameMain object exists, the click goes ahead.
		if(ojb != null && !(ojb.GetComponent<game.GameMain>().GetGameStartEnd()))
			return;




		// The opening branch runs only when no dialog is created and clicks are allowed; with a
		// dialog created and clicks allowed, the click closes it instead, and with clicks disabled
		// nothing happens.
		if(!_isCreateDlg && _enableClick)
		{
			UIToolCommon.CreateLoading();
			// Disabling clicks before the load keeps a second tap from doing anything while the
			// bundle loads, because neither branch runs with _enableClick false.
			ClickEnableValue(false);
			_isCreateDlg = true;

			UIMgr.BattleUIManager.Instance.ButtonInputActiveChange(false);
			this.transform.GetComponent<UIImageButton>().IsLock = true;

			// このタイミングで、ダイアログオープン時の雛型からのクローンオブジェクトを生成する
			if(TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null)
				TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("MenuCreate");

			// メニューボタンのフェード開始
			if (UIMgr.BattleUIManager.Instance.INGameUIResident2())
			{
				GameObject menuButtonSet_object = UIMgr.BattleUIManager.Instance.GetMenuButtonSetObject();
				if (menuButtonSet_object)
				{
					Transform winfadetran = menuButtonSet_object.transform.Find("Fade");
					if (winfadetran)
					{
						winfadetran.gameObject.SetActive(true);
						TweenAlpha fade = winfadetran.GetComponent<TweenAlpha>();
						if(fade)
						{
							fade.enabled  = true;
							fade.from     = 0.0f;
							fade.ResetToBeginning();
							// Restarting from alpha 0 makes the fade replay from fully transparent
							// even if it has run before.
							fade.PlayForward();
						}
					}
				}
			}

			// ユーザー操作（当たり判定）も確実に無効
			UserInputMgr.Instance.UserInputDisable();
			UserInputMgr.Instance.DisableBackKeyControl();

			UIMgr.BattleUIManager.Instance.ResetFacepanelState();

			// マルチチャットコンソールの終了処理
			MultiChatCtrl obj = MultiChatCtrl.SearchObject();
			// Closes the multiplayer chat console and disables its open button while the menu is
			// up.
			if(obj != null)
			{
				obj.CloseConsole();
				obj.DisableOpenButton();
			}

			// メニューのタイプにより、呼び分けを行う
			switch(BattleDataInfo.InitBattleDataInfo.battleMode)
			{
			// SINGLE and MULTI share the standard menu; a mode not listed leaves _currentDialog at
			// its previous value.
			case Battle.Mode.SINGLE:
				_currentDialog = CURRENT_DIALOG.BASE;
				break;
			case Battle.Mode.MULTI:
				_currentDialog = CURRENT_DIALOG.BASE;
				break;
			case Battle.Mode.PVP:
				_currentDialog = CURRENT_DIALOG.PVP_BASE;
				break;
			case Battle.Mode.PVP_TEST_PLAY:
				_currentDialog = CURRENT_DIALOG.PVP_TEST_PLAY;
				break;
			case Battle.Mode.PVP_REPLAY:
				_currentDialog = CURRENT_DIALOG.PVP_REPLAY;
				break;
			}

			UserInputMgr.Instance.UserInputDisable();
			UserInputMgr.Instance.DisableBackKeyControl();

			// In editor debug the dialog is built at once; otherwise the menu parameters are
			// queued on the UI bundle and CallBackMenu_BundleLoaded runs when they are ready.
			if(UIMgr.BattleUIManager.Instance.IsEditorDebug())
			{
				CallBackMenu_BundleLoaded();
			}else
			{
				// メニューダイアログのパラメーターを読み込む
				UIMgr.BattleUIManager.Instance.GetUIBundle().AddLoadQue(_UIParamtableLabel, CallBackMenu_BundleLoaded, true);
			}
		}else{
			if(_isCreateDlg && _enableClick)
			{
				// もし、生成されている場合は、オブジェクトをしまう
				CloseDialog();
			}
		}
	}

	public void CloseDialog()
	{
		// Same gate as the closing branch of OnClick, so a second call after closing returns at
		// once because _isCreateDlg is already false.
		if(!_isCreateDlg || !_enableClick)
			return;

		// Clears the escape input handler before the dialog animates out.
		UIMgr.BattleUIManager.Instance._escapeInput = null;

		// 操作不可
		ClickEnableValue(false);

		// メニューのタイプにより、呼び分けを行う
		switch(_currentDialog)
		{
		// Each case finds the live dialog by its hierarchy path, starts its exit animation and
		// clears _isCreateDlg, but clicks stay disabled here. NONE, PVP_ITEM and PVP_ACTUAL have
		// no case, so for them only the click lock and the escape handler change.
		case CURRENT_DIALOG.BASE:
			GameObject BaseObj = GameObject.Find("2DUI/dlgPanel/Win_MenuDialog_000_Set02");
			BaseObj.GetComponent<MenuDlg>().MenuFrameOut();
			_isCreateDlg = false;
			break;
		case CURRENT_DIALOG.ITEM:
			GameObject ItemObj = GameObject.Find("2DUI/dlgPanel/Win_MenuDialog_001_Set02");
			ItemObj.GetComponent<MenuDlg001>().MenuFrameOut();
			_isCreateDlg = false;
			break;
		case CURRENT_DIALOG.ACTUAL:
			GameObject ActualObj = GameObject.Find("2DUI/dlgPanel/Win_MenuDialog_002_Set02");
			ActualObj.GetComponent<MenuDlg002>().MenuFrameOut();
			_isCreateDlg = false;
			break;
		case CURRENT_DIALOG.GIVEUP:
			GameObject GiveupObj = GameObject.Find("2DUI/dlgPanel/Win_MenuDialog_003_Set02");
			GiveupObj.GetComponent<MenuDlg003>().MenuFrameOut();
			_isCreateDlg = false;
			break;
		case CURRENT_DIALOG.HELP:
			GameObject HelpObj = GameObject.Find("2DUI/dlgPanel/Win_HelpDialog_000_Set02");
			HelpObj.GetComponent<HelpDlgCtrl>().MenuFrameOut();
			_isCreateDlg = false;
			break;
		case CURRENT_DIALOG.PVP_BASE:
			GameObject PvPBaseObj = GameObject.Find("2DUI/dlgPanel/Win_PvPMenuDialog01(Clone)");
			PvPBaseObj.GetComponent<PvP.UI.MenuDlg001>().MenuFrameOut();
			_isCreateDlg = false;
			break;
		case CURRENT_DIALOG.PVP_GIVEUP:
			GameObject PvPGiveupObj = GameObject.Find("2DUI/dlgPanel/Win_PvPMenuDialog04(Clone)");
			PvPGiveupObj.GetComponent<PvP.UI.MenuDlg004>().MenuFrameOut();
			_isCreateDlg = false;
			break;
		case CURRENT_DIALOG.PVP_TEST_PLAY:
			GameObject tpObj = GameObject.Find("2DUI/dlgPanel/PvPTestPlayDlg");
			tpObj.GetComponent<PvP.TestPlayDlgCtrl>().MenuFrameOut();
			_isCreateDlg = false;
			break;
		case CURRENT_DIALOG.PVP_REPLAY:
			GameObject rpObj = GameObject.Find("2DUI/dlgPanel/PvPReplayDlg");
			rpObj.GetComponent<PvP.ReplayDlgCtrl>().MenuFrameOut();
			_isCreateDlg = false;
			break;
		}
	}

	/// <summary>
	/// Second half of opening: builds the dialog for _currentDialog and gives it this object as
	/// CreateBaseObj, then stops the loading indicator.
	/// </summary>
	public void CallBackMenu_BundleLoaded()
	{
		if(_currentDialog == CURRENT_DIALOG.PVP_BASE)
		{
			var dlg = global::PvP.UI.MenuDlg001.CreateObject();
			dlg.Setup();
			dlg.CreateBaseObj = this;
		}
		else if(_currentDialog == CURRENT_DIALOG.PVP_GIVEUP)
		{
			var dlg = global::PvP.UI.MenuDlg004.CreateObject();
			dlg.Setup();
			dlg.CreateBaseObj = this;
		}
		else if(_currentDialog == CURRENT_DIALOG.PVP_TEST_PLAY)
		{
			// Test-play and replay dialogs share one prefab from Resources; their distinct names
			// are what CloseDialog searches for under 2DUI/dlgPanel.
			_dlgObj = Instantiate(Resources.Load<GameObject>("2D/Prefabs/Win_Dialog_002")) as GameObject;
			_dlgObj.name       = "PvPTestPlayDlg";
			// Parenting first and then resetting local position and scale puts the clone at the
			// panel origin at unit scale, whatever transform the prefab stores.
			_dlgObj.transform.parent = transform.Find("/2DUI/dlgPanel");
			_dlgObj.transform.localPosition = Vector3.zero;
			_dlgObj.transform.localScale    = Vector3.one;
			_dlgObj.SetActive(true);
			
			PvP.TestPlayDlgCtrl dlg = _dlgObj.AddComponent<PvP.TestPlayDlgCtrl>();
			dlg._created = true;
			dlg.CreateBaseObj = this;
		}
		else if(_currentDialog == CURRENT_DIALOG.PVP_REPLAY)
		{
			_dlgObj = Instantiate(Resources.Load<GameObject>("2D/Prefabs/Win_Dialog_002")) as GameObject;
			_dlgObj.name       = "PvPReplayDlg";
			_dlgObj.transform.parent = transform.Find("/2DUI/dlgPanel");
			_dlgObj.transform.localPosition = Vector3.zero;
			_dlgObj.transform.localScale    = Vector3.one;
			_dlgObj.SetActive(true);
			
			PvP.ReplayDlgCtrl dlg = _dlgObj.AddComponent<PvP.ReplayDlgCtrl>();
			dlg._created = true;
			dlg.CreateBaseObj = this;
		}
		else
		{
			// BASE and any other value build the dialog from the parameter table loaded in
			// OnClick, and expect a MenuDlg component on it.
			_dlgObj = UIMgr.BattleUIManager.Instance.CreateObjectFromTable(_UIParamtableLabel);
			MenuDlg dlg = _dlgObj.GetComponent<MenuDlg>();
			dlg._created = true;
			dlg.CreateBaseObj       = this;
		}

		UIToolCommon.StopLoading();

		// The back key disabled in OnClick is restored here, while general user input stays
		// disabled.
		UserInputMgr.Instance.EnableBackKeyControl();
	}

	/// <summary>
	/// Thin wrapper over the base class's setEnableClick; OnClick and CloseDialog pass false to
	/// lock the button during transitions.
	/// </summary>
	public void ClickEnableValue(bool val)
	{
		setEnableClick(val);
	}
}
