// Missing own classes: the in-battle PvP menu dialogs on the common two-button dialog (Win_Dialog_002): leave a replay
// (back to the PvP record screen) and end a test play (back to the map editor); the left button closes the dialog.
using UnityEngine;

namespace PvP
{
	public abstract class LeaveDlgCtrlBase : DlgCtrlBase
	{
		public bool _created;

		protected abstract int messageId { get; }
		protected abstract void Leave();

		public override void Start()
		{
			if (!_created) return;
			transform.Find("Label_DialogHeader").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(messageId);
			transform.Find("Label_Text_001").GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(messageId);
			transform.Find("Btn_Dialog_C").gameObject.SetActive(false);
			Wire("Btn_Dialog_L", "OnPress_BTN_NO", g_db.UIMessageTable.get_btnL_Text(messageId));
			Wire("Btn_Dialog_R", "OnPress_BTN_YES", g_db.UIMessageTable.get_btnR_Text(messageId));
		}

		void Wire(string button, string function, string text)
		{
			Transform tr = transform.Find(button);
			UIButtonMessage msg = tr.gameObject.AddComponent<UIButtonMessage>();
			msg.target = gameObject;
			msg.functionName = function;
			tr.Find("Label_BtnTxt").GetComponent<UILabel>().text = text;
		}

		public override void OnPress_BTN_YES()
		{
			if (_disappearFlg) return;
			_disappearFlg = true;
			Leave();
		}
	}

	public class ReplayDlgCtrl : LeaveDlgCtrlBase
	{
		protected override int messageId { get { return 487; } }

		protected override void Leave()
		{
			Menu.SceneManager.StartScene(PvPMenuType.RECORD_VIEW);
		}
	}

	public class TestPlayDlgCtrl : LeaveDlgCtrlBase
	{
		protected override int messageId { get { return 431; } }

		protected override void Leave()
		{
			Common.Menu.CommonMoveScene.MoveScene("MapEdit");
		}
	}
}
