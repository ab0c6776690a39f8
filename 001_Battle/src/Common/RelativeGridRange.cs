using System;
using System.Collections.Generic;
using GridInput;
using Single.Object;


namespace Common
{
	// 相対グリッドの構造
	// u = 上, d = 下, r = 右, l = 左
	/*
		 _______________________________________
		|        |        |    u3  |        |   |
		|_______________________________________|
		|        |        |    u2  |        |   |
		|_______________________________________|
		|        |        |    u1  |        |   |
		|________|________|________|________|___|
		|        |    l1  |    o   |   r1   |   |
		|________|________|________|________|___|
		|        |        |    d1  |        |   |
		|________|________|________|________|___|
		|        |        |    d2  |        |   |
		|________|________|________|________|___|
		|        |        |    d3  |        |   |
		|_______________________________________|
	 */
	// 相対位置情報の配列番号
	//	o			        r1	    u1
	//	l1	    d1	    u2¨		d2
	//					u3		d3

	[System.Serializable]
	public class RelativeGridRange
	{
		[UnityEngine.SerializeField]	private GRID_DATA[]	grids;		//! データ体
		private	GRID_DATA origin;		//! 原点

		public	const int LIMIT_GRID_WIDTH	= 15;	// X座標上限
		public	const int LIMIT_GRID_HEIGHT	= 9;	// Y座標上限

		/// <summary>
		/// 構造体
		/// </summary>
		[System.Serializable]
		private struct GRID_DATA {
			//! ===================================================
			/*!	@brief	グリッドの番地
			 * 
			 * 2次元で展開した時に使用する配列Index
			 */
			private int _x;
			private int _y;

			//! ===================================================
			/*!	@brief	Safe	グリッドの番地
			 * 
			 * 2次元で展開した時に使用する配列Index
			 */
			public int x
			{
				get{ return _x; }
				private set{ _x = value; }
			}
			public int y
			{
				get{ return _y; }
				private set{ _y = value; }
			}

			//! ===================================================
			/*!	@brief	相対グリッドの番地
			 * 
			 * 基点から見た横軸方向で、反転時の符号を考慮しない値
			 */
			private int _relative_x;
			private int _relative_y;
			public int relative_x
			{
				get{ return _relative_x; }
				private set{ _relative_x = value; }
			}
			//! ===================================================
			/*!	@brief	相対グリッドの番地
			 * 
			 * 基点から見た縦軸方向で、反転時の符号を考慮しない値
			 */
			public int relative_y
			{
				get{ return _relative_y; }
				private set{ _relative_y = value; }
			}

			//! ===================================================
			/*!	@brief	反転横軸の相対グリッドの番地
			 * 
			 * 基点から見た横軸方向で、反転時の符号を考慮した値
			 */
			public int reverse_relative_x
			{
				get{ return relative_x * -1; }
			}
			//! ===================================================
			/*!	@brief	反転縦軸の相対グリッドの番地
			 * 
			 * 基点から見た縦軸方向で、反転時の符号を考慮した値
			 */
			public int reverse_relative_y
			{
				get{ return relative_y * -1; }
			}

			//! ===================================================
			/*!	@brief	グリッドの値
			 * 
			 * グリッドの値
			 */
			private int _value;
			public int value
			{
				get{ return _value; }
				private set{ _value = value; }
			}

			//! ===================================================
			/*!	
			 * @brief	コンストラクタ
			 */
			public GRID_DATA(int x, int y, int value,
				int relative_x = 0, int relative_y = 0)
			{
				this.x					= x;
				this.y					= y;
				this.value				= value;
				this.relative_x			= relative_x;
				this.relative_y			= relative_y;
			}

			//! ===================================================
			/*!	
			 *	@brief	無効値データ
			 */
			public static GRID_DATA DEFAULT
			{
				get{ return new GRID_DATA(-1, -1, 0, 0, 0); }
			}
		}

