namespace BT.Battle
{
    /// <summary>
    /// Tutorial steps done, as bits of the account lFlag, in tutorial order. They start at bit 40
    /// so they stay clear of DEFINE.ACCOUNT_FLAG.
    /// </summary>
    public enum BEGINER_FLAG : long
    {
        SWIPE_WEAPON = 1L << 40,
        ENTER_EXCHANGE = 1L << 41,
        ENTER_MECHWND = 1L << 42,
        MECH_LVUP = 1L << 43,
        SELECT_MECH = 1L << 44,
        ENTER_WEAPON = 1L << 45,
        ENTER_EQWND = 1L << 46,
        ENTER_GASHAPON = 1L << 47,
        ENTER_ITEMWND = 1L << 48,
    }
}
