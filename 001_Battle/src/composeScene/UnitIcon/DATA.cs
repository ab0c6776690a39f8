/*
 * Builds and orders the per-icon data for a scrolling unit list, where each DATA holds display and
 * sort values for either an owned unit or a directory entry. The unit path reads the unit record
 * from UnitDataInfo plus static tables in g_db, and the directory path reads UserInfo directory
 * data; the factories then reset selection and display state to defaults. Sort compares two
 * entries by a numbered key, first moving NONE-selector icons and open-state-0 directory entries
 * to fixed ends, then breaking ties with CompareSubSort. CopyTo and CopyToButtonStatus clone
 * entries, and Equals matches entries by uniqueId and version.
 */
namespace composeScene.UnitIcon
{
	using System;
	using Common.Menu.Scroll;
	using static composeScene.Layout.IconSelector;
	using UnityEngine;

	/// <summary>
	/// Scroll-list item whose width and height depend on DataType; the public fields after
	/// GetHashCode are plain state that neither copy helper carries over.
	/// </summary>
	[Serializable]
	public class DATA : Common.Menu.Scroll.DATA
	{
		/// <summary>
		/// Key of the owned unit for unit entries, or the directory number for directory entries;
		/// zero together with directoryOpenState -1 makes IsEmpty true.
		/// </summary>
		public int uniqueId;

		/// <summary>
		/// Table row id used for every g_db lookup; IsEmpty checks it instead of uniqueId once
		/// directoryOpenState is not -1.
		/// </summary>
		public int unitId;

		private int m_version;

		/// <summary>
		/// Backs assetId, filled from the unit table's chara id.
		/// </summary>
		private int m_charaId;

		private int m_level;

		private int m_hpValue;

		private int m_atkValue;

		private int m_charm;

		private int m_unitType;

		private int m_unitTypeSortOrder;

		private int m_weaponId;

		private int m_weaponSortOrder;

		private int m_movePoint;

		private int m_unitRarity;

		/// <summary>
		/// Rarity used only for sorting; directory entries with rarity 0 store 9999 so they go
		/// after every real rarity in ascending order.
		/// </summary>
		private int m_sortRarity;

		private int m_directoryNo;

		private int m_abilityId;

		private int[] m_goodAbilityIdList;

		private bool m_isBusyUnit;

		private bool m_isFirstDevelopFinished;

		private int m_awakeLevel;

		/// <summary>
		/// Backs registeredAtTime, copied from the unit record's Time and used in the newest-first
		/// tie-break.
		/// </summary>
		private long m_obtainedTime;

		private bool m_isDifferentPage = false;

		private IconSelectorType m_iconSelectorType = IconSelectorType.NONE;

		private IconSelectedType m_iconSelectedType = IconSelectedType.NONE;

		private bool m_isOnlyRegister = false;

		private bool m_isRemeberTailSetSkillFirstSelect = false;

		private bool m_isDirectorySelect = false;

		/// <summary>
		/// -1 marks a unit-backed entry, set by the constructor and the unit factories; directory
		/// entries store the directory's open_state, and 0 there brings in placeholder values.
		/// </summary>
		private int m_directoryOpenState;

		/// <summary>
		/// Backs isStampAppendDevelopFin.
		/// </summary>
		private bool m_isFullBoostAchieve = false;

		private ShowDatailMethod m_viewDetailMethodType;

		private IconStatus m_iconStatus = IconStatus.NONE;

		private int m_nowAdollValue = 0;

		private int m_maxAdollCap = 0;

		private bool m_isIconSelect = false;

		/// <summary>
		/// Backs DataType; it is serialized, and every factory overwrites the -1 default with 0.
		/// </summary>
		[SerializeField]
		private int m_index = -1;

