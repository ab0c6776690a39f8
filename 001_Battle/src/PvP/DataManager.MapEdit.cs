// Missing own class, map-edit half of PvP.DataManager: the defence being edited (pieces, the wave and cell of each, placing
// rules and their result codes), kept as the mission JSON that is saved (main/pvp/set_data) and restored after a test play.
using System.Collections;
using System.Collections.Generic;
using Battle;
using LitJson;

namespace PvP
{
	public partial class DataManager
	{
		public enum TmpLoadType { NONE, SUCCEED, FAIL }

		// result codes of the placing checks (MapEdit/ObjectManager.cs)
		const int RESULT_OK = 0, RESULT_NG_NO_EMPTY_POOL = 4354, RESULT_NG_UNIT_COUNT = 4355;
		const int RESULT_NG_BARRIER_NO_EMPTY_POOL = 4609, RESULT_NG_BARRIER_MAX_COUNT = 4610, RESULT_NG_BARRIER_INVALID_PARAM = 4611;
		const int BARRIER_CATEGORY = 15, GRID_X_MAX = 8, GRID_Y_MAX = 4, WAVE_LIMIT = 5;

		MapEdit.Mode _editMode = MapEdit.Mode.EDIT;
		TmpLoadType _tmpLoadType;
		PvPMenuType _menuType = PvPMenuType.EVENT_INFO_VIEW;
		int _pvpMissionId = 1, _editMissionId = 1;
		readonly Dictionary<int, int> _registerdCount = new Dictionary<int, int>();
		readonly Dictionary<long, int> _trapCount = new Dictionary<long, int>();
		readonly Dictionary<int, int> _objectBarrier = new Dictionary<int, int>();	// mission object uid -> barrier uid

		public List<UNIT_DATA> _units = new List<UNIT_DATA>();
		public List<UNIT_DATA> _barriers = new List<UNIT_DATA>();
		public List<UNIT_DATA> _cloudyUnits = new List<UNIT_DATA>();
		public Dictionary<int, List<UNIT_DATA>> _unitDatas = new Dictionary<int, List<UNIT_DATA>>();
		public List<UNIT_DATA> _unitSameCostTable = new List<UNIT_DATA>();
		public int _waveNo = 1, _waveMax = 1, _restricted, _maxRestricted;

		public void SetMode(MapEdit.Mode mode) { _editMode = mode; }
		public MapEdit.Mode GetMode() { return _editMode; }
		public void ImportMapInfoFromTmpJson(TmpLoadType type) { _tmpLoadType = type; }
		public void RegisterMenuType(PvPMenuType menuType) { _menuType = menuType; }
		public PvPMenuType GetMenuType() { return _menuType; }
		public int GetPvPMissionId() { return _pvpMissionId; }
		public int GetMissionId() { return _editMissionId; }

		// The map chosen on the menu: PvPMissionParam row (the class) and the mission whose field is edited.
		public void SetupEditMission(int pvpMissionId, int missionId)
		{
			_pvpMissionId = pvpMissionId;
			_editMissionId = missionId;
		}

