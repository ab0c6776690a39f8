/*
 * Shows the league-end class result. It clones its dialog template, and Setup caches the header,
 * message, class-name and button labels. SetupResultData then picks message set 507, 508 or 509
 * from the result's state and fills those labels, including the next class name.
 */
using System;
using System.Collections;
using Common.Dialog;
using UnityEngine;

namespace PvP.Menu.Dialog
{
	internal class DialogLeagueEndLiftPrice : DialogBase
	{
		/// <summary>
		/// The values match the numeric liftPriceInfo that is received, starting at 1.
		/// </summary>
		private enum LeagueState
		{
			REMAINS = 1,
			UP,
			DOWN
		}

		private GameObject _assetGroup;

		private GameObject _victoryObject;

		private GameObject _headerLabel;

		private GameObject _messageLabel;

		private GameObject _messageLabelLift;

		private GameObject _liftClassName;

		private GameObject _classNameLabel;

		private GameObject _btnLabel;

		protected override BUTTON_DATA[] buttons => new BUTTON_DATA[1]
		{
			new BUTTON_DATA("Btn_Dialog", "Label_BtnTxt", g_db.UIMessageTable.get_btnC_Text(507))
		};

		public static DialogLeagueEndLiftPrice CreateComponent(DialogManage manage, GameObject parent)
		{
			GameObject original = Common.Dialog.BaseComponent.SearchObject(manage.gameObject, "Win_PvPDialog007");
			GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
			gameObject.transform.parent = parent.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			return gameObject.AddComponent<DialogLeagueEndLiftPrice>().Initialize<DialogLeagueEndLiftPrice>(manage);
		}

		protected override IEnumerator Setup()
		{
			// Belt_Set and Gratz_Set01 are direct children of the dialog, while the labels sit
			// under Window_Set01.
			_assetGroup = base.transform.Find("Belt_Set").gameObject;
			_victoryObject = base.transform.Find("Gratz_Set01").gameObject;
			GameObject gameObject = base.transform.Find("Window_Set01").gameObject;
			_headerLabel = gameObject.transform.Find("Label_DialogHeader").gameObject;
			_messageLabel = gameObject.transform.Find("Label_Txt01").gameObject;
			_liftClassName = gameObject.transform.Find("Label_Txt02").gameObject;
			_classNameLabel = gameObject.transform.Find("Label_Txt03").gameObject;
			_btnLabel = gameObject.transform.Find("Label_Txt04").gameObject;
			SetupDialog(507);
			SetupLayerName(base.gameObject, "FrontGUI");
			AttachFont(base.gameObject);
			yield break;
		}

		/// <summary>
		/// Cancel counts as a press of the single button before the base closes the dialog.
		/// </summary>
		public override void Cancel()
		{
			OnClickButton(0);
			base.Cancel();
		}

		public override void SetMessageText(string message)
		{
			GameObject gameObject = Common.Dialog.BaseComponent.SearchObject(base.gameObject, "Label_BtnTxt");
			UILabel component = gameObject.GetComponent<UILabel>();
			component.text = message;
		}

		/// <summary>
		/// A liftPriceInfo outside 1 to 3 leaves num at 0, so every lookup uses id 0 and the belt
		/// and congratulation groups keep their current state.
		/// </summary>
		public void SetupResultData(LeagueEndData.LiftPriceData resultData)
		{
			int num = 0;
			switch ((LeagueState)resultData.liftPriceInfo)
			{
			// Only UP keeps the belt and congratulation groups visible, while REMAINS and DOWN
			// both hide them.
			case LeagueState.REMAINS:
				num = 507;
				_assetGroup.SetActive(false);
				_victoryObject.SetActive(false);
				break;
			case LeagueState.UP:
				num = 508;
				break;
			case LeagueState.DOWN:
				num = 509;
				_assetGroup.SetActive(false);
				_victoryObject.SetActive(false);
				break;
			}
			_headerLabel.GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(num);
			_messageLabel.GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(num);
			// Messages 526 and 527 are fixed texts that do not depend on the outcome.
			_liftClassName.GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(526);
			_classNameLabel.GetComponent<UILabel>().text = g_db.PvPClassParam.get_className(resultData.nextClassId);
			_btnLabel.GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(527);
			// The button text also follows the outcome, replacing the text from buttons.
			SetButtonText(0, g_db.UIMessageTable.get_btnC_Text(num));
		}
	}
}