		/// <summary>
		/// Runs UpdateFromClassData first, then resets the display state; because isBusyUnit is
		/// cleared afterwards, the registration lookup done inside it does not survive
		/// construction, while the static factories keep it.
		/// </summary>
		public DATA(int uniqueId, global::UnitDataInfo.UnitClassData unit)
		{
			UpdateFromClassData(this, uniqueId, unit);
			DataType = 0;
			IconSelectorType = IconSelectorType.NONE;
			IconSelectedType = IconSelectedType.NONE;
			IsOnlyRegister = false;
			isDifferentPage = false;
			isBusyUnit = false;
			IsRemeberTailSetSkillFirstSelect = false;
			IsDirectorySelected = false;
			directoryOpenState = -1;
			isStampAppendDevelopFin = false;
			ShowDatailType = null;
			IconStatus = IconStatus.NONE;
			nowAdollValue = 0;
			maxAdollCap = 0;
			isIconSelect = false;
		}

		/// <summary>
		/// DataType 1 gives a 430 by 48 cell; any other value gives 110 by 118.
		/// </summary>
		public override float width { get { return (DataType == 1 ? 430f : 110f); } }

		public override float height { get { return (DataType == 1 ? 48f : 118f); } }

		public int DataType
		{
			get { return m_index; }
			set { this.m_index = value; }
		}

		public int version
		{
			get { return m_version; }
			set { this.m_version = value; }
		}

		/// <summary>
		/// Version offset by int.MaxValue and reinterpreted as unsigned; with version 0 this is
		/// 2147483647.
		/// </summary>
		private uint add_version { get { return (uint)(int.MaxValue + version); } }

		/// <summary>
		/// Combines uniqueId with add_version; for uniqueId 5 and version 0 the result is 5 +
		/// 2147483647 = 2147483652.
		/// </summary>
		public uint total_version { get { return (uint)uniqueId + add_version; } }

		public int assetId
		{
			get { return m_charaId; }
			set { this.m_charaId = value; }
		}

		public int level
		{
			get { return m_level; }
			private set { m_level = value; }
		}

		public int hpGrowth
		{
			get { return m_hpValue; }
			private set { m_hpValue = value; }
		}

		public int atkGrowth
		{
			get { return m_atkValue; }
			private set { m_atkValue = value; }
		}

		public int charisma
		{
			get { return m_charm; }
			private set { m_charm = value; }
		}

		public int Type
		{
			get { return m_unitType; }
			set { m_unitType = value; }
		}

		public int ComposeOrderUnitType
		{
			get { return m_unitTypeSortOrder; }
			set { m_unitTypeSortOrder = value; }
		}

		public int WeaponId
		{
			get { return m_weaponId; }
			set { m_weaponId = value; }
		}

		public int SortOrderWeaponId
		{
			get { return m_weaponSortOrder; }
			set { m_weaponSortOrder = value; }
		}

		public int movePoint
		{
			get { return m_movePoint; }
			private set { m_movePoint = value; }
		}

		public int rarity
		{
			get { return m_unitRarity; }
			set { m_unitRarity = value; }
		}

		public int sortRarity
		{
			get { return m_sortRarity; }
			set { m_sortRarity = value; }
		}

		/// <summary>
		/// True for rarity 4 and above.
		/// </summary>
		public bool isHighRarity
		{
			get { return rarity >= 4; }
		}

		public int directoryNo
		{
			get { return m_directoryNo; }
			private set { this.m_directoryNo = value; }
		}

		public int abilityId
		{
			get { return m_abilityId; }
			set { m_abilityId = value; }
		}

		/// <summary>
		/// Looked up from g_db on each read rather than stored, so it follows abilityId changes;
		/// sort key 10 reads it on every comparison.
		/// </summary>
		public int abilitySortOrder
		{
			get
			{
				return g_db.AbilityParam.get_sortOrder(abilityId);
			}
		}

		public int[] abilityArray
		{
			get { return m_goodAbilityIdList; }
			set { m_goodAbilityIdList = value; }
		}

		public bool isBusyUnit
		{
			get { return m_isBusyUnit; }
			set { m_isBusyUnit = value; }
		}

		public bool isFirstDevelopFinished
		{
			get { return m_isFirstDevelopFinished; }
			set { m_isFirstDevelopFinished = value; }
		}

		public int awakeLevel
		{
			get { return m_awakeLevel; }
			set { m_awakeLevel = value; }
		}

