/*
 * Asks the player to confirm spending diamonds to restore the attack count, with No on the left
 * and Yes on the right. CreateComponent clones the dialog template. Setup caches the message label
 * and the diamond number object and fills in the fixed text. SetupValues then writes the price and
 * the count, and it relies on Setup having run first.
 */
namespace PvP.Menu.Dialog
{
	internal class DialogRepairAttackCount : global::PvP.Menu.Dialog.DialogBase
	{
		/// <summary>
		/// Button indices line up with the order of the buttons entries: left is 0, right is 1.
		/// </summary>
		public const int BUTTON_NO = 0;

		public const int BUTTON_YES = 1;

		private global::UILabel messageLabel;

		private global::UnityEngine.GameObject diamondNumberObject;

		/// <summary>
		/// Both button labels come from message table entry 464, using its left and right variants.
		/// </summary>
		protected override global::Common.Dialog.BUTTON_DATA[] buttons
		{
			get
			{
				return new global::Common.Dialog.BUTTON_DATA[2]
				{
					new global::Common.Dialog.BUTTON_DATA("Btn_Dialog_L", "Label_BtnTxt", g_db.UIMessageTable.get_btnL_Text(464)),
					new global::Common.Dialog.BUTTON_DATA("Btn_Dialog_R", "Label_BtnTxt", g_db.UIMessageTable.get_btnR_Text(464))
				};
			}
		}

		protected override global::System.Collections.IEnumerator Setup()
		{
			global::UnityEngine.GameObject gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Label_Txt002");
			global::UILabel component = gameObject.GetComponent<global::UILabel>();
			component.text = g_db.UIMessageTable.get_message(465);
			diamondNumberObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Num_Dia_Set01");
			gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Label_Txt001");
			messageLabel = gameObject.GetComponent<global::UILabel>();
			SetupLayerName(((global::UnityEngine.Component)this).gameObject, "FrontGUI");
			AttachFont(((global::UnityEngine.Component)this).gameObject);
			SetupDialog(464);
			yield break;
		}

		public static global::PvP.Menu.Dialog.DialogRepairAttackCount CreateComponent(global::PvP.Menu.DialogManage manage, global::UnityEngine.GameObject parent)
		{
			global::UnityEngine.GameObject gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)manage).gameObject, "Win_PvPDialog009");
			global::UnityEngine.GameObject gameObject2 = global::UnityEngine.Object.Instantiate(gameObject) as global::UnityEngine.GameObject;
			gameObject2.transform.parent = parent.transform;
			gameObject2.transform.localPosition = global::UnityEngine.Vector3.zero;
			gameObject2.transform.localScale = global::UnityEngine.Vector3.one;
			return gameObject2.AddComponent<global::PvP.Menu.Dialog.DialogRepairAttackCount>().Initialize<global::PvP.Menu.Dialog.DialogRepairAttackCount>(manage);
		}

		public override void Cancel()
		{
			// Cancelling is handled as a press of BUTTON_NO.
			OnClickButton(0);
			base.Cancel();
		}

		/// <summary>
		/// Ignores the text passed in; only SetupValues writes to the message label.
		/// </summary>
		public override void SetMessageText(string text)
		{
		}

		public void SetupValues(int diamondCount, int count)
		{
			// Shows the diamond price in the number set that Setup cached.
			Menu.BaseComponent.SetNumber(diamondNumberObject, diamondCount);
			string message = g_db.UIMessageTable.get_message(464);
			// Message 464, the same id passed to SetupDialog, is used as a format string: a count
			// of 3 replaces {0} with 3.
			messageLabel.text = string.Format(message, count);
		}
	}
}
