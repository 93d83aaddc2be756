/*
 * Payment channel for MyCard purchases: GAME or WEB, after NONE.
 */
namespace DEFINE
{
    public enum MYCARD_PAYMENT_TYPE
    {
        NONE = 0,
        GAME,//ＭｙカードＧ
        WEB,//ＭｙカードＷｅｂ
    };
}
