// Missing own class: the map editor's "test play" dialog: the platoon that attacks the map (the primary deck), back (0)
// or start (1).
using System.Collections;
using UnityEngine;

namespace PvP.MapEdit
{
	public class DialogPlatoonSelect : DialogBase
	{
		public const int BUTTON_BACK = 0;
		public const int BUTTON_START = 1;

		protected override DIALOG_BUTTON_DATA[] GetButtonDatas
		{
			get
			{
				return new DIALOG_BUTTON_DATA[] {
					new DIALOG_BUTTON_DATA("Btn_Back", "Label_BtnTxt", g_db.UIMessageTable.get_btnL_Text(427)),
					new DIALOG_BUTTON_DATA("Btn_Start", "Label_BtnTxt", g_db.UIMessageTable.get_btnR_Text(427)),
				};
			}
		}

		protected override IEnumerator Setup()
		{
			SetHeaderText(427);
			SetMessageText(427);
			yield return null;
		}

		public override void Cancel()
		{
			OnClickButton(BUTTON_BACK);
		}
	}
}
