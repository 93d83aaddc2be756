using DEFINE;

namespace BT.Battle
{
    /// <summary>
    /// The tutorial's parts as BeginerWnd names them: the account lFlag's tutorial steps
    /// (ACCOUNT_FLAG STEP1 to STEP7), the third part having three sub-steps.
    /// </summary>
    public enum BEGINER_FLAG : long
    {
        SWIPE_WEAPON = ACCOUNT_FLAG.STEP1_BATTLE1,
        ENTER_EXCHANGE = ACCOUNT_FLAG.STEP2,
        ENTER_MECHWND = ACCOUNT_FLAG.STEP3_1,
        MECH_LVUP = ACCOUNT_FLAG.STEP3_2,
        SELECT_MECH = ACCOUNT_FLAG.STEP3_3,
        ENTER_WEAPON = ACCOUNT_FLAG.STEP4,
        ENTER_EQWND = ACCOUNT_FLAG.STEP5,
        ENTER_GASHAPON = ACCOUNT_FLAG.STEP6,
        ENTER_ITEMWND = ACCOUNT_FLAG.STEP7_SKIP,
    }
}
