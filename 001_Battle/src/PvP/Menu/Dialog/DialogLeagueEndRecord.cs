/*
 * Builds the league-end record dialog from its template and fills it with one season's results.
 * These are the period text, class name, trophy count, class rank, and the attack and defense
 * totals with their win counts. Setup caches every target object and writes two fixed result
 * captions. SetupResultData relies on those cached objects to write the per-season values.
 */
using System;
using System.Collections;
using AttractInput;
using Common.Dialog;
using UnityEngine;

namespace PvP.Menu.Dialog
{
	internal class DialogLeagueEndRecord : DialogBase
	{
		private GameObject _dialogHeaderLabel;

		private GameObject _messageLabel;

		private GameObject _okBtn;

		private GameObject _trophyNumber;

		private GameObject _rankingNumber;

		private GameObject _rankingNameLabel;

		private GameObject _attackNumber;

		private GameObject _attackWinNumber;

		private GameObject _defenseNumber;

		private GameObject _defenseWinNumber;

		public int trophy;

		public int rank;

		public string rankStr;

		public int atkNum;

		public int atkWinNum;

		public int defnum;

		public int defWinNum;

		public string dateStr;

		protected override BUTTON_DATA[] buttons => new BUTTON_DATA[1]
		{
			new BUTTON_DATA("Btn_Dialog_C", "Label_BtnTxt", g_db.UIMessageTable.get_btnC_Text(506))
		};

		public static DialogLeagueEndRecord CreateComponent(DialogManage manage, GameObject parent)
		{
			GameObject original = Common.Dialog.BaseComponent.SearchObject(manage.gameObject, "Win_PvPDialog006");
			GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
			gameObject.transform.parent = parent.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			return gameObject.AddComponent<DialogLeagueEndRecord>().Initialize<DialogLeagueEndRecord>(manage);
		}

		protected override IEnumerator Setup()
		{
			// Each lookup is a direct child found by name. Transform.Find returns null when the
			// child is missing, so the .gameObject access would then throw.
			_dialogHeaderLabel = base.transform.Find("Label_DialogHeader").gameObject;
			_messageLabel = base.transform.Find("Label_Txt001").gameObject;
			_okBtn = base.transform.Find("Btn_Dialog_C").gameObject;
			_trophyNumber = base.transform.Find("Num_Trophy_Set01").gameObject;
			_rankingNumber = base.transform.Find("Num_Ranking_Set01").gameObject;
			_rankingNameLabel = base.transform.Find("Label_Ranking01").gameObject;
			_attackNumber = base.transform.Find("Num_Attack_Set01").gameObject;
			_attackWinNumber = base.transform.Find("Num_Attack_Set02").gameObject;
			_defenseNumber = base.transform.Find("Num_Defense_Set01").gameObject;
			_defenseWinNumber = base.transform.Find("Num_Defense_Set02").gameObject;
			GameObject gameObject = base.transform.Find("Label_Result02").gameObject;
			// Each caption holds the same message twice, one per line: 415 here and 416 below.
			string text = $"{g_db.UIMessageTable.get_message(415)}\n{g_db.UIMessageTable.get_message(415)}";
			gameObject.GetComponent<UILabel>().text = text;
			gameObject = base.transform.Find("Label_Result03").gameObject;
			text = $"{g_db.UIMessageTable.get_message(416)}\n{g_db.UIMessageTable.get_message(416)}";
			gameObject.GetComponent<UILabel>().text = text;
			SetupLayerName(base.gameObject, "FrontGUI");
			AttachFont(base.gameObject);
			SetupDialog(506);
			yield break;
		}

		/// <summary>
		/// Cancel goes through button 0 before the base closes the dialog.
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
		/// The placeholder in message 506 is replaced by the schedule string built from the start
		/// and end dates. The result is written to Label_Txt001 through SetMessageText.
		/// </summary>
		public void SetupResultData(LeagueEndData.RecordData resultData)
		{
			string message = g_db.UIMessageTable.get_message(506);
			string text = AttractUserInput.Singleton.ExchangeMessageString(message, new string[] { Menu.BaseComponent.ConvertEventSchedule(resultData.startDate, resultData.endDate) });
			SetMessageText(text);
			// The ranking label shows the class name for classId, not a number.
			_rankingNameLabel.GetComponent<UILabel>().text = g_db.PvPClassParam.get_className(resultData.classId);
			// Unlike the defense log, these counters are set without a third argument to
			// SetNumber.
			Menu.BaseComponent.SetNumber(_trophyNumber, resultData.trophy);
			Menu.BaseComponent.SetNumber(_rankingNumber, resultData.classRank);
			Menu.BaseComponent.SetNumber(_attackNumber, resultData.attackCount);
			Menu.BaseComponent.SetNumber(_attackWinNumber, resultData.attackWinCount);
			Menu.BaseComponent.SetNumber(_defenseNumber, resultData.defenseCount);
			Menu.BaseComponent.SetNumber(_defenseWinNumber, resultData.defenseWinCount);
		}
	}
}
