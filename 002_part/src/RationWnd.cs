/*
 * Shows the player's draw groups one per page. The player can swipe between pages, drag down to
 * draw, or pay to reset the current group, and the window animates the result. GetResources keeps
 * the draw-group ids that also have a record in the player's data, CalculatePage and SetPage turn
 * them into pages, and the single live RationArea in m_Target shows the current record. Three
 * flags, m_IsDrawing, m_IsReseting and m_IsChangePage, block each action while another is running.
 * A draw clears its flag through the area's end event, a reset through RefreshObj, and a page
 * change when its move-in finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYRIVO.Network.Protocols;
using GameDataReader;
using UnityEngine;


public class RationWnd : GeneralWnd<RationWnd>
{
    public UISprite m_Bg;

    public TweenPosition m_TweenPos1;
    public TweenPosition m_TweenPos2;
    public TweenPosition m_TweenPos3;

    public GameObject m_DrawBtn;
    public GameObject m_ResetBtn;
    public GameObject m_ChangePageBtn;

    private ParticleSystem m_ParticleSystemDraw;

    private bool m_IsDrawing;
    private bool m_IsReseting;

    /// <summary>
    /// Draw-group ids for the pages, in the order Intersect yields them; page n shows the id at
    /// index n-1.
    /// </summary>
    private List<byte> m_Datas;
    /// <summary>
    /// Area for the current page; its cType is the group sent with draw and reset requests, and
    /// RefreshParticle reads its record.
    /// </summary>
    private RationArea m_Target;

    protected int m_NumPrePage;

    private List<byte> GetResources()
    {
        // Intersect keeps only group ids present both in the config and in the player's draw
        // records, and it drops duplicates.
        return GameDataReader._DRAW_.GetGroupIDs.Intersect(GData.g_PlayerData.m_DrawCardRecordDatas.Keys).ToList<byte>();
    }

    private RationArea CreateObj(DB_DRAWRECORD_DATA aRecord)
    {
        var area = GeneralObj.CreateObj<RationArea>(this.transform, "ResGUI/RationWnd/RationArea");
        // Every created area gets this handler, so any area's draw end clears the drawing state
        // and rebuilds the window.
        area.m_DrawEndEvent += DrawEnd;
        area.Refresh(aRecord);
        area.ObjShow(true);

        return area;
    }

    private void DrawEnd()
    {
        m_IsDrawing = false;
        RefreshObj();
    }

    protected override void Ini()
    {
        base.Ini();
        m_Bg.LoadIcon("ResDATA/BG/", "4", "bg", true);
        ReturnBtn.Create(transform, MainScreen.OpenDefaultWnd, false);

        // A horizontal drag over 10 units turns the page; dragging left (negative x) goes to the
        // next page, dragging right to the previous one.
        UIEventListener.Get(m_ChangePageBtn).onDrag = (go, v2) =>
        {
            if (Math.Abs(v2.x) > 10)
            {
                ChangePage(v2.x < 0);
            }
        };

        //抽取武器
        UIEventListener.Get(m_DrawBtn).onDrag = (go, v2) =>
        {
            if (m_IsDrawing)
            {
                return;
            }
            if (m_IsReseting)
            {
                return;
            }
            if (m_IsChangePage)
            {
                return;
            }
            // Only a downward drag over 10 units draws. The flag is set before the check so
            // further drag events cannot send a second request, and after a send it stays set
            // until the area raises its draw end event.
            if (v2.y < -10)
            {
                m_IsDrawing = true;
                C2B_Draw protocolData = new C2B_Draw();
                protocolData.cDrawType = m_Target.cType;

                DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, protocolData);
                if (DEFINE.RESULT._SUCCESS == result)
                {
                    TalvoviaTool.Send(protocolData);
                }
                else
                {
                    TalvoviaTool.SendNote(result);
                    m_IsDrawing = false;
                }
            }
        };

        //重置
        UIEventListener.Get(m_ResetBtn).onClick = (go) =>
        {
            if (m_IsDrawing)
            {
                return;
            }
            if (m_IsReseting)
            {
                return;
            }
            if (m_IsChangePage)
            {
                return;
            }

            AudioManager.g_Self.PlaySound("general_click");
            // Set before the dialog opens; the cancel branch, a failed check or the next
            // RefreshObj clears it.
            m_IsReseting = true;

            string aStr = string.Empty;
            _DRAW_.DrawGroupData aData = _DRAW_.GetGroupData(m_Target.cType);
            // Only point and steel costs build a prompt; any other cost type leaves the dialog
            // text empty. Coin prices are read from the shop entry whose id is the reset value.
            switch (aData.m_eResetCostType)
            {
                case DEFINE.COST_TYPE.STEEL:
                    aStr = _STRINGDATA_.GetString(180, aData.m_nResetValue);
                    break;
                case DEFINE.COST_TYPE.POINT:
                    aStr = _STRINGDATA_.GetString(181, (int)_SHOP_.GetData((uint)aData.m_nResetValue).fPrice);
                    break;
            }

            YesNoWnd.Create(
                aStr,
                 () =>
                 {
                     C2B_PointRefreshDrawRecord protocolData = new C2B_PointRefreshDrawRecord();
                     protocolData.cType = m_Target.cType;

                     DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, protocolData);
                     if (DEFINE.RESULT._SUCCESS == result)
                     {
                         TalvoviaTool.Send(protocolData);
                     }
                     else
                     {
                         TalvoviaTool.SendNote(result);
                         m_IsReseting = false;
                     }
                 }, () =>
                 {
                     m_IsReseting = false;
                 },
                 "general_click"
                );
        };
        // Starts on the first page; RefreshObj's call to SetPage then creates the area for it.
        m_nNowPage = 1;
    }

    /// <summary>
    /// Rebuilds the page list from current data and redraws the current page. It then rewinds the
    /// two result tweens, restarts the idle one and ends any reset in progress.
    /// </summary>
    protected override void RefreshObj()
    {
        base.RefreshObj();

        RefreshPage();

        m_TweenPos1.ResetToBeginning();
        m_TweenPos2.ResetToBeginning();
        m_TweenPos3.gameObject.SetActive(true);
        m_TweenPos3.Play(true);

        m_IsReseting = false;

        RefreshParticle(true);
    }

    /// <summary>
    /// The idle tween is hidden and the other two run; when the first one finishes, entry nIndex is
    /// shown on the area. The draw hint particle is removed meanwhile.
    /// </summary>
    public void ResultShow(int nIndex)
    {
        m_TweenPos1.m_CallBackOnce = () =>
            {
                m_Target.Show(nIndex);
            };
        AudioManager.g_Self.PlaySound("slot");
        m_TweenPos3.gameObject.SetActive(false);
        m_TweenPos1.Play(true);
        m_TweenPos2.Play(true);

        RefreshParticle(false);
    }


    public int m_nNowPage { get; protected set; }
    public int m_nMaxPageNum { get; protected set; }
    private bool m_IsChangePage { get; set; }

    public void ChangePage(bool bNext)
    {
        if (m_IsDrawing)
        {
            return;
        }
        if (m_IsReseting)
        {
            return;
        }
        if (m_nMaxPageNum <= 1)
        {
            return;
        }
        if (m_IsChangePage)
        {
            return;
        }
        m_IsChangePage = true;

        // ClampPage wraps around: with 3 pages, moving next from page 3 gives page 1, and moving
        // back from page 1 gives page 3.
        int nNewPage = m_nNowPage + (bNext ? 1 : -1);
        ClampPage(ref nNewPage);

        SetPage(nNewPage, bNext);

        RefreshParticle(true);
    }

    private void RefreshPage()
    {
        CalculatePage();
        SetPage(m_nNowPage, true);
    }

    private void CalculatePage()
    {
        m_Datas = GetResources();

        int remainder = 0;
        // Dividing by 1 means one group per page, so the remainder is always 0 and the page count
        // equals the group count.
        int num = Math.DivRem(m_Datas.Count, 1, out remainder);
        m_nMaxPageNum = num + (remainder > 0 ? 1 : 0);
    }

    private void ClampPage(ref int nPage)
    {
        if (nPage > m_nMaxPageNum)
        {
            nPage = 1;
        }
        else if (nPage < 1)
        {
            nPage = m_nMaxPageNum;
        }
    }

    private void SetPage(int nPage, bool bNext)
    {
        // Requires a group at index nPage-1; with no groups at all, First throws.
        byte aSDID = m_Datas.Skip(nPage - 1).Take(1).First();
        DB_DRAWRECORD_DATA aRecord = GData.g_PlayerData.GetDrawRecord(aSDID);

        // The same page (a refresh) reuses the current area or creates the first one. A different
        // page slides the old area out in the direction of travel and a new one in from the other
        // side, and only the end of that move-in clears m_IsChangePage.
        if (m_nNowPage == nPage)
        {
            if (m_Target == null)
            {
                m_Target = CreateObj(aRecord);
            }
            else
            {
                m_Target.Refresh(aRecord);
                m_Target.ObjShow(true);
            }
            m_IsChangePage = false;
        }
        else
        {
            if (m_Target != null)
            {
                m_Target.MoveOut(bNext);
            }
            m_Target = CreateObj(aRecord);
            m_Target.MoveIn(!bNext, () =>
            {
                m_IsChangePage = false;
            });
        }
        // Updated last, because the comparison above needs the previous page number.
        m_nNowPage = nPage;
    }

    private void RefreshParticle(bool needParticle)
    {
        // Any earlier particle is destroyed first, so at most one exists; passing false only
        // removes it.
        if (m_ParticleSystemDraw != null)
        {
            UnityEngine.Object.Destroy(m_ParticleSystemDraw.gameObject);
        }
        if (!needParticle)
            return;

        // The hint shows only while the current group's record holds fewer than 3 draw indexes. It
        // is placed 17 units below the draw button at z -10 from it and parented to the button so
        // it moves with it.
        if (GData.g_PlayerData.GetDrawRecord(m_Target.cType).nDrawIndexs.Length < 3)
        {
            m_ParticleSystemDraw = (UnityEngine.Object.Instantiate(Resources.Load("Partical/20017/20017", typeof(GameObject)), m_DrawBtn.transform.position + new Vector3(0.0f, -17.0f, -10f), m_DrawBtn.transform.rotation) as GameObject).GetComponent<ParticleSystem>();
            m_ParticleSystemDraw.gameObject.transform.parent = m_DrawBtn.transform;
            ParticleRenderer.AddParticleRenderMain(m_ParticleSystemDraw.gameObject);
            m_ParticleSystemDraw.Play();
        }
    }
}
