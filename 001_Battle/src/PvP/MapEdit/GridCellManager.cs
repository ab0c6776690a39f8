// Missing own class: the map editor's field cells: which placed object covers each cell, the placing area (x 1-8, y 1-4),
// the move-range highlight while a piece is held, and taps on a placed piece (its info, from which it can be removed).
using System.Collections.Generic;
using Battle;
using GridInput;
using UnityEngine;

namespace PvP.MapEdit
{
	public class GridCellManager : BattleBehaviour
	{
		public const int CELL_OUTSIDE = 0, CELL_PLACEABLE = 1, CELL_USED = 2;
		const int GRID_X_MAX = 8, GRID_Y_MAX = 4;

		MapEditScene _scene;
		readonly Dictionary<int, ObjectBase> _cells = new Dictionary<int, ObjectBase>();

		public bool isShowMoveRange { get; private set; }

		public static GridCellManager CreateObject(GameObject parent, MapEditScene scene)
		{
			GridCellManager manager = parent.AddComponent<GridCellManager>();
			manager._scene = scene;
			GridManager.CreateInstance(parent, Infomation.GRID_LAYOUT_WIDTH, Infomation.GRID_LAYOUT_HEIGHT);	// the touch manager's world-to-cell mapping
			return manager;
		}

		void Start() { initialized = true; }

		static int Key(int x, int y) { return x * 100 + y; }

		public void AddObjectData(ObjectBase obj)
		{
			if (obj == null) return;
			Vector3 grid = obj.GetGridPosition();
			_cells[Key((int)grid.x, (int)grid.z)] = obj;
		}

		public void RemoveObjectData(ObjectBase obj)
		{
			List<int> keys = new List<int>();
			foreach (KeyValuePair<int, ObjectBase> cell in _cells) if (cell.Value == obj) keys.Add(cell.Key);
			foreach (int key in keys) _cells.Remove(key);
		}

		// The cells again from the objects on the field (after one was removed).
		public void ResetGridData()
		{
			_cells.Clear();
			foreach (ObjectBase obj in _scene.objectManager.GetObjects()) AddObjectData(obj);
		}

		public int GetGridData(int x, int y)
		{
			if (x < 1 || x > GRID_X_MAX || y < 1 || y > GRID_Y_MAX) return CELL_OUTSIDE;
			ObjectBase obj;
			return _cells.TryGetValue(Key(x, y), out obj) && obj != null ? CELL_USED : CELL_PLACEABLE;
		}

		public void ShowMoveRange() { isShowMoveRange = true; }
		public void HideMoveRange() { isShowMoveRange = false; }
		public void Reset() { HideMoveRange(); }

		public void ResetTouchEvent(Mode mode)
		{
			_scene.touchManager.RegisterTouchEventMethod(GridControlMethod);
		}

		// A tap on a placed piece shows its info; a tap on anything else goes back to editing.
		void GridControlMethod(TouchPhase phase, Vector2 position)
		{
			if (_scene.touchStatus != TouchStatus.NONE || phase != TouchPhase.Ended) return;
			GridManager.GridCellData cell = GridManager.GridCellData.NO_HIT;
			ObjectBase obj = null;
			if (_scene.touchManager.CheckInputGridPosition(position, ref cell)) _cells.TryGetValue(Key(cell.x, cell.y), out obj);
			if (obj != null && _scene.unitIconController.IsRegisteredUniqueId(obj.uniqueId)) _scene.ChangeMode(Mode.CONFIRM, obj);
			else _scene.ChangeMode(Mode.EDIT, null);
		}
	}
}
