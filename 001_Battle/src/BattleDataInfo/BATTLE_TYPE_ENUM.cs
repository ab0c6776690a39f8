/*
 * Battle kinds: single-player or cooperative, with NULL as -1.
 */
namespace BattleDataInfo
{
    public enum BATTLE_TYPE_ENUM
    {
        NULL = -1,
        SINGLE_BATTLE = 0, //一人用
        COOP_BATTELE = 1, //協力用
    }
}
