/*
 * Shared pop-up menu for mech slots and cells. Only one instance exists, and it is reparented
 * under whichever object was clicked. It offers a status button and an action button whose look
 * and text depend on whether the mech is set in a slot. The action button passes the stored uid to
 * the callback and closes. The status button opens MechStatusWnd for that uid and closes.
 */
using UnityEngine;
using System;

public class MechWndBtnGroup : GeneralWnd<MechWndBtnGroup>
{
    public event Action<long> m_Event;

    public GameObject m_StatusBtn;
    public UIButton m_ActionBtn;
    public UILabel m_ActionLabel;

    private long m_lUID;
    // ==================================================

    public static void Create(Transform parent, long lUID, Action<long> action)
    {
        // Uid 0 stands for an empty slot, so no menu opens.
        if (lUID == 0)
            return;

        MechWndBtnGroup t_Self = null;
        if (g_Self == null)
        {
            t_Self = GeneralWnd<MechWndBtnGroup>.Create(parent, "ResGUI/MechWnd/MechWndBtnGroup");
            t_Self.ObjShow(true);
            // The callback is subscribed only when the instance is built; reusing an open menu
            // keeps its original callback.
            t_Self.m_Event += action;
        }
        else
        {
            t_Self = g_Self;
            t_Self.transform.parent = parent;
        }

        t_Self.m_lUID = lUID;
        t_Self.transform.localPosition = Vector3.zero;
        t_Self.Refresh();
    }
    public override void Refresh()
    {
        base.Refresh();

        var t_Data = GData.g_PlayerData.GetMech(m_lUID);
        // A positive cSet picks the first sprite set and string 136; otherwise the second set and
        // string 137 are used.
        if (t_Data.cSet > 0)
        {
            m_ActionBtn.normalSprite = "161";
            m_ActionBtn.hoverSprite = "161";
            m_ActionBtn.pressedSprite = "162";
            m_ActionBtn.disabledSprite = "161";
            m_ActionLabel.text = GameDataReader._STRINGDATA_.GetString(136);
        }
        else
        {
            m_ActionBtn.normalSprite = "163";
            m_ActionBtn.hoverSprite = "163";
            m_ActionBtn.pressedSprite = "164";
            m_ActionBtn.disabledSprite = "163";
            m_ActionLabel.text = GameDataReader._STRINGDATA_.GetString(137);
        }
    }
    protected override void Ini()
    {
        base.Ini();

        UIEventListener.Get(m_ActionBtn.gameObject).onClick = ClickActionBtn;
        UIEventListener.Get(m_StatusBtn).onClick = ShowStatus;
    }

    void ClickActionBtn(GameObject go)
    {
        GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
        if (m_Event != null)
        {
            m_Event(m_lUID);
        }

        // The menu closes after every action click, even when m_Event has no subscriber.
        DestroySelf();
    }

    void ShowStatus(GameObject go)
    {
        GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
        MechStatusWnd.Create(MechWnd.g_Self.transform, m_lUID);

        DestroySelf();
    }

    public long GetUid
    {
        get { return m_lUID; }
    }
}
