namespace DEFINE
{
    /// <summary>
    /// Values run from 0 in order.
    /// </summary>
    public enum ACTIVITY_TYPE
    {
        NONE = 0, //无
        DAY,//每天一次
        StOREDVALUE,//储值

        DAY_LOGIN = DAY,
    }
}
