/*
 * Builds the panel object from the scene object table on first initialization, with its fonts and
 * tween animations attached. After that, SetDolocy and SetTIPsMessage fill the character sprite
 * and the tip label by looking up named children. SetVisibility shows or hides the whole object
 * together with the layout.
 */
using System.Collections;
using UnityEngine;

namespace composeScene
{
	/// <summary>
	/// The side panel of the overview and directory screens: the guide character (Dolocy) and a tip.
	/// </summary>
	public class UnitLayoutOverView : UnitLayoutBase
	{
		const int SCENE_OBJ_ID = 108;
		const int DOLOCY_PROFILE = 90;
		GameObject _root;

		protected override GameObject InstanceObject { get { return _root; } }

		public override int[] LODNumbers { get { return new int[] { SCENE_OBJ_ID }; } }

		public override IEnumerator Initialize()
		{
			// _root is built only on the first call; later calls only mark the layout initialized.
			if (_root == null)
			{
				_root = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(SCENE_OBJ_ID);
				AttachFont(_root);
				RegisterTweenAnimation<UITweener>(_root, 0, false, true);
			}
			_initialized = true;
			yield break;
		}

		public void SetDolocy()
		{
			// SearchObject looks up a child of _root, so Initialize must have run before this is
			// called.
			SearchObject(_root, "Chr_Dolocy").GetComponent<UISprite>().spriteName = g_db.CharacterProfile.get_evtBaseSprite(DOLOCY_PROFILE);
		}

		public void SetTIPsMessage()
		{
			SearchObject(_root, "Label_TIPs").GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(199);
		}

		public override void SetVisibility(bool flag)
		{
			base.SetVisibility(flag);
			if (_root != null) _root.SetActive(flag);
		}
	}
}
