using System;
using SYRIVO.Network.Protocols;

/// <summary>
/// The client's player data: PlayerDataCache on the server's clock, plus the checks the windows
/// call on GData.g_PlayerData itself.
/// </summary>
public class ClientPlayerDataCache : PlayerDataCache
{
    /// <summary>
    /// Server ticks minus local ticks at the last login or reconnect.
    /// </summary>
    private long m_lServerTimeOffset = 0;

    public void SetServerTimeTicks(long lServerTicks)
    {
        m_lServerTimeOffset = lServerTicks - DateTime.Now.Ticks;
    }

    public override DateTime GetTime()
    {
        return DateTime.Now.AddTicks(m_lServerTimeOffset);
    }

    public DEFINE.RESULT Check(C2B_GetGift checkData)
    {
        return CheckActionTask.Check(this, checkData);
    }

    public DEFINE.RESULT Check(C2B_ChangeHeadPic checkData)
    {
        return CheckActionTask.Check(this, checkData);
    }
}
