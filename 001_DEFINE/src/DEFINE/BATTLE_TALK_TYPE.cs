/*
 * Whether battle talk plays once or every time; ONLY_FIRST aliases ONCE.
 */
namespace DEFINE
{
    public enum BATTLE_TALK_TYPE
    {
        ONCE = 0,
        ALWAYS,

        ONLY_FIRST = ONCE,
    };
}
