/*
 * A PvP in-battle menu dialog, cloned from a template and filled by Setup, which also plays the
 * opening tween. The surrender and help buttons play the tween in reverse and then call
 * BaseDisAppear, which opens the give-up or help dialog, loading the help bundle first when
 * needed. With no next dialog it restores input, tells its creator and destroys itself.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using PvP.UI;
using PvP;
using Battle;
using UserInput;


namespace PvP.UI
{
	internal class MenuDlg001 : DlgCtrlBase {
		
		/// <summary>
		/// Which dialog follows once the closing tween ends; NONE closes the menu and gives control
		/// back.
		/// </summary>
		public enum NEXT_DLG : int	
		{
			NONE = 0 ,
			GIVEUP,
			HELP,
		}
		
		
		NEXT_DLG _enumNextDlg;
		/// <summary>
		/// 0 means no next dialog, -1 the give-up dialog, and 252 the help dialog's table id, also
		/// used as the bundle to load.
		/// </summary>
		protected int _nextDlgLabel;

		private Common.TweenController _tweenCntrll;
		
		/// <summary>
		/// Clones the menu template under the dialog panel; Setup must be called next to fill the
		/// labels and wire the buttons.
		/// </summary>
		public static MenuDlg001 CreateObject() {
			GameObject obj = GameObject.Find("2DUI/Win_PvPMenuDialog_Set01");
			Transform trSrcLoad = obj.transform.Find("Win_PvPMenuDialog01");
			GameObject obj1 = UnityEngine.Object.Instantiate(trSrcLoad.gameObject) as GameObject;
			obj1.transform.parent = GameObject.Find("2DUI/dlgPanel").transform;
			obj1.transform.localPosition = Vector3.zero;
			obj1.transform.localScale = Vector3.one;
			obj1.SetActive(true);
			MenuDlg001 dlg = obj1.AddComponent<MenuDlg001>();
			return dlg;
		}

		public void Setup() {
			GameObject ob = null;
			UILabel uiLb = null;
			DataManager dm = DataManager.GetObject();
			
			ob = transform.Find("Win_DialogSet/Label_Dialog_Header").gameObject;
			uiLb = ob.GetComponent<UILabel>();
			uiLb.text = g_db.UIMessageTable.get_header(0x85);
			
			ob = transform.Find("Lavel_Set/Label_Alice").gameObject;
			
			ob = transform.Find("Lavel_Set/Label_Leage").gameObject;
			uiLb = ob.GetComponent<UILabel>();			
			uiLb.text = g_db.PvPClassParam.get_className(dm.EventInfo.classId);
			
			ob = transform.Find("Lavel_Set/Label_Wave").gameObject;
			uiLb = ob.GetComponent<UILabel>();
			int iCurrentWave = UIMgr.BattleUIManager.Instance.GetWaveInfoNowWave();
			int iMaxWave = UIMgr.BattleUIManager.Instance.GetWaveInfoMaxWave();
			uiLb.text = CreateWaveInfoText(iCurrentWave ,iMaxWave);

			ob = transform.Find("Lavel_Set/Label_Player_L").gameObject;
			uiLb = ob.GetComponent<UILabel>();
                        uiLb.text = dm.PlayerData.UserName;
			
			ob = transform.Find("Lavel_Set/Label_Player_R").gameObject;
			uiLb = ob.GetComponent<UILabel>();
                        uiLb.text = dm.OpponentUserData.Name;

			ob = transform.Find("Btn_Dialog_Surrender").gameObject;
			// UIButtonMessage calls the method named here on the target by name, so renaming the
			// private handler breaks the button.
			UIButtonMessage uiBtnMsg = ob.AddComponent<UIButtonMessage>();
			uiBtnMsg.target = base.gameObject;
			uiBtnMsg.functionName = "Btn_MenuDlgBaseGiveUp";
			
			ob = transform.Find("Btn_Dialog_Surrender/Label_BtnTxt").gameObject;
			uiLb = ob.GetComponent<UILabel>();
			uiLb.text = g_db.UIMessageTable.get_btnC_Text(0x1C6);
			
			ob = transform.Find("Btn_IGMenu_Help").gameObject;
			uiBtnMsg = ob.AddComponent<UIButtonMessage>();
			uiBtnMsg.target = base.gameObject;
			uiBtnMsg.functionName = "Btn_MenuDlgBaseHelp";
			
			ob = transform.Find("Btn_IGMenu_Help/Label_BtnTxt").gameObject;
			uiLb = ob.GetComponent<UILabel>();
			uiLb.text= g_db.UIMessageTable.get_btnC_Text(0x85);
					
			UIMgr.BattleUIManager.Instance.SettingRodinFont(base.gameObject);
			
			//ここでフレーム入場
			_tweenCntrll = base.gameObject.AddComponent<Common.TweenController>();
			_tweenCntrll.RegisterTweenAnimations(base.gameObject);

			// While set, both button handlers ignore clicks; GetItemAppear clears it when the
			// opening tween ends.
			_appearFlg = true;
			_disappearFlg = false;

			StartCoroutine(_tweenCntrll.StartPlayFoward(() => {
				GetItemAppear();
			},false));
		}

		#region In Anm Callback
		
		/// <summary>
		/// Runs when the opening tween ends: unlocks the buttons, re-enables the menu button and
		/// registers escape input.
		/// </summary>
		private void GetItemAppear(){
			_appearFlg = false;

			GameObject menuBtnParent = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
			if(menuBtnParent)
			{
				menuBtnParent.GetComponent<MenuDlgCreate>().setEnableClick(true);
			}
			UIMgr.BattleUIManager.Instance.RegisterMenuDlgEscapeInput();
		}
		#endregion
		#region Out Anm Callback

		/// <summary>
		/// Runs after the closing tween; it hands over to the next dialog or destroys this one and
		/// restores input.
		/// </summary>
		public void BaseDisAppear() {
			GameObject menuBtnParent = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();

			_nextDlgLabel = 0;

			if(menuBtnParent != null){
				if(_enumNextDlg == NEXT_DLG.GIVEUP)
				{
					_nextDlgLabel = -1;
					menuBtnParent.GetComponent<MenuDlgCreate>()._currentDialog = MenuDlgCreate.CURRENT_DIALOG.PVP_GIVEUP;
				}
				else if(_enumNextDlg == NEXT_DLG.HELP)
				{
					_nextDlgLabel = 252;
					//次ダイアログをコール
					menuBtnParent.GetComponent<MenuDlgCreate>()._currentDialog = MenuDlgCreate.CURRENT_DIALOG.HELP;
				}
			}

			if(_nextDlgLabel != 0)
			{
				// The give-up dialog is built at once; the help dialog waits for its bundle except
				// in editor debug, where it is built at once too.
				if(UIMgr.BattleUIManager.Instance.IsEditorDebug() || _nextDlgLabel == -1 )
				{
					CallBackMenu_BundleLoaded();
				}else
				{
					UIMgr.BattleUIManager.Instance.GetUIBundle().AddLoadQue(_nextDlgLabel, new UIGameBundle.AssetBundleUIwrapper.BundleQue.CallBackMessage(CallBackMenu_BundleLoaded), true);
				}
			}
			else	//ダイアログ破棄して操作復活
			{
				// Button input comes back only when the input manager says user input can be
				// enabled.
				if(TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.UserInputEnableIfCanUserInputEnable() == true)
				{
					UIMgr.BattleUIManager.Instance.ButtonInputActiveChange(true);
				}
				TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.DestroyDialog();
				// The creating object is told of the close if set; otherwise the menu button's
				// MenuDlgCreate is.
				if(_createBaseObj != null)
				{
					_createBaseObj.CallbackDestroyDlg();
				}
				else
				{
					menuBtnParent.GetComponent<MenuDlgCreate>().CallbackDestroyDlg();
				}
				Destroy (this.gameObject);
			}
		}
		
		/// <summary>
		/// Builds the dialog chosen by the label, passes it to the input manager to show, and
		/// destroys this menu.
		/// </summary>
		public void CallBackMenu_BundleLoaded()
		{
			DlgCtrlBase dlg = null;

			if(_nextDlgLabel == -1)
			{
				MenuDlg004 menu = MenuDlg004.CreateObject();
				menu.Setup();

				dlg = menu;
			}
			if(_nextDlgLabel == 252)
			{
				GameObject helpObj = UIMgr.BattleUIManager.Instance.CreateObjectFromTable(_nextDlgLabel);
				dlg = helpObj.GetComponent<DlgCtrlBase>();
				helpObj.GetComponent<HelpDlgCtrl>()._created = true;
			}

			TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.showDialog(dlg);

			Destroy(gameObject);
		}

		#endregion

		#region Btn_Command
		/// <summary>
		/// Ignores clicks during either tween or when the menu button can't be clicked; otherwise
		/// locks the menu button and closes toward help.
		/// </summary>
		private void Btn_MenuDlgBaseHelp() {
			if(_appearFlg)
			{
				return;
			}
			
			if(_disappearFlg)
			{
				return;
			}
			
			if(MenuBtnClickEnable() == false)
			{
				return;
			}
			MenuBtnEnableValue(false);
			_disappearFlg = true;
			_enumNextDlg = NEXT_DLG.HELP;

			StartCoroutine(_tweenCntrll.StartPlayReverse(() => {
				BaseDisAppear();
			}));
		}
		/// <summary>
		/// Same guards as the help button, but closes toward the give-up dialog.
		/// </summary>
		private void Btn_MenuDlgBaseGiveUp() {
			if(_appearFlg)
			{
				return;
			}

			if(_disappearFlg)
			{
				return;
			}

			if(MenuBtnClickEnable() == false)
			{
				return;
			}
			MenuBtnEnableValue(false);
			_disappearFlg = true;
			_enumNextDlg = NEXT_DLG.GIVEUP;
			
			StartCoroutine(_tweenCntrll.StartPlayReverse(() => {
				BaseDisAppear();
			}));
		}
		#endregion
		
		#region Btn Press
		
		/// <summary>
		/// Closes without choosing a dialog, so with NEXT_DLG still NONE the menu just destroys
		/// itself; it also plays the menu button set's Fade alpha tween in reverse.
		/// </summary>
		public void MenuFrameOut(bool _changeMenuBtn = false) {
			_InputMenuBtn = _changeMenuBtn;
			StartCoroutine(_tweenCntrll.StartPlayReverse(() => {
				BaseDisAppear();
				ClearDialog();
			}));
			if(UIMgr.BattleUIManager.Instance.INGameUIResident2())
			{
				GameObject buttonSet = UIMgr.BattleUIManager.Instance.GetMenuButtonSetObject();
				if(buttonSet)
				{
					Transform tr = buttonSet.transform.Find("Fade");
					if(tr)
					{
						TweenAlpha tA = tr.GetComponent<TweenAlpha>();
						if(tA)
						{
							tA.PlayReverse();
						}
					}
				}
			}
		}
		#endregion
	}
}
