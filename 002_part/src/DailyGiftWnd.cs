/*
 * Shows the current month's daily gift calendar and lets the player claim today's gift or buy one
 * more claim. RefreshObj rebuilds the whole grid from account data, which holds the claimed count
 * and last claim date, and from that month's gift table. Claimed days get a completed marker, and
 * only the next unclaimed day can be claimed. Claiming and buying are checked locally with
 * CheckActionTask before a message is sent. Refresh must follow RefreshObj with a grid reposition
 * so the new items are laid out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using BT;
using SYRIVO.Network.Protocols;
using DEFINE;

/// <summary>
/// 每日送禮視窗
/// </summary>
public class DailyGiftWnd : GeneralWnd<DailyGiftWnd>
{
    /// <summary>
    /// grid
    /// </summary>
    public UIGrid m_Grid;
    /// <summary>
    /// 購買按鈕
    /// </summary>
    public GameObject m_BuyDailyGiftBtn;
    /// <summary>
    /// 關閉按鈕
    /// </summary>
    public GameObject m_CloseBtn;
    /// <summary>
    /// 標題
    /// </summary>
    public UILabel m_Title;
    /// <summary>
    /// 每日送禮次數台詞
    /// </summary>
    public UILabel m_DailyGiftNum;
    /// <summary>
    /// 購買每日送禮次數台詞
    /// </summary>
    public UILabel m_BuyDailyGiftNum;
    /// <summary>
    /// 最後禮物
    /// </summary>
    public SkeletonAnimation m_FinalGift;

    /// <summary>
    /// 物件清單
    /// </summary>
    private List<Obj> m_ItemList = new List<Obj>();

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_CloseBtn).onClick = (GameObject go) => { DestroyWnd(); };
        // Asks for confirmation first. The prompt shows the price of shop entry 2, cast to int, so
        // any fractional part is dropped.
        UIEventListener.Get(m_BuyDailyGiftBtn).onClick = (GameObject go) =>
        {
            YesNoWnd.Create(
                string.Format(
                    GameDataReader._STRINGDATA_.GetString((uint)STRING.BUY_DIALY_GIFT),
                    (int)GameDataReader.XmlData<uint, GameDataReader._SHOP_>.GetData((uint)2).fPrice),
                () =>
                {
                    C2B_BuyDailyGift msg = new C2B_BuyDailyGift();
                    var match = CheckActionTask.Check(GData.g_PlayerData, msg);
                    if (match == RESULT.SUCCESS)
                        TalvoviaTool.Send(msg);
                    else
                        TalvoviaTool.SendNote(match);
                },
                null, "general_click");
        };
    }

    /// <summary>
    /// 刷新物件
    /// </summary>
    protected override void RefreshObj()
    {
        base.RefreshObj();
        TalvoviaTool.ClearObj(m_ItemList);

        DateTime now = GData.g_PlayerData.GetTime();
        int count = GData.g_PlayerData.GetAccountData.nDailyGiftNum;
        long buyDate = GData.g_PlayerData.GetAccountData.lDailyGiftDate;

        // Days past the 28th count as 28. On the 30th with 20 gifts claimed, day is 28 and
        // buyTimes is 8.
        int day = now.Day > 28 ? 28 : now.Day;
        int buyTimes = day - count;

        var dailyGift = GameDataReader.XmlData<uint, GameDataReader._DAILY_GIFT_>.GetData((uint)now.Month);
        // Without a table entry for this month nothing can be shown, so the window reports an
        // error and closes.
        if (dailyGift == null)
        {
            TalvoviaTool.SendNote(RESULT.REQUEST_ERROR);
            DestroyWnd();
            return;
        }

        m_Title.text = string.Format(GameDataReader._STRINGDATA_.GetString((uint)STRING.THIS_MONTH_DAILY_GIFT), now.Month);
        m_DailyGiftNum.text = string.Format(GameDataReader._STRINGDATA_.GetString((uint)STRING.TODAY_GET_DAILY_GIFT), count);
        m_BuyDailyGiftNum.text = string.Format(GameDataReader._STRINGDATA_.GetString((uint)STRING.TODAY_CAN_BUY), buyTimes);

        // Days are numbered from 1, and g_DayGift is indexed by that day number.
        for (int i = 1; i <= dailyGift.g_DayGift.Count; i++)
        {
            Obj Item = GeneralObj.CreateObj<Obj>(m_Grid.transform, ObjectReferences.g_Obj);
            Item.SetData(
                GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(dailyGift.g_DayGift[i].Key),
                dailyGift.g_DayGift[i].Value.ToString());
            Item.ObjShow(true);
            // Days up to the claimed count get a completed marker. With count 3, days 1 to 3 are
            // marked.
            if (i <= count)
            {
                Doner Done = Item.gameObject.AddComponent<Doner>();
                Done.ObjShow(true);
                Done.Done();
            }
            else if (i == (count + 1))
            {
                // The stored claim date is compared with today's midnight in ticks. The claim
                // highlight and click handler are added only when the last claim was before today,
                // so a day already claimed today stays plain.
                if (buyDate < now.Date.Ticks)
                {
                    Shiner myShiner = Item.gameObject.AddComponent<Shiner>();
                    myShiner.ObjShow(true);
                    myShiner.Shine(string.Empty);
                    UIEventListener.Get(Item.m_EventBtn).onClick = (GameObject go) =>
                    {
                        C2B_DailyGift msg = new C2B_DailyGift();
                        var match = CheckActionTask.Check(GData.g_PlayerData, msg);
                        if (match == RESULT.SUCCESS)
                            TalvoviaTool.Send(msg);
                        else
                            TalvoviaTool.SendNote(match);
                    };
                }
            }
            m_ItemList.Add(Item);
        }
        // The final gift animation comes from the Spine table. A missing entry closes the window
        // after the items have been built.
        var data = GameDataReader.XmlData<uint, GameDataReader._SPINE_>.GetData(dailyGift.uFinalGift);
        if (data == null)
        {
            TalvoviaTool.SendNote(RESULT.REQUEST_ERROR);
            DestroyWnd();
            return;
        }
        m_FinalGift.LoadAsset("ResDATA/MECH/", data.pSpine);
        m_FinalGift.loop = true;
        m_FinalGift.AnimationName = "I_01";
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public override void Refresh()
    {
        RefreshObj();
        m_Grid.Reposition();
    }

    /// <summary>
    /// 初始化 Transform
    /// </summary>
    protected override void IniTransform()
    {
        base.IniTransform();
        // Pushes the window to z -2000 so it sits in front of lower layers.
        transform.localPosition = new Vector3(0, 0, -2000);
    }

    /// <summary>
    /// 創建提示
    /// </summary>
    /// <param name="uItemID"></param>
    public void CreateTips(uint uItemID)
    {
        var data = GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(uItemID);
        // Shows a tip built from the item's name. No null check is made, so uItemID must exist in
        // the item table.
        TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString((uint)STRING.GET_STH), data.pName));
    }
}