		/// <summary>
		/// Any nonzero awake level counts, negative values included.
		/// </summary>
		public bool isAwakened
		{
			get { return (awakeLevel != 0); }
		}

		public long registeredAtTime
		{
			get { return m_obtainedTime; }
			set { m_obtainedTime = value; }
		}

		public bool isDifferentPage
		{
			get { return m_isDifferentPage; }
			set { m_isDifferentPage = value; }
		}

		public IconSelectorType IconSelectorType
		{
			get { return m_iconSelectorType; }
			set { m_iconSelectorType = value; }
		}

		public IconSelectedType IconSelectedType
		{
			get { return m_iconSelectedType; }
			set { m_iconSelectedType = value; }
		}

		public bool IsOnlyRegister
		{
			get { return m_isOnlyRegister; }
			set { m_isOnlyRegister = value; }
		}

		public bool IsRemeberTailSetSkillFirstSelect
		{
			get { return m_isRemeberTailSetSkillFirstSelect; }
			set { m_isRemeberTailSetSkillFirstSelect = value; }
		}

		public bool IsDirectorySelected
		{
			get { return m_isDirectorySelect; }
			set { m_isDirectorySelect = value; }
		}

		public int directoryOpenState
		{
			get { return m_directoryOpenState; }
			set { m_directoryOpenState = value; }
		}

		public bool isStampAppendDevelopFin
		{
			get { return m_isFullBoostAchieve; }
			set { m_isFullBoostAchieve = value; }
		}

		public ShowDatailMethod ShowDatailType
		{
			get { return m_viewDetailMethodType; }
			set { m_viewDetailMethodType = value; }
		}

		public IconStatus IconStatus
		{
			get { return m_iconStatus; }
			set { m_iconStatus = value; }
		}

		public int nowAdollValue
		{
			get { return m_nowAdollValue; }
			set { m_nowAdollValue = value; }
		}

		public int maxAdollCap
		{
			get { return m_maxAdollCap; }
			set { m_maxAdollCap = value; }
		}

		public bool isIconSelect
		{
			get { return m_isIconSelect; }
			set { m_isIconSelect = value; }
		}

		/// <summary>
		/// AddInstance gives a blank entry (uniqueId 0 and no unit, so nothing is logged), which is
		/// then filled from the unit record for uniqueId; unlike the constructor it keeps
		/// isBusyUnit from the registration lookup, and isIconSelect stays at its blank false.
		/// </summary>
		public static DATA CreateFromUnitData(int uniqueId)
		{
			DATA iconData = AddInstance;
			UpdateFromClassData(iconData, uniqueId, UnitDataInfo.GetUnitData(uniqueId));
			iconData.DataType = 0;
			iconData.IconSelectorType = IconSelectorType.NONE;
			iconData.IconSelectedType = IconSelectedType.NONE;
			iconData.IsOnlyRegister = false;
			iconData.IsRemeberTailSetSkillFirstSelect = false;
			iconData.IsDirectorySelected = false;
			iconData.directoryOpenState = -1;
			iconData.isStampAppendDevelopFin = false;
			iconData.ShowDatailType = null;
			iconData.IconStatus = IconStatus.NONE;
			iconData.nowAdollValue = 0;
			iconData.maxAdollCap = 0;
			return iconData;
		}