		// The pieces are the player's units (category 15 = barriers); an edit saved before a test play is put back.
		public IEnumerator LoadMapData(int mapId, int missionId)
		{
			_pvpMissionId = mapId;
			_editMissionId = missionId;
			_waveMax = 0;
			for (int i = 0; i < WAVE_LIMIT && g_db.PvPMissionParam.get_activeUnitCount(mapId, i) > 0; i++) _waveMax++;
			if (_waveMax == 0) _waveMax = 1;
			_units.Clear(); _barriers.Clear(); _cloudyUnits.Clear(); _unitDatas.Clear(); _unitSameCostTable.Clear();
			int leader = 0;
			if (UserInfo.Instance != null) leader = UserInfo.Instance.GetDeckData(UserInfo.Instance.GetPrimaryDeck() + 1).unitIdArray[0];
			foreach (int key in UnitDataInfo.GetUnitDataListKeys())
			{
				UnitDataInfo.UnitClassData unit = UnitDataInfo.GetUnitData(key);
				if (unit == null) continue;
				UNIT_DATA data = new UNIT_DATA();
				data.uniqueId = data.unitParamId = key;
				data.unitId = unit.UnitId;
				data.level = unit.Level;
				data.skillLevel = unit.SkillLevel;
				data.hpBonus = unit.HPBonus;
				data.attackBonus = unit.ATKBonus;
				data.attackMemory = unit.AtkRatio;
				data.defenceMemory = unit.DefRatio;
				data.criticalMemory = unit.CriticalRatio;
				if (key == leader) { data.isLeader = 1; data.boss = 1; data.registerMax = 1; }
				(g_db.UnitParam.get_unitCategoryLabel(unit.UnitId) == BARRIER_CATEGORY ? _barriers : _units).Add(data);
			}
			_unitSameCostTable.AddRange(_units);
			_unitSameCostTable.AddRange(_barriers);
			Reset();
			JsonData saved = null;
			if (_tmpLoadType != TmpLoadType.NONE && Common.JsonParser.FileLoad(SaveDataPath, ref saved)) RestoreMissionJsonData(saved);
			yield break;
		}

		void RestoreMissionJsonData(JsonData json)
		{
			JsonData units = Common.JsonParser.GetJsonData(json, JSON_DATA.SYSTEM_KEY.UNIT_DATA_ARRAY);
			for (int i = 0; units != null && i < units.Count; i++)
			{
				UNIT_DATA data = FindUnitData(Common.JsonParser.GetIntFromJsonData(units[i], JSON_DATA.UNIT_KEY.UNIQUE_ID, 0));
				if (data == null || data.isRegisterd) continue;
				int wave = Common.JsonParser.GetIntFromJsonData(units[i], JSON_DATA.UNIT_KEY.WAVE_NO, 1);
				RegisterUnitDataToMap(wave, Common.JsonParser.GetIntFromJsonData(units[i], JSON_DATA.UNIT_KEY.GRID_X, 0),
					Common.JsonParser.GetIntFromJsonData(units[i], JSON_DATA.UNIT_KEY.GRID_Y, 0), ref data,
					Common.JsonParser.GetIntFromJsonData(units[i], JSON_DATA.UNIT_KEY.BARRIER, 0));
				AddRegisterdCount(wave);
			}
		}

		// The edited defence: placed units with their wave, cell and barrier.
		public JsonData GetMissionJsonData()
		{
			JsonData json = new JsonData();
			json[JSON_DATA.SYSTEM_KEY.PVP_MISSION_ID] = _pvpMissionId;
			json[JSON_DATA.SYSTEM_KEY.MISSION_ID] = _editMissionId;
			JsonData units = new JsonData();
			units.SetJsonType(JsonType.Array);
			JsonData gimmicks = new JsonData();
			gimmicks.SetJsonType(JsonType.Array);
			foreach (UNIT_DATA data in _units)
			{
				UNIT_DATA d = data;
				if (d.isRegisterd) units.Add(JSON_DATA.ExportUnitJsonData(d.waveNo, d.gridX, d.gridY, ref d, d.barrierUid));
			}
			foreach (List<UNIT_DATA> list in _unitDatas.Values)
			{
				foreach (UNIT_DATA data in list)
				{
					UNIT_DATA d = data;
					if (d.isRegisterd) gimmicks.Add(JSON_DATA.ExportUnitJsonData(d.waveNo, d.gridX, d.gridY, ref d, 0));
				}
			}
			json[JSON_DATA.SYSTEM_KEY.UNIT_DATA_ARRAY] = units;
			json[JSON_DATA.SYSTEM_KEY.GIMMICK_DATA_ARRAY] = gimmicks;
			return json;
		}

		public IEnumerable<int> GetRegisteredUnitList()
		{
			foreach (UNIT_DATA data in _units) if (data.isRegisterd) yield return data.unitId;
		}

