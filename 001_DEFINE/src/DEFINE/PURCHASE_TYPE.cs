/*
 * Store a purchase came through: iOS, Android or MyCard; NONE is zero.
 */
namespace DEFINE
{
    public enum PURCHASE_TYPE
    {
        NONE = 0, //无
        IOS,
        ANDROID,
        MYCARD,//台湾用卡
    };
}
