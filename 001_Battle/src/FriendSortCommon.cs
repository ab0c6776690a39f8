/// <summary>
/// Checks units against the current compose filter and sorts friend entries by a chosen key and
/// direction. CheckFilter reads the filter state from the UnitComposeManager singleton and matches
/// it against the unit's type from g_db.UnitParam. UpdateListBySort copies the given list, maps
/// sortType to one pair of comparison methods, and uses sortOrder to pick the Desc or Dasc member
/// of that pair. Every comparator except the last-play pair reads a value from each friend's leader
/// unit or user record. On a tie, those comparators fall back to lastdate in the same direction.
/// </summary>
public class FriendSortCommon {
	public FriendSortCommon() {
	}
	/// <summary>
	/// Returns whether a unit passes the active filter. The type is looked up first, even when the
	/// NOTHING filter makes it irrelevant. Each filter value accepts one type number. For example,
	/// with HEAVY active, type 2 returns true and type 1 falls through to false.
	/// </summary>
	public static bool CheckFilter(int unitId) {
		int unitType = g_db.UnitParam.get_type(unitId);
		// The NOTHING filter lets every unit pass, whatever its type.
		if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.NOTHING)) {
			return true;
		}
		// The checks run in order and the first one that holds returns true. If IsCurrentFilter
		// reports several filters as current, a unit of any of their matching types passes.
		if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.ASSULT) && unitType == 1) {
			return true;
		}
		if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.HEAVY) && unitType == 2) {
			return true;
		}
		if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.SUPPORT) && unitType == 3) {
			return true;
		}
		if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.MEDIC) && unitType == 4) {
			return true;
		}
		// Type 5 is accepted only under UNATTRIBUTED.
		if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.UNATTRIBUTED) && unitType == 5) {
			return true;
		}
		// Reached when no checked filter matches the type. This includes types outside 1 to 5 and
		// any filter value that has no check here.
		return false;
	}
	/// <summary>
	/// Returns a sorted copy of friendList. sortType selects the key and sortOrder selects the
	/// direction.
	/// </summary>
	public static System.Collections.Generic.List<REM_STRUCT_friend_data> UpdateListBySort(int sortType, int sortOrder, System.Collections.Generic.List<REM_STRUCT_friend_data> friendList) {
		// Sorting a new list leaves the caller's list in its original order. A null friendList
		// makes this constructor throw ArgumentNullException.
		System.Collections.Generic.List<REM_STRUCT_friend_data> sortedList = new System.Collections.Generic.List<REM_STRUCT_friend_data>(friendList);
		// Each sortType from 0 to 9 selects one key. Any other value matches no case, so the copy
		// comes back in input order.
		switch (sortType) {
		case 0:
			// Only sortOrder 1 picks the Desc comparator. A value of 0, 2 or anything else picks
			// Dasc, which orders smallest first.
			if (sortOrder == 1) {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByUnitTypeDesc));
			} else {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByUnitTypeDasc));
			}
			break;
		case 1:
			if (sortOrder == 1) {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByHPDesc));
			} else {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByHPDasc));
			}
			break;
		case 2:
			if (sortOrder == 1) {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByATKDesc));
			} else {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByATKDasc));
			}
			break;
		case 3:
			if (sortOrder == 1) {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByWeaponDesc));
			} else {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByWeaponDasc));
			}
			break;
		case 4:
			if (sortOrder == 1) {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByMoveDesc));
			} else {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByMoveDasc));
			}
			break;
		case 5:
			if (sortOrder == 1) {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByCharismaDesc));
			} else {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByCharismaDasc));
			}
			break;
		case 6:
			if (sortOrder == 1) {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByLevelDesc));
			} else {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByLevelDasc));
			}
			break;
		case 7:
			if (sortOrder == 1) {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByRairDesc));
			} else {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByRairDasc));
			}
			break;
		case 8:
			if (sortOrder == 1) {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByRankDesc));
			} else {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByRankDasc));
			}
			break;
		case 9:
			if (sortOrder == 1) {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByLastPlayDesc));
			} else {
				sortedList.Sort(new System.Comparison<REM_STRUCT_friend_data>(SortByLastPlayDasc));
			}
			break;
		}
		// List.Sort is not stable. Entries equal on both the key and lastdate may come back in
		// either order relative to each other.
		return sortedList;
	}
	/// <summary>
	/// Compares the compose order of each leader's unit type, not the raw type number, smallest
	/// first. For example, if the types map to orders 3 and 1, y comes before x. Equal orders fall
	/// back to lastdate, smaller first.
	/// </summary>
	protected static int SortByUnitTypeDasc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int unitType = g_db.UnitParam.get_type(x.friend_user.leader.UnitId);
		int orderX = g_db.UnitType.get_composeOrder(unitType);
		unitType = g_db.UnitParam.get_type(y.friend_user.leader.UnitId);
		int orderY = g_db.UnitType.get_composeOrder(unitType);
		int result = orderX.CompareTo(orderY);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateX.CompareTo(dateY);
		}
		return result;
	}
	/// <summary>
	/// Uses the same key as the Dasc version with both comparisons reversed. Order 3 comes before
	/// order 1, and on equal order the larger lastdate comes first.
	/// </summary>
	protected static int SortByUnitTypeDesc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int unitType = g_db.UnitParam.get_type(x.friend_user.leader.UnitId);
		int orderX = g_db.UnitType.get_composeOrder(unitType);
		unitType = g_db.UnitParam.get_type(y.friend_user.leader.UnitId);
		int orderY = g_db.UnitType.get_composeOrder(unitType);
		int result = orderY.CompareTo(orderX);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateY.CompareTo(dateX);
		}
		return result;
	}
	/// <summary>
	/// HP is recomputed from the leader's unit id and level on every comparison, so sorting n
	/// entries makes on the order of n log n such calls. Smaller HP comes first.
	/// </summary>
	protected static int SortByHPDasc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int hpX = UnitDataCalculation.CalcHpGrowthParam(x.friend_user.leader.UnitId, x.friend_user.leader.Level);
		int hpY = UnitDataCalculation.CalcHpGrowthParam(y.friend_user.leader.UnitId, y.friend_user.leader.Level);
		int result = hpX.CompareTo(hpY);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateX.CompareTo(dateY);
		}
		return result;
	}
	/// <summary>
	/// Larger HP comes first. For example, with x at 500 and y at 800, hpY.CompareTo(hpX) is
	/// positive, so y is placed before x.
	/// </summary>
	protected static int SortByHPDesc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int hpX = UnitDataCalculation.CalcHpGrowthParam(x.friend_user.leader.UnitId, x.friend_user.leader.Level);
		int hpY = UnitDataCalculation.CalcHpGrowthParam(y.friend_user.leader.UnitId, y.friend_user.leader.Level);
		int result = hpY.CompareTo(hpX);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateY.CompareTo(dateX);
		}
		return result;
	}
	/// <summary>
	/// Compares ATK, which is also computed from the leader's unit id and level, smallest first,
	/// with lastdate as the tie-break.
	/// </summary>
	protected static int SortByATKDasc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int atkX = UnitDataCalculation.CalcAtkValueGrowthParam(x.friend_user.leader.UnitId, x.friend_user.leader.Level);
		int atkY = UnitDataCalculation.CalcAtkValueGrowthParam(y.friend_user.leader.UnitId, y.friend_user.leader.Level);
		int result = atkX.CompareTo(atkY);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateX.CompareTo(dateY);
		}
		return result;
	}
	/// <summary>
	/// Larger ATK comes first, and on equal ATK the larger lastdate comes first.
	/// </summary>
	protected static int SortByATKDesc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int atkX = UnitDataCalculation.CalcAtkValueGrowthParam(x.friend_user.leader.UnitId, x.friend_user.leader.Level);
		int atkY = UnitDataCalculation.CalcAtkValueGrowthParam(y.friend_user.leader.UnitId, y.friend_user.leader.Level);
		int result = atkY.CompareTo(atkX);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateY.CompareTo(dateX);
		}
		return result;
	}
	/// <summary>
	/// Compares the sort order of the weapon in slot 0 of each leader unit, not the weapon id. Only
	/// that first slot counts.
	/// </summary>
	protected static int SortByWeaponDasc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int weaponId = g_db.UnitParam.get_weapons(x.friend_user.leader.UnitId, 0);
		int orderX = g_db.WeaponParam.get_sortOrder(weaponId);
		weaponId = g_db.UnitParam.get_weapons(y.friend_user.leader.UnitId, 0);
		int orderY = g_db.WeaponParam.get_sortOrder(weaponId);
		int result = orderX.CompareTo(orderY);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateX.CompareTo(dateY);
		}
		return result;
	}
	/// <summary>
	/// Larger weapon sort order comes first, and ties put the larger lastdate first.
	/// </summary>
	protected static int SortByWeaponDesc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int weaponId = g_db.UnitParam.get_weapons(x.friend_user.leader.UnitId, 0);
		int orderX = g_db.WeaponParam.get_sortOrder(weaponId);
		weaponId = g_db.UnitParam.get_weapons(y.friend_user.leader.UnitId, 0);
		int orderY = g_db.WeaponParam.get_sortOrder(weaponId);
		int result = orderY.CompareTo(orderX);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateY.CompareTo(dateX);
		}
		return result;
	}
	/// <summary>
	/// The move value comes straight from the unit table by unit id, so the leader's level has no
	/// effect on this key.
	/// </summary>
	protected static int SortByMoveDasc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int moveX = g_db.UnitParam.get_moveValue(x.friend_user.leader.UnitId);
		int moveY = g_db.UnitParam.get_moveValue(y.friend_user.leader.UnitId);
		int result = moveX.CompareTo(moveY);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateX.CompareTo(dateY);
		}
		return result;
	}
	/// <summary>
	/// Larger move value comes first, and ties put the larger lastdate first.
	/// </summary>
	protected static int SortByMoveDesc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int moveX = g_db.UnitParam.get_moveValue(x.friend_user.leader.UnitId);
		int moveY = g_db.UnitParam.get_moveValue(y.friend_user.leader.UnitId);
		int result = moveY.CompareTo(moveX);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateY.CompareTo(dateX);
		}
		return result;
	}
	/// <summary>
	/// Charisma is read from the leader record itself, with no table lookup. Smaller values come
	/// first.
	/// </summary>
	protected static int SortByCharismaDasc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int charismaX = x.friend_user.leader.Charisma;
		int charismaY = y.friend_user.leader.Charisma;
		int result = charismaX.CompareTo(charismaY);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateX.CompareTo(dateY);
		}
		return result;
	}
	/// <summary>
	/// Larger charisma comes first, and ties put the larger lastdate first.
	/// </summary>
	protected static int SortByCharismaDesc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int charismaX = x.friend_user.leader.Charisma;
		int charismaY = y.friend_user.leader.Charisma;
		int result = charismaY.CompareTo(charismaX);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateY.CompareTo(dateX);
		}
		return result;
	}
	/// <summary>
	/// Compares leader level, smallest first. For example, levels 10 and 20 put x first, and two
	/// level-15 leaders are ordered by lastdate, smaller first.
	/// </summary>
	protected static int SortByLevelDasc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int levelX = x.friend_user.leader.Level;
		int levelY = y.friend_user.leader.Level;
		int result = levelX.CompareTo(levelY);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateX.CompareTo(dateY);
		}
		return result;
	}
	/// <summary>
	/// Larger level comes first. On equal level, dateY.CompareTo(dateX) puts the larger lastdate
	/// first.
	/// </summary>
	protected static int SortByLevelDesc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int levelX = x.friend_user.leader.Level;
		int levelY = y.friend_user.leader.Level;
		int result = levelY.CompareTo(levelX);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateY.CompareTo(dateX);
		}
		return result;
	}
	/// <summary>
	/// Rarity is looked up in the unit table by the leader's unit id, so two leaders of the same
	/// unit always tie and fall back to lastdate.
	/// </summary>
	protected static int SortByRairDasc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int rarityX = g_db.UnitParam.get_rarity(x.friend_user.leader.UnitId);
		int rarityY = g_db.UnitParam.get_rarity(y.friend_user.leader.UnitId);
		int result = rarityX.CompareTo(rarityY);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateX.CompareTo(dateY);
		}
		return result;
	}
	/// <summary>
	/// Larger rarity comes first, and ties put the larger lastdate first.
	/// </summary>
	protected static int SortByRairDesc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int rarityX = g_db.UnitParam.get_rarity(x.friend_user.leader.UnitId);
		int rarityY = g_db.UnitParam.get_rarity(y.friend_user.leader.UnitId);
		int result = rarityY.CompareTo(rarityX);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateY.CompareTo(dateX);
		}
		return result;
	}
	/// <summary>
	/// Rank comes from the friend's user record, not from the leader unit. Smaller rank comes
	/// first.
	/// </summary>
	protected static int SortByRankDasc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int rankX = x.friend_user.rank;
		int rankY = y.friend_user.rank;
		int result = rankX.CompareTo(rankY);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateX.CompareTo(dateY);
		}
		return result;
	}
	/// <summary>
	/// Larger rank comes first, and ties put the larger lastdate first.
	/// </summary>
	protected static int SortByRankDesc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int rankX = x.friend_user.rank;
		int rankY = y.friend_user.rank;
		int result = rankY.CompareTo(rankX);
		if (result == 0) {
			int dateX = x.friend_user.lastdate;
			int dateY = y.friend_user.lastdate;
			result = dateY.CompareTo(dateX);
		}
		return result;
	}
	/// <summary>
	/// lastdate is the only key here, with no further tie-break. Equal values return 0, so their
	/// relative order after the sort is not fixed.
	/// </summary>
	protected static int SortByLastPlayDasc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int dateX = x.friend_user.lastdate;
		int dateY = y.friend_user.lastdate;
		return dateX.CompareTo(dateY);
	}
	/// <summary>
	/// Larger lastdate comes first. Equal values return 0, as in the Dasc version.
	/// </summary>
	protected static int SortByLastPlayDesc(REM_STRUCT_friend_data x, REM_STRUCT_friend_data y) {
		int dateX = x.friend_user.lastdate;
		int dateY = y.friend_user.lastdate;
		return dateY.CompareTo(dateX);
	}
}
