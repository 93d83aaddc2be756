/*
 * Bit flags on a friend entry that combine, such as FRIEND | GIFT_SEND = 5; each alias reuses an
 * existing bit, so ADD_STAMINA is the same bit as GIFT_GET, 8.
 */
namespace DEFINE
{
    [System.Flags]
    public enum FRIEND_FLAG
    {
        NONE = 0,	//无
        FRIEND = 1,	//友达
        INVITE = 2,	//申请，verification
        GIFT_SEND = 4,	//赠送
        GIFT_GET = 8,	//礼物已收取
        DELETE = 16,	//删除

        FRIEND_ACTIVE = FRIEND,
        FRIEND_GIFT_SEND = GIFT_SEND,
        FRIEND_GIFT_GET = GIFT_GET,
        ADD_STAMINA = GIFT_GET,
    }
}
