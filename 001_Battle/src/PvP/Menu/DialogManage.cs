/*
 * Manages the PvP menu's single open dialog and the dimming fade behind it. OpenDialog closes any
 * open dialog first, or shows the fade if none is open. It then builds the dialog for the
 * requested type, waits for it to initialize and lets the caller configure it. Finally it opens
 * the dialog, stores it as currentDialog and attaches the click callback. CloseDialog waits for
 * the close to finish and destroys the dialog; only HideFade removes the fade, so callers pair the
 * last close with it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PvP.Menu
{
	internal class DialogManage : global::Common.Dialog.BaseComponent
	{
		/// <summary>
		/// Lets the caller configure a dialog after it has initialized and before it opens.
		/// </summary>
		public delegate void SetupMethod(global::Common.Dialog.DialogBase dialog);

		private global::UnityEngine.GameObject dlgPanel;

		[global::UnityEngine.SerializeField]
		private global::Common.Dialog.DialogBase currentDialog;

		public static global::PvP.Menu.DialogManage CreateComponent()
		{
			global::UnityEngine.GameObject gameObject = global::AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(311);
			gameObject.SetActive(true);
			return gameObject.AddComponent<global::PvP.Menu.DialogManage>();
		}

		protected override global::System.Collections.IEnumerator Start()
		{
			// Dialogs built through their CreateComponent are parented under this panel;
			// GameObject.Find returns null if nothing matches the path.
			dlgPanel = global::UnityEngine.GameObject.Find("2DUI/dlgPanel");
			global::UnityEngine.GameObject gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "List_PvPDialog08_Set");
			// Hides the row template that the league-end reward dialog clones; each clone is
			// switched back on when it is created.
			gameObject.SetActive(false);
			AttachFont(((global::UnityEngine.Component)this).gameObject);
			// Marks this manager's setup as done.
			initialized = true;
			yield break;
		}

		public global::System.Collections.IEnumerator OpenDialog(int dialogType, global::PvP.Menu.DialogManage.SetupMethod setupMethod, global::Common.Dialog.DialogBase.OnClickMethod clickCallback)
		{
			if (currentDialog == null)
			{
				// The fade is only shown when nothing is open, because it stays up when one dialog
				// is closed and another is opened.
				ShowFade();
			}
			else
			{
				yield return StartCoroutine(CloseDialog());
			}
			// The private overload reports the created dialog, or null, through this lambda.
			yield return StartCoroutine(OpenDialog(dialogType, setupMethod, delegate(global::Common.Dialog.DialogBase result)
			{
				currentDialog = result;
			}));
			// An unsupported type leaves currentDialog null, so no callback is attached, while the
			// fade shown above stays up.
			if (currentDialog != null)
			{
				currentDialog.SetClickCallback(clickCallback);
			}
		}

		private global::System.Collections.IEnumerator OpenDialog(int dialogType, global::PvP.Menu.DialogManage.SetupMethod setupMethod, global::System.Action<global::Common.Dialog.DialogBase> result)
		{
			global::Common.Dialog.DialogBase dialog = null;
			// Types 0 to 2 go to the shared dialog factory, and types 4 and 7 to 13 build PvP
			// dialogs on dlgPanel; types 3, 5, 6 and any other value produce no dialog.
			switch (dialogType)
			{
			case 0:
			case 1:
			case 2:
				dialog = global::Common.Dialog.Manage.CreateDialog(dialogType);
				break;
			case 4:
				dialog = global::PvP.Menu.Dialog.DialogReplayData.CreateComponent(this, dlgPanel);
				break;
			case 7:
				dialog = global::PvP.Menu.Dialog.DialogDefenseBattleLog.CreateComponent(this, dlgPanel);
				break;
			case 8:
				dialog = global::PvP.Menu.Dialog.DialogLeagueEndRecord.CreateComponent(this, dlgPanel);
				break;
			case 9:
				dialog = global::PvP.Menu.Dialog.DialogLeagueEndLiftPrice.CreateComponent(this, dlgPanel);
				break;
			case 10:
				dialog = global::PvP.Menu.Dialog.DialogLeagueEndReward.CreateComponent(this, dlgPanel);
				break;
			case 11:
				dialog = global::PvP.Menu.Dialog.DialogRepairAttackCount.CreateComponent(this, dlgPanel);
				break;
			case 12:
				dialog = global::PvP.Menu.Dialog.DialogForceLoseReport.CreateComponent(this, dlgPanel);
				break;
			case 13:
				dialog = global::PvP.Menu.Dialog.DialogConfirmRematching.CreateComponent(this, dlgPanel);
				break;
			}
			if (dialog != null)
			{
				// Waits one frame at a time until the dialog's own setup has finished, so that
				// setupMethod can use the fields that setup caches.
				while (!dialog.initialized)
				{
					yield return null;
				}
				if (setupMethod != null)
				{
					setupMethod(dialog);
				}
				dialog.Open();
			}
			// Also called with null, so the public overload always receives a result.
			result(dialog);
		}

		public global::System.Collections.IEnumerator CloseDialog()
		{
			return CloseDialog((global::Common.Dialog.DialogBase.OnCloseMethod)null);
		}

		public global::System.Collections.IEnumerator CloseDialog(global::Common.Dialog.DialogBase.OnCloseMethod closeCallback)
		{
			// Does nothing when no dialog is open, and in that case closeCallback is not called.
			if (!(currentDialog == null))
			{
				bool closed = false;
				currentDialog.Close();
				// The close callback only sets a flag, which the loop below checks on every frame.
				currentDialog.SetCloseCallback(delegate
				{
					closed = true;
				});
				while (!closed)
				{
					yield return null;
				}
				// The GameObject is destroyed and the reference cleared only after the close has
				// completed.
				global::UnityEngine.Object.Destroy(((global::UnityEngine.Component)currentDialog).gameObject);
				currentDialog = null;
				if (closeCallback != null)
				{
					closeCallback();
				}
			}
		}

		/// <summary>
		/// Returns false when no dialog is open; otherwise it forwards the cancel to the dialog and
		/// returns true.
		/// </summary>
		public bool ConfirmCancelDialog()
		{
			if (currentDialog == null)
			{
				return false;
			}
			currentDialog.Cancel();
			return true;
		}

		private void ShowFade()
		{
			global::AttractInput.AttractUserInput.Singleton.CreateFadeOut("2DUI/dlgPanel", 0, 0.7f, "FADE_SCREEN");
		}

		public void HideFade()
		{
			global::AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
		}
	}
}
