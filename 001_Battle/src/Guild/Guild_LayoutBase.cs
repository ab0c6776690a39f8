using System;
using UnityEngine;

namespace Guild
{
	/// <summary>
	/// Base of a guild screen's UI: its object (Resources "2D/Prefabs/..."), the fade-end flag its
	/// Guild_Base waits on, panels, buttons and the guild dialogs.
	/// </summary>
	public class Guild_LayoutBase : MonoBehaviour
	{
		public bool isFadeEnd;

		protected GameObject _root;

		protected GuildCommon common { get { return GuildSceneManager.instance.common; } }
		protected Guild_Net net { get { return GuildSceneManager.instance.net; } }

		protected GameObject CreateUI(string name, Transform parent)
		{
			GameObject go = Instantiate(Resources.Load("2D/Prefabs/" + name)) as GameObject;
			go.name = name;
			go.transform.parent = parent;
			AttractInput.AttractUserInput.Singleton.SettingRodinFont(go);
			return go;
		}

		protected Transform Find(string path) { return _root.transform.Find(path); }

		protected void SetLabel(string path, string text) { UIToolCommon.SetLabelText(Find(path), text); }

		protected string InputText(string path) { return Find(path).GetComponent<UIInput>().value.Trim(); }

		protected static void SetButton(Transform btn, EventDelegate.Callback callback)
		{
			UIButton button = btn.GetComponent<UIButton>();
			button.onClick.Clear();
			button.onClick.Add(new EventDelegate(callback));
		}

		protected void SetButton(string path, EventDelegate.Callback callback) { SetButton(Find(path), callback); }

		// Shows the one named panel of the screen, hides the others.
		protected void ShowPanel(string name, params string[] panels)
		{
			foreach (string p in panels) Find(p).gameObject.SetActive(p == name);
		}

		// Removes the rows under parent (out of the hierarchy at once, destroyed at frame end).
		protected void ClearList(Transform parent)
		{
			foreach (Transform child in parent)
			{
				child.gameObject.SetActive(false);
				child.parent = null;
				Destroy(child.gameObject);
			}
		}

		// The guild dialog (Win_GuildDialog_001), filled by fill; L closes it, R closes it and runs onRight.
		// Button texts are message row msgId's.
		protected GameObject OpenDialog(int msgId, Action<GameObject> fill, Action onRight)
		{
			common.BackBtnAble(false);
			GameObject dlg = CreateUI("Win_GuildDialog_001", GameObject.Find("2DUI/dlgPanel").transform);
			fill(dlg);
			UIToolCommon.SetLabelText(dlg.transform.Find("Btn_Dialog_L/Label_BtnTxt"), g_db.UIMessageTable.get_btnL_Text(msgId));
			UIToolCommon.SetLabelText(dlg.transform.Find("Btn_Dialog_R/Label_BtnTxt"), g_db.UIMessageTable.get_btnR_Text(msgId));
			SetButton(dlg.transform.Find("Btn_Dialog_L"), delegate { CloseDialog(dlg, null); });
			SetButton(dlg.transform.Find("Btn_Dialog_R"), delegate { CloseDialog(dlg, onRight); });
			return dlg;
		}

		private void CloseDialog(GameObject dlg, Action then)
		{
			if (dlg == null || !dlg.activeSelf) return;
			dlg.SetActive(false);
			Destroy(dlg);
			common.BackBtnAble(true);
			if (then != null) then();
		}

		// A message dialog (GuildCommon.CreateDlg2); onRight runs when its right button closed it.
		protected void MessageDialog(int msgId, Action onRight = null)
		{
			CommonDlgCtrl002 dlg = null;
			dlg = common.CreateDlg2(msgId, delegate
			{
				common.BackBtnAble(true);
				if (onRight != null && dlg._inputBtnType == CommonDlgCtrl001.INPUTBTN_TYPE.RIGHT) onRight();
			});
		}

		public virtual void LayoutExit()
		{
			if (_root != null) Destroy(_root);
			Destroy(this);
		}
	}
}
