/*
 * Shows a yes/no rematch confirmation and redraws the remaining attack count and a countdown on
 * every frame, taking both from the scene manager. CreateComponent clones the dialog template.
 * Setup caches the labels and the five cost objects and fills in the fixed texts. SetSceneManager
 * supplies the data source, and until it is called Update only runs the base behavior. Cancel is
 * handled as a press of the No button.
 */
namespace PvP.Menu.Dialog
{
	internal class DialogConfirmRematching : global::PvP.Menu.Dialog.DialogBase
	{
		public const int BUTTON_NO = 0;

		public const int BUTTON_YES = 1;

		private const int CostCount = 5;

		private global::UILabel fontLabel;

		private global::UILabel timeLabel;

		private global::UILabel messageLabel;

		private global::PvP.Menu.SceneManager sceneManager;

		/// <summary>
		/// Holds the five cost indicators in order, as Setup finds them under the names AttckCost01
		/// through AttckCost05; SetLastCost shows or hides them by index.
		/// </summary>
		private global::UnityEngine.GameObject[] costObjects = new global::UnityEngine.GameObject[5];

		protected override global::Common.Dialog.BUTTON_DATA[] buttons
		{
			get
			{
				return new global::Common.Dialog.BUTTON_DATA[2]
				{
					new global::Common.Dialog.BUTTON_DATA("Btn_Dialog_L", "Label_BtnTxt", g_db.UIMessageTable.get_btnL_Text(473)),
					new global::Common.Dialog.BUTTON_DATA("Btn_Dialog_R", "Label_BtnTxt", g_db.UIMessageTable.get_btnR_Text(473))
				};
			}
		}

		protected override global::System.Collections.IEnumerator Setup()
		{
			global::UnityEngine.GameObject gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Label_Txt002");
			global::UILabel component = gameObject.GetComponent<global::UILabel>();
			component.text = g_db.UIMessageTable.get_message(474);
			gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Label_Txt001");
			messageLabel = gameObject.GetComponent<global::UILabel>();
			gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Label_AttackPoint");
			component = gameObject.GetComponent<global::UILabel>();
			component.text = g_db.UIMessageTable.get_message(471);
			SetupLayerName(((global::UnityEngine.Component)this).gameObject, "FrontGUI");
			AttachFont(((global::UnityEngine.Component)this).gameObject);
			for (int i = 0; i < 5; i++)
			{
				// The {0:00} format pads the index to two digits, so i = 0 looks up AttckCost01
				// and i = 4 looks up AttckCost05.
				gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, string.Format("AttckCost{0:00}", i + 1));
				costObjects[i] = gameObject;
			}
			gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Label_Font");
			fontLabel = gameObject.GetComponent<global::UILabel>();
			fontLabel.text = g_db.UIMessageTable.get_message(386);
			gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Label_Time");
			timeLabel = gameObject.GetComponent<global::UILabel>();
			SetupDialog(473);
			yield break;
		}

		protected override void Update()
		{
			// Nothing is read until SetSceneManager has been called, so until then the cost and
			// time displays keep whatever the prefab shows.
			if (sceneManager != null)
			{
				int attackCount = 0;
				int remainingSeconds = 0;
				// Both values come back through ref parameters and are redrawn on every frame,
				// which keeps the display live while the dialog is open.
				sceneManager.CalculateAttackCount(ref attackCount, ref remainingSeconds);
				SetLastCost(attackCount);
				SetLastTimeSpan(remainingSeconds);
			}
			base.Update();
		}

		public static global::PvP.Menu.Dialog.DialogConfirmRematching CreateComponent(global::PvP.Menu.DialogManage manage, global::UnityEngine.GameObject parent)
		{
			global::UnityEngine.GameObject gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)manage).gameObject, "Win_PvPDialog011");
			global::UnityEngine.GameObject gameObject2 = global::UnityEngine.Object.Instantiate(gameObject) as global::UnityEngine.GameObject;
			gameObject2.transform.parent = parent.transform;
			gameObject2.transform.localPosition = global::UnityEngine.Vector3.zero;
			gameObject2.transform.localScale = global::UnityEngine.Vector3.one;
			return gameObject2.AddComponent<global::PvP.Menu.Dialog.DialogConfirmRematching>().Initialize<global::PvP.Menu.Dialog.DialogConfirmRematching>(manage);
		}

		public override void Cancel()
		{
			// Cancelling is handled as a press of button 0, BUTTON_NO, before the base cancel
			// runs.
			OnClickButton(0);
			base.Cancel();
		}

		public override void SetMessageText(string text)
		{
		}

		public void SetSceneManager(global::PvP.Menu.SceneManager manager)
		{
			sceneManager = manager;
		}

		private void SetLastCost(int cost)
		{
			for (int i = 0; i < 5; i++)
			{
				// Shows the first cost objects and hides the rest: cost 3 activates indices 0 to 2
				// and hides 3 and 4, cost 0 or less hides all five, and 5 or more shows all five.
				costObjects[i].SetActive(i + 1 <= cost);
			}
		}

		private void SetLastTimeSpan(int seconds)
		{
			// Negative remaining time is clamped to zero, so the countdown never shows a minus
			// sign.
			if (seconds < 0)
			{
				seconds = 0;
			}
			// Splits the total into minutes and leftover seconds, with the seconds padded to two
			// digits: 125 gives minute 2 and seconds 05.
			timeLabel.text = string.Format("{0,02}:{1:00}", seconds / 60, seconds % 60);
		}
	}
}
