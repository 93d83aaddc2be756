/*
 * Points in a battle where talk plays; PRE and POST alias START and END.
 */
namespace DEFINE
{
    public enum BATTLE_TALK
    {
        NONE,
        START,//开始
        BOSS, //中间boss
        END,//结束

        PRE = START,
        POST = END,
    };
}
