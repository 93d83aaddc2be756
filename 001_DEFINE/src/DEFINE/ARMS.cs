namespace DEFINE
{
    /// <summary>
    /// NONE is 0 and the others follow in order.
    /// </summary>
    public enum ARMS
    {
        NONE,
        DETECT,
        ASSAULT,
        SNIPE,
    };
}
