using System;
using SYRIVO.Network.Protocols;

/// <summary>
/// Purchases of shop rows paid with coins: the purchase is checked and sent as C2B_BuyShop, and the
/// listener registered for it runs once the server's B2C_BuyShop reports it bought.
/// </summary>
public class Iap
{
    private uint m_uProductIdx;
    private Action<string> m_PurchaseSucceed;

    /// <summary>
    /// Buys one of shop row uIdx; a purchase the check refuses shows its note and is not sent. uValue is
    /// what the row grants, which the server reads from the same row.
    /// </summary>
    public void PurchaseProduct(uint uIdx, uint uValue)
    {
        C2B_BuyShop send = new C2B_BuyShop() { uXid = uIdx, nNum = 1 };
        DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, send);
        m_uProductIdx = result == DEFINE.RESULT.SUCCESS ? uIdx : 0;
        if (result == DEFINE.RESULT.SUCCESS)
            TalvoviaTool.Send(send);
        else
            TalvoviaTool.SendNote(result);
    }

    /// <summary>
    /// The listener of the purchase just made, in place of an earlier one; it gets the bought row's id.
    /// </summary>
    public void RegisterListenPurchaseSucceed(Action<string> listener)
    {
        m_PurchaseSucceed = listener;
    }

    /// <summary>
    /// Called by the B2C_BuyShop handler on success: runs the listener once if the purchase made here is
    /// among the bought rows (other windows buy shop rows too).
    /// </summary>
    public void PurchaseSucceed(DB_SHOP_DATA[] shops)
    {
        Action<string> listener = m_PurchaseSucceed;
        if (listener == null || m_uProductIdx == 0 || !Array.Exists(shops, r => r.uXID == m_uProductIdx))
            return;
        m_PurchaseSucceed = null;
        listener(m_uProductIdx.ToString());
    }
}
