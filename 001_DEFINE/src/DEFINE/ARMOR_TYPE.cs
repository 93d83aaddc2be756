/*
 * Armor kinds; GENERAL is zero and the rest count up from one.
 */
namespace DEFINE
{
    public enum ARMOR_TYPE
    {
        GENERAL = 0,//白甲
        CA,
        ERA,//反応装甲
        MA,
        PM,
    };
}
