/*
 * Builds the build-up result dialog from its table object on the first Initialize and reuses it
 * afterwards. ShowDialog fills the labels and opens the dialog, and the close button plays the
 * close animation.
 */
using System.Collections;
using UnityEngine;

namespace composeScene
{
	/// <summary>
	/// Build-up result: the unit's level before and after and its exp; Btn_Close closes it and calls
	/// the closed handler.
	/// </summary>
	public class UnitDialogBuildupResult : UnitDialog
	{
		const int SCENE_OBJ_ID = 110;

		public override int[] LODNumbers { get { return new int[] { SCENE_OBJ_ID }; } }

		public override IEnumerator Initialize()
		{
			if (_current == null)
			{
				_current = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(SCENE_OBJ_ID);
				AttachFont(_current);
				SearchObject(_current, "Btn_Close").GetComponent<UIButton>().onClick.Add(new EventDelegate(Close));
				RegisterTweenAnimation<UITweener>(_current, 0, false, true);
			}
			_initialized = true;
			yield break;
		}

		public void ShowDialog(int prevLevel, int level, int exp)
		{
			// A level going from 3 to 5 reads 3 > 5.
			SearchObject(_current, "Label_Level").GetComponent<UILabel>().text = prevLevel + " > " + level;
			SearchObject(_current, "Label_Exp").GetComponent<UILabel>().text = exp.ToString();
			SetVisibility(true);
			PlayOpenAnimation(0);
		}

		void Close()
		{
			// A close while the dialog is not open is ignored.
			if (!IsOpened()) return;
			PlayCloseAnimation(0);
		}

		public override void SetVisibility(bool flag)
		{
			base.SetVisibility(flag);
			// The object is toggled too, with a guard for calls made before Initialize created it.
			if (_current != null) _current.SetActive(flag);
		}
	}
}
