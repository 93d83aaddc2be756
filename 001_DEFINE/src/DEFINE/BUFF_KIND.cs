/*
 * Whether an effect helps or harms; NONE is zero, the enum default.
 */
namespace DEFINE
{
    public enum BUFF_KIND
    {
        NONE,
        BUFF,
        DEBUFF,

        BUFF_BATTLE_SKILL = BUFF,
        DEBUFF_BATTLE_SKILL = DEBUFF,
    };
}
