// Missing own classes: the in-battle PvP menu dialogs on the common two-button dialog (Win_Dialog_002): leave a replay
// or end a test play; the battle then ends as not won and PvP.BattleSide.End goes back (record screen / map editor).
// The left button closes the dialog.
using UnityEngine;

namespace PvP
{
	public abstract class LeaveDlgCtrlBase : DlgCtrlBase
	{
		public bool _created;

		protected abstract int messageId { get; }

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
			Battle.PhaseStarter.MissionFailed();
		}
	}

	public class ReplayDlgCtrl : LeaveDlgCtrlBase
	{
		protected override int messageId { get { return 487; } }
	}

	public class TestPlayDlgCtrl : LeaveDlgCtrlBase
	{
		protected override int messageId { get { return 431; } }
	}
}
