namespace DEFINE
{
    /// <summary>
    /// Sort orders, numbered from 0.
    /// </summary>
    public enum EQ_ITEM_ARRANGE
    {
        TIME=0,//时间
        RANK,//稀有度
        SEAT,//装备位置

        ARMS = SEAT,
    };
}