		// コンストラクタ群
		//----------------------------------------------------------------------
		//! ======================================================================
		/*!	@brief	コンストラクタ
		 *
		 */
		public	RelativeGridRange( int rangeMasterID )
		{
			// Origin starts as the invalid marker (-1, -1), and it stays so when no -1 cell is
			// found, so every relative offset then comes out shifted by one.
			origin		= GRID_DATA.DEFAULT;
			grids		= null;
			// ID 0 means no range: grids stays null, so hasValue is false and the indexer returns
			// -1 for every cell.
			if( rangeMasterID == 0 )
			{
				// 指定が無いので作らないのが正しい
				return;
			}

			// 15 * 9 = 135 cells, one per absolute cell, stored row by row.
			int arraySize	= LIMIT_GRID_WIDTH * LIMIT_GRID_HEIGHT;
			// MasterData_GridRangeは、グリッドの値が逆順になっているため、それを考慮する
			int yStart	= LIMIT_GRID_HEIGHT - 1;
			// Master rows are read from rangeMasterID + 8 down to rangeMasterID + 0, so grid row 0
			// is the last master row.
			int yEnd	= 0;

			// The first pass only looks for the origin cell, marked by the value -1; the scan is
			// column-first and stops at the first hit.
			bool originGridFlag	= false;
			for( int x = 0; x < LIMIT_GRID_WIDTH; x++ )
			{
				for( int y = yStart; y >= yEnd; y-- )
				{
					int row	= rangeMasterID + y;

					int value	= g_db.CommonRelativeGridRange.get_gridIntValue(row, x );
					if( value == -1 )
					{
						//	原点データを見つけた
						origin	= new GRID_DATA( x, yStart - y, value, 0, 0);
						originGridFlag	= true;
						break;
					}
				}

				if( originGridFlag )
				{
					break;
				}
			}

			//========================================================
			//	もう一度取得して配列化
			grids		= new GRID_DATA[arraySize];

			// The second pass needs origin, so it can only run after the first pass; every one of
			// the 135 slots is filled.
			for( int x = 0; x < LIMIT_GRID_WIDTH; x++ )
			{
				for( int y = yStart; y >= yEnd; y-- )
				{
					int row		= rangeMasterID + y;

					int value	= g_db.CommonRelativeGridRange.get_gridIntValue(row, x );

					int gridX	= x;
					int gridY	= yStart - y;

					int index	= CalculateIndex( gridX, gridY );

					// Offsets from the origin, e.g. a cell at (9, 2) with origin (7, 4) gives (2,
					// -2).
					int relative_x	= gridX - origin.x;
					int relative_y	= gridY - origin.y;

					grids[index]	= new GRID_DATA( gridX, gridY, value, relative_x, relative_y );
				}
			}
		}

		//! ===================================================
		/*!	@brief	配列が空かどうかを確認
		 * 
		 * @return	True	データが存在する
		 * 			False	データが無い
		 */
		public	bool	hasValue
		{
			get{ return grids != null; }
		}

		//----------------------------------------------------------------------
		//	 インデクサ

		//! ======================================================================
		/*!	@brief	セルの値を返却(畳込み済み)
		 * 
		 * 絶対座標からセルの値を返す
		 * 
		 * @param x		: 絶対横軸
		 * @param y		: 絶対縦軸
		 * 
		 * @return	true	: ヒットしたセルの値 | 値がない場合は-1を返す
		 */
		public	int	this[ int x, int y ]
		{
			get
			{
				// Coordinates outside 0..14 by 0..8, or a range with no data, return -1, the same
				// value the origin cell holds.
				if( grids == null
					|| x < 0 || x >= LIMIT_GRID_WIDTH
					|| y < 0 || y >= LIMIT_GRID_HEIGHT
				)
				{
					return -1;
				}
				int index	= CalculateIndex(x, y);
				if( index >= grids.Length )
				{
					return -1;
				}
				return grids[index].value;
			}
		}

		//! ===================================================
		/*!	@brief	無効値
		 * 
		 * @return	`rangeMasterID = 0` した時に返却される
		 */
		public	static RelativeGridRange INVALID
		{
			get{ return new RelativeGridRange(0); }
		}

		//---------------------------------------------------------------
		//	相対計算 一般

		//! ===============================================
		/*!	@brief	配列の絶対位置から配列Indexの計算式.
		 *
		 *  @param x			横位置
		 *  @param y			縦位置
		 * 
		 * @return		配列番地
		 */
		private int CalculateIndex( int x, int y )
		{
			// Row-major index, e.g. (3, 2) gives 3 + 2 * 15 = 33.
			return x + ( y * LIMIT_GRID_WIDTH);
		}

		//! ======================================================================
		/*!	@brief	セルの値を返却(畳込み済み)
		 * 
		 * ターゲットを中心とした位置を取得する。
		 * 
		 * @param x		: 相対横軸
		 * @param y		: 相対縦軸
		 */
		public	int	GetValue( int x, int y )
		{
			return this[ origin.x + x,  origin.y + y ];
		}

		//! ======================================================================
		/*!	@brief	セルの値を返却(畳込み済み)
		 * 
		 * 水平方向反転対応: 相対座標から、セルの値を返す
		 * 
		 * @param x			: 相対横軸
		 * @param y			: 相対縦軸
		 * @param reverse	: 反転フラグ
		 * 
		 * @return	true	: ヒットしたセルの値 | 値がない場合は-1を返す
		 */
		public	int	GetValue( int x, int y, bool reverse )
		{
			// Reversal mirrors only x around the origin, like GetReverseActiveCellArray.
			int nX = reverse ? origin.x - x : origin.x + x;
			int nY = origin.y + y;

			return this[ nX, nY ];
		}

