/*
 * Converts PvP unit records between LitJson objects and battle unit data, using one shared set of
 * string keys. The nested key classes fix the JSON field names. ConvertJsonData reads a record
 * into an ObjectBase.DATA for the CPU team. Three ExportUnitJsonData overloads write a record from
 * a UNIT_DATA, an ObjectBase.DATA or a live ObjectBase. ConvertJsonData never reads WAVE_NO or
 * AI_TYPE, so an exported record read back keeps grid position, level and bonuses but loses those
 * two values.
 */
using Battle;

namespace PvP
{
    /// <summary>
    /// PvP対戦データジェイソン
    /// </summary>
    public static class JSON_DATA
    {
        /// <summary>
        /// システムキー
        /// </summary>
        public static class SYSTEM_KEY
        {
            /// <summary>
            /// Keys for the top-level PvP battle record; none of them is read or written by the
            /// methods in this class.
            /// </summary>
            public const string PVP_SEASON_ID = "PVP_SEASON_ID";
            public const string PVP_MISSION_ID = "PVP_MISSION_ID";
            public const string MISSION_ID = "MISSION_ID";
            public const string VIEW_DATA_ARRAY = "VIEW_DATA_ARRAY";
            public const string UNIT_DATA_ARRAY = "UNIT_DATA_ARRAY";
            public const string GIMMICK_DATA_ARRAY = "GIMMICK_DATA_ARRAY";
        }

        /// <summary>
        /// Builds a new array on every get, listing the same fifteen keys as UNIT_KEY in the same
        /// order, so a caller may change it without affecting later reads; a key added to UNIT_KEY
        /// must also be added here.
        /// </summary>
        public static string[] UnitKeys
        {
            get
            {
                return new string[] { "WAVE_NO", "UNIQUE_ID", "UNIT_ID", "GRID_X"
				, "GRID_Y", "LEVEL", "SKILL_LEVEL", "BARRIER", "ATTACK_BONUS", "HP_BONUS", "ATTACK_MEMORY"
				, "DEFENCE_MEMORY", "CRITICAL_MEMORY", "BOSS", "AI_TYPE" };
            }
        }

        /// <summary>
        /// ユニットキー
        /// </summary>
        public static class UNIT_KEY
        {
            /// <summary>
            /// Field names of one unit record; these literal strings must stay equal to the
            /// UnitKeys entries and to stored JSON, or existing records stop being read.
            /// </summary>
            public const string WAVE_NO = "WAVE_NO";
            public const string UNIQUE_ID = "UNIQUE_ID";
            public const string UNIT_ID = "UNIT_ID";
            public const string GRID_X = "GRID_X";
            public const string GRID_Y = "GRID_Y";
            public const string LEVEL = "LEVEL";
            public const string SKILL_LEVEL = "SKILL_LEVEL";
            public const string BARRIER = "BARRIER";
            public const string ATTACK_BONUS = "ATTACK_BONUS";
            public const string HP_BONUS = "HP_BONUS";
            public const string ATTACK_MEMORY = "ATTACK_MEMORY";
            public const string DEFENCE_MEMORY = "DEFENCE_MEMORY";
            public const string CRITICAL_MEMORY = "CRITICAL_MEMORY";
            public const string BOSS = "BOSS";
            public const string AI_TYPE = "AI_TYPE";
        }

        /// <summary>
        /// Builds a CPU-team unit from one JSON unit record, passing 0 as the fallback for every
        /// key it reads; for example, a record with only UNIT_ID and LEVEL gives a unit at grid 0,0
        /// with zero bonuses.
        /// </summary>
        public static Battle.ObjectBase.DATA ConvertJsonData(LitJson.JsonData data)
        {
            int id = Common.JsonParser.GetIntFromJsonData(data, UNIT_KEY.UNIT_ID, 0);

            // The literal 0, 31, -1 and 0 arguments, and the two 0s before BOSS, are fixed for
            // every converted unit instead of being taken from the record.
            Battle.ObjectBase.DATA createUnitData = new
            Battle.ObjectBase.DATA(Common.JsonParser.GetIntFromJsonData(data, UNIT_KEY.GRID_X, 0),
                                   Common.JsonParser.GetIntFromJsonData(data, UNIT_KEY.GRID_Y, 0),
                                   id,
                                   Battle.Infomation.TeamID.CPU,
                                   0,
                                   Common.JsonParser.GetIntFromJsonData(data, UNIT_KEY.UNIQUE_ID, 0),
                                   Common.JsonParser.GetIntFromJsonData(data, UNIT_KEY.LEVEL, 0),
                                   31,
                                   -1,
                                   0,
                                   Common.JsonParser.GetIntFromJsonData(data, UNIT_KEY.HP_BONUS, 0),
                                   Common.JsonParser.GetIntFromJsonData(data, UNIT_KEY.ATTACK_BONUS, 0),
                                   Common.JsonParser.GetIntFromJsonData(data, UNIT_KEY.ATTACK_MEMORY, 0),
                                   Common.JsonParser.GetIntFromJsonData(data, UNIT_KEY.DEFENCE_MEMORY, 0),
                                   Common.JsonParser.GetIntFromJsonData(data, UNIT_KEY.CRITICAL_MEMORY, 0),
                                   Common.JsonParser.GetIntFromJsonData(data, UNIT_KEY.SKILL_LEVEL, 0),
                                   0,
                                   0,
                                   Common.JsonParser.GetIntFromJsonData(data, UNIT_KEY.BOSS, 0),
                                   Common.JsonParser.GetIntFromJsonData(data, UNIT_KEY.BARRIER, 0))
                                   {
                                       followed = false
                                   };

            return createUnitData;
        }

