/*
 * Shows the battle help dialog: Start fills its labels from the UI message table and plays a
 * fade-in. When that fade ends, HelpAppear re-enables the menu button and escape input.
 * Btn_HelpBack plays the fade-in and scale in reverse; when the fade ends, HelpDisAppear opens the
 * menu dialog for the battle mode and destroys this one. _appearFlg and _disappearFlg keep the
 * back button from acting during either animation.
 */
using UnityEngine;

public class HelpDlgCtrl : DlgCtrlBase
{
	/// <summary>
	/// Start returns without filling labels or animating unless this is true when Unity calls it.
	/// </summary>
	public bool _created;

	public override void Start()
	{
		if (!_created)
		{
			return;
		}
		// Stays true until HelpAppear runs, so Btn_HelpBack ignores clicks during the fade-in.
		_appearFlg = true;
		_disappearFlg = false;
		UIMgr.BattleUIManager.Instance.SettingRodinFont(base.gameObject);
		GameObject gameObject = UIMgr.BattleUIManager.Instance.SearchObject(base.gameObject, "Label_Dialog_Header");
		UILabel component = gameObject.GetComponent<UILabel>();
		if (component != null)
		{
			component.text = g_db.UIMessageTable.get_header(136);
		}
		Transform transform = base.transform.Find("Win_HelpDialog");
		transform.Find("Win_Dialog_Set/Label_Dialog_Header").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(136);
		transform.Find("Btn_IGMenuBack_000/Label_BtnTxt").GetComponent<UILabel>().text = g_db.UIMessageTable.get_btnC_Text(136);
		Transform transform2 = transform.Find("Scroll View/Help_Set/Help_Fettle/");
		transform2.Find("Label_Fettle").GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(137);
		transform2.Find("Label_FettleTitle").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(137);
		Transform transform3 = transform.Find("Scroll View/Help_Set/Help_Slot/");
		transform3.Find("Label_HelpTitle").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(138);
		transform3.Find("Label_Slot01_Title").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(139);
		transform3.Find("Label_Slot02_Title").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(140);
		transform3.Find("Label_Slot03_Title").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(141);
		transform3.Find("Label_Slot04_Title").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(142);
		transform3.Find("Label_Slot05_Title").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(143);
		TweenAlpha component2 = ((Component)transform).GetComponent<TweenAlpha>();
		// Without a TweenAlpha, HelpAppear is never called and _appearFlg stays true, so the back
		// button never responds.
		if ((Object)component2 != (Object)null)
		{
			component2.onFinished.Clear();
			// Clearing first leaves HelpAppear as the only handler, and the true argument removes
			// it after it fires once.
			EventDelegate.Add(component2.onFinished, new EventDelegate(HelpAppear), true);
			component2.PlayForward();
		}
	}

	public void HelpAppear()
	{
		_appearFlg = false;
		GameObject menuButtonObject = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
		if ((bool)(Object)menuButtonObject)
		{
			menuButtonObject.GetComponent<MenuDlgCreate>().setEnableClick(true);
		}
		UIMgr.BattleUIManager.Instance.RegisterMenuDlgEscapeInput();
	}

	public void HelpDisAppear()
	{
		// PVP battles rebuild the PvP menu; other modes create table entry 248 and mark it
		// created, with the return animation.
		if (BattleDataInfo.InitBattleDataInfo.battleMode == Battle.Mode.PVP)
		{
			PvP.UI.MenuDlg001 menuDlg = PvP.UI.MenuDlg001.CreateObject();
			menuDlg.Setup();
		}
		else
		{
			GameObject gameObject = UIMgr.BattleUIManager.Instance.CreateObjectFromTable(248);
			gameObject.GetComponent<MenuDlg>()._created = true;
			gameObject.GetComponent<MenuDlg>()._anotherDlgReturnAnim = true;
		}
		// Unity defers the destroy to the end of the frame, so the flag below is still set on a
		// live object.
		UnityEngine.Object.Destroy(base.gameObject);
		_disappearFlg = true;
	}

	public void Btn_HelpBack()
	{
		// Ignores clicks during the fade-in, after back was already pressed, or while menu clicks
		// are disabled.
		if (!_appearFlg && !_disappearFlg && MenuBtnClickEnable())
		{
			MenuBtnEnableValue(false);
			Transform transform = base.transform.Find("Win_HelpDialog");
			TweenAlpha component = ((Component)transform).GetComponent<TweenAlpha>();
			if ((Object)component != (Object)null)
			{
				component.onFinished.Clear();
				// HelpDisAppear replaces the fade-in handler and runs once the reversed fade
				// finishes.
				component.onFinished.Add(new EventDelegate(HelpDisAppear));
				component.PlayReverse();
			}
			TweenScale component2 = ((Component)transform).GetComponent<TweenScale>();
			if ((Object)component2 != (Object)null)
			{
				component2.PlayReverse();
			}
			GameObject menuButtonObject = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
			if ((bool)(Object)menuButtonObject)
			{
				menuButtonObject.GetComponent<MenuDlgCreate>()._currentDialog = (BattleDataInfo.InitBattleDataInfo.battleMode switch
				{
					Battle.Mode.PVP => MenuDlgCreate.CURRENT_DIALOG.PVP_BASE,
					_ => MenuDlgCreate.CURRENT_DIALOG.BASE,
				});
			}
			// Set at once so repeated clicks during the fade-out do nothing.
			_disappearFlg = true;
		}
	}
}
