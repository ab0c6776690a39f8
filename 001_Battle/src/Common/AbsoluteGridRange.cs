/*
 * Builds a 10 by 6 grid of integer cell values from a block of table rows that starts at
 * gridNumber, and answers per-cell queries, where -1 means the cell is outside the grid.
 */
namespace Common {

	/// <summary>
	/// 戦場グリッドの有効範囲。
	/// </summary>
	[System.Serializable]
	public struct AbsoluteGridRange {
		public const int LIMIT_GRID_WIDTH	= 10;
		public const int LIMIT_GRID_HEIGHT	= 6;

		[UnityEngine.SerializeField]
		GRID_DATA[]		m_GridData;

		int				m_GridNumber;

		public AbsoluteGridRange( int gridNumber ) : this() {
			GridNumber	= gridNumber;

			int gridCount	= LIMIT_GRID_WIDTH * LIMIT_GRID_HEIGHT;
			int top			= LIMIT_GRID_HEIGHT - 1;
			int bottom		= 0;

			m_GridData	= new GRID_DATA[ gridCount ];
			// Table rows gridNumber+5 down to gridNumber are read and flipped, so row gridNumber+5
			// becomes y = 0. For example, x = 3 read from row gridNumber+5 is stored at index 3 +
			// 0 * 10 = 3.
			for( int x = 0; x < LIMIT_GRID_WIDTH; x++ ) {
				for( int y = top; y >= bottom; y-- ) {
					int value	= g_db.CommonAbsoluteGridRange.get_gridIntValue( gridNumber + y, x );
					int gridY	= top - y;
					m_GridData[ CalculateIndex( x, gridY ) ]	= new GRID_DATA( x, gridY, value );
				}
			}
		}

		public int	GridNumber {
			get {
				return m_GridNumber;
			}
			private set {
				m_GridNumber	= value;
			}
		}

		/// <summary>
		/// 範囲外なら -1 を返す。
		/// </summary>
		public int this[ int x, int y ] {
			get {
				if( x < 0 || x >= LIMIT_GRID_WIDTH || y < 0 || y >= LIMIT_GRID_HEIGHT ) {
					return -1;
				}

				int index	= CalculateIndex( x, y );
				// A default-constructed range has no array, so every query on it returns -1.
				if( m_GridData == null || index >= m_GridData.Length ) {
					return -1;
				}

				return m_GridData[ index ].value;
			}
		}

		int CalculateIndex( int x, int y )
		{
			return x + y * LIMIT_GRID_WIDTH;
		}

		public bool IsActive( int x, int y )
		{
			// A cell counts as active only when its stored value is exactly 1.
			return this[ x, y ] == 1;
		}

		public bool IsOutGrid( int x, int y )
		{
			return this[ x, y ] == -1;
		}

		[System.Serializable]
		struct GRID_DATA {
			public int	x;
			public int	y;
			public int	value;

			public GRID_DATA( int x, int y, int value )
			{
				this.x		= x;
				this.y		= y;
				this.value	= value;
			}

			public static GRID_DATA	Invalid {
				get {
					return new GRID_DATA( -1, -1, 0 );
				}
			}
		}
	}

}//end of namespace Common
