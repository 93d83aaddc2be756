/*
 * Range shape: front only, or both front and back.
 */
namespace DEFINE
{
    public enum RANGE_TYPE
    {
        FRONT = 0,
        FRONT_BACK,
    };
}