		private static void UpdateFromClassData(DATA iconData, int value, global::UnitDataInfo.UnitClassData unit)
		{
			iconData.uniqueId = value;
			// With no unit only uniqueId changes and every other value keeps what the instance
			// already held, which matters when CopyFromUnitData refreshes a reused entry.
			if (unit != null)
			{
				iconData.unitId = unit.UnitId;
				iconData.assetId = g_db.UnitParam.get_charaId(iconData.unitId);
				iconData.level = unit.Level;
				// Displayed growth is the table value for this level plus the unit's own bonus;
				// attack is built the same way on the next line.
				iconData.hpGrowth = UnitDataCalculation.CalcHpGrowthParam(iconData.unitId, iconData.level) + unit.HPBonus;
				iconData.atkGrowth = UnitDataCalculation.CalcViewAtkValueGrowthParam(iconData.unitId, iconData.level) + unit.ATKBonus;
				iconData.charisma = unit.Charisma;
				iconData.Type = g_db.UnitParam.get_type(iconData.unitId);
				iconData.ComposeOrderUnitType = g_db.UnitType.get_composeOrder(iconData.Type);
				iconData.WeaponId = g_db.UnitParam.get_weapons(iconData.unitId, 0);
				iconData.SortOrderWeaponId = g_db.WeaponParam.get_sortOrder(iconData.WeaponId);
				iconData.movePoint = g_db.UnitParam.get_moveValue(iconData.unitId);
				iconData.rarity = g_db.UnitParam.get_rarity(iconData.unitId);
				iconData.sortRarity = iconData.rarity;
				// Taken from UserInfo so unit and directory entries share the directoryNo sort
				// keys.
				iconData.directoryNo = TBsingletonMonoBehaviour<UserInfo>.Instance.GetDirectoryNo(iconData.unitId);
				iconData.abilityId = 0;
				// A fresh three-slot array is made each time, so arrays read earlier by callers
				// are not altered.
				iconData.abilityArray = new int[3];
				for (int i = 0; i < 3; ++i)
				{
					iconData.abilityArray[i] = g_db.UnitParam.get_ability(iconData.unitId, i);
				}
				// Keyed by uniqueId, not unitId, so two copies of the same unit can differ.
				iconData.isBusyUnit = TBsingletonMonoBehaviour<global::ComposeMgr.UnitComposeManager>.Instance.IsRegisterd(value);
				iconData.isFirstDevelopFinished = unit.firstDevelopFinishFlag != 0;
				iconData.awakeLevel = unit.awakeLevel;
				iconData.registeredAtTime = unit.Time;
				iconData.isDifferentPage = false;
			}
			else
			{
				// A zero id is the blank-instance case and stays silent; any other missing id logs
				// an error.
				if (value != 0)
				{
					Debug.LogError(string.Format("not found : {0}", value));
				}
			}
		}

		/// <summary>
		/// Refreshes an existing entry in place with the same resets as CreateFromUnitData;
		/// isIconSelect keeps its current value.
		/// </summary>
		public static void CopyFromUnitData(ref DATA iconData, int uniqueId)
		{
			UpdateFromClassData(iconData, uniqueId, UnitDataInfo.GetUnitData(uniqueId));
			iconData.DataType = 0;
			iconData.IconSelectorType = IconSelectorType.NONE;
			iconData.IconSelectedType = IconSelectedType.NONE;
			iconData.IsOnlyRegister = false;
			iconData.IsRemeberTailSetSkillFirstSelect = false;
			iconData.IsDirectorySelected = false;
			iconData.directoryOpenState = -1;
			iconData.isStampAppendDevelopFin = false;
			iconData.ShowDatailType = null;
			iconData.IconStatus = IconStatus.NONE;
			iconData.nowAdollValue = 0;
			iconData.maxAdollCap = 0;
		}

		/// <summary>
		/// Refreshes only the unit-derived values, leaving selection, DataType and display state as
		/// they were.
		/// </summary>
		public static void UpdateUnitData(ref DATA iconData, int uniqueId)
		{
			UpdateFromClassData(iconData, uniqueId, UnitDataInfo.GetUnitData(uniqueId));
		}

		/// <summary>
		/// Same defaults as the unit path, except that IsDirectorySelected is true and
		/// directoryOpenState comes from the directory data; if that data is missing it stays -1
		/// from the blank instance.
		/// </summary>
		public static DATA CreateFromDirectoryData(int value)
		{
			DATA iconData = AddInstance;
			UpdateFromDirectoryData(iconData, value, TBsingletonMonoBehaviour<UserInfo>.Instance.GetDirectoryData(value));
			iconData.DataType = 0;
			iconData.IconSelectorType = IconSelectorType.NONE;
			iconData.IconSelectedType = IconSelectedType.NONE;
			iconData.IsOnlyRegister = false;
			iconData.IsRemeberTailSetSkillFirstSelect = false;
			iconData.IsDirectorySelected = true;
			iconData.isStampAppendDevelopFin = false;
			iconData.ShowDatailType = null;
			iconData.IconStatus = IconStatus.NONE;
			iconData.nowAdollValue = 0;
			iconData.maxAdollCap = 0;
			return iconData;
		}

