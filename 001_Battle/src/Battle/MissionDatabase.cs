using UnityEngine;
using System.Collections.Generic;

namespace Battle
{
	/// <summary>
	/// The mission's field layout per wave, read from MissionUnitLayoutParam. A wave is LAYOUT_HEIGHT
	/// records of LAYOUT_WIDTH columns; the record of mission m, wave w, row r is
	/// (m * MAX_WAVE + w - 1) * LAYOUT_HEIGHT + r. A column holds a unit (unitLabelMark: UnitParam id,
	/// enemy), a stage object (objectStringMark: StageObjectParam id) or a mine (mineStringMark:
	/// UnitParam id of the mine), with the AI link number and the turn the unit becomes active.
	/// Layout cell (c, r) is grid cell (c + 1, r + 1): the grid has a one-cell border.
	/// </summary>
	public class MissionDatabase : BattleBehaviour
	{
		public const int MAX_WAVE = 5;
		public const int ENEMY_LEVEL = 1;
		public const int ENEMY_AI_TYPE = 1;		// UnitAIParam row of the enemies' AI (normal)
		public const int FIRST_ENEMY_UID = 100;

		static MissionDatabase _instance;
		public static MissionDatabase Instance { get { return _instance; } }

		/// <summary>Kind of the running mission, copied into every object's DATA (0: normal mission).</summary>
		public static int missionType = 0;

		/// <summary>True while a mission table is being read.</summary>
		public bool isLoading;

		public int missionId { get; private set; }
		public bool IsBattleActive { get; set; }

		readonly List<ObjectBase.DATA[]> _waveObjects = new List<ObjectBase.DATA[]>();
		readonly List<ObjectBase.DATA[]> _waveMines = new List<ObjectBase.DATA[]>();

		void Awake() { _instance = this; }
		void Start() { initialized = true; }
		void OnDestroy() { if (_instance == this) _instance = null; }

		public void LoadMissionTable(int missionId)
		{
			isLoading = true;
			this.missionId = missionId;
			_waveObjects.Clear();
			_waveMines.Clear();
			int waves = Mathf.Min(MAX_WAVE, g_db.MissionBattleParam.get_waveNum(missionId));
			int uid = FIRST_ENEMY_UID;
			for (int w = 1; w <= waves; w++)
			{
				var objects = new List<ObjectBase.DATA>();
				var mines = new List<ObjectBase.DATA>();
				for (int r = 0; r < Infomation.LAYOUT_HEIGHT; r++)
				{
					int record = (missionId * MAX_WAVE + w - 1) * Infomation.LAYOUT_HEIGHT + r;
					if (record >= g_db.MissionUnitLayoutParam.GetSize()) continue;
					for (int c = 0; c < Infomation.LAYOUT_WIDTH; c++)
					{
						int link = g_db.MissionUnitLayoutParam.get_linkNo(record, c);
						int turn = g_db.MissionUnitLayoutParam.get_activeTurn(record, c);
						int unit = g_db.MissionUnitLayoutParam.get_unitLabelMark(record, c);
						int stage = g_db.MissionUnitLayoutParam.get_objectStringMark(record, c);
						int mine = g_db.MissionUnitLayoutParam.get_mineStringMark(record, c);
						if (unit != 0) objects.Add(Make(uid++, c, r, unit, Infomation.TeamID.CPU, link, turn, 0));
						if (stage != 0) objects.Add(Make(uid++, c, r, g_db.StageObjectParam.get_unitParamLabel(stage), Infomation.TeamID.STAGE, 0, 0, 1));
						if (mine != 0) mines.Add(Make(uid++, c, r, mine, Infomation.TeamID.TERRAIN, 0, 0, 2));
					}
				}
				_waveObjects.Add(objects.ToArray());
				_waveMines.Add(mines.ToArray());
			}
			PvP.BattleSide.AddMapUnits(_waveObjects, uid);
			isLoading = false;
		}

		static ObjectBase.DATA Make(int uid, int c, int r, int unitId, Infomation.TeamID team, int link, int turn, int objectType)
		{
			int aiType = (team == Infomation.TeamID.CPU) ? ENEMY_AI_TYPE : 0;
			return new ObjectBase.DATA(uid, c, missionType, unitId, team, -1, -1, ENEMY_LEVEL, c + 1, r + 1,
				aiType, 0, 0, 0, 0, 0, 1, link, turn, objectType, 0);
		}

		/// <summary>Units and stage objects of a wave (1-based); empty outside the mission's waves.</summary>
		public ObjectBase.DATA[] GetWaveObjectArray(int wave)
		{
			return (wave >= 1 && wave <= _waveObjects.Count) ? _waveObjects[wave - 1] : new ObjectBase.DATA[0];
		}

		public ObjectBase.DATA[] GetWaveMineArray(int wave)
		{
			return (wave >= 1 && wave <= _waveMines.Count) ? _waveMines[wave - 1] : new ObjectBase.DATA[0];
		}

		public ObjectBase.DATA[] GetAllWaveObjectArray()
		{
			var all = new List<ObjectBase.DATA>();
			foreach (ObjectBase.DATA[] w in _waveObjects) all.AddRange(w);
			return all.ToArray();
		}
	}
}
