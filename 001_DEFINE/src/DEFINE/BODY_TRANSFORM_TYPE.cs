/*
 * Body transform kinds: a normal one, or one paid with point.
 */
namespace DEFINE
{
    public enum BODY_TRANSFORM_TYPE
    {
        NORMAL = 0,//普通
        POINT,//point
    }
}