		/// <summary>
		/// directoryNo is set before the null check so it is kept even when dir is null; uniqueId
		/// takes the directory number only when data exists.
		/// </summary>
		private static void UpdateFromDirectoryData(DATA iconData, int directoryNo, REM_STRUCT_directory dir)
		{
			iconData.directoryNo = directoryNo;
			if (dir != null)
			{
				iconData.uniqueId = directoryNo;
				iconData.unitId = TBsingletonMonoBehaviour<UserInfo>.Instance.GetDirectoryUnitId(directoryNo);
				iconData.assetId = g_db.UnitParam.get_charaId(iconData.unitId);
				// When open_state is 0, type, weapon, rarity, ability and the ability list get
				// fixed placeholder values instead of the unit's own, while the level-1 stats,
				// charisma and move still come from the unit table.
				iconData.Type = (dir.open_state != 0 ? g_db.UnitParam.get_type(iconData.unitId) : (int)(g_db.UnitType.GetSize() - 1));
				iconData.ComposeOrderUnitType = g_db.UnitType.get_composeOrder(iconData.Type);
				iconData.WeaponId = (dir.open_state != 0 ? g_db.UnitParam.get_weapons(iconData.unitId, 0) : 187);
				iconData.SortOrderWeaponId = g_db.WeaponParam.get_sortOrder(iconData.WeaponId);
				iconData.level = 1;
				iconData.atkGrowth = UnitDataCalculation.CalcViewAtkValueGrowthParam(iconData.unitId, 1);
				iconData.hpGrowth = UnitDataCalculation.CalcHpGrowthParam(iconData.unitId, 1);
				iconData.charisma = g_db.UnitParam.get_charisma(iconData.unitId);
				iconData.movePoint = g_db.UnitParam.get_moveValue(iconData.unitId);
				iconData.rarity = (dir.open_state != 0 ? g_db.UnitParam.get_rarity(iconData.unitId) : 0);
				// Example: open_state 0 gives rarity 0, so sortRarity becomes 9999 and the entry
				// sorts after every real rarity when ascending.
				iconData.sortRarity = (iconData.rarity != 0 ? iconData.rarity : 9999);
				iconData.directoryOpenState = dir.open_state;
				// With open_state 0 this points at the last ability table row, the same GetSize()
				// - 1 pattern used for the type; other entries reset abilityId to 0.
				iconData.abilityId = (dir.open_state == 0 ? (int)(g_db.AbilityParam.GetSize() - 1) : 0);
				iconData.abilityArray = new int[3];
				for (int i = 0; i < 3; ++i)
				{
					iconData.abilityArray[i] = (iconData.directoryOpenState != 0 ? g_db.UnitParam.get_ability(iconData.unitId, i) : 0);
				}
				iconData.isDifferentPage = false;
			}
			else
			{
				if (directoryNo != 0)
				{
					Debug.LogError(string.Format("not found : {0}", directoryNo));
				}
			}
		}

