/*
 * Builds the defense battle log dialog by cloning a template found under the dialog manager, then
 * fills in its trophy change and its win and loss counters. Setup runs later through the base
 * dialog and caches the three number groups, so SetupResultData depends on Setup having run first.
 */
using System;
using System.Collections;
using AttractInput;
using Common.Dialog;
using UnityEngine;

namespace PvP.Menu.Dialog
{
	internal class DialogDefenseBattleLog : DialogBase
	{
		private GameObject _trophyNumber;

		private GameObject _victoryNumber;

		private GameObject _defeatNumber;

		/// <summary>
		/// This is the only button, and Cancel triggers its index 0.
		/// </summary>
		protected override BUTTON_DATA[] buttons => new BUTTON_DATA[1]
		{
			new BUTTON_DATA("Btn_Dialog_C", "Label_BtnTxt", g_db.UIMessageTable.get_btnC_Text(505))
		};

		public static DialogDefenseBattleLog CreateComponent(DialogManage manage, GameObject parent)
		{
			GameObject original = Common.Dialog.BaseComponent.SearchObject(manage.gameObject, "Win_PvPDialog005");
			GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
			gameObject.transform.parent = parent.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			return gameObject.AddComponent<DialogDefenseBattleLog>().Initialize<DialogDefenseBattleLog>(manage);
		}

		protected override IEnumerator Setup()
		{
			_trophyNumber = base.transform.Find("Num_Trophy_Set01").gameObject;
			_victoryNumber = base.transform.Find("Num_Success_Set01").gameObject;
			_defeatNumber = base.transform.Find("Num_Failure_Set01").gameObject;
			SetupLayerName(base.gameObject, "FrontGUI");
			AttachFont(base.gameObject);
			SetupDialog(505);
			yield break;
		}

		/// <summary>
		/// Cancel acts as a press of button 0 before the base closes the dialog.
		/// </summary>
		public override void Cancel()
		{
			OnClickButton(0);
			base.Cancel();
		}

		public override void SetMessageText(string message)
		{
			GameObject gameObject = Common.Dialog.BaseComponent.SearchObject(base.gameObject, "Label_Txt001");
			UILabel component = gameObject.GetComponent<UILabel>();
			component.text = message;
		}

		/// <summary>
		/// Writes the signed trophy change with a plus or minus glyph beside it, then the win and
		/// loss counts.
		/// </summary>
		public void SetupResultData(DefenseBattleLogData resultData)
		{
			Menu.BaseComponent.SetNumber(_trophyNumber, resultData.trophyChangeValue, 5);
			GameObject gameObject = _trophyNumber.transform.Find("Font_Minus").gameObject;
			if (resultData.trophyChangeValue < 0)
			{
				int num = Math.Abs(resultData.trophyChangeValue);
				// The sign glyph moves 22 units left once for each entry after the first in the
				// array returned for the absolute value. A 3-entry array moves it 44 left, and a
				// 1-entry array leaves it in place. The shift is added to the current position, so
				// each repeated call moves it further.
				int[] array = AttractUserInput.Singleton.NumberNumData(num);
				for (int i = 0; i < array.Length - 1; i++)
				{
					Vector3 localPosition = gameObject.transform.localPosition;
					gameObject.transform.localPosition = new Vector3(localPosition.x - 22f, localPosition.y, localPosition.z);
				}
			}
			// The minus glyph is shown only for a negative change, and a zero change shows neither
			// glyph.
			gameObject.SetActive(resultData.trophyChangeValue < 0);
			GameObject gameObject2 = _trophyNumber.transform.Find("Font_Plus").gameObject;
			if (resultData.trophyChangeValue > 0)
			{
				int num2 = Math.Abs(resultData.trophyChangeValue);
				int[] array2 = AttractUserInput.Singleton.NumberNumData(num2);
				for (int j = 0; j < array2.Length - 1; j++)
				{
					Vector3 localPosition2 = gameObject2.transform.localPosition;
					gameObject2.transform.localPosition = new Vector3(localPosition2.x - 22f, localPosition2.y, localPosition2.z);
				}
			}
			gameObject2.SetActive(resultData.trophyChangeValue > 0);
			Menu.BaseComponent.SetNumber(_victoryNumber, resultData.offensiveWins, 4);
			Menu.BaseComponent.SetNumber(_defeatNumber, resultData.offensiveLoses, 4);
		}
	}
}
