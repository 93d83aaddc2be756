namespace DEFINE
{
    /// <summary>
    /// Values are explicit numbers.
    /// </summary>
    public enum GASHAPON_SHOE_TYPE//ガシャポン演出、版本
    {
        NONE = 0,//大礼包
        EQUIP_MECH = 1,//装备机体
        CALL_MECH = 2,//街头招募

        EQUIP = EQUIP_MECH,
        MECH = CALL_MECH,
    };
}