		UNIT_DATA FindUnitData(int uid)
		{
			foreach (UNIT_DATA data in _unitSameCostTable) if (data.uniqueId == uid) return data;
			foreach (List<UNIT_DATA> list in _unitDatas.Values) foreach (UNIT_DATA data in list) if (data.uniqueId == uid) return data;
			return null;
		}

		//---- waves and counts
		public void AddWaveCount() { _waveNo = _waveNo >= _waveMax ? 1 : _waveNo + 1; UpdateRestricted(); }
		public void SubtractWaveCount() { _waveNo = _waveNo <= 1 ? _waveMax : _waveNo - 1; UpdateRestricted(); }
		public int GetRegisterdCount(int wave) { int n; return _registerdCount.TryGetValue(wave, out n) ? n : 0; }
		public void AddRegisterdCount() { AddRegisterdCount(_waveNo); }
		public void AddRegisterdCount(int wave) { _registerdCount[wave] = GetRegisterdCount(wave) + 1; UpdateRestricted(); }
		public void SubtractRegisterdCount() { _registerdCount[_waveNo] = System.Math.Max(0, GetRegisterdCount(_waveNo) - 1); UpdateRestricted(); }
		int GetUnitCountMax(int wave) { return wave >= 1 && wave <= WAVE_LIMIT ? g_db.PvPMissionParam.get_activeUnitCount(_pvpMissionId, wave - 1) : 0; }

		void UpdateRestricted()
		{
			_restricted = GetRegisterdCount(_waveNo);
			_maxRestricted = GetUnitCountMax(_waveNo);
		}

		// Every wave holds its full count of units.
		public bool IsRegisteredAllObjects()
		{
			for (int wave = 1; wave <= _waveMax; wave++) if (GetRegisterdCount(wave) < GetUnitCountMax(wave)) return false;
			return true;
		}

		// A free cell of the placing area: no piece of this wave and no mission object on it.
		public bool IsCanRegisterGrid(int wave, int x, int z)
		{
			if (x < 1 || x > GRID_X_MAX || z < 1 || z > GRID_Y_MAX) return false;
			foreach (UNIT_DATA data in _units) if (data.isRegisterd && data.waveNo == wave && data.gridX == x && data.gridY == z) return false;
			foreach (List<UNIT_DATA> list in _unitDatas.Values)
				foreach (UNIT_DATA data in list) if (data.isRegisterd && data.waveNo == wave && data.gridX == x && data.gridY == z) return false;
			if (MissionDatabase.Instance != null)
			{
				foreach (ObjectBase.DATA obj in MissionDatabase.Instance.GetWaveObjectArray(wave))
					if (obj.gridX == x && obj.gridY == z) return false;
			}
			return true;
		}

		//---- registration
		public void RegisterUnitDataToMap(int wave, int x, int z, ref UNIT_DATA data, int barrierUid = 0)
		{
			data.isRegisterd = true;
			data.waveNo = wave;
			data.gridX = x;
			data.gridY = z;
			data.barrierUid = barrierUid;
			UNIT_DATA barrier = barrierUid != 0 ? FindUnitData(barrierUid) : null;
			if (barrier != null) barrier.isRegisterd = true;
		}

		// A placed unit (true: one of the pieces, newly on the map), or a barrier just set on an object (false): the barrier
		// is the one whose id the object carries (ObjectBase.SetBarrierDurability).
		public bool RegisterUnitDataToMap(ObjectBase obj)
		{
			if (obj == null) return false;
			UNIT_DATA data = FindUnitData(obj.uniqueId);
			UNIT_DATA barrier = obj.GetBarrierDurability() != 0 ? FindUnitData(obj.GetBarrierDurability()) : null;
			if (barrier != null && !barrier.isRegisterd)
			{
				barrier.isRegisterd = true;
				barrier.waveNo = _waveNo;
				if (data != null) data.barrierUid = barrier.uniqueId;
				else _objectBarrier[obj.uniqueId] = barrier.uniqueId;
				return false;
			}
			if (data == null || data.isRegisterd || _barriers.Contains(data)) return false;
			UnityEngine.Vector3 grid = obj.GetGridPosition();
			RegisterUnitDataToMap(_waveNo, (int)grid.x, (int)grid.z, ref data);
			return true;
		}

