namespace DEFINE
{
    /// <summary>
    /// Each value is one action; the values are not combined as bits.
    /// </summary>
    public enum BACKSTAGE_ACCOUNT_FLAG
    {
        NONE, // 无
        STOP_TRADE, // 商店停止
        DISCONNECT, // 强制离线
        LOCK, // 账户锁定（不可登录）
        UNLOCK, // 账户解锁
    }
}
