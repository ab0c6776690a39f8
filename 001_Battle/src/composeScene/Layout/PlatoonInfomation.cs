using System.Collections;
using UnityEngine;

namespace composeScene.Layout
{
	/// <summary>
	/// The formation panel: the current platoon's number and its six slots (Slot_01..Slot_06, each a
	/// button whose label shows the unit's level, empty when no unit) and the previous/next platoon
	/// buttons. Presses are reported to the compose screen.
	/// </summary>
	public class PlatoonInfomation : UnitLayoutBase
	{
		const int SCENE_OBJ_ID = 106;
		GameObject _root;
		System.Action<int> _slotPressed;
		System.Action<int> _platoonChanged;

		protected override GameObject InstanceObject { get { return _root; } }

		public override int[] LODNumbers { get { return new int[] { SCENE_OBJ_ID }; } }

		public override IEnumerator Initialize()
		{
			if (_root == null)
			{
				_root = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(SCENE_OBJ_ID);
				AttachFont(_root);
				for (int i = 0; i < ComposeMgr.UnitComposeManager.UNIT_MAX; i++)
				{
					int slot = i;
					SearchObject(_root, "Slot_0" + (i + 1)).GetComponent<UIButton>().onClick.Add(new EventDelegate(() => { if (IsActive() && _slotPressed != null) _slotPressed(slot); }));
				}
				SearchObject(_root, "Btn_Prev").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => { if (IsActive() && _platoonChanged != null) _platoonChanged(-1); }));
				SearchObject(_root, "Btn_Next").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => { if (IsActive() && _platoonChanged != null) _platoonChanged(1); }));
				RegisterTweenAnimation<UITweener>(_root, 0, false, true);
			}
			_initialized = true;
			yield break;
		}

		public void SetCallbacks(System.Action<int> slotPressed, System.Action<int> platoonChanged)
		{
			_slotPressed = slotPressed;
			_platoonChanged = platoonChanged;
		}

		// Shows the compose manager's current platoon.
		public void UpdatePlatoon()
		{
			ComposeMgr.UnitComposeManager mgr = ComposeMgr.UnitComposeManager.Instance;
			SearchObject(_root, "Label_PlatoonNo").GetComponent<UILabel>().text = (mgr.currentPlatoonNumber + 1).ToString();
			for (int i = 0; i < ComposeMgr.UnitComposeManager.UNIT_MAX; i++)
			{
				int regId = mgr.GetRegist(i);
				SearchObject(_root, "Slot_0" + (i + 1)).GetComponentInChildren<UILabel>().text = regId != 0 ? "Lv" + UnitDataInfo.GetDataLevel(regId) : string.Empty;
			}
		}

		public override void SetVisibility(bool flag)
		{
			base.SetVisibility(flag);
			if (_root != null) _root.SetActive(flag);
		}
	}
}
