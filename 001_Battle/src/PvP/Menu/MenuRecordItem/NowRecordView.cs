using UnityEngine;

namespace PvP.Menu.MenuRecordItem
{
	/// <summary>
	/// Panel showing the current season's attack and defense record.
	/// </summary>
	internal class NowRecordView : global::Common.Dialog.BaseUIComponent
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
			rpk = true;
			yield break;
		}

		/// <summary>
		/// Must be called after Start has found the number objects.
		/// </summary>
		public void Setup(global::DataManager dataManager)
		{
			seasonLabel.text = ConvertEventSchedule(dataManager.rwt.ࡈ, dataManager.rwt.ࣀ);
			global::LeagueRecordData recordData = dataManager.ࡹ;
			SetNumber(attackNumberA, recordData.ryn.ࠆ, 4);
			SetNumber(attackNumberB, recordData.ryn.ryp, 4);
			SetNumber(attackVictoriesNumber, recordData.ryn.ryq, 4);
			// The victories count is filled in but only shown when it is above 1.
			attackVictoriesNumber.SetActive(recordData.ryn.ryq > 1);
			SetNumber(defenseNumberA, recordData.ryn.ࢾ, 4);
			SetNumber(defenseNumberB, recordData.ryn.ࢱ, 4);
			SetNumber(defenseVictoriesNumber, recordData.ryn.ࢅ, 4);
			defenseVictoriesNumber.SetActive(recordData.ryn.ࢅ > 1);
		}
	}
}
