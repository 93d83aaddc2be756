namespace DEFINE
{
    /// <summary>
    /// NORMAL is 0.
    /// </summary>
    public enum GIFT_FROM_TYPE
    {
        NORMAL = 0,//普通的
        EQUIP_RANK,//装备排行
        STAGE_RANK,//stage排行
    };
}
