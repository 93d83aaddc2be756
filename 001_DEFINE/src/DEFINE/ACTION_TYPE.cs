/*
 * Whether an action takes effect at once or later; BattleRecord.cActionType uses the same 0 and 1.
 */
namespace DEFINE
{
    public enum ACTION_TYPE
    {
        IMMEDIATE = 0, // 立即生效
        DELAY = 1, // 延时生效  
    };
}
