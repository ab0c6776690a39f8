/*
 * Holds one unit's class stats for battle: class ID, level, HP and attack bonuses, skill and
 * weapon levels, and attack, defense and critical ratios. A record is filled either by CreateData
 * from a UnitClassData entry or by LoadRPCData from a received RPC structure.
 * InitBattleUnitClassData wraps that record as battle initialization data.
 */
using static UnitDataInfo;

namespace BattleDataInfo {
    public class BattleUnitClassBaseData
    {
        private int unitId;
        private int level;
        private int hpBonus;
        private int atkBonus;

		public int UnitId{get{ return unitId;} set{ unitId = value;}} // クラスID

        public int Level{get{ return level;} set{ level = value;}} // クラスレベル

        public int HpBonus{get{ return hpBonus;} set{ hpBonus = value;}} // HP ボーナス値

        public int AtkBonus{get{ return atkBonus;} set{ atkBonus = value;}} // 攻撃ボーナス値

        public int SkillLevel { get; set; }
        public int WeaponLevel { get; set; }
        public int AtkRatio { get; set; }
        public int DefRatio { get; set; }
        public int CriticalRatio { get; set; }

        /// <summary>
        /// Copies each field one to one; the source names HPBonus and ATKBonus land in HpBonus and
        /// AtkBonus.
        /// </summary>
        public static BattleUnitClassBaseData CreateData(UnitClassData unitClassData) {
            var data = new BattleUnitClassBaseData {
				UnitId = unitClassData.UnitId,
				Level = unitClassData.Level,
				HpBonus = unitClassData.HPBonus,
				AtkBonus = unitClassData.ATKBonus,
                SkillLevel = unitClassData.SkillLevel,
                WeaponLevel = unitClassData.WeaponLevel,
                AtkRatio = unitClassData.AtkRatio,
                DefRatio = unitClassData.DefRatio,
                CriticalRatio = unitClassData.CriticalRatio,
            };

            return data;
        }

		/// <summary>
		/// Overwrites all nine properties of an existing instance in place; weaponLevel is the only
		/// field that needs a cast to int.
		/// </summary>
		public void LoadRPCData(RPCMAIN.RPC_BattleUnitClassBaseData rpcData)
		{
			UnitId = rpcData.unitId;
			Level = rpcData.level;
			HpBonus = rpcData.hpBonus;
			AtkBonus = rpcData.atkBonus;
			SkillLevel = rpcData.skillLevel;
			WeaponLevel = (int)rpcData.weaponLevel;
			AtkRatio = rpcData.atkRatio;
			DefRatio = rpcData.defRatio;
			CriticalRatio = rpcData.criticalRatio;
		}
    }

    public class InitBattleUnitClassData
    {
        public BattleUnitClassBaseData battleUnitClassBaseData;

        /// <summary>
        /// クラスデータを初期化情報に変換。
        /// </summary>
        /// <param name="unitClassData"></param>
        /// <returns></returns>
        public static InitBattleUnitClassData CreateData(UnitClassData unitClassData)
        {
            // Builds the inner record through BattleUnitClassBaseData.CreateData, so both
            // factories give the same values for the same source.
            return new InitBattleUnitClassData
            {
                battleUnitClassBaseData = BattleUnitClassBaseData.CreateData(unitClassData),
            };
        }
    }
}
