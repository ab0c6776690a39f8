/*
 * Asks whether to build up with the chosen materials. Initialize creates the dialog (table object
 * 109) once and wires Btn_Yes and Btn_No to Answer. ShowDialog stores the callback, fills the
 * message, shows the dialog and plays its open animation.
 */
using System.Collections;
using UnityEngine;

namespace composeScene
{
	/// <summary>
	/// Build-up confirmation: the material count, the exp they give and the funds it costs, with
	/// yes/no buttons (Btn_Yes, Btn_No) that close the dialog and report the answer.
	/// </summary>
	public class UnitDialogConfirmMaterials : UnitDialog
	{
		const int SCENE_OBJ_ID = 109;
		System.Action<bool> _answer;

		public override int[] LODNumbers { get { return new int[] { SCENE_OBJ_ID }; } }

		public override IEnumerator Initialize()
		{
			if (_current == null)
			{
				_current = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(SCENE_OBJ_ID);
				AttachFont(_current);
				SearchObject(_current, "Btn_Yes").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => Answer(true)));
				SearchObject(_current, "Btn_No").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => Answer(false)));
				RegisterTweenAnimation<UITweener>(_current, 0, false, true);
			}
			_initialized = true;
			yield break;
		}

		public void ShowDialog(int materialCount, int exp, int cost, System.Action<bool> answer)
		{
			_answer = answer;
			// UIMessageTable message 200 receives materialCount, exp and cost as format arguments
			// 0, 1 and 2.
			SearchObject(_current, "Label_DialogMes_001").GetComponent<UILabel>().text = string.Format(g_db.UIMessageTable.get_message(200), materialCount, exp, cost);
			SetVisibility(true);
			PlayOpenAnimation(0);
		}

		void Answer(bool yes)
		{
			// Ignores presses while the dialog is closed. The callback runs last, after the dialog
			// is already hidden.
			if (!IsOpened()) return;
			PlayCloseAnimation(0);
			SetVisibility(false);
			if (_answer != null) _answer(yes);
		}

		public override void SetVisibility(bool flag)
		{
			base.SetVisibility(flag);
			if (_current != null) _current.SetActive(flag);
		}
	}
}