		/// <summary>
		/// Comparison for a list sort in which a negative result puts lhs first. sortOrder true
		/// compares lhs against rhs, giving ascending keys; false swaps them so the main key runs
		/// descending. Example with key 6 ascending: levels 3 and 7 give 3 - 7 = -4, so lhs goes
		/// first; descending gives 7 - 3 = 4, so lhs goes after.
		/// </summary>
		public static int Sort(int sortType, bool sortOrder, DATA lhs, DATA rhs)
		{
			DATA smallData = (sortOrder == true ? lhs : rhs);
			DATA bigData = (sortOrder == true ? rhs : lhs);
			// Entries whose selector type is NONE come first in both directions, because with
			// sortOrder false the swapped small and big and the flipped sign cancel out.
			if (smallData.IconSelectorType == IconSelectorType.NONE && bigData.IconSelectorType != IconSelectorType.NONE)
			{
				return (sortOrder == true ? -1 : 1);
			}
			if (bigData.IconSelectorType == IconSelectorType.NONE && smallData.IconSelectorType != IconSelectorType.NONE)
			{
				return (sortOrder == true ? 1 : -1);
			}
			int diffValue;
			// For every key except 9, entries with directoryOpenState 0 go last in both
			// directions; unit entries hold -1 and count as not 0.
			if (sortType != 9)
			{
				diffValue = CompareOpenState(smallData, bigData, sortOrder);
				if (diffValue != 0)
				{
					return diffValue;
				}
			}
			// Unknown keys fall through to 0, leaving the pair unordered.
			switch (sortType)
			{
			case 0:
				diffValue = smallData.ComposeOrderUnitType - bigData.ComposeOrderUnitType;
				if (diffValue != 0)
				{
					return diffValue;
				}
				diffValue = CompareDataType(smallData, bigData, sortOrder);
				if (diffValue != 0)
				{
					return diffValue;
				}
				// Tie-breaks use lhs and rhs directly, so their order stays the same whichever
				// sortOrder is given.
				return CompareSubSort(lhs, rhs);
			case 1:
				diffValue = smallData.hpGrowth - bigData.hpGrowth;
				if (diffValue != 0)
				{
					return diffValue;
				}
				return CompareSubSort(lhs, rhs);
			case 2:
				diffValue = smallData.atkGrowth - bigData.atkGrowth;
				if (diffValue != 0)
				{
					return diffValue;
				}
				return CompareSubSort(lhs, rhs);
			case 3:
				diffValue = smallData.SortOrderWeaponId - bigData.SortOrderWeaponId;
				if (diffValue != 0)
				{
					return diffValue;
				}
				diffValue = CompareDataType(smallData, bigData, sortOrder);
				if (diffValue != 0)
				{
					return diffValue;
				}
				return CompareSubSort(lhs, rhs);
			case 4:
				diffValue = smallData.movePoint - bigData.movePoint;
				if (diffValue != 0)
				{
					return diffValue;
				}
				return CompareSubSort(lhs, rhs);
			case 5:
				diffValue = smallData.charisma - bigData.charisma;
				if (diffValue != 0)
				{
					return diffValue;
				}
				return CompareSubSort(lhs, rhs);
			case 6:
				diffValue = smallData.level - bigData.level;
				if (diffValue != 0)
				{
					return diffValue;
				}
				return CompareSubSort(lhs, rhs);
			case 7:
				diffValue = smallData.sortRarity - bigData.sortRarity;
				if (diffValue != 0)
				{
					return diffValue;
				}
				diffValue = CompareDataType(smallData, bigData, sortOrder);
				if (diffValue != 0)
				{
					return diffValue;
				}
				return CompareSubSort(lhs, rhs);
			case 8:
				// Key 8 has no further tie-break.
				return CompareSubParamTime(smallData, bigData);
			case 9:
				diffValue = smallData.directoryNo - bigData.directoryNo;
				if (diffValue != 0)
				{
					return diffValue;
				}
				return CompareSubSort(lhs, rhs);
			case 10:
				diffValue = smallData.abilitySortOrder - bigData.abilitySortOrder;
				if (diffValue != 0)
				{
					return diffValue;
				}
				diffValue = CompareDataType(smallData, bigData, sortOrder);
				if (diffValue != 0)
				{
					return diffValue;
				}
				return CompareSubSort(lhs, rhs);
			case 11:
				diffValue = smallData.awakeLevel - bigData.awakeLevel;
				if (diffValue != 0)
				{
					return diffValue;
				}
				diffValue = CompareDataType(smallData, bigData, sortOrder);
				if (diffValue != 0)
				{
					return diffValue;
				}
				return CompareSubSort(lhs, rhs);
			}
			return 0;
		}

