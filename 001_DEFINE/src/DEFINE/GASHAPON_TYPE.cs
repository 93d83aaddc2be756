/*
 * Draw kinds one and two; STEEL and MECH share 1, and GOLD and CATH share 2.
 */
namespace DEFINE
{
    public enum GASHAPON_TYPE
    {
        NONE = 0,
        STELL_GASHAPON = 1,
        GOLD_GASHAPON = 2,

        STEEL = STELL_GASHAPON,
        MECH = STELL_GASHAPON,
        GOLD = GOLD_GASHAPON,
        CATH = GOLD_GASHAPON,
    };
}
