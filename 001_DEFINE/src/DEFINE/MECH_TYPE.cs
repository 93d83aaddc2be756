/*
 * Mech roles numbered 1 to 4; GUARD, ATK, REMOTE_ATK and HEAL are aliases for them.
 */
namespace DEFINE
{
    public enum MECH_TYPE
    {
        NONE = 0,
        TANK,//坦克
        ATTACK,//近战
        RAANGE,//远程
        SPECIAL,//特殊

        GUARD = TANK,
        ATK = ATTACK,
        REMOTE_ATK = RAANGE,
        HEAL = SPECIAL,
    };
}
