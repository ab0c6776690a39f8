/*
 * Lays out this grid's child items in rows or columns, optionally sorting them by a stat of each
 * child's ComposeItemCtrl. When sorting, Reposition splits the children into a main list and a
 * remainder. The main list is ordered by myComposeSort, using the key picked by _sortIndex and the
 * direction set by _sortOrder. The remainder is ordered by directory number and placed after it.
 * Each placed item then takes the next cell, and a counter wraps to a new line at maxPerLine.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitComposeGrid : UIGrid
{
	/// <summary>
	/// Picks the sort key in myComposeSort, cases 0 to 9; any other value leaves the main list in
	/// child order. The value 7 also puts every child into the main list, so none are sent to the
	/// trailing remainder.
	/// </summary>
	public int _sortIndex;

	/// <summary>
	/// A value of 1 sorts descending; every other value sorts ascending.
	/// </summary>
	public int _sortOrder;

	/// <summary>
	/// Changes the keys used by sort cases 6 and 7, and turns case 8 into no sort at all.
	/// </summary>
	public bool isDirectory;

	/// <summary>
	/// When true, the first child is kept out of sorting and always placed in the first cell.
	/// </summary>
	public bool useEraseButton = true;

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
	}

	public override void Reposition()
	{
		// In play mode before Init has run, this only sets mReposition and returns without moving
		// anything.
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
		{
			mReposition = true;
			return;
		}
		if (!mInitDone)
		{
			Init();
		}
		mReposition = false;
		Transform transform = base.transform;
		// num is the position within the current line and num2 is the line index; both count only
		// children that are actually placed.
		int num = 0;
		int num2 = 0;
		if (sorted)
		{
			List<Transform> list = new List<Transform>();
			List<Transform> list2 = new List<Transform>();
			// Starts at 1 when the erase button is used, so child 0 is never sorted or classified.
			int num3 = (useEraseButton ? 1 : 0);
			for (int i = num3; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				// Because && binds tighter than ||, this reads as (valid, visible-or-not-hiding,
				// not excluded) OR _sortIndex == 7. With index 7, excluded and inactive children
				// therefore join the sorted list.
				if ((bool)child && ((!hideInactive || NGUITools.GetActive(child.gameObject)) && !child.GetComponent<ComposeItemCtrl>().isExcluded) || _sortIndex == 7)
				{
					list.Add(child);
				}
				else
				{
					list2.Add(child);
				}
			}
			myComposeSort(list);
			// The remainder is always ordered by ascending directory number, whatever _sortIndex
			// and _sortOrder say. AddRange then puts it after every sorted item.
			list2.Sort(SortByUIDDasc);
			list.AddRange(list2);
			if (useEraseButton)
			{
				// The erase button goes back in at the head, so with it present the laid-out order
				// is button, sorted items, then the remainder.
				list.Insert(0, transform.GetChild(0));
			}
			int j = 0;
			for (int count = list.Count; j < count; j++)
			{
				Transform transform2 = list[j];
				// Skipped children take no cell, so the next visible item fills the gap.
				if (!NGUITools.GetActive(transform2.gameObject) && hideInactive)
				{
					continue;
				}
				float z = transform2.localPosition.z;
				// With arrangement 0, num runs along x and num2 down y; otherwise the axes swap.
				// Example: cellWidth 100, cellHeight 120, maxPerLine 4. The sixth placed item has
				// num 1 and num2 1, giving (100, -120, z), and its own z is kept.
				Vector3 vector = ((arrangement != 0) ? new Vector3(cellWidth * num2, (float)(-cellHeight) * (float)num, z) : new Vector3(cellWidth * num, (float)(-cellHeight) * (float)num2, z));
				if (animateSmoothly && Application.isPlaying)
				{
					// Animates toward the target with a spring of strength 15 instead of snapping,
					// only while playing.
					SpringPosition.Begin(transform2.gameObject, vector, 15f);
				}
				else
				{
					transform2.localPosition = vector;
				}
				// A maxPerLine of 0 or less never wraps, so every item stays on one line.
				if (++num >= maxPerLine && maxPerLine > 0)
				{
					num = 0;
					num2++;
				}
			}
		}
		else
		{
			// Without sorting, children are placed in hierarchy order, including child 0 even when
			// useEraseButton is set.
			for (int k = 0; k < transform.childCount; k++)
			{
				Transform child2 = transform.GetChild(k);
				if (!NGUITools.GetActive(child2.gameObject) && hideInactive)
				{
					continue;
				}
				float z2 = child2.localPosition.z;
				Vector3 vector2 = ((arrangement != 0) ? new Vector3(cellWidth * num2, (float)(-cellHeight) * (float)num, z2) : new Vector3(cellWidth * num, (float)(-cellHeight) * (float)num2, z2));
				if (animateSmoothly && Application.isPlaying)
				{
					SpringPosition.Begin(child2.gameObject, vector2, 15f);
				}
				else
				{
					child2.localPosition = vector2;
				}
				if (++num >= maxPerLine && maxPerLine > 0)
				{
					num = 0;
					num2++;
				}
			}
		}
		// Runs after all targets are set, so the whole grid is constrained to the panel bounds at
		// once.
		if (keepWithinPanel && mPanel != null)
		{
			mPanel.ConstrainTargetToBounds(transform, true);
		}
		// Listeners are notified only after layout, but with animation the items may still be
		// moving.
		if (onReposition != null)
		{
			onReposition();
		}
	}

	/// <summary>
	/// Sorts the list in place and does nothing for unmatched indexes. Ties compare as 0, and
	/// List.Sort is not stable, so items with equal keys may swap order between calls.
	/// </summary>
	private void myComposeSort(List<Transform> trans)
	{
		switch (_sortIndex)
		{
		case 0:
			if (_sortOrder == 1)
			{
				trans.Sort(SortByUnitTypeDesc);
			}
			else
			{
				trans.Sort(SortByUnitTypeDasc);
			}
			break;
		case 1:
			if (_sortOrder == 1)
			{
				trans.Sort(SortByHPDesc);
			}
			else
			{
				trans.Sort(SortByHPDasc);
			}
			break;
		case 2:
			if (_sortOrder == 1)
			{
				trans.Sort(SortByATKDesc);
			}
			else
			{
				trans.Sort(SortByATKDasc);
			}
			break;
		case 3:
			if (_sortOrder == 1)
			{
				trans.Sort(SortByWeaponDesc);
			}
			else
			{
				trans.Sort(SortByWeaponDasc);
			}
			break;
		case 4:
			if (_sortOrder == 1)
			{
				trans.Sort(SortByMoveDesc);
			}
			else
			{
				trans.Sort(SortByMoveDasc);
			}
			break;
		case 5:
			if (_sortOrder == 1)
			{
				trans.Sort(SortByChaDesc);
			}
			else
			{
				trans.Sort(SortByChaDasc);
			}
			break;
		// Sorts by level normally, but by rarity when isDirectory is set.
		case 6:
			if (!isDirectory)
			{
				if (_sortOrder == 1)
				{
					trans.Sort(SortByLevelDesc);
				}
				else
				{
					trans.Sort(SortByLevelDasc);
				}
			}
			else if (_sortOrder == 1)
			{
				trans.Sort(SortByRairDesc);
			}
			else
			{
				trans.Sort(SortByRairDasc);
			}
			break;
		// Sorts by rarity normally, but by directory number when isDirectory is set.
		case 7:
			if (!isDirectory)
			{
				if (_sortOrder == 1)
				{
					trans.Sort(SortByRairDesc);
				}
				else
				{
					trans.Sort(SortByRairDasc);
				}
			}
			else if (_sortOrder == 1)
			{
				trans.Sort(SortByUIDDesc);
			}
			else
			{
				trans.Sort(SortByUIDDasc);
			}
			break;
		// Only sorts when isDirectory is false; in directory mode the main list keeps child order.
		case 8:
			if (!isDirectory)
			{
				if (_sortOrder == 1)
				{
					trans.Sort(SortByTimeDesc);
				}
				else
				{
					trans.Sort(SortByTimeDasc);
				}
			}
			break;
		case 9:
			if (_sortOrder == 1)
			{
				trans.Sort(SortByCostDesc);
			}
			else
			{
				trans.Sort(SortByCostDasc);
			}
			break;
		}
	}

	/// <summary>
	/// Every comparer reads ComposeItemCtrl from both transforms, so each sorted child must carry
	/// that component. Comparers ending in Dasc order a before b (ascending), and those ending in
	/// Desc compare b to a (descending).
	/// </summary>
	protected static int SortByUnitTypeDasc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int unitTypeOrder = component.GetUnitTypeOrder();
		int unitTypeOrder2 = component2.GetUnitTypeOrder();
		return unitTypeOrder.CompareTo(unitTypeOrder2);
	}

	/// <summary>
	/// Reversing the CompareTo operands gives the descending order without negating the result.
	/// </summary>
	protected static int SortByUnitTypeDesc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int unitTypeOrder = component.GetUnitTypeOrder();
		return component2.GetUnitTypeOrder().CompareTo(unitTypeOrder);
	}

	/// <summary>
	/// Compares the hpPlus field directly; the value is not recomputed here.
	/// </summary>
	protected static int SortByHPDasc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int hpPlus = component.hpPlus;
		int hpPlus2 = component2.hpPlus;
		return hpPlus.CompareTo(hpPlus2);
	}

	protected static int SortByHPDesc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int hpPlus = component.hpPlus;
		return component2.hpPlus.CompareTo(hpPlus);
	}

	/// <summary>
	/// Orders by the atkValue field.
	/// </summary>
	protected static int SortByATKDasc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int atkValue = component.atkValue;
		int atkValue2 = component2.atkValue;
		return atkValue.CompareTo(atkValue2);
	}

	protected static int SortByATKDesc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int atkValue = component.atkValue;
		return component2.atkValue.CompareTo(atkValue);
	}

	/// <summary>
	/// Orders by the weaponValue field.
	/// </summary>
	protected static int SortByWeaponDasc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int weaponValue = component.weaponValue;
		int weaponValue2 = component2.weaponValue;
		return weaponValue.CompareTo(weaponValue2);
	}

	protected static int SortByWeaponDesc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int weaponValue = component.weaponValue;
		return component2.weaponValue.CompareTo(weaponValue);
	}

	/// <summary>
	/// The Move comparers order by the powerPlus field.
	/// </summary>
	protected static int SortByMoveDasc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int powerPlus = component.powerPlus;
		int powerPlus2 = component2.powerPlus;
		return powerPlus.CompareTo(powerPlus2);
	}

	protected static int SortByMoveDesc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int powerPlus = component.powerPlus;
		return component2.powerPlus.CompareTo(powerPlus);
	}

	/// <summary>
	/// Orders by the costValue field.
	/// </summary>
	protected static int SortByCostDasc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int costValue = component.costValue;
		int costValue2 = component2.costValue;
		return costValue.CompareTo(costValue2);
	}

	protected static int SortByCostDesc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int costValue = component.costValue;
		return component2.costValue.CompareTo(costValue);
	}

	/// <summary>
	/// Orders by the lvValue field.
	/// </summary>
	protected static int SortByLevelDasc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int lvValue = component.lvValue;
		int lvValue2 = component2.lvValue;
		return lvValue.CompareTo(lvValue2);
	}

	protected static int SortByLevelDesc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int lvValue = component.lvValue;
		return component2.lvValue.CompareTo(lvValue);
	}

	/// <summary>
	/// Orders by the rarityValue field.
	/// </summary>
	protected static int SortByRairDasc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int rarityValue = component.rarityValue;
		int rarityValue2 = component2.rarityValue;
		return rarityValue.CompareTo(rarityValue2);
	}

	protected static int SortByRairDesc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int rarityValue = component.rarityValue;
		return component2.rarityValue.CompareTo(rarityValue);
	}

	/// <summary>
	/// Looks up a long timestamp per item through UnitDataInfo.GetDataTime keyed by dataId. The
	/// lookup runs again on every comparison.
	/// </summary>
	protected static int SortByTimeDasc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		long dataTime = UnitDataInfo.GetDataTime(component.dataId);
		long dataTime2 = UnitDataInfo.GetDataTime(component2.dataId);
		return dataTime.CompareTo(dataTime2);
	}

	protected static int SortByTimeDesc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		long dataTime = UnitDataInfo.GetDataTime(component.dataId);
		return UnitDataInfo.GetDataTime(component2.dataId).CompareTo(dataTime);
	}

	/// <summary>
	/// Compares the directory numbers that the UserInfo singleton returns for each item's _uiD, not
	/// the _uiD values themselves. Calls the singleton on each comparison, so UserInfo must exist
	/// whenever this sort runs.
	/// </summary>
	protected static int SortByUIDDasc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int directoryNo = TBsingletonMonoBehaviour<UserInfo>.I.GetDirectoryNo(component._uiD);
		int directoryNo2 = TBsingletonMonoBehaviour<UserInfo>.I.GetDirectoryNo(component2._uiD);
		return directoryNo.CompareTo(directoryNo2);
	}

	protected static int SortByUIDDesc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int directoryNo = TBsingletonMonoBehaviour<UserInfo>.I.GetDirectoryNo(component._uiD);
		return TBsingletonMonoBehaviour<UserInfo>.I.GetDirectoryNo(component2._uiD).CompareTo(directoryNo);
	}

	/// <summary>
	/// Orders by the chaValue field.
	/// </summary>
	protected static int SortByChaDasc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int chaValue = component.chaValue;
		int chaValue2 = component2.chaValue;
		return chaValue.CompareTo(chaValue2);
	}

	protected static int SortByChaDesc(Transform a, Transform b)
	{
		ComposeItemCtrl component = a.GetComponent<ComposeItemCtrl>();
		ComposeItemCtrl component2 = b.GetComponent<ComposeItemCtrl>();
		int chaValue = component.chaValue;
		return component2.chaValue.CompareTo(chaValue);
	}
}
