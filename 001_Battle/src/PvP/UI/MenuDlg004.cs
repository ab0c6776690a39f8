// Missing own class: the in-battle PvP surrender confirmation (Win_PvPMenuDialog04): Yes ends the attack as a loss,
// No goes back to the PvP pause menu (MenuDlg001).
using UnityEngine;

namespace PvP.UI
{
	internal class MenuDlg004 : DlgCtrlBase
	{
		bool _giveUp;
		Common.TweenController _tween;

		/// <summary>
		/// Clones the surrender dialog out of the battle UI's dialog set and places it under
		/// dlgPanel at the centre, with unit scale. Setup then fills it and plays it in.
		/// </summary>
		public static MenuDlg004 CreateObject()
		{
			GameObject src = GameObject.Find("2DUI/Win_PvPMenuDialog_Set01");
			GameObject obj = Object.Instantiate(src.transform.Find("Win_PvPMenuDialog04").gameObject) as GameObject;
			obj.transform.parent = GameObject.Find("2DUI/dlgPanel").transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);
			return obj.AddComponent<MenuDlg004>();
		}

		public void Setup()
		{
			// The header, message and both button texts all come from one UIMessageTable row: the
			// left text labels No and the right text labels Yes.
			transform.Find("Win_DialogSet/Label_Dialog_Header").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(0x1C6);
			transform.Find("Label_Message").GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(0x1C6);
			Wire("Btn_Dialog_No", "Btn_GiveUpNo", g_db.UIMessageTable.get_btnL_Text(0x1C6));
			Wire("Btn_Dialog_Yes", "Btn_GiveUpYes", g_db.UIMessageTable.get_btnR_Text(0x1C6));
			UIMgr.BattleUIManager.Instance.SettingRodinFont(gameObject);
			_tween = gameObject.AddComponent<Common.TweenController>();
			_tween.RegisterTweenAnimations(gameObject);
			// _appearFlg stays true while the forward tween plays, so Close ignores presses until
			// it ends. After that, the battle menu button and the Escape handling are turned back
			// on.
			_appearFlg = true;
			StartCoroutine(_tween.StartPlayFoward(() => {
				_appearFlg = false;
				GameObject menuBtn = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
				if (menuBtn) menuBtn.GetComponent<MenuDlgCreate>().setEnableClick(true);
				UIMgr.BattleUIManager.Instance.RegisterMenuDlgEscapeInput();
			}, false));
		}

		void Wire(string button, string function, string text)
		{
			Transform tr = transform.Find(button);
			// UIButtonMessage calls the named method on this object, which ties each button to
			// Btn_GiveUpYes or Btn_GiveUpNo.
			UIButtonMessage msg = tr.gameObject.AddComponent<UIButtonMessage>();
			msg.target = gameObject;
			msg.functionName = function;
			tr.Find("Label_BtnTxt").GetComponent<UILabel>().text = text;
		}

		void Btn_GiveUpYes() { Close(true); }

		void Btn_GiveUpNo() { Close(false); }

		void Close(bool giveUp)
		{
			// Presses during either tween, or while menu clicks are disabled, are dropped. The
			// first accepted press disables menu clicks and stores the choice for Disappeared.
			if (_appearFlg || _disappearFlg || !MenuBtnClickEnable()) return;
			MenuBtnEnableValue(false);
			_disappearFlg = true;
			_giveUp = giveUp;
			StartCoroutine(_tween.StartPlayReverse(Disappeared));
		}

		// A surrender is a lost attack; otherwise the pause menu opens again.
		void Disappeared()
		{
			if (_giveUp)
			{
				Battle.PhaseStarter.MissionFailed();
			}
			else
			{
				GameObject menuBtn = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
				if (menuBtn)
				{
					MenuDlgCreate create = menuBtn.GetComponent<MenuDlgCreate>();
					create._currentDialog = MenuDlgCreate.CURRENT_DIALOG.PVP_BASE;
					create.CallBackMenu_BundleLoaded();
				}
			}
			// The dialog is destroyed in both cases, after the reverse tween has finished.
			Destroy(gameObject);
		}
	}
}
