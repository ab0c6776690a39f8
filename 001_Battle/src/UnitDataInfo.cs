/*
 * Keeps a static table of owned unit records keyed by their unique unit id, plus a queue of unique
 * ids whose new-unit flag has been cleared locally. Records come from server JSON through
 * UnitClassData.setJson, which also derives cumulative experience, the ability list and
 * master-table bonus overrides, or from the default-value factories; either way they reach the
 * table through SetUnitDataList. Initialize must run before any method that touches the table,
 * because that dictionary is only created there. The static getters read by key or by record,
 * return a fallback when the key or record is absent, and write clamped values back into the
 * stored record. SetupIsNew fills the queue, and ConfrimAlreadyReadRequest sends it to the server
 * through NHSetAlreadyRead and then empties it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

//**********************************************************************
// UnitInfoデータ
//**********************************************************************
public static class UnitDataInfo
{
    //キャラクター情報
    public class UnitClassData
    {
        /// <summary>
        /// Key used by the static table; SetUnitDataList stores each record under this value.
        /// </summary>
        private int     m_UniqueUnitId; // 個別ユニットID
        /// <summary>
        /// Master-data unit id, passed to the g_db.UnitParam lookups and to the experience growth
        /// calculation.
        /// </summary>
        private int     m_id;           // ユニットID
        private int     m_lv;           // レベル
        private int     m_exp;          // 経験値
        private int     m_HPBonus;      // HPボーナス
        private int     m_ATKBonus;     // ATKボーナス
        private int     m_Skillevel;    // スキルレベル
        private int     m_Weaponlevel;  // 武器レベル
        private int     m_AtkRatio;     // 攻撃率
        private int     m_DefRatio;     // 防御率
        private int     m_CriticalRatio;// クリティカル率
        /// <summary>
        /// Held as long, but setJson reads it through an int cast and ExportJsonData writes it back
        /// as int, so only int-range values pass through JSON.
        /// </summary>
        private long    m_Time;
        private int     m_Charisma;     // カリスマ
        /// <summary>
        /// Not part of the JSON; setJson derives it from Exp and Level, and the default factories
        /// leave it at 0.
        /// </summary>
        private int     m_TotalExp;     // 累積経験値
        private int     m_Locked;       // ロック
        /// <summary>
        /// Treated as set when non-zero by SetupIsNew, but only when greater than zero by GetIsNew.
        /// </summary>
        private int     m_IsNew;        // ニュー
		
		/// <summary>
		/// Null for records built by the default factories; only setJson fills it.
		/// </summary>
		private List<int> m_abilityList; // アビリティのリスト

        public int UniqueUnitId { get { return m_UniqueUnitId; } set { m_UniqueUnitId = value; } }
        public int UnitId { get { return m_id; } set { m_id = value; } }
        public int Level { get { return m_lv; } set { m_lv = value; } }
        public int Exp { get { return m_exp; } set { m_exp = value; } }
        public int HPBonus { get { return m_HPBonus; } set { m_HPBonus = value; } }
        public int ATKBonus { get { return m_ATKBonus; } set { m_ATKBonus = value; } }
        public int SkillLevel { get { return m_Skillevel; } set { m_Skillevel = value; } }
        public int WeaponLevel { get { return m_Weaponlevel; } set { m_Weaponlevel = value; } }
        public int AtkRatio { get { return m_AtkRatio; } set { m_AtkRatio = value; } }
        public int DefRatio { get { return m_DefRatio; } set { m_DefRatio = value; } }
        public int CriticalRatio { get { return m_CriticalRatio; } set { m_CriticalRatio = value; } }   
        public long Time { get { return m_Time; } set { m_Time = value; } }
        public int Charisma { get { return m_Charisma; } set { m_Charisma = value; } }
        public int TotalExp { get { return m_TotalExp; } set { m_TotalExp = value; } }
        public int Locked { get { return m_Locked; } set { m_Locked = value; } }
        public int IsNew { get { return m_IsNew; } set { m_IsNew = value; } }
        // ---- other-version members (UNITMENU2): read by UnitIcon.DATA; the server does not send them.
        public int firstDevelopFinishFlag;
        public int awakeLevel;
		
		public List<int> AbilityList
		{
			get { return m_abilityList; }
			set { m_abilityList = value; }
		}

        //********************************************************************************
        //   データ設定
        //********************************************************************************
        public void setJson(JsonData param)
        {
            // Every key is read unconditionally and cast to int, so the server object must carry
            // all fifteen fields.
            UniqueUnitId = (int)param["id"];
			UnitId = (int)param["unit_id"];
			Level = (int)param["level"];
			Exp = (int)param["exp"];
			HPBonus = (int)param["hp_bonus"];
			ATKBonus = (int)param["atk_bonus"];
			SkillLevel = (int)param["skill_level"];
			WeaponLevel = (int)param["weapon_level"];
			AtkRatio = (int)param["atk_ratio"];
			DefRatio = (int)param["def_ratio"];
			CriticalRatio = (int)param["critical_ratio"];
			Charisma = (int)param["charisma"];
			Locked = (int)param["lock"];
			Time = (int)param["time"];
			IsNew = (int)param["is_new"];

			int level_exp = 0;
			int exp_param = 0;

			// Sums the growth parameter for every level from 1 up to and including the current
			// Level; a Level of 0 or below skips the loop, so TotalExp equals Exp. Example: Level
			// 3 with growth values 10, 20 and 30 and Exp 5 gives TotalExp 65.
			for(int i = 1;i <= Level;i++)
			{
				exp_param = UnitDataCalculation.CalcExpGrowthParam(UnitId, i);
				level_exp += exp_param;
			}

			TotalExp = Exp + level_exp;

			// Index 0 is always added even if it is 0 or negative; indices 1 and 2 are added only
			// while positive, and the first non-positive one stops the loop. Example: abilities
			// (4, 0, 9) give [4], because 9 is never reached, while (0, 5, 7) give [0, 5, 7].
			m_abilityList = new List<int>();
			for(int i = 0 ; i < 3 ; ++i)
			{
				int ability_id = g_db.UnitParam.get_ability(UnitId, i);

				if((ability_id > 0) || i == 0)
				{
					m_abilityList.Add(ability_id);
				}
				else
				{
					break;
				}
			}

			// A positive master-table bonus replaces the bonus the server just sent; a zero or
			// negative value keeps the server value. The same rule follows for ATK.
			int mat_hp_bonus = g_db.UnitParam.get_mat_hp_bonus(UnitId);
			if(mat_hp_bonus > 0)
			{
				HPBonus = mat_hp_bonus;
			}

			int mat_atk_bonus = g_db.UnitParam.get_mat_atk_bonus(UnitId);
			if(mat_atk_bonus > 0)
			{
				ATKBonus = mat_atk_bonus;
			}
		}

        //********************************************************************************
        //   データ書き出し
        //********************************************************************************
        public JsonData ExportJsonData()
		{
			// Writes the same keys setJson reads, but not TotalExp or the ability list; feeding
			// the result back into setJson re-derives those and re-applies the master-table bonus
			// overrides.
			JsonData param = new JsonData();
			Common.JsonParser.SetDataToJsonData(ref param, "id", this.UniqueUnitId);
			Common.JsonParser.SetDataToJsonData(ref param, "unit_id", this.UnitId);
			Common.JsonParser.SetDataToJsonData(ref param, "level", this.Level);
			Common.JsonParser.SetDataToJsonData(ref param, "exp", this.Exp);
			Common.JsonParser.SetDataToJsonData(ref param, "hp_bonus", this.HPBonus);
			Common.JsonParser.SetDataToJsonData(ref param, "atk_bonus", m_ATKBonus);
			Common.JsonParser.SetDataToJsonData(ref param, "skill_level", this.SkillLevel);
			Common.JsonParser.SetDataToJsonData(ref param, "weapon_level", this.WeaponLevel);
			Common.JsonParser.SetDataToJsonData(ref param, "atk_ratio", this.AtkRatio);
			Common.JsonParser.SetDataToJsonData(ref param, "def_ratio", this.DefRatio);
			Common.JsonParser.SetDataToJsonData(ref param, "critical_ratio", this.CriticalRatio);
			Common.JsonParser.SetDataToJsonData(ref param, "charisma", this.Charisma);
			Common.JsonParser.SetDataToJsonData(ref param, "lock", this.Locked);
			Common.JsonParser.SetDataToJsonData(ref param, "time", (int)this.Time);
			Common.JsonParser.SetDataToJsonData(ref param, "is_new", this.IsNew);
			return param;
		}
	}

	/// <summary>
	/// Null until Initialize runs; every table method dereferences it without a null check.
	/// </summary>
	private static Dictionary<int, UnitClassData> mdUnitDataList;
	/// <summary>
	/// Unique ids whose IsNew flag was cleared by SetupIsNew and not yet sent to the server.
	/// </summary>
	private static List<int> ContinuationList = new List<int>();

	/// <summary>
	/// Returns the live queue itself rather than a copy, so changes made through it affect what
	/// ConfrimAlreadyReadRequest sends.
	/// </summary>
	public static List<int> AlreadyList
	{
		get
		{
			return ContinuationList;
		}
	}

//------------------------------------------------------------------------------------
//	連続取得処理
//------------------------------------------------------------------------------------
public static bool ConfrimAlreadyReadRequest(NetworkManager.FailedMethod failed)
{
	// Returns true only when a request was registered; an empty queue registers nothing.
	bool reg = false;

	if(ContinuationList.Count > 0)
	{
		NetworkManager.instance.RegisterClient(new NHSetAlreadyRead(ContinuationList, failed));
		reg = true;
	}

	// The queue is emptied whether or not a request was registered, and before any server response
	// arrives, so a failed request is not retried from this queue.
	ContinuationList.Clear();

	return reg;
}

public static List<int> GetAlreadyList()
{
	return ContinuationList;
}

public static void ClearAlreadyList()
{
	ContinuationList.Clear();
}

/// <summary>
/// Looks for the record whose UniqueUnitId equals the argument and returns its key; since records
/// are keyed by that same value, a match returns the argument itself. When nothing matches it
/// returns 1, not an error value.
/// </summary>
public static int GetUniqIdByDbId(int unitId)
{
	foreach(KeyValuePair<int, UnitClassData> data in mdUnitDataList)
	{
		if(data.Value.UniqueUnitId == unitId)
		{
			return data.Key;
		}
	}

	return 1;
}

//=============================================================================
// 　初期設定
//=============================================================================
	public static void Initialize()
	{
		// Replaces any earlier table, dropping every record stored before.
		mdUnitDataList = new Dictionary<int, UnitClassData>();
	}

	////////////////////////////////////////
	// 新しいデータ作る場合 /////
	public static void AddUnitParamData(int uniquneUnitId, int unitId)
	{
		UnitClassData data = new UnitClassData();
		data.UniqueUnitId = uniquneUnitId;
		data.UnitId = unitId;
		data.Level = 1;
		data.Exp = 0;
		data.HPBonus = 0;
		data.SkillLevel = 1;
		data.WeaponLevel = 1;
		data.AtkRatio = 1;
		data.DefRatio = 1;
		data.CriticalRatio = 1;
		data.Time = 0;

		SetUnitDataList(data);
	}
	/// <summary>
	/// Same defaults as AddUnitParamData, but hands back the new object; when the unique id already
	/// exists, the returned object is not the one kept in the table.
	/// </summary>
	public static UnitClassData GetInitialUnitClassData(int uniquneUnitId, int unitId)
	{
		UnitClassData data = new UnitClassData();
		data.UniqueUnitId = uniquneUnitId;
		data.UnitId = unitId;
		data.Level = 1;
		data.Exp = 0;
		data.HPBonus = 0;
		data.SkillLevel = 1;
		data.WeaponLevel = 1;
		data.AtkRatio = 1;
		data.DefRatio = 1;
		data.CriticalRatio = 1;
		data.Time = 0;

		SetUnitDataList(data);

		return data;
	}

	//**********************************************************************
	//  全データ削除
	//**********************************************************************
	public static void AllClearList()
	{
		mdUnitDataList.Clear();
	}
         
	//=============================================================================
	// データ設定
	//=============================================================================
	public static void SetUnitDataList(UnitClassData info)
	{
		//リストに登録
		if(!mdUnitDataList.ContainsKey(info.UniqueUnitId))
		{
			mdUnitDataList.Add(info.UniqueUnitId, info);
		}
	}

	//=============================================================================
	// リストから抜く
	//=============================================================================
	public static void RemoveUnitData(int keys)
	{
		if(mdUnitDataList.ContainsKey(keys))
		{
			mdUnitDataList.Remove(keys);
		}
	}

	//=============================================================================
	// データのキーリストを返す
	//=============================================================================
	public static int[] GetUnitDataListKeys()
	{
		// Copies the keys into a new array, so entries can be removed while the caller walks the
		// result. The order follows the dictionary's enumeration order.
		int[] key_list = new int[mdUnitDataList.Keys.Count];
		mdUnitDataList.Keys.CopyTo(key_list, 0);

		return key_list;
	}

	//=============================================================================
	// データのトータルを返す
	//=============================================================================
	public static int GetUnitDataTotal()
	{
		return mdUnitDataList.Count;
	}

	//=============================================================================
	// データを返す
	//=============================================================================
	public static UnitClassData GetUnitData(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			return mdUnitDataList[id];
		}
		return null;
	}

	//=============================================================================
	// Id
	//=============================================================================
	public static int GetDataUnitId(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			// Returns 0 when the key is absent.
			int level = mdUnitDataList[id].UnitId;
			return level;
		}
		return 0;
	}

	//=============================================================================
	// Level
	//=============================================================================
	public static int GetDataLevel(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			// Clamps a stored Level of 0 or below to 1 and writes it back, so this read also
			// changes the record. A missing key also gives 1.
			if(mdUnitDataList[id].Level <= 0)
			{
				mdUnitDataList[id].Level = 1;
			}

			int level = mdUnitDataList[id].Level;
			return level;
		}
		return 1;
	}

	//=============================================================================
	// Level
	//=============================================================================
	public static int GetDataLevel(UnitClassData info)
	{
		//リストに存在
		if(info != null)
		{
			// Same clamp as the keyed version, applied to the given record even when it is not in
			// the table.
			if(info.Level <= 0)
			{
				info.Level = 1;
			}

			int level = info.Level;
			return level;
		}
		return 1;
	}

	//=============================================================================
	// Charisma
	//=============================================================================
	public static int GetDataCharisma(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			// Clamps Level, not Charisma, before returning Charisma unchanged; a missing key
			// returns 1.
			if(mdUnitDataList[id].Level <= 0)
			{
				mdUnitDataList[id].Level = 1;
			}

			int charisma = mdUnitDataList[id].Charisma;
			return charisma;
		}
		return 1;
	}

	//=============================================================================
	// Charisma
	//=============================================================================
	public static int GetDataCharisma(UnitClassData info)
	{
		//リストに存在
		if(info != null)
		{
			if(info.Level <= 0)
			{
				info.Level = 1;
			}

			int charisma = info.Charisma;
			return charisma;
		}
		return 1;
	}

	//=============================================================================
	// 経験値
	//=============================================================================
	public static int GetDataExp(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			// Negative experience is written back as 0. A missing key also gives 0.
			if(mdUnitDataList[id].Exp < 0)
			{
				mdUnitDataList[id].Exp = 0;
			}
			
			int exp = mdUnitDataList[id].Exp;
			return exp;
		}
		return 0;
	}

	//=============================================================================
	// 経験値
	//=============================================================================
	public static int GetDataExp(UnitClassData info)
	{
		//リストに存在
		if(info != null)
		{
			if(info.Exp < 0)
			{
				info.Exp = 0;
			}

			int exp = info.Exp;
			return exp;
		}
		return 0;
	}

	//=============================================================================
	// 累積経験値
	//=============================================================================
	public static int GetDataTotalExp(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			// Clamps the derived total at 0 and writes it back; no recalculation from Level
			// happens here.
			if(mdUnitDataList[id].TotalExp < 0)
			{
				mdUnitDataList[id].TotalExp = 0;
			}
			
			int exp = mdUnitDataList[id].TotalExp;
			return exp;
		}
		return 0;
	}

	//=============================================================================
	// 累積経験値
	//=============================================================================
	public static int GetDataTotalExp(UnitClassData info)
	{
		//リストに存在
		if(info != null)
		{
			if(info.TotalExp < 0)
			{
				info.TotalExp = 0;
			}

			int exp = info.TotalExp;
			return exp;
		}
		return 0;
	}

	//=============================================================================
	// HP Bonus
	//=============================================================================
	public static int GetHPBonus(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			// Negative bonuses are stored back as 0, so the read also normalizes the record. The
			// ATK bonus getters below follow the same rule.
			if(mdUnitDataList[id].HPBonus < 0)
			{
				mdUnitDataList[id].HPBonus = 0;
			}
			
			int hp = mdUnitDataList[id].HPBonus;
			return hp;
		}
		return 0;
	}

	//=============================================================================
	// HP Bonus
	//=============================================================================
	public static int GetHPBonus(UnitClassData info)
	{
		//リストに存在
		if(info != null)
		{
			if(info.HPBonus < 0)
			{
				info.HPBonus = 0;
			}

			int hp = info.HPBonus;
			return hp;
		}
		return 0;
	}
	//=============================================================================
	// ATK Bonus
	//=============================================================================
	public static int GetATKBonus(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			if(mdUnitDataList[id].ATKBonus < 0)
			{
				mdUnitDataList[id].ATKBonus = 0;
			}
			
			int atk = mdUnitDataList[id].ATKBonus;
			return atk;
		}
		return 0;
	}

	//=============================================================================
	// ATK Bonus
	//=============================================================================
	public static int GetATKBonus(UnitClassData info)
	{
		//リストに存在
		if(info != null)
		{
			if(info.ATKBonus < 0)
			{
				info.ATKBonus = 0;
			}

			int atk = info.ATKBonus;
			return atk;
		}
		return 0;
	}

	/// <summary>
	/// Weapon level has a floor of 1, written back into the stored record; a missing key also gives
	/// 1.
	/// </summary>
	public static int GetWeaponLevel(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			if(mdUnitDataList[id].WeaponLevel <= 0)
			{
				mdUnitDataList[id].WeaponLevel = 1;
			}

			int level = mdUnitDataList[id].WeaponLevel;
			return level;
		}
		return 1;
	}

	public static int GetWeaponLevel(UnitClassData info)
	{
		//リストに存在
		if(info != null)
		{
			if(info.WeaponLevel <= 0)
			{
				info.WeaponLevel = 1;
			}

			int level = info.WeaponLevel;
			return level;
		}
		return 1;
	}

	//=============================================================================
	// スキルレベルを返す
	//=============================================================================
	public static int GetSkillLevel(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			// Same floor-of-1 rule as weapon level, applied to the skill level.
			if(mdUnitDataList[id].SkillLevel <= 0)
			{
				mdUnitDataList[id].SkillLevel = 1;
			}

			int level = mdUnitDataList[id].SkillLevel;
			return level;
		}
		return 1;
	}

	//=============================================================================
	// スキルレベルを返す
	//=============================================================================
	public static int GetSkillLevel(UnitClassData info)
	{
		//リストに存在
		if(info != null)
		{
			if(info.SkillLevel <= 0)
			{
				info.SkillLevel = 1;
			}

			int level = info.SkillLevel;
			return level;
		}
		return 1;
	}

	//=============================================================================
	// 攻撃率を返す
	//=============================================================================
	public static int GetAtkRatio(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			// Ratios are returned as stored, with no clamp; a missing key gives 0, although the
			// default factories start ratios at 1.
			int ratio = mdUnitDataList[id].AtkRatio;
			return ratio;
		}
		return 0;
	}

	//=============================================================================
	// 攻撃率を返す
	//=============================================================================
	public static int GetAtkRatio(UnitClassData info)
	{
		//リストに存在
		if(info != null)
		{
			int ratio = info.AtkRatio;
			return ratio;
		}
		return 0;
	}

	//=============================================================================
	// 防御率を返す
	//=============================================================================
	public static int GetDefRatio(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			int ratio = mdUnitDataList[id].DefRatio;
			return ratio;
		}
		return 0;
	}

	//=============================================================================
	// 防御率を返す
	//=============================================================================
	public static int GetDefRatio(UnitClassData info)
	{
		//リストに存在
		if(info != null)
		{
			int ratio = info.DefRatio;
			return ratio;
		}
		return 0;
	}

	//=============================================================================
	// 必殺率を返す
	//=============================================================================
	public static int GetCriticalRatio(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			int ratio = mdUnitDataList[id].CriticalRatio;
			return ratio;
		}
		return 0;
	}

	//=============================================================================
	// 必殺率を返す
	//=============================================================================
	public static int GetCriticalRatio(UnitClassData info)
	{
		//リストに存在
		if(info != null)
		{
			int ratio = info.CriticalRatio;
			return ratio;
		}
		return 0;
	}

	/// <summary>
	/// Returns 0 both for a missing key and for a stored time of 0.
	/// </summary>
	public static long GetDataTime(int id)
	{
		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			long time = mdUnitDataList[id].Time;
			return time;
		}
		return 0;
	}

	public static long GetDataTime(UnitClassData info)
	{
		//リストに存在
		if(info != null)
		{
			long time = info.Time;
			return time;
		}
		return 0;
	}

	public static bool GetIsNew(int id)
	{
		bool ret = false;

		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			// Only a positive value counts as new; a negative IsNew reads as not new here,
			// although SetupIsNew treats it as set.
			if(mdUnitDataList[id].IsNew > 0)
			{
				ret = true;
			}

			return ret;
		}
		return false;
	}

	public static bool GetLocked(int id)
	{
		bool ret = false;

		//リストに存在
		if(mdUnitDataList.ContainsKey(id))
		{
			// Positive Locked values read as locked; 0 and negatives do not.
			if(mdUnitDataList[id].Locked > 0)
			{
				ret = true;
			}

			return ret;
		}
		return false;
	}

	//=============================================================================
	// フラグリセット
	//=============================================================================
	public static bool SetupIsNew(int key)
	{
		// Clears any non-zero IsNew and queues the key for the server. A second call for the same
		// key finds 0 and queues nothing, so each key is queued at most once per clear. Returns
		// false for missing keys and already-cleared flags.
		if( mdUnitDataList.ContainsKey(key) )
		{
			UnitDataInfo.UnitClassData data = mdUnitDataList[key];

			//NEW表示のユニットだった
			if( data.IsNew != 0 )
			{
				data.IsNew = 0;

				ContinuationList.Add( key );

				return true;
			}
		}

		return false;
	}

	//=============================================================================
	// 最大のキーを返す
	//=============================================================================
	public static int MostLateKeys()
	{
		// Starts from 0, so an empty table, or one holding only keys of 0 or below, returns 0.
		int ret_key = 0;

		List<int> key_list = new List<int>(mdUnitDataList.Keys);
		foreach(int key_val in key_list)
		{
			if(key_val > ret_key)
			{
				ret_key = key_val;
			}
		}

		return ret_key;
	}

	/// <summary>
	/// The argument is passed to both UnitParam lookups as a master-data unit id, not a table key.
	/// </summary>
	public static string GetSkillExampleText(int id)
	{
		//ユニークでの説明文があればそっち優先する
		string text = g_db.UnitParam.get_uniqueSkillExampleText(id);

		// An empty unique text falls back to the generic text of the unit's skill.
		if(text != string.Empty)
		{
			return text;
		}

		int skillId = g_db.UnitParam.get_Skill(id);
		return g_db.SkillParam.get_exampleText(skillId);
	}

	//*************************************************************
	//  NETWORK
	//*************************************************************
	//============================================================
	// 既読設定
	//============================================================
	private class NHSetAlreadyRead  : NetworkManager.Handler {

		//----------------------------------------------------
		//  実行
		//----------------------------------------------------
		public NHSetAlreadyRead(List<int> uniqueIdList, NetworkManager.FailedMethod fail) 
		{
			// The client, success method and failure callback are assigned in the constructor,
			// before NetworkManager receives the handler.
			client = CreateClient(uniqueIdList);
			method = new NetworkManager.Method(Success);
			failed = fail;
		}

		//----------------------------------------------------
		//  REQUEST
		//----------------------------------------------------
		private WWWClient CreateClient(List<int> uniqueIdList)
		{
			// Targets the server path main/unit/set_already_read and puts the unique id list into
			// the request body.
			WWWClient client = new WWWClient(NetworkManager.instance, "main/unit/set_already_read");

			RQM_RENLANO_main_unit_setalreadyread oRequest = new RQM_RENLANO_main_unit_setalreadyread();
			oRequest.setalreadyread.setUniqueUnitIdList(uniqueIdList);

			oRequest.setRequestData (ref client);
			return client;
		}

		//============================================================
		//   SUCCESS
		//============================================================
		private REM_RENLANO_Base Success (string res)
		{
			// Parses the response and returns the response object even when parsing or processing
			// fails. No local state changes here, because the queue was already emptied when the
			// request was registered.
			REM_RENLANO_main_unit_setalreadyread unit_scene_re = new REM_RENLANO_main_unit_setalreadyread ();

			if(unit_scene_re.Init(res)) 
			{
				if(unit_scene_re.isProcessSuccess())
				{
					
				}
			}
			return unit_scene_re;
		}
	}
}
