namespace DEFINE
{
    /// <summary>
    /// A negative value marks an error, 0 is OK and positive values report the gift flag.
    /// </summary>
    public enum FRIEND_PROTOCOLS
    {
        AID_NOT_EXIST = -1,		//aid 不存在
        OK = 0,
        FLAG_GIFT_TRUE = 1,		//标志已经打开,
        FLAG_GIFT_FALSE = 2,	//标志被关闭
    };
}
