/*
 * Defines the six battle slot IDs: four main slots numbered 0 to 3, two sub slots numbered 4 and
 * 5, and NONE as -1 for no slot. The IDs are exposed both as an int array and as a matching array
 * of BATTLE_UNIT_REGIST_ID_ENUM values.
 */
namespace BattleDataInfo
{
    public class BattleUnitRegistId
    {
        public const int NONE = -1;

        public const int MAIN_BATTLE_UNIT_REGIST_ID_1 = 0;
        public const int MAIN_BATTLE_UNIT_REGIST_ID_2 = 1;
        public const int MAIN_BATTLE_UNIT_REGIST_ID_3 = 2;
        public const int MAIN_BATTLE_UNIT_REGIST_ID_4 = 3;
        public const int SUB_BATTLE_UNIT_REGIST_ID_1 = 4;
        public const int SUB_BATTLE_UNIT_REGIST_ID_2 = 5;

        /// <summary>
        /// Order matters here: index n of this array and of the enum array below name the same
        /// slot, with the main slots first.
        /// </summary>
        private static readonly int[] ALL_BATTLE_UNIT_REGIST_ID_LIST = new int[] {
            BattleUnitRegistId.MAIN_BATTLE_UNIT_REGIST_ID_1,
            BattleUnitRegistId.MAIN_BATTLE_UNIT_REGIST_ID_2,
            BattleUnitRegistId.MAIN_BATTLE_UNIT_REGIST_ID_3,
            BattleUnitRegistId.MAIN_BATTLE_UNIT_REGIST_ID_4,
            BattleUnitRegistId.SUB_BATTLE_UNIT_REGIST_ID_1,
            BattleUnitRegistId.SUB_BATTLE_UNIT_REGIST_ID_2
        };

        private static BATTLE_UNIT_REGIST_ID_ENUM[] ALL_BATTLE_UNIT_REGIST_ID_ENUM_LIST = new BATTLE_UNIT_REGIST_ID_ENUM[] {
            BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_1,
            BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_2,
            BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_3,
            BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_4,
            BATTLE_UNIT_REGIST_ID_ENUM.SUB_BATTLE_UNIT_REGIST_ID_1,
            BATTLE_UNIT_REGIST_ID_ENUM.SUB_BATTLE_UNIT_REGIST_ID_2
        };


        /// <summary>
        /// Both properties return the stored arrays themselves, not copies, so a write through
        /// either one is seen by every caller.
        /// </summary>
        public static int[] AllRegistIds { get { return ALL_BATTLE_UNIT_REGIST_ID_LIST; } }
        public static BATTLE_UNIT_REGIST_ID_ENUM[] AllRegistIdEnums { get { return ALL_BATTLE_UNIT_REGIST_ID_ENUM_LIST; } }
    }
}