        /// <summary>
        /// Writes a record from roster data; the caller supplies wave and grid position, and
        /// BARRIER comes from aibarrierLv instead of the unit data.
        /// </summary>
        public static LitJson.JsonData ExportUnitJsonData(int waveNo, int x, int y, ref UNIT_DATA data, int aibarrierLv)
        {
            LitJson.JsonData jsonData = new LitJson.JsonData();
            jsonData[UNIT_KEY.WAVE_NO] = waveNo;
            jsonData[UNIT_KEY.UNIQUE_ID] = data.uniqueId;
            jsonData[UNIT_KEY.UNIT_ID] = data.unitId;
            jsonData[UNIT_KEY.GRID_X] = x;
            jsonData[UNIT_KEY.GRID_Y] = y;
            jsonData[UNIT_KEY.LEVEL] = data.level;
            jsonData[UNIT_KEY.SKILL_LEVEL] = data.skillLevel;
            jsonData[UNIT_KEY.BARRIER] = aibarrierLv;
            jsonData[UNIT_KEY.ATTACK_BONUS] = data.attackBonus;
            jsonData[UNIT_KEY.HP_BONUS] = data.hpBonus;
            jsonData[UNIT_KEY.ATTACK_MEMORY] = data.attackMemory;
            jsonData[UNIT_KEY.DEFENCE_MEMORY] = data.defenceMemory;
            jsonData[UNIT_KEY.CRITICAL_MEMORY] = data.criticalMemory;
            jsonData[UNIT_KEY.BOSS] = data.boss;
            // AI type comes from the unit's type in g_db.UnitParam: types 1 and 2 give 2, types 3
            // and 4 give 3, and any other type keeps the default 1, so a unit of type 4 is written
            // with AI_TYPE 3.
            int type = 1;
            switch (g_db.UnitParam.get_type(data.unitId))
            {
                case 1:
                case 2:
                    type = 2;
                    break;
                case 3:
                case 4:
                    type = 3;
                    break;
            }
            jsonData[UNIT_KEY.AI_TYPE] = type;
            return jsonData;
        }

        /// <summary>
        /// Writes a record from an existing ObjectBase.DATA with no WAVE_NO key; UNIT_ID comes from
        /// huid and the three memory keys come from the ratio fields.
        /// </summary>
        public static LitJson.JsonData ExportUnitJsonData(ref Battle.ObjectBase.DATA data)
        {
            LitJson.JsonData jsonData = new LitJson.JsonData();
            jsonData[UNIT_KEY.UNIQUE_ID] = data.uid;
            jsonData[UNIT_KEY.UNIT_ID] = data.huid;
            jsonData[UNIT_KEY.GRID_X] = data.gridX;
            jsonData[UNIT_KEY.GRID_Y] = data.gridY;
            jsonData[UNIT_KEY.LEVEL] = data.level;
            jsonData[UNIT_KEY.SKILL_LEVEL] = data.skillLevel;
            jsonData[UNIT_KEY.BARRIER] = data.barrierLevel;
            jsonData[UNIT_KEY.ATTACK_BONUS] = data.attackBonus;
            jsonData[UNIT_KEY.HP_BONUS] = data.hpBonus;
            jsonData[UNIT_KEY.ATTACK_MEMORY] = data.attackRatio;
            jsonData[UNIT_KEY.DEFENCE_MEMORY] = data.defenceRatio;
            jsonData[UNIT_KEY.CRITICAL_MEMORY] = data.criticalRatio;
            jsonData[UNIT_KEY.BOSS] = data.boss;
            jsonData[UNIT_KEY.AI_TYPE] = data.aiType;

            return jsonData;
        }

        /// <summary>
        /// Writes a record from a unit already in battle, reading skill level, bonuses and memory
        /// values from its battleData.
        /// </summary>
        public static LitJson.JsonData ExportUnitJsonData(int waveNo, Battle.ObjectBase unit)
        {
            LitJson.JsonData jsonData = new LitJson.JsonData();
            jsonData[UNIT_KEY.WAVE_NO] = waveNo;
            jsonData[UNIT_KEY.UNIQUE_ID] = unit.uniqueId;
            jsonData[UNIT_KEY.UNIT_ID] = unit.unitId;
            jsonData[UNIT_KEY.GRID_X] = unit.gridPosX;
            jsonData[UNIT_KEY.GRID_Y] = unit.gridPosY;
            jsonData[UNIT_KEY.LEVEL] = unit.level;
            jsonData[UNIT_KEY.SKILL_LEVEL] = unit.battleData.skillLevel;
            jsonData[UNIT_KEY.BARRIER] = unit.barrierLevel;
            jsonData[UNIT_KEY.ATTACK_BONUS] = unit.battleData.atkBonus;
            jsonData[UNIT_KEY.HP_BONUS] = unit.battleData.hpBonus;
            jsonData[UNIT_KEY.ATTACK_MEMORY] = unit.battleData.attackMemory;
            jsonData[UNIT_KEY.DEFENCE_MEMORY] = unit.battleData.defenseMemory;
            jsonData[UNIT_KEY.CRITICAL_MEMORY] = unit.battleData.criticalMemory;
            // BOSS is written as 1 for the leader and 0 otherwise, the integer form
            // ConvertJsonData reads back.
            jsonData[UNIT_KEY.BOSS] = unit.isLeader ? 1 : 0;
            jsonData[UNIT_KEY.AI_TYPE] = unit.aiType;
            return jsonData;
        }
    }
}
