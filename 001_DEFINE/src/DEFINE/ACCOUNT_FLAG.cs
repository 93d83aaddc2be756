namespace DEFINE
{
    /// <summary>
    /// Bit flags stored together in one long value (lFlag); every new member needs its own power of
    /// two.
    /// </summary>
    public enum ACCOUNT_FLAG
    {
        NONE = 0,  //无
        STEP1_BATTLE1 = 1,//新手教程第一关
        STEP2 = 2,//进入基地
        STEP3_1 = 4,//机体工坊 ブース购入
        STEP3_2 = 8,//机体工坊 交付委托
        STEP3_3 = 16,//机体工坊 设计纸合成所有材料
        STEP4 = 32,//晋级教程结束
        STEP5 = 64,//强化教程结束
        STEP6 = 128,//改装教程结束
        STEP7_SKIP = 256,//跳过新手教程
        COMPOSE_TEACH = 512,//商店合成教程
        TECH_TEACH = 1024, //科技树教程
        MAKE_TEACH = 2048,//机体工坊制造道具教程
        QUICK_PLAY = 4096,//迅速游戏

        /// <summary>
        /// Next unused bit after QUICK_PLAY (4096).
        /// </summary>
        EXCHANGE = 8192,//交换商店

        COMPOSE_UNLOCK = COMPOSE_TEACH,
        TECH_UNLOCK = TECH_TEACH,
        MAKE_UNLOCK = MAKE_TEACH,
        ACCOUNT_LOGIN = QUICK_PLAY,// a guest account, the only kind that may bind (SettingWnd tests it)
        NEWBIE_TEACH = STEP7_SKIP,// tutorial done or skipped: MainWnd opens BeginerWnd while it is clear

        /// <summary>
        /// The tutorial's server steps (the beginner form of each request), in tutorial order after
        /// the first battle. CheckActionTask requires GetLastAccountFlag(f) = f / 2 to be set first,
        /// so they stay consecutive bits; the medical box step tests BEGINER_TEAM_SET instead,
        /// since the gashapon step is optional.
        /// </summary>
        BATTLE_TEST = STEP1_BATTLE1,
        BEGINER_MENTOR_BOX = STEP2,
        BEGINER_TEAM_LVUP = STEP3_1,
        SET_MECH_1 = STEP3_2,
        SET_MECH_2 = STEP3_3,
        BEGINER_TRAIN = STEP4,
        BEGINER_TEAM_SET = STEP5,
        GASHAPON = STEP6,
        BEGINER_MEDICAL_BOX = STEP7_SKIP,
    };
}
