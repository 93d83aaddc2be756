/*
 * Lists every possible reward of a gashapon with its chance. GashaponDetailsWnd looks up the
 * gashapon's box and sums all entry weights. It then creates one GashaponDetailObj per entry,
 * passing the total so each row can turn its weight into a percentage.
 */
using System;
using UnityEngine;

public class GashaponDetailObj : GeneralObj
{
    public UILabel Name;
    public UILabel Prob;
    public Transform ObjParent;

    public event System.Action m_Event;

    protected override void Ini()
    {
        base.Ini();
    }

    public void SetData(GameDataReader.BoxData boxData, int nTotalProb)
    {
        Obj pObj = CreateObj<Obj>(ObjParent, ObjectReferences.g_Obj);
        Name.text = pObj.SetByBoxData(boxData, pObj);

        // Weight as a percentage rounded to two decimals; for example, weight 15 out of a total of
        // 400 shows 3.75%.
        Prob.text = (System.Math.Round((float)boxData.m_nProb / (float)nTotalProb * 100.0f, 2) + "%");
        if (pObj != null)
        {
            pObj.ObjShow(true);
        }
    }

    /// <summary>
    /// Forwards a click to any subscribers of m_Event and does nothing if there are none.
    /// </summary>
    public void ClickEvent(GameObject go)
    {
        if (m_Event != null)
        {
            m_Event();
        }
    }

    protected override void IniTransform()
    {
        transform.localPosition = new Vector3(0f, 0f, -10);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }
}

public class GashaponDetailsWnd : GeneralWnd<GashaponDetailsWnd>
{
    public UILabel TitleText;
    public UIScrollView scrollview;
    public UIGrid m_Grid;
    public GameObject m_CloseBtn;

    protected override void Ini()
    {
        base.Ini();

        UIEventListener.Get(m_CloseBtn).onClick = delegate(GameObject go)
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("receive");
            DestroyWnd();
        };
    }

    public void SetData(UInt32 ukey)
    {
        GameDataReader._GASHAPON_ aGashapon = GameDataReader.XmlData<UInt32, GameDataReader._GASHAPON_>.GetData(ukey);
        GameDataReader._OPENBOX_ aOpenBoxData = GameDataReader.XmlData<UInt32, GameDataReader._OPENBOX_>.GetData(aGashapon.m_BoxID);

        int nTotalProb = 0;
        aOpenBoxData.BoxList.ForEach((r) =>
        {
            nTotalProb += r.m_nProb;
        });

        // A zero total leaves the list empty, which also keeps the rows from dividing by zero.
        if (nTotalProb == 0)
        {
            return;
        }

        foreach (GameDataReader.BoxData aBoxData in aOpenBoxData.BoxList)
        {
            GashaponDetailObj aObj = CreateObj<GashaponDetailObj>(m_Grid.transform, ObjectReferences.g_GashaponDetailObj);
            aObj.SetData(aBoxData, nTotalProb);
            aObj.ObjShow(true);
        }

    }

    protected override void IniTransform()
    {
        transform.localPosition = new Vector3(0, 0, -1500.0f);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }
}
