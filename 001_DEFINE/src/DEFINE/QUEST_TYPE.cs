namespace DEFINE
{
    /// <summary>
    /// Values are numbered from 0 in order.
    /// </summary>
    public enum QUEST_TYPE
    {
        NONE = 0, //无
        MAIN,
        CHARACTER,
        ORGANIZATION,
        // MainWnd's quest red dot; QuestWnd shows none of them.
        dailyQuest,
        collect,
        weekQuest,

        COMBAT_PLAN = MAIN,//作戰計畫
        RETURN_PLAN = CHARACTER,//歸建計劃
        GROUP_REWARD = ORGANIZATION,//組織獎勵
    };
}