		public bool RemoveUnitDataFromMap(ObjectBase obj)
		{
			if (obj == null) return false;
			int barrierUid;
			if (_objectBarrier.TryGetValue(obj.uniqueId, out barrierUid)) { RemoveUnitData(barrierUid); _objectBarrier.Remove(obj.uniqueId); }
			UNIT_DATA data = FindUnitData(obj.uniqueId);
			if (data == null || !data.isRegisterd) return false;
			if (data.barrierUid != 0) RemoveUnitData(data.barrierUid);
			data.isRegisterd = false;
			data.barrierUid = 0;
			return true;
		}

		public void RemoveUnitData(int uid)
		{
			UNIT_DATA data = FindUnitData(uid);
			if (data != null) { data.isRegisterd = false; data.barrierUid = 0; }
		}

		// Whether the piece in data may go on this cell: the cell is free and the wave is not full.
		public int ConfirmCanRegister(ObjectBase onCell, int cellType, ref ObjectBase.DATA data)
		{
			if (onCell != null || cellType != MapEdit.GridCellManager.CELL_PLACEABLE) return RESULT_NG_NO_EMPTY_POOL;
			if (GetRegisterdCount(_waveNo) >= GetUnitCountMax(_waveNo)) return RESULT_NG_UNIT_COUNT;
			return RESULT_OK;
		}

		// Whether a barrier can go on the object of a cell: one barrier per object, and one must be left.
		public int ConfirmCanSetupBarrier(ObjectBase target, int cellType)
		{
			if (target == null) return RESULT_NG_BARRIER_INVALID_PARAM;
			UNIT_DATA own = FindUnitData(target.uniqueId);
			if (_objectBarrier.ContainsKey(target.uniqueId) || (own != null && own.barrierUid != 0)) return RESULT_NG_BARRIER_MAX_COUNT;
			foreach (UNIT_DATA barrier in _barriers) if (!barrier.isRegisterd) return RESULT_OK;
			return RESULT_NG_BARRIER_NO_EMPTY_POOL;
		}

		//---- traps
		static long TrapKey(int wave, int trapId) { return ((long)wave << 32) | (uint)trapId; }
		public int GetRegisteredTrapGimmickCount(int wave, int trapId) { int n; return _trapCount.TryGetValue(TrapKey(wave, trapId), out n) ? n : 0; }
		public void AddRegisteredTrapGimmick(int wave, int trapId) { _trapCount[TrapKey(wave, trapId)] = GetRegisteredTrapGimmickCount(wave, trapId) + 1; }

		// Traps of one kind are shared out evenly over the waves.
		public int GetTrapGimmickBorderCount(int wave, int trapId)
		{
			List<UNIT_DATA> list;
			return _unitDatas.TryGetValue(trapId, out list) ? (list.Count + _waveMax - 1) / _waveMax : 0;
		}

		// Units already on the map when the editor opened start without an icon.
		public bool IsInitialLocated(int unitParamId)
		{
			UNIT_DATA data = FindUnitData(unitParamId);
			return data != null && data.isRegisterd;
		}

		// Everything off the map.
		public void Reset()
		{
			foreach (UNIT_DATA data in _unitSameCostTable) { data.isRegisterd = false; data.barrierUid = 0; }
			foreach (List<UNIT_DATA> list in _unitDatas.Values) foreach (UNIT_DATA data in list) data.isRegisterd = false;
			_registerdCount.Clear();
			_trapCount.Clear();
			_objectBarrier.Clear();
			_waveNo = 1;
			UpdateRestricted();
		}

		// Leaving the editor: the next one starts a fresh edit.
		public void ResetEditInfomation()
		{
			_editMode = MapEdit.Mode.EDIT;
			_tmpLoadType = TmpLoadType.NONE;
		}
	}
}
