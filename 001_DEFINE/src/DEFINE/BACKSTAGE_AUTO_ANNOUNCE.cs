namespace DEFINE
{
    /// <summary>
    /// The order sets the number stored in auto_announce; NONE is 0.
    /// </summary>
    public enum BACKSTAGE_AUTO_ANNOUNCE
    {
        NONE,//不实行自动取得
        PERIOD_3M,	//3分钟
        PERIOD_1H,	//1小时
        PERIOD_12H,	//12小时
        PERIOD_24H,	//24小时
    }
}