		/// <summary>
		/// Returns 1 when only lhs has open state 0 and sortOrder is true, and -1 when only rhs
		/// does, with the signs flipped for false; since Sort passes the swapped pair for false,
		/// state-0 entries end up last either way.
		/// </summary>
		private static int CompareOpenState(DATA lhs, DATA rhs, bool sortOrder)
		{
			if (lhs.directoryOpenState == 0)
			{
				if (rhs.directoryOpenState == 0)
				{
					return 0;
				}
				return (sortOrder == true ? 1 : -1);
			}
			else if (rhs.directoryOpenState == 0)
			{
				return (sortOrder == true ? -1 : 1);
			}
			return 0;
		}

		/// <summary>
		/// Acts only when at least one side has DataType 1, and sets the sign so that, with Sort's
		/// swapped arguments, the DataType 1 entry comes first in both directions. Ascending
		/// example: lhs 1 and rhs 0 give (1 - 0) * -1 = -1.
		/// </summary>
		private static int CompareDataType(DATA lhs, DATA rhs, bool sortOrder)
		{
			if (lhs.DataType == 1 || rhs.DataType == 1)
			{
				int diffValue = lhs.DataType - rhs.DataType;
				return diffValue * (sortOrder == true ? -1 : 1);
			}
			return 0;
		}

		/// <summary>
		/// Fixed chain: unit-type order, weapon order and directory number ascending, then higher
		/// level, larger registeredAtTime and higher charisma first; returns 0 when all of them
		/// match.
		/// </summary>
		private static int CompareSubSort(DATA a, DATA b)
		{
			int temp = a.ComposeOrderUnitType - b.ComposeOrderUnitType;
			if (temp != 0)
			{
				return temp;
			}
			temp = a.SortOrderWeaponId - b.SortOrderWeaponId;
			if (temp != 0)
			{
				return temp;
			}
			temp = a.directoryNo - b.directoryNo;
			if (temp != 0)
			{
				return temp;
			}
			temp = b.level - a.level;
			if (temp != 0)
			{
				return temp;
			}
			temp = (int)(b.registeredAtTime - a.registeredAtTime);
			if (temp != 0)
			{
				return temp;
			}
			temp = b.charisma - a.charisma;
			if (temp != 0)
			{
				return temp;
			}
			return 0;
		}

		/// <summary>
		/// The first argument's IsDirectorySelected picks the key: registeredAtTime for unit
		/// entries, unitId for directory entries. Sort passes the swapped pair, so sortOrder sets
		/// the direction.
		/// </summary>
		private static int CompareSubParamTime(DATA a, DATA b)
		{
			if (a.IsDirectorySelected == false)
			{
				return (int)(a.registeredAtTime - b.registeredAtTime);
			}
			return a.unitId - b.unitId;
		}

		private delegate int CompareSubSortMethod(DATA a, DATA b, bool sort);

		/// <summary>
		/// Compares directory numbers in the direction chosen by sortOrder, with the same shape as
		/// the CompareSubSortMethod delegate.
		/// </summary>
		private static int CompareSubParamDirectoryNo(DATA a, DATA b, bool sortOrder)
		{
			return (sortOrder == true ? a.directoryNo - b.directoryNo : b.directoryNo - a.directoryNo);
		}

