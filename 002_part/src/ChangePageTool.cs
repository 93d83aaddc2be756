/*
 * Splits a list pulled from a data source into pages of a fixed size and builds one display object
 * per item on the current page. Refresh and DesignationPage fetch the list again, recount the
 * pages and clamp the page number; SetPage then clears the previous objects and creates new ones
 * through the creator delegate. ChangePage steps one page and wraps past either end, and does
 * nothing when there is at most one page. m_Datas is filled only by CalculatePage, so Refresh or
 * DesignationPage must run before the first ChangePage.
 */
using System;
using System.Collections.Generic;
using System.Linq;


[System.Serializable]
public class ChangePageTool<T1, T2> where T2 : GeneralObj
{

    protected readonly Func<List<T1>> m_DataSource;
    protected List<T1> m_Datas;
    protected readonly Func<T1,T2> m_ObjCreater;
    protected List<T2> m_Objs = new List<T2>();
    public int m_nNowPage { get; protected set; }
    public int m_nMaxPageNum { get; protected set; }
    protected readonly int m_NumPrePage;
    public List<T2> m_ObjsList { get { return m_Objs; } }

    public ChangePageTool(Func<List<T1>> aDataSource, Func<T1,T2> aObjCreater,int nNumPrePage)
    {
        m_NumPrePage = nNumPrePage;
        m_DataSource = aDataSource;
        m_ObjCreater = aObjCreater;
    }

    public virtual void ChangePage(bool bNext) // true next , false previous
    {
        if (m_nMaxPageNum <= 1)
            return;
        int nPageId = m_nNowPage + (bNext ? 1 : -1);
        ClampPage(ref nPageId);
        SetPage(nPageId);
    }

    public virtual void ClampPage_Refresh()
    {
        if (m_nNowPage == 0)
            m_nNowPage = 1;
        if (m_nNowPage > m_nMaxPageNum)
            m_nNowPage = m_nMaxPageNum;
    }
    protected virtual void CalculatePage()
    {
        m_Datas = m_DataSource();
        int nRemainder = 0;
        // Rounds up: 25 items at 10 per page give 2 remainder 5, so 3 pages; an empty list still
        // counts as 1 page.
        int nPageNum = Math.DivRem(m_Datas.Count, m_NumPrePage, out nRemainder);
        m_nMaxPageNum = nPageNum + (nRemainder > 0 ? 1 : 0);
        if (m_nMaxPageNum < 1)
            m_nMaxPageNum = 1;
    }

    /// <summary>
    /// Wraps instead of clamping: with 3 pages, page 4 becomes 1 and page 0 becomes 3.
    /// </summary>
    protected virtual void ClampPage(ref int nPage)
    {
        if (nPage > m_nMaxPageNum)
            nPage = 1;
        else if (nPage < 1)
            nPage = m_nMaxPageNum;
    }

    public virtual void Refresh()
    {
        CalculatePage();
        ClampPage_Refresh();
        SetPage(m_nNowPage);
    }

    public virtual void DesignationPage(int nPage)
    {
        CalculatePage();
        m_nNowPage = nPage;
        ClampPage_Refresh();
        SetPage(m_nNowPage);
    }

    protected virtual void SetPage(int nPage)
    {
        var tks = m_Datas.Skip((nPage-1) * m_NumPrePage).Take(m_NumPrePage);

        TalvoviaTool.ClearObj(m_Objs);
        foreach (T1 tk in tks)
        {
            m_Objs.Add(m_ObjCreater(tk));
        }

        m_nNowPage = nPage;
    }
}
