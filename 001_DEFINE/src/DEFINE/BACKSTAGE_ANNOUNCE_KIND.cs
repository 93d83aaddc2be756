namespace DEFINE
{
    /// <summary>
    /// Values are numbered from 0 in order.
    /// </summary>
    public enum BACKSTAGE_ANNOUNCE_KIND
    {
        NONE = 0,//(无
        DAY_REPEAT,	//天反复
        TIME_REPEAT,	//时间反复
    }
}
