namespace DEFINE
{
    /// <summary>
    /// Values are numbered from 0 in order.
    /// </summary>
    public enum QUEST_TYPE
    {
        NONE = 0, //无
        MAIN,
        CHARACTER,
        ORGANIZATION,
    };
}
