/*
 * Shows the friend panel with three tabs: active friends, randomly suggested players, and pending
 * invites. FriendWnd keeps one object list per tab. Every refresh destroys the objects in all
 * three lists and rebuilds only the current page's rows from GData.g_PlayerData; on the first two
 * pages it then asks the server for fresh data. Each FriendObj row shows one friend's head, name
 * and time since last login, plus a gift button whose action comes from the friend's flags. Each
 * outgoing request is first checked by CheckActionTask.Check; only SUCCESS sends it, and the other
 * failures become a note.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendObj : GeneralObj
{
    public UILabel m_FriendName;
    public UILabel m_LastPlayTime;
    public GameObject m_BattleBtn;
    public UIButton m_GiftBtn;
    public UISprite m_GifUISprite;
    public GameObject m_DeleteBtn;
    public Transform m_HeadTransform;

    /// <summary>
    /// Which gift request a click sends: FRIEND_GIFT_SEND, FRIEND_GIFT_GET, or 0 when the button is
    /// disabled; set by SetData.
    /// </summary>
    byte GiftBtn_Type;

    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_BattleBtn).onClick = delegate(GameObject go)
        {
            // The battle button only shows a fixed tip text.
            TipWnd.Create(GameDataReader._STRINGDATA_.GetString(230), null);
        };
        UIEventListener.Get(m_GiftBtn.gameObject).onClick = delegate(GameObject go)
        {
            // Any other value of GiftBtn_Type, including 0, does nothing.
            switch (GiftBtn_Type)
            {
                case (byte)DEFINE.FRIEND_FLAG.FRIEND_GIFT_SEND:
                    GiftSend();
                    break;
                case (byte)DEFINE.FRIEND_FLAG.FRIEND_GIFT_GET:
                    GiftGet();                    
                    break;       
            }
        };
        // Deleting asks for confirmation first, with the friend's name put into the prompt text;
        // the request goes out only when the user confirms.
        UIEventListener.Get(m_DeleteBtn).onClick = delegate(GameObject go)
        {
            YesNoWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(115), m_FriendName.text), () =>
            {
                SYRIVO.Network.Protocols.C2B_FriendDelete aprotocols = new SYRIVO.Network.Protocols.C2B_FriendDelete();
                aprotocols.lFriendAid = lFriendAid;
                DEFINE.RESULT aresult = CheckActionTask.Check(GData.g_PlayerData, aprotocols);
                if (aresult == DEFINE.RESULT.SUCCESS)
                {
                    TalvoviaTool.Send(aprotocols);
                }
                else
                {
                    TalvoviaTool.SendNote(aresult);
                }
            });
        };
    }
    //好友赠送
    private void GiftSend()
    {
        SYRIVO.Network.Protocols.C2B_FriendGiftSend aprotocols = new SYRIVO.Network.Protocols.C2B_FriendGiftSend();
        aprotocols.lFriendAid = lFriendAid;
        DEFINE.RESULT aresult = CheckActionTask.Check(GData.g_PlayerData, aprotocols);
        if (aresult == DEFINE.RESULT.SUCCESS)
        {
            TalvoviaTool.Send(aprotocols);
        }
        else
        {
            TalvoviaTool.SendNote(aresult);
        }
    }
    //好友领取
    private void GiftGet()
    {
        SYRIVO.Network.Protocols.C2B_FriendGiftGet aprotocols = new SYRIVO.Network.Protocols.C2B_FriendGiftGet();
        aprotocols.lFriendAid = lFriendAid;
        DEFINE.RESULT aresult = CheckActionTask.Check(GData.g_PlayerData, aprotocols);
        if (aresult == DEFINE.RESULT.SUCCESS)
        {
            TalvoviaTool.Send(aprotocols);
        }
        else
        {
            TalvoviaTool.SendNote(aresult);
        }
    }

    /// <summary>
    /// Account id of the shown friend, used by the delete and gift requests; it stays 0 until
    /// SetData runs.
    /// </summary>
    long lFriendAid;
    public void SetData(SYRIVO.Network.Protocols.DB_FRIEND_DATA aData)
    {
        lFriendAid = aData.lFriendAID;
        m_FriendName.text = aData.pName;
        SoldierObj aObj = CreateObj<SoldierObj>(m_HeadTransform, ObjectReferences.g_SoldierObj);
        aObj.SetData(aData.pHeadPic, aData.cHeadRank);
        aObj.ObjShow(true);

        // Sending takes precedence. If the send flag is clear, the button sends a gift; otherwise,
        // if the get flag is set, it collects one. With neither flag the button is disabled and
        // grayed.
        if (!TalvoviaTool.IsFlag(aData.nFlag, (byte)(DEFINE.FRIEND_FLAG.FRIEND_GIFT_SEND)))
        {
            m_GiftBtn.isEnabled = true;
            m_GifUISprite.Gray(false);
            m_GiftBtn.normalSprite = "154";
            m_GiftBtn.hoverSprite = "154";
            m_GiftBtn.pressedSprite = "155";
            GiftBtn_Type = (byte)DEFINE.FRIEND_FLAG.FRIEND_GIFT_SEND;
        }
        else if (TalvoviaTool.IsFlag(aData.nFlag, (byte)(DEFINE.FRIEND_FLAG.FRIEND_GIFT_GET)))
        {
            m_GiftBtn.isEnabled = true;
            m_GifUISprite.Gray(false);
            m_GiftBtn.normalSprite = "082";
            m_GiftBtn.hoverSprite = "082";
            m_GiftBtn.pressedSprite = "083";
            GiftBtn_Type = (byte)DEFINE.FRIEND_FLAG.FRIEND_GIFT_GET;
        }
        else 
        {
            m_GiftBtn.isEnabled = false;
            m_GifUISprite.Gray(true);
            GiftBtn_Type = (byte)0;
        }

        // Elapsed ticks since the friend's last login, shown in the largest unit that fits: years,
        // days, hours or minutes.
        long aDiffTime = GData.g_PlayerData.GetTime().Ticks - aData.lLoginTime;
        if (aDiffTime >= TimeSpan.TicksPerMillisecond * 1000 * 60 * 60 * 24 * 365)
        {
            // A DateTime built from the elapsed ticks counts from the start of year 1, so Year - 1
            // is the number of whole years passed.
            DateTime aTime = new DateTime(aDiffTime);
            m_LastPlayTime.text = string.Format(GameDataReader._STRINGDATA_.GetString(111), aTime.Year - 1);
        }
        else if (aDiffTime >= TimeSpan.TicksPerMillisecond * 1000 * 60 * 60 * 24)
        {
            // This branch is reached only for less than a year, so DayOfYear - 1 is the number of
            // whole days passed. Example: 3 days 5 hours becomes 4 January 05:00 of year 1, giving
            // 3.
            DateTime aTime = new DateTime(aDiffTime);
            m_LastPlayTime.text = string.Format(GameDataReader._STRINGDATA_.GetString(108), aTime.DayOfYear - 1);
        }
        else if (aDiffTime >= TimeSpan.TicksPerMillisecond * 1000 * 60 * 60)
        {
            // Under one day, so Hour alone is the full hour count.
            DateTime aTime = new DateTime(aDiffTime);
            m_LastPlayTime.text = string.Format(GameDataReader._STRINGDATA_.GetString(109), aTime.Hour);
        }
        else 
        {
            // Under one hour, so Minute is the full minute count, and 0 for less than a minute.
            DateTime aTime = new DateTime(aDiffTime);
            m_LastPlayTime.text = string.Format(GameDataReader._STRINGDATA_.GetString(110), aTime.Minute);
        }
    }
}

public class FriendWnd : GeneralWnd<FriendWnd>
{
    public GameObject m_CloseBtn;
    public GameObject m_AutoGiftBtn;
    public UILabel m_Title;
    public UILabel m_TipLabel;

    public UIGrid m_Grid13;
    public UIGrid m_Grid2;
    public UIScrollView m_ScrollView13;
    public UIScrollView m_ScrollView2;

    /// <summary>
    /// Tab sprites and labels are indexed together, so both arrays must have the same length.
    /// </summary>
    public UISprite[] m_PageSprite = new UISprite[3];
    public Transform[] m_PageLabel = new Transform[3];

    public UIInput m_SearchName;
    public GameObject m_SearchEnterBtn;

    /// <summary>
    /// Current tab: 0 for friends, 1 for random suggestions, 2 for invites; RefreshObj switches on
    /// it.
    /// </summary>
    int m_Page = 0;

    List<FriendObj> m_FriendList = new List<FriendObj>();
    List<FriendInviteObj> m_FriendInviteList = new List<FriendInviteObj>();
    List<FriendInviteRandomObj> m_FriendInviteRandomList = new List<FriendInviteRandomObj>();

    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_CloseBtn).onClick = delegate(GameObject go)
        {
            DestroyWnd();
        };

        UIEventListener.Get(m_AutoGiftBtn).onClick = delegate(GameObject go)
        {
            SYRIVO.Network.Protocols.C2B_FriendGiftAuto aprotocols = new SYRIVO.Network.Protocols.C2B_FriendGiftAuto();
            // The automatic gift check receives the AP missing from the maximum, together with the
            // received and sent gift counts.
            int aNeedAP = GData.g_PlayerData.MaxAP - GData.g_PlayerData.GetAP();
            int aGetFriendGiftNum = GData.g_PlayerData.Get_GetFriendGiftNum();
            int aSendFriendGiftNum = GData.g_PlayerData.Get_SendFriendGiftNum();
            DEFINE.RESULT aresult = CheckActionTask.Check(aNeedAP, aGetFriendGiftNum, aSendFriendGiftNum, aprotocols);
            if (aresult == DEFINE.RESULT.SUCCESS)
            {
                TalvoviaTool.Send(aprotocols);
            }
            else
            {
                TalvoviaTool.SendNote(aresult);
            }
        };

        UIEventListener.Get(m_SearchEnterBtn).onClick = delegate(GameObject go)
        {
            SYRIVO.Network.Protocols.C2B_FriendNameSearch aprotocols = new SYRIVO.Network.Protocols.C2B_FriendNameSearch();
            aprotocols.pName = this.m_SearchName.value;
            DEFINE.RESULT aresult = CheckActionTask.Check(GData.g_PlayerData, aprotocols);
            if (aresult == DEFINE.RESULT.SUCCESS)
            {
                TalvoviaTool.Send(aprotocols);
            }
            else
            {
                // Some result texts take the searched name as a format argument. Those are shown
                // with the name filled in; others go through SendNote.
                string aString = GameDataReader._STRINGDATA_.GetString((uint)aresult);
                if(TalvoviaTool.NeedStringFormat(aString))
                {
                    TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString((uint)aresult), this.m_SearchName.value), null);
                }
                else 
                {
                    TalvoviaTool.SendNote(aresult);
                }
            }
        };

        for (int i = 0; i < m_PageSprite.Length; i++)
        {
            // Copies the loop index so each tab handler keeps its own page number. The for-loop
            // variable is shared by all closures and would equal m_PageSprite.Length by the time
            // of a click.
            int temp = i;
            UIEventListener.Get(m_PageSprite[i].gameObject).onClick = delegate(GameObject go)
            {
                ChangePage(temp);
            };
        }
        // Opening the window always starts on the friends page, which also triggers the first
        // refresh.
        ChangePage(0);
    }

    protected override void RefreshObj()
    {
        base.RefreshObj();
        // All three lists are cleared whatever the page, so rows left by the previously shown tab
        // are removed.
        TalvoviaTool.ClearObj<FriendObj>(m_FriendList);
        TalvoviaTool.ClearObj<FriendInviteObj>(m_FriendInviteList);
        TalvoviaTool.ClearObj<FriendInviteRandomObj>(m_FriendInviteRandomList);

        switch (m_Page)
        {
            case 0:
                
                //我的好友
                foreach (SYRIVO.Network.Protocols.DB_FRIEND_DATA adata in GData.g_PlayerData.GetFriendDatas())
                {
                    // Only friends whose FRIEND_ACTIVE flag is set get a row; the others are
                    // skipped.
                    if (!TalvoviaTool.IsFlag(adata.nFlag, (byte)DEFINE.FRIEND_FLAG.FRIEND_ACTIVE))
                        continue;
                    FriendObj aObj = CreateObj<FriendObj>(m_Grid13.transform, ObjectReferences.g_FriendObj);
                    aObj.SetData(adata);
                    aObj.ObjShow(true);
                    m_FriendList.Add(aObj);
                }

                //刷新面板显示
                m_Title.text = GameDataReader._STRINGDATA_.GetString(71);
                // The tip text receives the friend count and the fixed value 50 as its two
                // arguments.
                m_TipLabel.text = string.Format(GameDataReader._STRINGDATA_.GetString(116), GData.g_PlayerData.GetFriendNum, 50);
                m_AutoGiftBtn.SetActive(true);
                m_SearchName.gameObject.SetActive(false);
                m_SearchEnterBtn.transform.parent.gameObject.SetActive(false);

                //请求界面信息更新
                SYRIVO.Network.Protocols.C2B_FriendRefresh aprotocols = new SYRIVO.Network.Protocols.C2B_FriendRefresh();
                DEFINE.RESULT aresult = CheckActionTask.Check(GData.g_PlayerData, aprotocols);
                if (aresult == DEFINE.RESULT.SUCCESS)
                {
                    TalvoviaTool.Send(aprotocols);
                }

                break;
            case 1:

                // Random suggestions use their own grid, m_Grid2, while friends and invites share
                // m_Grid13.
                foreach (SYRIVO.Network.Protocols.FRIEND_RANDOM_DATA adata in GData.g_PlayerData.GetFriendRandomDatas())
                {
                    FriendInviteRandomObj aObj = CreateObj<FriendInviteRandomObj>(m_Grid2.transform, ObjectReferences.g_FriendInviteRandomObj);
                    aObj.SetData(adata);
                    aObj.ObjShow(true);
                    m_FriendInviteRandomList.Add(aObj);
                }

                //刷新面板显示
                m_Title.text = GameDataReader._STRINGDATA_.GetString(96);
                m_TipLabel.text = string.Format(GameDataReader._STRINGDATA_.GetString(298), m_FriendInviteRandomList.Count.ToString(), 10);
                m_AutoGiftBtn.SetActive(false);
                // The name search box is visible only on this page.
                m_SearchName.gameObject.SetActive(true);
                m_SearchEnterBtn.transform.parent.gameObject.SetActive(true);

                //请求界面信息更新
                SYRIVO.Network.Protocols.C2B_FriendRandomRefresh bprotocols = new SYRIVO.Network.Protocols.C2B_FriendRandomRefresh();
                DEFINE.RESULT bsult = CheckActionTask.Check(GData.g_PlayerData, bprotocols);
                if (bsult == DEFINE.RESULT.SUCCESS)
                {
                    TalvoviaTool.Send(bprotocols);
                }

                break;
            case 2:
                //邀请
                foreach (SYRIVO.Network.Protocols.DB_FRIEND_DATA data in GData.g_PlayerData.GetFriendInviteList())
                {
                    FriendInviteObj aObj = CreateObj<FriendInviteObj>(m_Grid13.transform, ObjectReferences.g_FriendInviteObj);
                    aObj.SetData(data);
                    aObj.ObjShow(true);
                    m_FriendInviteList.Add(aObj);
                }
                //刷新面板显示
                m_Title.text = GameDataReader._STRINGDATA_.GetString(99);
                m_TipLabel.text = string.Format(GameDataReader._STRINGDATA_.GetString(101), m_FriendInviteList.Count.ToString(), 15);
                m_AutoGiftBtn.SetActive(false);
                m_SearchName.gameObject.SetActive(false);
                m_SearchEnterBtn.transform.parent.gameObject.SetActive(false);
                break;
        }

        // Both grids are repositioned, since either may have just been emptied.
        m_Grid13.Reposition();
        m_Grid2.Reposition();
    }

    /// <summary>
    /// Resets both scroll views to their start, so a newly chosen tab is not shown already
    /// scrolled.
    /// </summary>
    private void GridReposition()
    {
        m_ScrollView13.ResetPosition();
        m_ScrollView2.ResetPosition();
    }

    public override void Refresh()
    {
        RefreshObj();
    }

    protected override void IniTransform()
    {
        base.IniTransform();
        transform.localPosition = new Vector3(0.0f, 0.0f, -2000.0f);
    }
    
    /// <summary>
    /// Marks the chosen tab as active: its sprite moves forward to z -6 with sprite "263" and its
    /// label is centred. Other tabs get z -1, sprite "264" and a label shifted by 16.5. It then
    /// rebuilds the rows and resets scrolling, in that order, so the reset applies to the new rows.
    /// </summary>
    void ChangePage(int page)
    {
        m_Page = page;
        for (int i = 0; i < m_PageSprite.Length; i++)
        {
            if (i == page)
            {
                Vector3 aPos = m_PageSprite[i].transform.localPosition;
                m_PageSprite[i].transform.localPosition = new Vector3(aPos.x, aPos.y, -6);
                m_PageSprite[i].spriteName = "263";
                m_PageLabel[i].localPosition = new Vector3(0, 0, -1);
            }
            else 
            {
                Vector3 aPos = m_PageSprite[i].transform.localPosition;
                m_PageSprite[i].transform.localPosition = new Vector3(aPos.x, aPos.y, -1);
                m_PageSprite[i].spriteName = "264";
                m_PageLabel[i].localPosition = new Vector3(16.5f, 0, -1);
            }
        }

        Refresh();
        GridReposition();
    }
}
