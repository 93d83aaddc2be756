/*
 * Gift contents stored in a byte; STUFF is another name for EQUIP.
 */
namespace DEFINE
{
    public enum GIFT_TYPE:byte
    {
        NONE = 0,
        ITEM,
        EQUIP,

        STUFF = EQUIP,
    }
}
