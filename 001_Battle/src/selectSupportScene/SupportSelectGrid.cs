/*
 * Sorts copies of support-candidate lists (REM_STRUCT_other_user) and ability id lists into an
 * order picked by a numeric sort key and a direction. SortList copies the input and chooses one
 * comparison from a key number and order_no. Each SortBy comparison runs a chain of private Check
 * helpers and returns the first non-zero result, so later helpers only break ties left by earlier
 * ones. The helpers read the leader unit's data from the g_db tables, UnitDataCalculation, the
 * UserInfo.Instance singleton, or fields of the record itself. Every member is static and works
 * only on its arguments and those lookups.
 */
using System.Collections.Generic;

namespace selectSupportScene
{
	public class SupportSelectGrid : UIGrid
	{
		/// <summary>
		/// Picks a comparer from type (0 to 9) and order_no, sorts a copy and returns it.
		/// List&lt;T&gt;.Sort is not stable, so two entries that compare 0 on every key may end up
		/// in either order.
		/// </summary>
		public static List<REM_STRUCT_other_user> SortList(int type, int order_no, List<REM_STRUCT_other_user> _list)
		{
			// Sorting this copy leaves the caller's list in its original order. A null _list makes
			// the List constructor throw before any sorting.
			List<REM_STRUCT_other_user> _ret = new List<REM_STRUCT_other_user>(_list);

			switch (type)
			{
			case 0:
				// Only order_no == 1 selects descending. Any other value, such as 0 or 2, falls to
				// the ascending comparer.
				if (order_no == 1)
				{
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByUnitType_Desc));
				}
				else
				{
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByUnitType_Asc));
				}
				break;
			// Key 1 sorts by HP. Keys 2 to 8 follow the same pattern for ATK, main weapon, move,
			// level, rarity, rank and last-used date.
			case 1:
				if (order_no == 1)
				{
					// 降順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByHP_Desc));
				}
				else
				{
					// 昇順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByHP_Asc));
				}
				break;
			case 2:
				if (order_no == 1)
				{
					// 降順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByATK_Desc));
				}
				else
				{
					// 昇順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByATK_Asc));
				}
				break;
			case 3:
				if (order_no == 1)
				{
					// 降順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByWeapon_Desc));
				}
				else
				{
					// 昇順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByWeapon_Asc));
				}
				break;
			case 4:
				if (order_no == 1)
				{
					// 降順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByMove_Desc));
				}
				else
				{
					// 昇順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByMove_Asc));
				}
				break;
			case 5:
				if (order_no == 1)
				{
					// 降順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByLevel_Desc));
				}
				else
				{
					// 昇順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByLevel_Asc));
				}
				break;
			// The comparers named Rair compare by g_db.UnitParam.get_rarity.
			case 6:
				if (order_no == 1)
				{
					// 降順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByRair_Desc));
				}
				else
				{
					// 昇順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByRair_Asc));
				}
				break;
			case 7:
				if (order_no == 1)
				{
					// 降順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByRank_Desc));
				}
				else
				{
					// 昇順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByRank_Asc));
				}
				break;
			case 8:
				if (order_no == 1)
				{
					// 降順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByLastPlay_Desc));
				}
				else
				{
					// 昇順
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByLastPlay_Asc));
				}
				break;
			// Key 9 uses exactly the same comparers as key 0, so both produce the unit-type order.
			case 9:
				if (order_no == 1)
				{
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByUnitType_Desc));
				}
				else
				{
					_ret.Sort(new System.Comparison<REM_STRUCT_other_user>(SortByUnitType_Asc));
				}
				break;
			}

			// No default branch exists, so a type outside 0 to 9 (for example -1 or 10) returns
			// the unsorted copy.
			return _ret;
		}

		/// <summary>
		/// Sorts a copy of plain integer ids. For [3,1,2], order_no 1 gives [3,2,1] and any other
		/// value gives [1,2,3].
		/// </summary>
		public static List<int> SortListAbilityId(int order_no, List<int> _list)
		{
			List<int> _ret = new List<int>(_list);

			if (order_no == 1)
			{
				_ret.Sort(new System.Comparison<int>(SortByAbilityId_Desc));
			}
			else
			{
				_ret.Sort(new System.Comparison<int>(SortByAbilityId_Asc));
			}

			return _ret;
		}


		/// <summary>
		/// ユニットタイプ順　降順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByUnitType_Desc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// isDesc reverses every key in the chain, not only the first. Tie-breakers run in this
			// order: unit-type compose order, main-weapon sort order, directory number, level,
			// charisma.
			bool isDesc = true;

			// Each helper runs a second time when its result is non-zero. Both calls read the same
			// data, so the returned value matches the test.
			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckLv (a, b, isDesc) != 0) {
				return(CheckLv (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}
	
		/// <summary>
		/// ユニットタイプ順　昇順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByUnitType_Asc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// The same chain as the descending version with every comparison reversed. Lower
			// composeOrder values come first.
			bool isDesc = false;

			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckLv (a, b, isDesc) != 0) {
				return(CheckLv (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}

		/// <summary>
		/// HP順　降順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByHP_Desc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// HP comes first. Ties fall through to the same five keys the unit-type sort uses.
			bool isDesc = true;

			if (CheckHp (a, b, isDesc) != 0) {
				return(CheckHp (a, b, isDesc));
			}
			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckLv (a, b, isDesc) != 0) {
				return(CheckLv (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}

		/// <summary>
		/// HP順　昇順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByHP_Asc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// Ascending HP. A leader with lower computed HP (growth value plus HPBonus) sorts
			// earlier.
			bool isDesc = false;

			if (CheckHp (a, b, isDesc) != 0) {
				return(CheckHp (a, b, isDesc));
			}
			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckLv (a, b, isDesc) != 0) {
				return(CheckLv (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}

		/// <summary>
		/// ATK順　降順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByATK_Desc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// Displayed attack is the primary key, followed by the standard unit-type, weapon,
			// directory, level and charisma chain.
			bool isDesc = true;

			if (CheckATK (a, b, isDesc) != 0) {
				return(CheckATK (a, b, isDesc));
			}
			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckLv (a, b, isDesc) != 0) {
				return(CheckLv (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}

		/// <summary>
		/// ATK順　昇順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByATK_Asc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// Ascending attack. All tie-breakers are ascending as well.
			bool isDesc = false;

			if (CheckATK (a, b, isDesc) != 0) {
				return(CheckATK (a, b, isDesc));
			}
			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckLv (a, b, isDesc) != 0) {
				return(CheckLv (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}

		/// <summary>
		/// 武器順　降順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByWeapon_Desc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// Weapon sort order is checked first. Unit type follows, so weapon is not repeated
			// later in the chain.
			bool isDesc = true;

			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckLv (a, b, isDesc) != 0) {
				return(CheckLv (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}

		/// <summary>
		/// 武器順　昇順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByWeapon_Asc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// Ascending weapon sort order, then the same tie-breakers in ascending direction.
			bool isDesc = false;

			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckLv (a, b, isDesc) != 0) {
				return(CheckLv (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}

		/// <summary>
		/// 移動順　降順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByMove_Desc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// The move value is compared inline rather than through a Check helper. For example,
			// a=3 and b=5 give 5.CompareTo(3)=1, so b sorts before a.
			int a_num = g_db.UnitParam.get_moveValue(a.leader.UnitId);
			int b_num = g_db.UnitParam.get_moveValue(b.leader.UnitId);
			if ( b_num.CompareTo(a_num) != 0 ) {
				return(b_num.CompareTo(a_num));
			}
		
			// isDesc is set only after the move comparison because that comparison already encodes
			// its direction by swapping the operands.
			bool isDesc = true;
		
			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckLv (a, b, isDesc) != 0) {
				return(CheckLv (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}

		/// <summary>
		/// 移動順　昇順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByMove_Asc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// Ascending move: with a=3 and b=5, 3.CompareTo(5) is negative, so a sorts first.
			int a_num = g_db.UnitParam.get_moveValue(a.leader.UnitId);
			int b_num = g_db.UnitParam.get_moveValue(b.leader.UnitId);
			if ( a_num.CompareTo(b_num) != 0 ) {
				return(a_num.CompareTo(b_num));
			}
		
			bool isDesc = false;
		
			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckLv (a, b, isDesc) != 0) {
				return(CheckLv (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}

		/// <summary>
		/// ランク順　降順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByRank_Desc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// Rank order uses only record fields, rank and then lastdate, and none of the
			// unit-based tie-breakers.
			bool isDesc = true;

			if (CheckRank (a, b, isDesc) != 0) {
				return(CheckRank (a, b, isDesc));
			}

			// Returns the lastdate result directly, so entries equal in both rank and lastdate
			// compare as 0.
			return(CheckLastdate (a, b, isDesc));
		}

		/// <summary>
		/// ランク順　昇順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByRank_Asc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// Ascending rank, with ties broken by the earlier lastdate value first.
			bool isDesc = false;

			if (CheckRank (a, b, isDesc) != 0) {
				return(CheckRank (a, b, isDesc));
			}

			return(CheckLastdate (a, b, isDesc));
		}

		/// <summary>
		/// レベル順　降順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByLevel_Desc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// Level is the primary key and does not appear again among the tie-breakers.
			bool isDesc = true;

			if (CheckLv (a, b, isDesc) != 0) {
				return(CheckLv (a, b, isDesc));
			}
			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}

		/// <summary>
		/// レベル順　昇順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByLevel_Asc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// Ascending level, then unit type, weapon, directory number and charisma, all
			// ascending.
			bool isDesc = false;

			if (CheckLv (a, b, isDesc) != 0) {
				return(CheckLv (a, b, isDesc));
			}
			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}

		/// <summary>
		/// レア順　降順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByRair_Desc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// Rarity comes first. This chain goes rarity, unit type, weapon, directory number,
			// charisma and does not include level.
			bool isDesc = true;

			if (CheckRair (a, b, isDesc) != 0) {
				return(CheckRair (a, b, isDesc));
			}
			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}

		/// <summary>
		/// レア順　昇順
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByRair_Asc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// Ascending rarity with the same tie-breaker chain reversed.
			bool isDesc = false;

			if (CheckRair (a, b, isDesc) != 0) {
				return(CheckRair (a, b, isDesc));
			}
			if (CheckUnitType (a, b, isDesc) != 0) {
				return(CheckUnitType (a, b, isDesc));
			}
			if (CheckWeapon (a, b, isDesc) != 0) {
				return(CheckWeapon (a, b, isDesc));
			}
			if (CheckUnitNo (a, b, isDesc) != 0) {
				return(CheckUnitNo (a, b, isDesc));
			}
			if (CheckCharisma (a, b, isDesc) != 0) {
				return(CheckCharisma (a, b, isDesc));
			}
			return(0);
		}

		/// <summary>
		/// 最終使用順　昇順 
		/// ※　サーバーからはDateTimeではなくint型データで返されてくるため、最終使用日時によるソートはint型で直接比較する
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByLastPlay_Asc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// lastdate is compared as a raw int with no tie-breaker. Equal values return 0 and may
			// be reordered by the unstable sort.
			int tA = a.lastdate;
			int tB = b.lastdate;
			return tA.CompareTo(tB);
		}
	
		/// <summary>
		/// 最終使用順　降順
		/// ※　サーバーからはDateTimeではなくint型データで返されてくるため、最終使用日時によるソートはint型で直接比較する
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		protected static int SortByLastPlay_Desc(REM_STRUCT_other_user a, REM_STRUCT_other_user b)
		{
			// Descending: operands are swapped, so a larger lastdate value sorts earlier.
			int tA = a.lastdate;
			int tB = b.lastdate;
			return tB.CompareTo(tA);
		}
	

		#region アビリティ
		
		/// <summary>
		/// Reverses integer order by comparing b to a. For a=2 and b=7 it returns positive, so 7
		/// comes before 2.
		/// </summary>
		protected static int SortByAbilityId_Desc(int a, int b)
		{
			return(b.CompareTo (a));
		}
		
		/// <summary>
		/// Natural integer order for ability ids.
		/// </summary>
		protected static int SortByAbilityId_Asc(int a, int b)
		{
			return(a.CompareTo (b));
		}

		#endregion



		#region 個別判定
		
		/// <summary>
		/// 0:等しい　1:aが大きい -1:bが大きい
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="isDesc"></param>
		/// <returns></returns>
		private static int CheckATK(REM_STRUCT_other_user a, REM_STRUCT_other_user b, bool isDesc)
		{
			// Attack value is the growth stat at the leader's level plus ATKBonus. When isDesc is
			// true the sign reverses, so 1 then means b is larger. For example, 120+15=135 against
			// 130 gives 130.CompareTo(135), which is negative, so a goes first.
			int a_num = UnitDataCalculation.CalcViewAtkValueGrowthParam(a.leader.UnitId, a.leader.Level) + a.leader.ATKBonus;
			int b_num = UnitDataCalculation.CalcViewAtkValueGrowthParam(b.leader.UnitId, b.leader.Level) + b.leader.ATKBonus;

			// Ascending returns a.CompareTo(b). Descending swaps the operands instead of negating
			// the result, and every Check helper follows this convention.
			if (isDesc) {
				return(b_num.CompareTo (a_num));
			} else {
				return(a_num.CompareTo (b_num));
			}
		}
		
		/// <summary>
		/// 0:等しい　1:aが大きい -1:bが大きい
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="isDesc"></param>
		/// <returns></returns>
		private static int CheckUnitType (REM_STRUCT_other_user a, REM_STRUCT_other_user b, bool isDesc)
		{
			// Compares the compose-order weight of each unit type, not the type ids. Two different
			// types with the same composeOrder compare as equal here.
			int a_type = g_db.UnitParam.get_type (a.leader.UnitId);
			int a_weight = g_db.UnitType.get_composeOrder (a_type);
			int b_type = g_db.UnitParam.get_type (b.leader.UnitId);
			int b_weight = g_db.UnitType.get_composeOrder (b_type);
			
			if (isDesc) {
				return(b_weight.CompareTo (a_weight));
			} else {
				return(a_weight.CompareTo (b_weight));
			}
		}
		
		/// <summary>
		/// 0:等しい　1:aが大きい -1:bが大きい
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="isDesc"></param>
		/// <returns></returns>
		private static int CheckWeapon (REM_STRUCT_other_user a, REM_STRUCT_other_user b, bool isDesc)
		{
			// Index 0 selects the unit's main weapon. The comparison uses that weapon's sortOrder
			// from WeaponParam, not the weapon id.
			int a_type = g_db.UnitParam.get_weapons (a.leader.UnitId, 0); //0:メイン
			int b_type = g_db.UnitParam.get_weapons (b.leader.UnitId, 0); //0:メイン
			int a_weight = g_db.WeaponParam.get_sortOrder (a_type);
			int b_weight = g_db.WeaponParam.get_sortOrder (b_type);
			
			if (isDesc) {
				return(b_weight.CompareTo (a_weight));
			} else {
				return(a_weight.CompareTo (b_weight));
			}
		}
				
		/// <summary>
		/// 0:等しい　1:aが大きい -1:bが大きい
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="isDesc"></param>
		/// <returns></returns>
		private static int CheckUnitNo (REM_STRUCT_other_user a, REM_STRUCT_other_user b, bool isDesc)
		{
			// The directory number comes from the UserInfo.Instance singleton, not from the
			// record. Results therefore depend on that singleton being set up before sorting.
			int a_type = UserInfo.Instance.GetDirectoryNo (a.leader.UnitId);		
			int b_type = UserInfo.Instance.GetDirectoryNo (b.leader.UnitId);
			
			if (isDesc) {
				return(b_type.CompareTo (a_type));
			} else {
				return(a_type.CompareTo (b_type));
			}
		}
		
		/// <summary>
		/// 0:等しい　1:aが大きい -1:bが大きい
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="isDesc"></param>
		/// <returns></returns>
		private static int CheckLv(REM_STRUCT_other_user a, REM_STRUCT_other_user b, bool isDesc)
		{
			// Compares leader.Level directly. Descending returns b versus a, and otherwise the
			// call falls through to a versus b.
			if (isDesc) {
				return(b.leader.Level.CompareTo (a.leader.Level));
			}
			return(a.leader.Level.CompareTo (b.leader.Level));
		}
		
		/// <summary>
		/// 0:等しい　1:aが大きい -1:bが大きい
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="isDesc"></param>
		/// <returns></returns>
		private static int CheckCharisma(REM_STRUCT_other_user a, REM_STRUCT_other_user b, bool isDesc)
		{
			// Charisma is the last tie-breaker in every unit-based chain. Equal charisma there
			// makes the whole comparison 0.
			int a_num = a.leader.Charisma;
			int b_num = b.leader.Charisma;
			
			if (isDesc) {
				return(b_num.CompareTo (a_num));
			}
			return(a_num.CompareTo (b_num));
		}
				
		/// <summary>
		/// 0:等しい　1:aが大きい -1:bが大きい
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="isDesc"></param>
		/// <returns></returns>
		private static int CheckHp(REM_STRUCT_other_user a, REM_STRUCT_other_user b, bool isDesc)
		{
			// HP uses the same method as attack: the growth value for UnitId at Level plus
			// HPBonus. For example, 500+40=540 ranks above 520 in descending order.
			int a_num = UnitDataCalculation.CalcHpGrowthParam(a.leader.UnitId, a.leader.Level) + a.leader.HPBonus;
			int b_num = UnitDataCalculation.CalcHpGrowthParam(b.leader.UnitId, b.leader.Level) + b.leader.HPBonus;

			if (isDesc) {
				return(b_num.CompareTo (a_num));
			} else {
				return(a_num.CompareTo (b_num));
			}
		}
				
		/// <summary>
		/// 0:等しい　1:aが大きい -1:bが大きい
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="isDesc"></param>
		/// <returns></returns>
		private static int CheckLastdate(REM_STRUCT_other_user a, REM_STRUCT_other_user b, bool isDesc)
		{
			// Reads only the int lastdate field, so ordering follows the raw integer values.
			if (isDesc) {
				return(b.lastdate.CompareTo (a.lastdate));
			}
			return(a.lastdate.CompareTo (b.lastdate));
		}
		
		/// <summary>
		/// 0:等しい　1:aが大きい -1:bが大きい
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="isDesc"></param>
		/// <returns></returns>
		private static int CheckRank(REM_STRUCT_other_user a, REM_STRUCT_other_user b, bool isDesc)
		{
			// Compares the record's rank field, not any value of the leader unit.
			if (isDesc) {
				return(b.rank.CompareTo (a.rank));
			}
			return(a.rank.CompareTo (b.rank));
		}
		
		/// <summary>
		/// 0:等しい　1:aが大きい -1:bが大きい
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="isDesc"></param>
		/// <returns></returns>
		private static int CheckRair(REM_STRUCT_other_user a, REM_STRUCT_other_user b, bool isDesc)
		{
			// Rarity is looked up from g_db.UnitParam by the leader's UnitId. Two units of equal
			// rarity compare as 0 and fall to the next key.
			int a_num = g_db.UnitParam.get_rarity(a.leader.UnitId);		
			int b_num = g_db.UnitParam.get_rarity(b.leader.UnitId);		
			
			if (isDesc) {
				return(b_num.CompareTo (a_num));
			}
			return(a_num.CompareTo (b_num));
		}
		#endregion
	}
}