		/// <summary>
		/// Field-by-field clone into a new blank instance; abilityArray is copied into a new
		/// three-slot array, or left null when the source's is null, so the clone never shares it.
		/// </summary>
		public static DATA CopyTo(DATA data)
		{
			DATA newData = AddInstance;
			newData.DataType = data.DataType;
			newData.version = data.version;
			newData.uniqueId = data.uniqueId;
			newData.unitId = data.unitId;
			newData.assetId = data.assetId;
			newData.level = data.level;
			newData.hpGrowth = data.hpGrowth;
			newData.atkGrowth = data.atkGrowth;
			newData.charisma = data.charisma;
			newData.Type = data.Type;
			newData.ComposeOrderUnitType = data.ComposeOrderUnitType;
			newData.WeaponId = data.WeaponId;
			newData.SortOrderWeaponId = data.SortOrderWeaponId;
			newData.movePoint = data.movePoint;
			newData.rarity = data.rarity;
			newData.sortRarity = data.sortRarity;
			newData.directoryNo = data.directoryNo;
			newData.abilityId = data.abilityId;
			if (data.abilityArray != null)
			{
				newData.abilityArray = new int[3];
				for (int i = 0; i < 3; ++i)
				{
					newData.abilityArray[i] = data.abilityArray[i];
				}
			}
			newData.isBusyUnit = data.isBusyUnit;
			newData.isFirstDevelopFinished = data.isFirstDevelopFinished;
			newData.awakeLevel = data.awakeLevel;
			newData.isDifferentPage = data.isDifferentPage;
			newData.IconSelectorType = data.IconSelectorType;
			newData.IconSelectedType = data.IconSelectedType;
			newData.IsOnlyRegister = data.IsOnlyRegister;
			newData.registeredAtTime = data.registeredAtTime;
			newData.IsRemeberTailSetSkillFirstSelect = data.IsRemeberTailSetSkillFirstSelect;
			newData.IsDirectorySelected = data.IsDirectorySelected;
			newData.directoryOpenState = data.directoryOpenState;
			newData.isStampAppendDevelopFin = data.isStampAppendDevelopFin;
			newData.ShowDatailType = data.ShowDatailType;
			newData.IconStatus = data.IconStatus;
			newData.nowAdollValue = data.nowAdollValue;
			newData.maxAdollCap = data.maxAdollCap;
			newData.isIconSelect = data.isIconSelect;
			return newData;
		}

		/// <summary>
		/// Clones data for its unit values, then takes the selection and display state from
		/// baseData; maxAdollCap and DataType stay as they were in data.
		/// </summary>
		public static DATA CopyToButtonStatus(DATA data, ref DATA baseData)
		{
			DATA newData = CopyTo(data);
			newData.isBusyUnit = baseData.isBusyUnit;
			newData.isFirstDevelopFinished = baseData.isFirstDevelopFinished;
			newData.awakeLevel = baseData.awakeLevel;
			newData.isDifferentPage = baseData.isDifferentPage;
			newData.IconSelectorType = baseData.IconSelectorType;
			newData.IconSelectedType = baseData.IconSelectedType;
			newData.IsOnlyRegister = baseData.IsOnlyRegister;
			newData.registeredAtTime = baseData.registeredAtTime;
			newData.IsRemeberTailSetSkillFirstSelect = baseData.IsRemeberTailSetSkillFirstSelect;
			newData.IsDirectorySelected = baseData.IsDirectorySelected;
			newData.directoryOpenState = baseData.directoryOpenState;
			newData.isStampAppendDevelopFin = baseData.isStampAppendDevelopFin;
			newData.ShowDatailType = baseData.ShowDatailType;
			newData.IconStatus = baseData.IconStatus;
			newData.nowAdollValue = baseData.nowAdollValue;
			newData.isIconSelect = baseData.isIconSelect;
			return newData;
		}

		/// <summary>
		/// Unit entries (open state -1) are empty when uniqueId is 0, and directory entries when
		/// unitId is 0.
		/// </summary>
		public bool IsEmpty()
		{
			if (directoryOpenState != -1)
			{
				return unitId == 0;
			}
			return uniqueId == 0;
		}

		/// <summary>
		/// A matching uniqueId and version is enough; display state and unit values are not
		/// compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			DATA checkObj = obj as DATA;
			return checkObj != null && uniqueId == checkObj.uniqueId && version == checkObj.version;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// ---- other-version members (UNITMENU2): read by the unit menu screens and IconElementObject; no twin here.
		public IconStatus type = IconStatus.NONE;
		public bool hasLongTapCallback;
		public bool active;
		public bool isNew;
		public int isFavorite;
		public bool anim;
		public bool disable;
		public bool noLevel;
		public bool enableSubPane;
		public int subIndex = -1;
		// ---- end of other-version members

		public static DATA AddInstance { get { return new DATA(0, null); } }
	}
}
