using System.Collections.Generic;
using BattleDataInfo;

namespace Battle
{
	/// <summary>
	/// The six unit slots of the battle (4 main, the 4th the support unit, 2 sub) as UNIT_DATA, built
	/// from InitBattleDataInfo; a slot is tied to its ObjectBase once the unit is on the field.
	/// </summary>
	public class UnitDataManager : BattleBehaviour
	{
		public UserDataManager m_cUserDataManager;
		UNIT_DATA[] _units = new UNIT_DATA[0];

		void Start()
		{
			ResetUnitData();
			initialized = true;
		}

		/// <summary>Rebuilds the slots from the start data (no unit attached).</summary>
		public UNIT_DATA[] ResetUnitData()
		{
			_units = new UNIT_DATA[InitBattleDataInfo.INIT_BATTLE_UNIT_REGIST_NUM];
			for (int i = 0; i < _units.Length; i++)
			{
				var id = (BATTLE_UNIT_REGIST_ID_ENUM)i;
				InitBattleUnitClassData init = InitBattleDataInfo.IsExistInitBattleUnitData(id) ? InitBattleDataInfo.GetInitBattleUnitData(id) : null;
				// main slots stand at registers 0-3, sub slots wait in reserve (-1 until they enter)
				int register = (i < Infomation.MAX_ACTIVE_UNITS) ? i : Infomation.NONE_REGISTER;
				_units[i] = new UNIT_DATA(init != null ? init.battleUnitClassBaseData : null, i, register, i, 0, id);
			}
			return _units;
		}

		public void RegisterTarget(int unitIndex, ObjectBase target)
		{
			if (unitIndex < 0 || unitIndex >= _units.Length) return;
			_units[unitIndex] = new UNIT_DATA(_units[unitIndex], target);
		}

		/// <summary>A sub unit can still enter while one is assigned and not on the field yet.</summary>
		public bool IsCanEntrySubUnits()
		{
			for (int i = Infomation.MAX_ACTIVE_UNITS; i < _units.Length; i++)
			{
				if (_units[i].m_bIsActive && _units[i].target == null) return true;
			}
			return false;
		}

		public UNIT_DATA GetActiveUnit(int index)
		{
			return (index >= 0 && index < _units.Length) ? _units[index] : UNIT_DATA.NONE;
		}

		public UNIT_DATA GetActiveUnit(BATTLE_UNIT_REGIST_ID_ENUM id) { return GetActiveUnit((int)id); }

		public UNIT_DATA GetActiveUnitByUnitRegistId(BATTLE_UNIT_REGIST_ID_ENUM id)
		{
			foreach (UNIT_DATA u in _units) if (u.unitRegisterId == id) return u;
			return UNIT_DATA.NONE;
		}

		/// <summary>The slots as a JSON array (retry data; UNIT_DATA(JsonData) reads an entry back).</summary>
		public LitJson.JsonData ExportJsonData()
		{
			LitJson.JsonData json = new LitJson.JsonData();
			json.SetJsonType(LitJson.JsonType.Array);
			foreach (UNIT_DATA u in _units) json.Add(u.ExportJsonData());
			return json;
		}

		/// <summary>The slots as saved by ExportJsonData (a battle resumed from the retry data; no unit attached).</summary>
		public void ImportJsonData(LitJson.JsonData json)
		{
			for (int i = 0; i < _units.Length && i < json.Count; i++) _units[i] = new UNIT_DATA(json[i]);
		}

		/// <summary>Field data of the units that start the battle (the main slots with a unit).</summary>
		public ObjectBase.DATA[] GetAllUnitObjectBaseDataArray()
		{
			var ret = new List<ObjectBase.DATA>();
			for (int i = 0; i < Infomation.MAX_ACTIVE_UNITS && i < _units.Length; i++)
			{
				ObjectBase.DATA d = _units[i].Convert(i + 1);
				if (d != ObjectBase.DATA.NONE) ret.Add(d);
			}
			return ret.ToArray();
		}
	}
}
