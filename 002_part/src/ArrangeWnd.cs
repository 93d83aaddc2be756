/*
 * Lets the player choose how equipment items are sorted. Each of three buttons passes a sort mode
 * to ChangeArrange, which stores it in PlayerPrefs under a key built from the saved server id. It
 * asks the item window to refresh only when the mode changed, and closes this window either way.
 */
using DEFINE;
using GameDataReader;
using SYRIVO.Network.Protocols;
using UnityEngine;

/***********************************************************************/
/// <summary>
/// 功能：物品排序
/// </summary>
/***********************************************************************/
public class ArrangeWnd : GeneralWnd<ArrangeWnd>
{
    public GameObject m_TimeBtn;
    public GameObject m_RankBtn;
    public GameObject m_SeatBtn;

    public GameObject m_CloseBtn;

    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_TimeBtn).onClick = (go) => { ChangeArrange(EQ_ITEM_ARRANGE.TIME); };
        UIEventListener.Get(m_RankBtn).onClick = (go) => { ChangeArrange(EQ_ITEM_ARRANGE.RANK); };
        UIEventListener.Get(m_SeatBtn).onClick = (go) => { ChangeArrange(EQ_ITEM_ARRANGE.ARMS); };
        UIEventListener.Get(m_CloseBtn).onClick = (go) => { AudioManager.g_Self.PlaySound("receive"); DestroyWnd(); };
    }

    private void ChangeArrange(EQ_ITEM_ARRANGE mode)
    {
        AudioManager.g_Self.PlaySound("general_click");
        int serverId = PlayerPrefs.GetInt("server_id", 0);
        // The key is "eq_arrange" plus the server id, so each server keeps its own mode. With
        // nothing stored the read gives 0, and server id also falls back to 0.
        int serverArrange = PlayerPrefs.GetInt("eq_arrange" + serverId);
        if (serverArrange != (int)mode)
        {
            PlayerPrefs.SetInt("eq_arrange" + serverId, (int)mode);
            // ItemWnd.g_Self is refreshed only on a real change, so picking the mode already in
            // use just closes the window.
            ItemWnd.g_Self.Refresh();
        }
        DestroyWnd();
    }

    protected override void IniTransform()
    {
        transform.localPosition = new Vector3(0, 0, -2600);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }
}
