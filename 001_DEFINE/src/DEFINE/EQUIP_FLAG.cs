namespace DEFINE
{
    /// <summary>
    /// Flags, so an item can be LOCK and NEW at once (3).
    /// </summary>
    [System.Flags]
    public enum EQUIP_FLAG
    {
        NONE = 0, //无
        LOCK = 1,//锁定
        NEW = 2,//新取得
    }
}
