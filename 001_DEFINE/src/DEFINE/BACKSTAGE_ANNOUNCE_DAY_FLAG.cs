/*
 * One bit per weekday, Monday 1 to Sunday 64, so several days combine by OR.
 */
namespace DEFINE
{
    public enum BACKSTAGE_ANNOUNCE_DAY_FLAG
    {
        NONE = 0, // 无
        MON = 1,
        TUE = 2,
        WED = 4,
        THU = 8,
        FRI = 16,
        SAT = 32,
        SUN = 64,
    }
}