		//----------------------------------------------------------------------
		//	相対計算 アクティブ

		//! ======================================================================
		/*!	@brief	セルが展開されているかを返却
		 * 
		 * ターゲットを中心とした位置で、対象のセルが有効化されているかを確認する
		 * 
		 * @param x		: 相対横軸
		 * @param y		: 相対縦軸
		 */
		public	bool	IsActive( int x, int y )
		{
			return this[ origin.x + x,  origin.y + y ] == GridManager.ACTIVE_VALUE;
		}

		//! ======================================================================
		/*!	@brief	セルがグリッド外かを返却
		 * 
		 * ターゲットを中心とした位置で、対象のセルがグリッド外かどうかを確認する
		 * 
		 * @param x			: 相対横軸
		 * @param y			: 相対縦軸
		 */
		public	bool	IsOutGrid(int x, int y)
		{
			// Like IsActive, x and y here are relative and are shifted by the origin.
			return this[ origin.x + x,  origin.y + y ] == GridManager.INVAID_VALUE;
		}

		/*!
		 * @brief	アクティブ化されたグリッド情報をすべて返す.
		 */
		public	GridManager.GridCellData[] GetActiveCellArray(int cell_x, int cell_y, bool reverse)
		{
			return GetActiveCellArray(new GridManager.GridCellData( cell_x, cell_y ), reverse);
		}
		//! ============================================
		/*!	@brief	アクティブ化されたグリッド情報を返す.
		* 
		* @param origin	target origin grid cell data
		* @param reverse	リバース情報.
		*/
		public	GridManager.GridCellData[] GetActiveCellArray(GridManager.GridCellData origin, bool reverse)
		{
			// The caller's origin is a board cell and is separate from the origin field inside
			// this grid.
			GridManager.GridCellData[] grids;
			if(reverse)
				grids = GetReverseActiveCellArray(origin);
			else
				grids = GetActiveCellArray(origin);
			
			return grids;
		}

		// TMP_CELL_DATA用のヘルパ構造体
		private	struct TMP_CELL_DATA
		{
			public int						value;
			public GridManager.GridCellData	cellData;

			//! ============================================
			/*!	@brief	コンストラクタ
			 * 
			 * @param _value	値
			 * @param _cellData	グリッド番地
			 */
			public TMP_CELL_DATA(int _value, GridManager.GridCellData _cellData)
			{
				value = _value;
				cellData	= _cellData;
			}
		}

		//! ============================================
		/*!	@brief	アクティブ化されたグリッド情報を返す.
		* 
		* @param origin	target grid cell data
		*/
		private GridManager.GridCellData[] GetActiveCellArray(GridManager.GridCellData origin)
		{
			List<TMP_CELL_DATA> tmpList	= new List<TMP_CELL_DATA>();
			// Throws when grids is null (ID 0); check hasValue first.
			foreach(var grid in grids)
			{
				// Only positive values count as active, so the origin (-1) and empty cells (0) are
				// left out.
				if(grid.value > 0)
				{
					tmpList.Add(new TMP_CELL_DATA(grid.value,
						origin + new GridManager.GridCellData(grid.relative_x, grid.relative_y)));
				}
			}
			// 必要な値でソートする
			tmpList.Sort((TMP_CELL_DATA a, TMP_CELL_DATA b) => {
				// Cells are returned in ascending order of their value, so the master value sets
				// the target order. Subtraction is fine for small grid values.
				return a.value - b.value;
			});
			List<GridManager.GridCellData> retList	= new List<GridManager.GridCellData>();
			foreach(var data in tmpList)
			{
				retList.Add(data.cellData);
			}
			return retList.ToArray();
		}

		//! ============================================
		/*!	@brief	反転時、アクティブ化されたグリッド情報を返す.
		* 
		* @param origin	target grid cell data
		*/
		private GridManager.GridCellData[] GetReverseActiveCellArray(GridManager.GridCellData origin)
		{
			GridManager.GridCellData cellData;
			List<TMP_CELL_DATA> tmpList	= new List<TMP_CELL_DATA>();
			foreach(var grid in grids)
			{
				if( grid.value > 0 )
				{
					// 格納前に逆気味を考慮
					cellData	= new GridManager.GridCellData( grid.reverse_relative_x, grid.relative_y );
					tmpList.Add(new TMP_CELL_DATA(grid.value, origin + cellData));
				}
			}
			// 必要な値でソートする
			tmpList.Sort((TMP_CELL_DATA a, TMP_CELL_DATA b) =>
				{
					return a.value - b.value;
				}
			);
			List<GridManager.GridCellData> retList	= new List<GridManager.GridCellData>();
			foreach( var data in tmpList )
			{
				retList.Add(data.cellData);
			}
			return retList.ToArray();
		}
	}
}
