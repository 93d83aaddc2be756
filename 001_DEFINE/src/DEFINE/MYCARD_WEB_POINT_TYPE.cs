namespace DEFINE
{
    /// <summary>
    /// NONE is 0.
    /// </summary>
    public enum MYCARD_WEB_POINT_TYPE
    {
        NONE = 0, //无
        WEB,       //网站付款
        SUPPLEMENT,//４の日に送る特典
    };
}
