/*
 * Builds a popup listing what the player just received. Create instantiates the window under the
 * main panel and wires its close and OK buttons. The CreateObj overloads and the CreateObj_
 * methods each add grid entries for mechs, equipment, items or positive currency amounts, and
 * ReadyShowObj shows the result. The calls must come in that order: Create, then any number of
 * CreateObj calls, then ReadyShowObj. If nothing was added, ReadyShowObj destroys the window
 * instead of showing it.
 */
using UnityEngine;
using GameDataReader;
using DEFINE;
using System.Collections.Generic;
using System.Linq;
using SYRIVO.Network.Protocols;

/***********************************************************************/
/// <summary>
/// 功能：獲得道具View
/// </summary>
/***********************************************************************/
public class GetTipWnd : GeneralWnd<GetTipWnd>
{
    public UIGrid m_Grid;
    public UILabel m_Title;
    public GameObject m_Close;
    public GameObject m_OKBtn;

    public static GetTipWnd Create()
    {
        // The buttons are wired here rather than in Ini. Close and OK both destroy the window and
        // differ only in the sound they play.
        GetTipWnd aWnd = GeneralWnd<GetTipWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/GetTipWnd/GetTipWnd");
        UIEventListener.Get(aWnd.m_Close).onClick = (go) => { AudioManager.g_Self.PlaySound("receive"); aWnd.DestroySelf(); };
        UIEventListener.Get(aWnd.m_OKBtn).onClick = (go) => { AudioManager.g_Self.PlaySound("general_click"); aWnd.DestroySelf(); };
        return aWnd;
    }

    public void ReadyShowObj()
    {
        // With no entries the window destroys itself, so a reward with nothing to list raises no
        // popup.
        if (m_Grid.GetChildList().Count <= 0)
        {
            DestroySelf();
            return;
        }
        // String 392 is formatted with the entry count; three entries pass 3.
        m_Title.text = _STRINGDATA_.GetString(392, m_Grid.GetChildList().Count);
        ObjShow(true);
    }

    public void CreateObj(params DB_MECH_DATA[] data)
    {
        foreach (DB_MECH_DATA d in data)
        {
            GetTipObj obj = CreateObj<GetTipObj>(m_Grid.transform, ObjectReferences.g_GetTipObj);
            obj.SetData(d);
            obj.ObjShow(true);
        }
    }

    public void CreateObj(params DB_EQUIP_DATA[] data)
    {
        List<_EQUIP_> xmlList = new List<_EQUIP_>();
        foreach (DB_EQUIP_DATA d in data)
        {
            // Removed equipment and ids with no table entry are skipped, so the grid can end up
            // with fewer entries than were passed.
            if (d.bRemove)
                continue;
            _EQUIP_ xml = XmlData<uint, _EQUIP_>.GetData(d.uXID);
            if (xml == null)
                continue;
            xmlList.Add(xml);
        }
        // Entries are created highest rank first. OrderByDescending is stable, so equal ranks keep
        // the order they were passed in.
        foreach (_EQUIP_ xml in xmlList.OrderByDescending(x => x.eRank))
        {
            GetTipObj obj = CreateObj<GetTipObj>(m_Grid.transform, ObjectReferences.g_GetTipObj);
            obj.SetData(xml);
            obj.ObjShow(true);
        }
    }

    public void CreateObj(params DB_ITEM_DATA[] data)
    {
        foreach (DB_ITEM_DATA d in data)
        {
            //  用以差分是否需要走創建UI
            if (d.nNum <= GData.g_PlayerData.GetItemNum(d.uXID))
                continue;
            // An entry is created only when d.nNum is greater than the count the player holds. For
            // example, 5 against 3 held makes an entry, while 3 against 3 makes none.
            GetTipObj obj = CreateObj<GetTipObj>(m_Grid.transform, ObjectReferences.g_GetTipObj);
            obj.SetData(d);
            obj.ObjShow(true);
        }
    }

    public void CreateObj_Steel(int num)
    {
        // A zero or negative amount adds nothing. The tech point, medal and point methods below
        // use the same rule.
        if (num <= 0)
            return;
        GetTipObj obj = CreateObj<GetTipObj>(m_Grid.transform, ObjectReferences.g_GetTipObj);
        obj.SetSteel(num);
        obj.ObjShow(true);
    }

    public void CreateObj_TechPoint(int num)
    {
        if (num <= 0)
            return;
        GetTipObj obj = CreateObj<GetTipObj>(m_Grid.transform, ObjectReferences.g_GetTipObj);
        obj.SetTechPoint(num);
        obj.ObjShow(true);
    }

    public void CreateObj_Medal(int num)
    {
        if (num <= 0)
            return;
        GetTipObj obj = CreateObj<GetTipObj>(m_Grid.transform, ObjectReferences.g_GetTipObj);
        obj.SetMedal(num);
        obj.ObjShow(true);
    }

    public void CreateObj_Point(int num)
    {
        if (num <= 0)
            return;
        GetTipObj obj = CreateObj<GetTipObj>(m_Grid.transform, ObjectReferences.g_GetTipObj);
        obj.SetPoint(num);
        obj.ObjShow(true);
    }

    protected override void IniTransform()
    {
        transform.localPosition = new Vector3(0, 0, -2100);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }
}
