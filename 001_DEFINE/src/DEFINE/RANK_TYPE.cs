/*
 * Which ranking list applies, equipment or stage; NONE means neither.
 */
namespace DEFINE
{
    public enum RANK_TYPE
    {
        NONE = 0,
        EQUIP,
        STAGE,
    }
}
