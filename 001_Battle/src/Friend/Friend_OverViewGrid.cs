/*
 * Lays out the child transforms of an NGUI grid in fixed 422 by 120 cells. When the grid's sorted
 * flag is on, it first orders the children by a friend statistic read from each child's
 * FriendParam component. Callers pick the statistic through _sortIndex and the direction through
 * _sortOrder, then call Reposition. Reposition collects the children, calls myComposeSort, and
 * either writes each child's local position or starts a spring toward it. Every comparator falls
 * back to _lastPlay when the main key ties, in the same direction as the main key, so children
 * with equal stats are grouped by that value.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Friend
{
	public class Friend_OverViewGrid : UIGrid
	{ 
		/// <summary>
		/// Selects the sort key in myComposeSort: 0 unit type order, 1 _HP, 2 _ATK, 3 weapon sort
		/// order, 4 _Move, 5 _Charisma, 6 _Level, 7 _Rair, 8 _rank, 9 _lastPlay alone. Any other
		/// value leaves children in hierarchy order. It is read only when sorted is true, and a
		/// change takes effect on the next Reposition.
		/// </summary>
		public int _sortIndex = 0;
		/// <summary>
		/// Only the value 1 selects the descending comparators. 0 and every other value select the
		/// ascending "Dasc" ones.
		/// </summary>
		public int _sortOrder = 0;
		
		public Friend_OverViewGrid(){}
		/// <summary>
		/// The cell size is assigned after base.Start returns, so it replaces any width and height
		/// set on this grid in the inspector.
		/// </summary>
		protected override void Start() 
		{
			base.Start();
			cellWidth = 422f;
			cellHeight = 120f;
		}
		protected override void Update() 
		{
			base.Update();
		}
		
		/// <summary>
		/// Overrides the base layout so that, when sorted is set, child order comes from
		/// myComposeSort; otherwise children are placed in hierarchy order.
		/// </summary>
		public override void Reposition()
		{
			// For this to work, the script needs to be active and able to start
			if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
			{
				// In play mode, on an active grid whose Init has not run yet, the request is only
				// recorded in mReposition and nothing moves on this call.
				mReposition = true;
				return;
			}

			// Outside play mode, or when the grid is inactive, Init is run here directly so the
			// layout can proceed at once.
			if (!mInitDone) Init();
			mReposition = false;

			Transform t = transform;
			// x counts cells along the current line and y counts completed lines. Both start at
			// zero, so the first child sits at the local origin.
			int x = 0;
			int y = 0;

			if (sorted)
			{
				// Null children are skipped, and so are inactive ones when hideInactive is set.
				// Skipped children take part in neither the sort nor the layout.
				List<Transform> list = new List<Transform>();
				
				for (int i = 0; i < t.childCount; ++i)
				{
					Transform child = t.GetChild(i);
					
					if (child)
					{
						if (!hideInactive || NGUITools.GetActive(child.gameObject))
						list.Add(child);
					}
				}
				//Sort by different rule
				myComposeSort(list);

				for (int i = 0, imax = list.Count; i < imax; ++i)
				{
					Transform child = list[i];
					
					if (!NGUITools.GetActive(child.gameObject) && hideInactive) continue; 
					
					float depth = child.localPosition.z;
					// Horizontal fills a row along x and then moves down; vertical swaps the two
					// roles. With maxPerLine 3, the fourth child has x=0, y=1: horizontal gives
					// (0, -120), vertical gives (422, 0). The child's own z is kept so its depth
					// is not disturbed.
					Vector3 pos = (arrangement == Arrangement.Horizontal) ?
					new Vector3(cellWidth * x, -cellHeight * y, depth) :
					new Vector3(cellWidth * y, -cellHeight * x, depth);

					if (animateSmoothly && Application.isPlaying)
					{
						// In play mode with animateSmoothly, the child springs toward pos with
						// strength 15 instead of jumping. Its localPosition therefore reaches the
						// target over later frames, not on this call.
						SpringPosition.Begin(child.gameObject, pos, 15f);
					}
					else
					{
						child.localPosition = pos;
					}

					// The line wraps once x reaches maxPerLine. With maxPerLine 0 it never wraps,
					// so every child lands on one line, the n-th placed child at an offset of 422
					// times n along x (horizontal) or 120 times n down (vertical).
					if (++x >= maxPerLine && maxPerLine > 0)
					{
						x = 0;
						++y;
					}
				}
			}
			else
			{
				// Unsorted path: children are visited in hierarchy order and inactive ones are
				// skipped inside this loop, not in a separate collection pass. The position and
				// wrap rules match the sorted loop.
				for (int i = 0; i < t.childCount; ++i)
				{
					Transform child = t.GetChild(i);
					if (!NGUITools.GetActive(child.gameObject) && hideInactive) continue;
					float depth = child.localPosition.z;
					Vector3 pos = (arrangement == Arrangement.Horizontal) ?
					new Vector3(cellWidth * x, -cellHeight * y, depth) :
					new Vector3(cellWidth * y, -cellHeight * x, depth);

					if (animateSmoothly && Application.isPlaying)
					{
						SpringPosition.Begin(child.gameObject, pos, 15f);
					}
					else
					{
						child.localPosition = pos;
					}

					if (++x >= maxPerLine && maxPerLine > 0)
					{
						x = 0;
						++y;
					}
				}
			}

			// Keep the content within the panel
			if (keepWithinPanel && mPanel != null) mPanel.ConstrainTargetToBounds(t, true);

			// onReposition fires last, after positions are set or springs started and after the
			// panel constraint, so listeners see the final targets.
			if (onReposition != null)
				onReposition();
		}
		
		//===============================================================================================
		//===============================================================================================
		private void myComposeSort( List<Transform> pList ) {
			
			// Each case picks a paired comparator. The Desc variant compares b to a on both the
			// main key and the _lastPlay tie-break, which reverses the whole order. List.Sort is
			// not a stable sort, so children equal on both keys need not keep their hierarchy
			// order.
			switch (_sortIndex) 
			{
			case 0:
				if ( _sortOrder == 1 ) 
				{
					pList.Sort(SortByUnitTypeDesc);
				}
				else
				{
					pList.Sort(SortByUnitTypeDasc);
				}
				break;
			case 1:
				if ( _sortOrder == 1 ) 
				{
					pList.Sort(SortByHPDesc);
				}
				else
				{
					pList.Sort(SortByHPDasc);
				}
				break;
			case 2:
				if ( _sortOrder == 1 ) 
				{
					pList.Sort(SortByATKDesc); 
				}
				else
				{
					pList.Sort(SortByATKDasc); 
				}
				break;
			// Weapon ordering compares the values returned by g_db.WeaponParam.get_sortOrder for
			// each _weaponType, not the raw _weaponType values.
			case 3:
				if ( _sortOrder == 1 ) 
				{
					pList.Sort(SortByWeaponDesc);
				}
				else
				{
					pList.Sort(SortByWeaponDasc);
				}
				break;
			case 4:
				if ( _sortOrder == 1 ) 
				{
					pList.Sort(SortByMoveDesc);
				}
				else
				{
					pList.Sort(SortByMoveDasc);
				}
				break;
			case 5:
				if ( _sortOrder == 1 ) 
				{
					pList.Sort(SortByCharismaDesc);
				}
				else
				{
					pList.Sort(SortByCharismaDasc);
				}
				break;
			case 6:
				if ( _sortOrder == 1 ) 
				{
					pList.Sort(SortByLevelDesc);
				}
				else
				{
					pList.Sort(SortByLevelDasc);
				}
				break;
			case 7:
				if ( _sortOrder == 1 ) 
				{
					pList.Sort(SortByRairDesc);
				}
				else
				{
					pList.Sort(SortByRairDasc );
				}
				break;
			case 8:
				if ( _sortOrder == 1 ) 
				{
					pList.Sort(SortByRankDesc);
				}
				else
				{
					pList.Sort(SortByRankDasc);
				}
				break;
			case 9:
				if ( _sortOrder == 1 ) 
				{
					pList.Sort(SortByLastPlayDesc);
				}
				else
				{
					pList.Sort(SortByLastPlayDasc);
				}
				break;
			// Unknown indices leave pList in the order it was collected, which is hierarchy order
			// minus any skipped children.
			default:
				break;
			} 
			
		}
		//===============================================================================================
		//===============================================================================================
		//===============================================================================================
		//===============================================================================================
		protected static int SortByUnitTypeDasc( Transform A, Transform B )
		{
			// Each comparison looks up FriendParam on the child or its descendants. This lookup
			// repeats on every call the sort makes, roughly n log n times for n children.
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();
			// sort unitType
			int result = a.GetUnitTypeOrder().CompareTo( b.GetUnitTypeOrder() );
			// A nonzero unit-type comparison decides the order outright. For example, orders 2 and
			// 5 give a negative result, placing A first regardless of _lastPlay.
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return a._lastPlay.CompareTo( b._lastPlay );
		}
		//===============================================================================================
		//===============================================================================================
		protected static int SortByUnitTypeDesc( Transform A, Transform B )
		{		
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort unitType
			int result = b.GetUnitTypeOrder().CompareTo( a.GetUnitTypeOrder() );
			// The arguments are swapped, so with unit-type orders 2 and 5 the result is positive
			// and B sorts ahead of A.
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return b._lastPlay.CompareTo( a._lastPlay );
		} 
		//===============================================================================================
		//===============================================================================================
		protected static int SortByHPDasc( Transform A, Transform B ) 
		{
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort HP
			int result = a._HP.CompareTo( b._HP );
			// Equal _HP values fall through to _lastPlay, ascending here, so the smaller _lastPlay
			// comes first among equals.
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return a._lastPlay.CompareTo( b._lastPlay );
		} 
		//===============================================================================================
		//===============================================================================================
		protected static int SortByHPDesc( Transform A, Transform B ) 
		{	
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort HP
			int result = b._HP.CompareTo( a._HP );
			// Ties fall through to _lastPlay descending, so the larger _lastPlay leads among equal
			// _HP.
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return b._lastPlay.CompareTo( a._lastPlay ); 
		}
		//===============================================================================================
		//===============================================================================================
		protected static int SortByATKDasc( Transform A, Transform B) 
		{
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort ATK
			int result = a._ATK.CompareTo( b._ATK );
			// Same two-key pattern as the other ascending comparators: _ATK first, then _lastPlay
			// ascending.
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return a._lastPlay.CompareTo( b._lastPlay );
		}
		//===============================================================================================
		//===============================================================================================
		protected static int SortByATKDesc( Transform A, Transform B ) 
		{ 
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort ATK
			int result = b._ATK.CompareTo( a._ATK );
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return b._lastPlay.CompareTo( a._lastPlay ); 
		}
		//===============================================================================================
		//===============================================================================================
		protected static int SortByWeaponDasc( Transform A, Transform B ) 
		{
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();
			// sort weaponSortOrder
			int result = g_db.WeaponParam.get_sortOrder(a._weaponType).CompareTo( g_db.WeaponParam.get_sortOrder(b._weaponType) );
			// When two weapon types share the same sort order, _lastPlay decides, ascending.
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return a._lastPlay.CompareTo( b._lastPlay );
		} 
		//===============================================================================================
		//===============================================================================================
		protected static int SortByWeaponDesc( Transform A, Transform B ) 
		{ 
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();
			// sort weaponSortOrder
			int result = g_db.WeaponParam.get_sortOrder(b._weaponType).CompareTo( g_db.WeaponParam.get_sortOrder(a._weaponType) );
			// Both the weapon sort order and the _lastPlay tie-break are compared b to a, so
			// higher sort orders come first.
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return b._lastPlay.CompareTo( a._lastPlay ); 
		}
		//===============================================================================================
		//===============================================================================================
		protected static int SortByMoveDasc( Transform A, Transform B ) 
		{
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort Move
			int result = a._Move.CompareTo( b._Move );
			// Equal _Move values fall through to _lastPlay ascending.
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return a._lastPlay.CompareTo( b._lastPlay );
		}
		//===============================================================================================
		//===============================================================================================
		protected static int SortByMoveDesc( Transform A, Transform B ) 
		{	
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort Move
			int result = b._Move.CompareTo( a._Move );
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return b._lastPlay.CompareTo( a._lastPlay ); 
		}
		//===============================================================================================
		//===============================================================================================
		protected static int SortByCharismaDasc( Transform A, Transform B)
		{
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort Charisma
			int result = a._Charisma.CompareTo( b._Charisma );
			// Equal _Charisma values fall through to _lastPlay ascending.
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return a._lastPlay.CompareTo( b._lastPlay );
		}
		//===============================================================================================
		//===============================================================================================
		protected static int SortByCharismaDesc( Transform A, Transform B )
		{
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort Charisma
			int result = b._Charisma.CompareTo( a._Charisma );
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return b._lastPlay.CompareTo( a._lastPlay ); 
		}
		//===============================================================================================
		//===============================================================================================
		protected static int SortByLevelDasc( Transform A, Transform B ) 
		{
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort Level
			int result = a._Level.CompareTo( b._Level );
			// Equal _Level values fall through to _lastPlay ascending.
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return a._lastPlay.CompareTo( b._lastPlay );
		}  
		//===============================================================================================
		//===============================================================================================
		protected static int SortByLevelDesc( Transform A, Transform B )
		{ 
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort Level
			int result = b._Level.CompareTo( a._Level );
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return b._lastPlay.CompareTo( a._lastPlay ); 
		}
		//===============================================================================================
		//===============================================================================================
		protected static int SortByRairDasc( Transform A, Transform B )
		{
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort Rair
			int result = a._Rair.CompareTo( b._Rair );
			// Equal _Rair values fall through to _lastPlay ascending.
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return a._lastPlay.CompareTo( b._lastPlay );
		} 
		//===============================================================================================
		//===============================================================================================
		protected static int SortByRairDesc( Transform A, Transform B ) 
		{
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort Rair
			int result = b._Rair.CompareTo( a._Rair );
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return b._lastPlay.CompareTo( a._lastPlay ); 
		}
		//===============================================================================================
		//===============================================================================================
		protected static int SortByRankDasc( Transform A, Transform B ) 
		{
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort Rank
			int result = a._rank.CompareTo( b._rank );
			// Equal _rank values fall through to _lastPlay ascending.
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return a._lastPlay.CompareTo( b._lastPlay );
		} 
		//===============================================================================================
		//===============================================================================================
		protected static int SortByRankDesc( Transform A, Transform B )
		{ 
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// sort Rank
			int result = b._rank.CompareTo( a._rank );
			if( 0 != result )
			{
				return result;
			}
			// then sort lastPlay
			return b._lastPlay.CompareTo( a._lastPlay ); 
		}
		//===============================================================================================
		//===============================================================================================
		protected static int SortByLastPlayDasc( Transform A, Transform B )
		{
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// With _lastPlay as the only key there is no further tie-break. Children with equal
			// _lastPlay have no defined relative order after the unstable sort.
			return a._lastPlay.CompareTo( b._lastPlay );
		} 
		//===============================================================================================
		//===============================================================================================
		protected static int SortByLastPlayDesc( Transform A, Transform B )
		{ 
			FriendParam a = A.GetComponentInChildren<FriendParam>();
			FriendParam b = B.GetComponentInChildren<FriendParam>();			
			// Swapping the arguments yields descending _lastPlay, so the larger value comes first.
			return b._lastPlay.CompareTo( a._lastPlay ); 
		}
		//===============================================================================================
	}
}
