/*
 * Flag bits for an item; NEW marks one that was just obtained.
 */
namespace DEFINE
{
    [System.Flags]
    public enum ITEM_FLAG
    {
        NONE = 0, //无
        NEW = 1,//新取得
    }
}
