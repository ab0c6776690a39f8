/*
 * Clones the replay data dialog template under a parent and binds the dialog manager. Its Setup
 * only sets the FrontGUI layer and attaches fonts, and there is no SetupDialog call or button list
 * here.
 */
using System.Collections;
using Common.Dialog;
using UnityEngine;

namespace PvP.Menu.Dialog
{
	internal class DialogReplayData : DialogBase
	{
		public static DialogReplayData CreateComponent(DialogManage manage, GameObject parent)
		{
			GameObject original = Common.Dialog.BaseComponent.SearchObject(manage.gameObject, "Win_PvPDialog002");
			GameObject gameObject = Object.Instantiate(original) as GameObject;
			gameObject.transform.parent = parent.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			return gameObject.AddComponent<DialogReplayData>().Initialize<DialogReplayData>(manage);
		}

		protected override IEnumerator Setup()
		{
			SetupLayerName(base.gameObject, "FrontGUI");
			AttachFont(base.gameObject);
			yield break;
		}

		/// <summary>
		/// Cancel acts as a press of button 0.
		/// </summary>
		public override void Cancel()
		{
			OnClickButton(0);
			base.Cancel();
		}
	}
}
