/*
 * Unit slots in battle: 0 to 3 are the four players' main units, 4 and 5 are support users.
 */
namespace BattleDataInfo
{
    public enum BATTLE_UNIT_REGIST_ID_ENUM
    {
        NULL = -1,
        MAIN_BATTLE_UNIT_REGIST_ID_1 = 0, //プレイヤー1にあたる部分 
        MAIN_BATTLE_UNIT_REGIST_ID_2 = 1, //プレイヤー2 
        MAIN_BATTLE_UNIT_REGIST_ID_3 = 2, //プレイヤー3
        MAIN_BATTLE_UNIT_REGIST_ID_4 = 3, //プレイヤー4
        SUB_BATTLE_UNIT_REGIST_ID_1 = 4, //サポートユーザー1
        SUB_BATTLE_UNIT_REGIST_ID_2 = 5,  //サポートユーザー2
    }

    
}
