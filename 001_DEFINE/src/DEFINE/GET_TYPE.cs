/*
 * Where something was obtained, quest or shop; the aliases reuse those values.
 */
namespace DEFINE
{
    public enum GET_TYPE
    {
        NONE = 0,
        QUEST,//任务
        SHOP,//店

        GET_TYPE_1 = QUEST,
        GET_TYPE_2 = SHOP,
        SOLDIER_BUY = SHOP,
    };
}
