namespace DEFINE
{
    /// <summary>
    /// NONE is 0.
    /// </summary>
    public enum COUNTRY_VERSION
    {
        NONE,//无
        TW,//台湾
    };
}
