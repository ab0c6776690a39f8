using UnityEngine;
using Battle;
using UnitAttack;

namespace GridInput
{
	/// <summary>
	/// The battle grid: GRID_WIDTH x GRID_HEIGHT cells (the 8 x 4 layout plus a one-cell border), what
	/// stands on each cell, grid/world conversion and the bullet pass and stop checks.
	/// </summary>
	public class GridManager : BattleBehaviour
	{
		public const int ACTIVE_VALUE = 1;		// RelativeGridRange: a cell in range
		public const int INVAID_VALUE = -1;		// RelativeGridRange: outside the grid
		public const float CELL_SIZE = 1.0f;	// world units per cell

		public struct GridCellData
		{
			public int x;
			public int y;

			public static readonly GridCellData NONE = new GridCellData(-1, -1);
			public static readonly GridCellData NO_HIT = new GridCellData(-1, -1);

			public GridCellData(int x, int y) { this.x = x; this.y = y; }

			public static GridCellData operator +(GridCellData a, GridCellData b) { return new GridCellData(a.x + b.x, a.y + b.y); }
			public static GridCellData FromVector3(Vector3 v) { return new GridCellData((int)v.x, (int)v.z); }
			public Vector3 ToVector3() { return new Vector3(x, 0, y); }
			public bool IsEqual(GridCellData o) { return x == o.x && y == o.y; }
		}

		/// <summary>What stands on each cell.</summary>
		public class GridDataMap
		{
			public struct DATA
			{
				public ObjectBase obj;
				public int teamID;			// team of obj, -1 when empty
				public int teamType { get { return teamID; } }
				public int mapObjectID;		// uid of the stage influence object on the cell, -1 none
			}

			public DATA[,] cells;

			public GridDataMap(int w, int h)
			{
				cells = new DATA[w, h];
				ResetData();
			}

			public void ResetData()
			{
				for (int x = 0; x < cells.GetLength(0); x++)
					for (int y = 0; y < cells.GetLength(1); y++)
						cells[x, y] = new DATA { obj = null, teamID = -1, mapObjectID = -1 };
			}
		}

		/// <summary>Attack target on a cell (ATKOBJDATA of the object standing there).</summary>
		public struct ATKOBJ_GRIDDATA
		{
			public UnitAttackManager.ATKOBJDATA atkObjData;
		}

		static GridManager _instance;
		public static GridManager Instance { get { return _instance; } }

		public int GRID_WIDTH { get; private set; }
		public int GRID_HEIGHT { get; private set; }
		public GridDataMap MapGridData { get; private set; }
		public GridDataMap.DATA[,] gridDataMap { get { return MapGridData.cells; } }
		/// <summary>World position of cell (0,0).</summary>
		public Vector3 origin = Vector3.zero;

		public static GridManager CreateInstance(GameObject parent, int width, int height)
		{
			GridManager g = CreateGameObject<GridManager>("GridManager", parent);
			g.GRID_WIDTH = width;
			g.GRID_HEIGHT = height;
			g.MapGridData = new GridDataMap(width, height);
			g.initialized = true;
			return g;
		}

		void Awake() { _instance = this; }
		void OnDestroy() { if (_instance == this) _instance = null; }

		public bool CheckGridPos(Vector3 grid)
		{
			int x = (int)grid.x, y = (int)grid.z;
			return x >= 0 && y >= 0 && x < GRID_WIDTH && y < GRID_HEIGHT;
		}

		/// <summary>Inside the layout area (the border cells are not).</summary>
		public bool CheckGridPosInVALID_AREA(Vector3 grid)
		{
			int x = (int)grid.x, y = (int)grid.z;
			return x >= 1 && y >= 1 && x < GRID_WIDTH - 1 && y < GRID_HEIGHT - 1;
		}

		public void SetObject(int x, int y, ObjectBase obj)
		{
			gridDataMap[x, y].obj = obj;
			gridDataMap[x, y].teamID = (obj != null) ? obj.teamID : -1;
		}

		public void GetGridMapToWorldPos(Vector3 grid, out Vector3 world)
		{
			world = origin + new Vector3(grid.x * CELL_SIZE, 0, grid.z * CELL_SIZE);
		}

		/// <summary>Cell under a world position; false when it is off the grid.</summary>
		public bool GetWorldToGridMap(Vector3 world, out Vector3 grid)
		{
			Vector3 local = world - origin;
			grid = new Vector3(Mathf.Floor(local.x / CELL_SIZE + 0.5f), 0, Mathf.Floor(local.z / CELL_SIZE + 0.5f));
			return CheckGridPos(grid);
		}

		/// <summary>The living object on the cell, if any.</summary>
		public bool GatObjectOnGrid(Vector3 grid, ref ObjectBase obj)
		{
			if (!CheckGridPos(grid)) return false;
			ObjectBase o = gridDataMap[(int)grid.x, (int)grid.z].obj;
			if (o == null || !o.isAlive) return false;
			obj = o;
			return true;
		}

		public ATKOBJ_GRIDDATA GetGridMapObjGridData(Vector3 grid)
		{
			ATKOBJ_GRIDDATA d = new ATKOBJ_GRIDDATA { atkObjData = UnitAttackManager.ATKOBJDATA.GetNoneData() };
			ObjectBase o = null;
			if (GatObjectOnGrid(grid, ref o)) d.atkObjData = o.CreateATKOBJDATA();
			return d;
		}

		/// <summary>A bullet can end its flight on any cell of the grid.</summary>
		public bool IsCanBulletStopOnGrid(Vector3 grid, ObjectBase shooter, int gunEmission)
		{
			return CheckGridPos(grid);
		}

		/// <summary>A bullet flies over a cell unless an object there blocks it (ObjectBase.IsCanBulletPassesdGrid).</summary>
		public bool IsCanBulletPassOnGrid(Vector3 grid, ObjectBase shooter, int gunEmission)
		{
			if (!CheckGridPos(grid)) return false;
			ObjectBase o = gridDataMap[(int)grid.x, (int)grid.z].obj;
			return o == null || o.IsCanBulletPassesdGrid(shooter, gunEmission);
		}
	}
}
