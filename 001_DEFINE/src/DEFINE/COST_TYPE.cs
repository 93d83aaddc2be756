/*
 * Currency a cost is paid in; RMB shares POINT's value, which is 2.
 */
namespace DEFINE
{
    public enum COST_TYPE
    {
        NONE = 0,
        STEEL,
        POINT,
        GOLD,

        RMB = POINT,
    };
}
