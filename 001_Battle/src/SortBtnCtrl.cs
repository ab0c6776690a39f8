/*
 * Refreshes a sort button's face from the UnitComposeManager singleton: a filter icon, a label
 * naming the current sort key, and an up or down arrow for the order. Start only applies the font,
 * so the button shows the current settings only after SetCurrentSortBtn is called.
 */
using UnityEngine;

public class SortBtnCtrl : MonoBehaviour
{
	private void Start()
	{
		AttractInput.AttractUserInput.Singleton.SettingRodinFont(base.gameObject);
	}

	public void SetCurrentSortBtn()
	{
		// Label texts from the UI message table in CURRENT_SORT order, indexed by the key cast to
		// int; a key outside 0 to 11 throws.
		string[] array = new string[12]
		{
			g_db.UIMessageTable.get_message(353), g_db.UIMessageTable.get_message(354), g_db.UIMessageTable.get_message(355), g_db.UIMessageTable.get_message(356), g_db.UIMessageTable.get_message(357), g_db.UIMessageTable.get_message(350), g_db.UIMessageTable.get_message(358), g_db.UIMessageTable.get_message(359), g_db.UIMessageTable.get_message(360), g_db.UIMessageTable.get_message(361),
			g_db.UIMessageTable.get_message(363), g_db.UIMessageTable.get_message(364)
		};
		string empty = string.Empty;
		// Checks filters in a fixed order and takes the first one that is on, so with ASSULT and
		// MEDIC both on the ASSULT icon is shown; with none on, the sprite name stays
		// string.Empty.
		if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.NOTHING))
		{
			empty = "Icon_BtnSortArms_000";
		}
		else if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.ASSULT))
		{
			empty = "Icon_BtnSortArms_001";
		}
		else if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.HEAVY))
		{
			empty = "Icon_BtnSortArms_002";
		}
		else if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.SUPPORT))
		{
			empty = "Icon_BtnSortArms_003";
		}
		else if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.MEDIC))
		{
			empty = "Icon_BtnSortArms_004";
		}
		else if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.UNATTRIBUTED))
		{
			empty = "Icon_BtnSortArms_005";
		}
		// The sprite on the child named Icon_BtnSortArms_000 is the one replaced, whichever icon
		// is chosen.
		UnityEngine.Transform transform = base.transform.Find("Icon_BtnSortArms_000");
		transform.GetComponent<UISprite>().spriteName = empty;
		UILabel componentInChildren = GetComponentInChildren<UILabel>();
		// The label is optional; without one only the icon and arrows change.
		if (componentInChildren != null)
		{
			componentInChildren.text = array[(int)TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortType];
		}
		// NORMAL shows the up arrow and REVERSE the down arrow; missing arrow children are
		// skipped, and any other order leaves both as they were.
		if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortOrder == ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.NORMAL)
		{
			UnityEngine.Transform transform2 = base.transform.Find("Icon_BtnSortArrow_001_U");
			if (transform2 != null)
			{
				transform2.GetComponent<UISprite>().enabled = true;
			}
			UnityEngine.Transform transform3 = base.transform.Find("Icon_BtnSortArrow_001_D");
			if (transform3 != null)
			{
				transform3.GetComponent<UISprite>().enabled = false;
			}
		}
		else if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortOrder == ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.REVERSE)
		{
			UnityEngine.Transform transform4 = base.transform.Find("Icon_BtnSortArrow_001_U");
			if (transform4 != null)
			{
				transform4.GetComponent<UISprite>().enabled = false;
			}
			UnityEngine.Transform transform5 = base.transform.Find("Icon_BtnSortArrow_001_D");
			if (transform5 != null)
			{
				transform5.GetComponent<UISprite>().enabled = true;
			}
		}
	}
}
