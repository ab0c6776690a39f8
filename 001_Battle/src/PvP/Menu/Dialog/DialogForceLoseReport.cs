/*
 * Shows a one-button report after a forced loss, with the opponent's class, the opponent's name
 * and the change in trophies. CreateComponent clones the dialog template, and Setup caches the
 * labels and the trophy number object. SetupResultData writes to those cached references, so it
 * must run after Setup. The trophy change is drawn as digits, with a separate plus or minus sign
 * that is moved left so it sits in front of the digits.
 */
namespace PvP.Menu.Dialog
{
	internal class DialogForceLoseReport : global::PvP.Menu.Dialog.DialogBase
	{
		private global::UILabel classLabel;

		private global::UILabel playerNameLabel;

		private global::UnityEngine.GameObject trophyNumberObject;

		protected override global::Common.Dialog.BUTTON_DATA[] buttons
		{
			get
			{
				return new global::Common.Dialog.BUTTON_DATA[1]
				{
					new global::Common.Dialog.BUTTON_DATA("Btn_Dialog_C", "Label_BtnTxt", g_db.UIMessageTable.get_btnC_Text(517))
				};
			}
		}

		protected override global::System.Collections.IEnumerator Setup()
		{
			global::UnityEngine.GameObject gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Label_Class");
			classLabel = gameObject.GetComponent<global::UILabel>();
			gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Label_PlayerName");
			playerNameLabel = gameObject.GetComponent<global::UILabel>();
			// transform.Find with a plain name searches only direct children, so Num_Trophy_Set01
			// must sit directly under the dialog root.
			trophyNumberObject = ((global::UnityEngine.Component)base.transform.Find("Num_Trophy_Set01")).gameObject;
			SetupLayerName(((global::UnityEngine.Component)this).gameObject, "FrontGUI");
			AttachFont(((global::UnityEngine.Component)this).gameObject);
			SetupDialog(517);
			yield break;
		}

		public static global::PvP.Menu.Dialog.DialogForceLoseReport CreateComponent(global::PvP.Menu.DialogManage manage, global::UnityEngine.GameObject parent)
		{
			global::UnityEngine.GameObject gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)manage).gameObject, "Win_PvPDialog010");
			global::UnityEngine.GameObject gameObject2 = global::UnityEngine.Object.Instantiate(gameObject) as global::UnityEngine.GameObject;
			gameObject2.transform.parent = parent.transform;
			gameObject2.transform.localPosition = global::UnityEngine.Vector3.zero;
			gameObject2.transform.localScale = global::UnityEngine.Vector3.one;
			return gameObject2.AddComponent<global::PvP.Menu.Dialog.DialogForceLoseReport>().Initialize<global::PvP.Menu.Dialog.DialogForceLoseReport>(manage);
		}

		public override void Cancel()
		{
			// Cancelling is handled as a press of the single button, at index 0.
			OnClickButton(0);
			base.Cancel();
		}

		public override void SetMessageText(string text)
		{
			// The label is looked up by name on each call rather than cached.
			global::UnityEngine.GameObject gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Label_Txt001");
			global::UILabel component = gameObject.GetComponent<global::UILabel>();
			component.text = text;
		}

		public void SetupResultData(global::PvP.BreakAttackInfoData attackInfo)
		{
			classLabel.text = g_db.PvPClassParam.get_className(attackInfo.enemyClassId);
			string message = g_db.UIMessageTable.get_message(518);
			// Message 518 is used as a format string, with the enemy name filling slot {0}.
			playerNameLabel.text = string.Format(message, attackInfo.enemyName);
			// Positive when trophies were gained, negative when lost and zero when unchanged; for
			// example, 1200 before and 1180 after gives -20.
			int num = attackInfo.trophyAfter - attackInfo.trophyBefore;
			Menu.BaseComponent.SetNumber(trophyNumberObject, num, 5);
			global::UnityEngine.GameObject gameObject = ((global::UnityEngine.Component)trophyNumberObject.transform.Find("Font_Minus")).gameObject;
			// On a loss, the minus sign moves 22 units left for each entry past the first in the
			// array NumberNumData returns for the magnitude; if that array has two entries for 20,
			// the sign moves 22 left. Each move is relative to the sign's current position.
			if (0 > num)
			{
				int num2 = global::System.Math.Abs(num);
				int[] array = global::AttractInput.AttractUserInput.Singleton.NumberNumData(num2);
				for (int i = 0; i < array.Length - 1; i++)
				{
					global::UnityEngine.Vector3 localPosition = gameObject.transform.localPosition;
					gameObject.transform.localPosition = new global::UnityEngine.Vector3(localPosition.x - 22f, localPosition.y, localPosition.z);
				}
			}
			// At most one sign is visible, and at zero both signs are hidden.
			gameObject.SetActive(0 > num);
			global::UnityEngine.GameObject gameObject2 = ((global::UnityEngine.Component)trophyNumberObject.transform.Find("Font_Plus")).gameObject;
			// On a gain, the plus sign gets the same leftward shift per extra entry.
			if (num > 0)
			{
				int num3 = global::System.Math.Abs(num);
				int[] array2 = global::AttractInput.AttractUserInput.Singleton.NumberNumData(num3);
				for (int j = 0; j < array2.Length - 1; j++)
				{
					global::UnityEngine.Vector3 localPosition2 = gameObject2.transform.localPosition;
					gameObject2.transform.localPosition = new global::UnityEngine.Vector3(localPosition2.x - 22f, localPosition2.y, localPosition2.z);
				}
			}
			gameObject2.SetActive(num > 0);
		}
	}
}
