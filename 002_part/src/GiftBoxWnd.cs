/*
 * Lists the player's gift boxes that are currently valid and lets the player claim all of them at
 * once. RefreshObj clears the previous entries and the id list. It then creates a GiftObj and
 * records the id for each gift whose time window contains the current time, and rebuilds the
 * claim-all action. Refresh calls RefreshObj and then lays out the grid.
 */
using SYRIVO.Network.Protocols;
using DEFINE;
using GameDataReader;
using System;
using System.Collections.Generic;
using UnityEngine;

/***********************************************************************/
/// <summary>
/// 功能：禮包視窗
/// </summary>
/***********************************************************************/
public class GiftBoxWnd : GeneralWnd<GiftBoxWnd>
{
    public UIGrid m_Grid;
    public GameObject m_GetAllItemBtn;
    public GameObject m_CloseBtn;

    public List<GiftObj> m_GiftList = new List<GiftObj>();
    private System.Action m_GetAllGiftEvent;
    private List<long> m_AllGiftUIDs = new List<long>();

    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_CloseBtn).onClick = (go) => { DestroyWnd(); };
        // The claim-all action is null until the first RefreshObj, so a tap before then does
        // nothing.
        UIEventListener.Get(m_GetAllItemBtn).onClick = (go) => { if (m_GetAllGiftEvent != null) m_GetAllGiftEvent(); };
        
    }

    protected override void RefreshObj()
    {
        base.RefreshObj();
        TalvoviaTool.ClearObj(m_GiftList);
        m_AllGiftUIDs.Clear();

        // Times are compared in ticks. A gift is kept when start ≤ now ≤ end, with both ends
        // included.
        long nowTime = GData.g_PlayerData.GetTime().Ticks;
        foreach (DB_GIFTBOX_DATA gift in GData.g_PlayerData.GetGiftBoxDatas())
        {
            //  過濾掉不合時效的禮物
            if (nowTime < gift.lStartTime || nowTime > gift.lEndTime)
                continue;
            GiftObj obj = CreateObj<GiftObj>(m_Grid.transform, ObjectReferences.g_GiftObj);
            obj.SetData(gift);
            obj.ObjShow(true);
            m_GiftList.Add(obj);
            m_AllGiftUIDs.Add(gift.lUID);
        }
        // The action reads m_AllGiftUIDs when it is tapped, not when it is built, so it sends the
        // ids gathered by the latest refresh. With no valid gifts the array is empty, and Check
        // decides whether it is sent.
        m_GetAllGiftEvent = () => 
        {
            C2B_GetGift action = new C2B_GetGift();
            action.lUIDs = m_AllGiftUIDs.ToArray();
            // The request is sent only when the local Check returns SUCCESS. Otherwise the result
            // is shown as a note and nothing is sent.
            RESULT result = GData.g_PlayerData.Check(action);
            if (result == RESULT.SUCCESS)
            {
                TalvoviaTool.Send(action);
            }
            else
            {
                TalvoviaTool.SendNote(result);
            }
        };
    }

    public override void Refresh()
    {
        RefreshObj();
        m_Grid.Reposition();
    }

    protected override void IniTransform()
    {
        base.IniTransform();
        transform.localPosition = new Vector3(0, 0, -1600);
    }
}
