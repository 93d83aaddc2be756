namespace DEFINE
{
    /// <summary>
    /// One bit per time slot, so several times of day fit in one int.
    /// </summary>
    public enum BACKSTAGE_ANNOUNCE_TIME_FLAG
    {
        NONE = 0,//(无

        TIME_0100 = 1,  //1:00左右(进入秒冗余10秒
        TIME_0300 = 2,  //3点左右
        TIME_0700 = 4,  //7:00左右
        TIME_0900 = 8,  //9:00左右
        TIME_1300 = 16, //13:00左右
        TIME_1700 = 32, //17:00左右
        TIME_2000 = 64, //20:00左右
        TIME_2330 = 128,//23:30左右
    }
}
