using UnityEngine;

/// <summary>
/// The battle's pause menu (UIParam 248, Win_MenuDialog_000_Set02) that MenuDlgCreate opens and the
/// item, actual-result, give-up and help dialogs return to. _created: made by its creator;
/// _anotherDlgReturnAnim: opened again when another menu dialog closes (it then only fades back in).
/// Each button fades the menu out and opens its dialog (UIParam 249-252) in its place.
/// </summary>
public class MenuDlg : DlgCtrlBase
{
	public bool _created;
	public bool _anotherDlgReturnAnim;

	MenuDlgCreate.CURRENT_DIALOG _next;

	public override void Start()
	{
		if (!_created)
		{
			return;
		}
		_appearFlg = true;
		_disappearFlg = false;
		UIMgr.BattleUIManager mgr = UIMgr.BattleUIManager.Instance;
		// Opened again by a closing dialog the menu has no creator set; it is always the menu button.
		if (_createBaseObj == null)
		{
			_createBaseObj = mgr.GetMenuDlgCreate();
		}
		mgr.SettingRodinFont(gameObject);

		Transform set = transform.Find("Win_MenuDialog_000_Set");
		set.Find("Win_DialogSet/Label_Dialog_Header").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(133);
		set.Find("Btn_IGMenu_Item/Label_BtnTxt").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(135);
		set.Find("Btn_IGMenu_Actual/Label_BtnTxt").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(134);
		set.Find("Btn_IGMenu_GiveUp/Label_BtnTxt").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(145);
		set.Find("Btn_IGMenu_Help/Label_BtnTxt").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(136);
		set.Find("Label_Wave").GetComponent<UILabel>().text = CreateWaveInfoText(mgr.GetWaveInfoNowWave(), mgr.GetWaveInfoMaxWave());

		TweenAlpha alpha = set.GetComponent<TweenAlpha>();
		if (alpha != null)
		{
			alpha.onFinished.Clear();
			EventDelegate.Add(alpha.onFinished, MenuAppear, true);
			alpha.PlayForward();
		}
		TweenScale scale = set.GetComponent<TweenScale>();
		if (scale != null && !_anotherDlgReturnAnim)
		{
			scale.PlayForward();
		}
	}

	// The menu is up: the menu button and the back key close it again.
	public void MenuAppear()
	{
		_appearFlg = false;
		GameObject btn = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
		if (btn)
		{
			btn.GetComponent<MenuDlgCreate>().setEnableClick(true);
		}
		UIMgr.BattleUIManager.Instance.RegisterMenuDlgEscapeInput();
	}

	public void Btn_MenuItem() { OpenDialog(MenuDlgCreate.CURRENT_DIALOG.ITEM); }
	public void Btn_MenuActual() { OpenDialog(MenuDlgCreate.CURRENT_DIALOG.ACTUAL); }
	public void Btn_MenuGiveUp() { OpenDialog(MenuDlgCreate.CURRENT_DIALOG.GIVEUP); }
	public void Btn_MenuHelp() { OpenDialog(MenuDlgCreate.CURRENT_DIALOG.HELP); }

	void OpenDialog(MenuDlgCreate.CURRENT_DIALOG next)
	{
		if (_appearFlg || _disappearFlg || !MenuBtnClickEnable())
		{
			return;
		}
		MenuBtnEnableValue(false);
		_disappearFlg = true;
		_next = next;
		Transform set = transform.Find("Win_MenuDialog_000_Set");
		TweenAlpha alpha = set.GetComponent<TweenAlpha>();
		alpha.onFinished.Clear();
		alpha.onFinished.Add(new EventDelegate(MenuDisAppear));
		alpha.PlayReverse();
		TweenScale scale = set.GetComponent<TweenScale>();
		if (scale != null)
		{
			scale.PlayReverse();
		}
	}

	// Faded out: the chosen dialog is loaded and put in the menu's place.
	public void MenuDisAppear()
	{
		MenuDlgCreate create = UIMgr.BattleUIManager.Instance.GetMenuDlgCreate();
		if (create != null)
		{
			create._currentDialog = _next;
		}
		if (UIMgr.BattleUIManager.Instance.IsEditorDebug())
		{
			CallBackMenu_BundleLoaded();
		}
		else
		{
			UIMgr.BattleUIManager.Instance.GetUIBundle().AddLoadQue(DialogLabel(_next), CallBackMenu_BundleLoaded, true);
		}
	}

	static int DialogLabel(MenuDlgCreate.CURRENT_DIALOG dlg)
	{
		switch (dlg)
		{
		case MenuDlgCreate.CURRENT_DIALOG.ITEM:		return 249;
		case MenuDlgCreate.CURRENT_DIALOG.ACTUAL:	return 250;
		case MenuDlgCreate.CURRENT_DIALOG.GIVEUP:	return 251;
		default:									return 252;
		}
	}

	public void CallBackMenu_BundleLoaded()
	{
		GameObject obj = UIMgr.BattleUIManager.Instance.CreateObjectFromTable(DialogLabel(_next));
		switch (_next)
		{
		case MenuDlgCreate.CURRENT_DIALOG.ITEM:		obj.GetComponent<MenuDlg001>()._created = true;		break;
		case MenuDlgCreate.CURRENT_DIALOG.ACTUAL:	obj.GetComponent<MenuDlg002>()._created = true;		break;
		case MenuDlgCreate.CURRENT_DIALOG.GIVEUP:	obj.GetComponent<MenuDlg003>()._created = true;		break;
		default:									obj.GetComponent<HelpDlgCtrl>()._created = true;	break;
		}
		TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.showDialog(obj.GetComponent<DlgCtrlBase>());
		Destroy(gameObject);
	}
}
