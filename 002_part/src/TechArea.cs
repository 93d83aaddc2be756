/*
 * Builds one page of tech icons and slides it in and out for TechWnd paging. TechWnd sets the page
 * with SetData before showing the area, and RefreshObj creates a TechObj for each tech ID that
 * falls in that page. Drags on an item are forwarded to TechWnd.ChangePageCheck. Clicking an item
 * opens a TechSubWnd, which later Refresh calls update. MoveOut hands paging back to TechWnd
 * before destroying the area.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TechArea : GeneralObj
{
    public Transform m_Particle;
    public UISprite m_Bg;
    public UIGrid m_Grid;
    public TweenPosition m_TweenPosition;

    private TechSubWnd m_TechSubWnd;
    private List<TechObj> m_TechList = new List<TechObj>();
    private uint m_Target;

    /// <summary>
    /// 1-based page number. Page p covers tech IDs above (p-1)*7 up to and including p*7.
    /// </summary>
    private int m_Page;

    public TechArea()
    {}

    protected override void Ini()
    {
        base.Ini();

        m_Bg.LoadIcon("ResDATA/BG/", "5", "bg");
    }

    protected override void RefreshObj()
    {
        base.RefreshObj();

        TalvoviaTool.ClearObj(m_TechList);
        var aList = GetSource();

        for (int i = 0; i < aList.Count; i++)
        {
            // The page is chosen by ID value, not by list position: page 2 keeps IDs 8 to 14
            // whatever order the keys come in.
            if (aList[i] > (m_Page - 1) * 7 && aList[i] <= m_Page * 7)
            {
                var aObj = CreateTechObj(aList[i]);
                m_TechList.Add(aObj);

                UIEventListener.Get(aObj.gameObject).onDrag += delegate (GameObject go, Vector2 v2)
                {
                    GeneralWnd<TechWnd>.g_Self.ChangePageCheck(v2);
                };
            }
        }
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine(ParticlePlayer.PlayEff("20020", m_Particle, new Vector3(0f, 0f, 0f), true));
    }

    public override void Refresh()
    {
        base.Refresh();

        RefreshObj();
        if (m_TechSubWnd != null)
            m_TechSubWnd.Refresh();
    }

    public void SetData(int page)
    {
        m_Page = page;
    }

    private List<uint> GetSource()
    {
        return GameDataReader._TECH_.m_Datas.Keys.ToList<uint>();
    }

    private TechObj CreateTechObj(uint aSource)
    {
        var aObj = CreateObj<TechObj>(m_Grid.transform, "ResGUI/TechWnd/TechObj");
        aObj.ResolveObject(aSource);
        aObj.ObjShow(true);

        UIEventListener.Get(aObj.gameObject).onClick = delegate(GameObject go)
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            var aSubWnd = GeneralWnd<TechSubWnd>.Create(GeneralWnd<GameMainObj>.g_Self.m_MainPanel.transform, "ResGUI/TechWnd/TechSubWnd");
            aSubWnd.SetData(aSource);
            aSubWnd.ObjShow(true);
            // Keeping the latest sub window lets Refresh update it after an upgrade changes the
            // data.
            m_TechSubWnd = aSubWnd;
        };

        return aObj;
    }

    public void MoveIn(bool next)
    {
        if (next)
            m_TweenPosition.SetByTime(new Vector3(m_Bg.width, 0f, 0f), new Vector3(0f, 0f, 0f), 0.7f, null);
        else
            m_TweenPosition.SetByTime(new Vector3(-m_Bg.width, 0f, 0f), new Vector3(0f, 0f, 0f), 0.7f, null);
    }

    public void MoveOut(bool next)
    {
        // The tween runs for 0.7 s over one background width. Only its completion re-enables
        // TechWnd paging, so no new swipe starts while the old page is still sliding.
        if (next)
            m_TweenPosition.SetByTime(new Vector3(0f, 0f, 0f), new Vector3(-m_Bg.width, 0f, 0f), 0.7f, () => { GeneralWnd<TechWnd>.g_Self.SetReady(true); DestroySelf(); });
        else
            m_TweenPosition.SetByTime(new Vector3(0f, 0f, 0f), new Vector3(m_Bg.width, 0f, 0f), 0.7f, () => { GeneralWnd<TechWnd>.g_Self.SetReady(true); DestroySelf(); });
    }
}
