/*
 * Fills the current season's record panel with attack and defense results and win streaks.
 * CreateComponent activates Record_Set under the given parent and attaches this view. Start caches
 * the season label and the number sets, then sets IsReady. Setup reads the event dates and the
 * current record from a DataManager, so it may only be called once IsReady is true.
 */
using UnityEngine;

namespace PvP.Menu.MenuRecordItem
{
	internal class NowRecordView : global::PvP.Menu.BaseUIComponent
	{
		private global::UILabel seasonLabel;

		private global::UnityEngine.GameObject attackNumberA;

		private global::UnityEngine.GameObject attackNumberB;

		private global::UnityEngine.GameObject defenseNumberA;

		private global::UnityEngine.GameObject defenseNumberB;

		private global::UnityEngine.GameObject attackVictoriesNumber;

		private global::UnityEngine.GameObject defenseVictoriesNumber;

		public static global::PvP.Menu.MenuRecordItem.NowRecordView CreateComponent(global::UnityEngine.GameObject parent)
		{
			// Record_Set is activated because Unity does not run Start on components of an
			// inactive object.
			global::UnityEngine.GameObject gameObject = global::Common.Dialog.BaseComponent.SearchObject(parent, "Record_Set");
			gameObject.SetActive(true);
			return gameObject.AddComponent<global::PvP.Menu.MenuRecordItem.NowRecordView>();
		}

		protected override global::System.Collections.IEnumerator Start()
		{
			global::UnityEngine.GameObject gameObject = null;
			gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Label_Season01");
			seasonLabel = gameObject.GetComponent<global::UILabel>();
			attackNumberA = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Num_Attack_Set01a");
			attackNumberB = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Num_Attack_Set01b");
			attackVictoriesNumber = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Num_Victories_Set01");
			defenseNumberA = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Num_Defense_Set01a");
			defenseNumberB = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Num_Defense_Set01b");
			defenseVictoriesNumber = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Num_Victories_Set02");
			AttachFont(((global::UnityEngine.Component)this).gameObject);
			// Set only after every reference that Setup uses has been cached.
			IsReady = true;
			yield break;
		}

		public void Setup(global::PvP.DataManager dataManager)
		{
			// The season text is built from the event's start and end dates.
			seasonLabel.text = ConvertEventSchedule(dataManager.EventInfo.startDate, dataManager.EventInfo.endDate);
			global::PvP.LeagueRecordData recordData = dataManager.LeagueRecord;
			// For each side, wins go to the A set and losses to the B set.
			SetNumber(attackNumberA, recordData.Now.AttackWin, 4);
			SetNumber(attackNumberB, recordData.Now.AttackLose, 4);
			SetNumber(attackVictoriesNumber, recordData.Now.AttackWinStreak, 4);
			// A streak is only shown from 2 upward: a streak of 1 or less hides the number set,
			// while 3 shows it.
			attackVictoriesNumber.SetActive(recordData.Now.AttackWinStreak > 1);
			SetNumber(defenseNumberA, recordData.Now.DefenseWin, 4);
			SetNumber(defenseNumberB, recordData.Now.DefenseLose, 4);
			SetNumber(defenseVictoriesNumber, recordData.Now.DefenseWinStreak, 4);
			defenseVictoriesNumber.SetActive(recordData.Now.DefenseWinStreak > 1);
		}
	}
}
