namespace DEFINE
{
    /// <summary>
    /// Values are numbered from 0 in order.
    /// </summary>
    public enum GET_TYPE
    {
        NONE = 0,
        QUEST,//任务
        SHOP,//店
    };
}
