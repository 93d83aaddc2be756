namespace DEFINE
{
    /// <summary>
    /// Values are numbered from 0 in order.
    /// </summary>
    public enum BACKSTAGE_ANNOUNCE_TYPE
    {
        NONE = 0, // 无
        ONCE,//一次
        RANGE,//range(与perpetual重叠时前
        ALWAYS,//perpetual
    }
}
