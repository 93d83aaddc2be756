/*
 * Mech management screen. A row of five slot objects shows the mechs set in slots 1 to 5, and a
 * paged grid of eight cells lists every owned mech. Clicking a slot or a cell opens the shared
 * MechWndBtnGroup, whose action button calls ClickMechObj(long) to check and send C2B_SetMech.
 * SetMechCallBack then moves the slot view and redraws the page. Cells queue newly flagged mechs,
 * and the return button reports them as read.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

using SYRIVO.Network.Protocols;

public class MechWnd : GeneralWnd<MechWnd>
{
    public UnityEngine.GameObject m_LeftBtn;
    public UnityEngine.GameObject m_RightBtn;
    public UISprite m_Bg;
    public UILabel m_PageLabel;
    public UIGrid m_MechObjGrid;
    public UIGrid m_SetMechObjGrid;
    // 特效 位置
    public System.Collections.Generic.List<UnityEngine.Transform> m_ParticlesTransform;
    // ==================================================

    List<SetMechobj> m_SetMechObjCol = new List<SetMechobj>();
    /// <summary>
    /// Pages through GetResources eight entries at a time, building each cell with CreateObj.
    /// </summary>
    ChangePageTool<DB_MECH_DATA, MechObj> m_ChangePageTool;

    // 機體 RedPoint 
    private List<DB_MECH_DATA> NewMechBeRead = new List<DB_MECH_DATA>();

    protected override void Ini()
    {
        base.Ini();
        // Set BG
        m_Bg.LoadIcon("ResDATA/BG/", "6", "bg",true);


        // Return
        var t_Btn = ReturnBtn.Create(transform, MainScreen.OpenDefaultWnd, new Vector3(-455, -230, -200), false);
        // Flags are reported only on leaving through the return button, so red points stay lit for
        // the whole visit.
        t_Btn.AddEvent(UpdateMechWndflagBeRead);


        // SetMech
        for (byte i = 1; i <= 5; ++i)
        {
            // An empty slot leaves uid at 0, so SetUID draws the empty look and the button group
            // refuses to open.
            long uid;
            GData.g_PlayerData.m_UseingMechs.TryGetValue(i, out uid);

            var obj = CreateObj<SetMechobj>(m_SetMechObjGrid.transform, ObjectReferences.g_SetMechObj);
            obj.SetIndex(i);
            obj.SetUID(uid);
            // The handler reads obj.m_lUID at click time, so the menu follows whatever mech the
            // slot holds after later SetUID calls.
            UIEventListener.Get(obj.m_EventBtn).onClick = delegate(GameObject go)
            {
                MechWndBtnGroup.Create(obj.m_BtnGroupTransform, obj.m_lUID, ClickMechObj);
            };
            obj.ObjShow(true);
            m_SetMechObjCol.Add(obj);
        }
        m_SetMechObjGrid.Reposition();



        // ChangPageTool
        m_ChangePageTool = new ChangePageTool<DB_MECH_DATA, MechObj>(GetResources, CreateObj, 8);
        UIEventListener.Get(m_LeftBtn).onClick = delegate(GameObject go)
        {
            ChangePage(false);
        };
        UIEventListener.Get(m_RightBtn).onClick = delegate(GameObject go)
        {
            ChangePage(true);
        };
        UIEventListener.Get(m_Bg.gameObject).onClick = delegate(GameObject go)
        {
            GeneralWnd<MechWndBtnGroup>.DestroyWnd();
        };
        m_ChangePageTool.Refresh();

        foreach (var item in m_ParticlesTransform)
        {
            ParticlePlayer.PlayEffect("20043", item, new Vector3(0, 0, -1));
        }

        Countdown.Set(gameObject, 3f, delegate {
            ParticlePlayer.PlayEffect("20042", transform, new Vector3(0, 0, -1));
        });
    }

    // 機體存檔
    void UpdateMechWndflagBeRead()
    { 
        if (NewMechBeRead.Count == 0)
            return;


        // 不存在 DB裡面 代表解體
        List<long> disassembleList = new List<long> ();
        // A queued mech that is missing from player data was disassembled, so its uid is dropped;
        // for example, queued uids 11, 12 and 13 with 12 gone send [11, 13].
        foreach (var item in NewMechBeRead) {
            DB_MECH_DATA mech = GData.g_PlayerData.GetMech (item.lUID);
            if (mech == null) {
                disassembleList.Add (item.lUID) ;
            }
        }


        C2B_UpdateMechWndNewFlag sendData = new C2B_UpdateMechWndNewFlag();
        sendData.Mech_lUIDs = NewMechBeRead.ConvertAll(x => { return x.lUID; }).Except(disassembleList).ToArray();
        var CheckResult = CheckActionTask.Check(GData.g_PlayerData, sendData);
        if (CheckResult == DEFINE.RESULT.SUCCESS)
        {
            TalvoviaTool.Send(sendData);
        }
        else
        {
            TalvoviaTool.SendNote(CheckResult);
        }
    }

    public void AddNewMechBeRead(DB_MECH_DATA mech)
    {
        // Matching is by uid rather than by reference, so a newer record for the same mech is not
        // queued twice.
        if (NewMechBeRead.ConvertAll(x => { return x.lUID; }).Contains(mech.lUID) == false)
        {
            NewMechBeRead.Add(mech);
        }
    }
    // =============================================

    protected override void RefreshObj()
    {
        base.RefreshObj();

        // 刷新顯示
        Refresh();
    }
    public override void Refresh()
    {
        base.Refresh();

        // Rebuilds the current page in place, so SELECT markers and costs follow slot changes
        // without moving the page.
        m_ChangePageTool.DesignationPage(m_ChangePageTool.m_nNowPage);
        m_MechObjGrid.Reposition();
    }

    // 取得N頁內的資料
    List<DB_MECH_DATA> GetResources()
    {
        // The order follows dictionary enumeration; no sort is applied here.
        return GData.g_PlayerData.m_MechDatas.Values.ToList();
    }
    // 創造POOL物件 並填入資料分配EventDelegate
    MechObj CreateObj(DB_MECH_DATA mech)
    {
        var obj = CreateObj<MechObj>(m_MechObjGrid.transform, ObjectReferences.g_MechObj);
        UIEventListener.Get(obj.m_EventBtn).onClick = delegate(GameObject go)
        {
            ClickMechObj(obj, mech);
        };
        obj.SetData(mech, true);
        obj.ObjShow(true);

        return obj;
    }

    void ClickMechObj(MechObj mechObj, DB_MECH_DATA mech)
    {
        GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
        MechWndBtnGroup.Create(mechObj.m_BtnGroupTransform, mech.lUID, ClickMechObj);
    }
    // Action
    void ClickMechObj(long lUID)
    {
        C2B_SetMech sendData = new C2B_SetMech();
        sendData.lUID = lUID;

        var CheckResult = CheckActionTask.Check(GData.g_PlayerData, sendData);
        if (CheckResult == DEFINE.RESULT.SUCCESS)
        {
            TalvoviaTool.Send(sendData);
        }
        else
        {
            TalvoviaTool.SendNote(CheckResult);
            return;
        }
    }
    // 換頁
    void ChangePage(bool bNext)
    {
        m_ChangePageTool.ChangePage(bNext);
        m_MechObjGrid.Reposition();
        m_PageLabel.text = m_ChangePageTool.m_nNowPage + "/" + m_ChangePageTool.m_nMaxPageNum;
    }
    // CallBack
    public void SetMechCallBack(DB_MECH_DATA mech)
    {
        // A positive cSet means the mech entered slot cSet. Otherwise it left, so the slot holding
        // its uid is cleared with the leave animation.
        if (mech.cSet > 0)
        {
            var t_Slot = m_SetMechObjCol.Find(r => r.m_cIndex == mech.cSet);
            t_Slot.SetUID(mech.lUID, true);
        }
        else
        {
            var t_Obj = m_SetMechObjCol.Find(r => r.m_lUID == mech.lUID);
            t_Obj.SetUID(0, true);
        }

        Refresh();
    }

    public MechObj GetMechObj(int num)
    {
        // Returns null for an index past the cells on the current page.
        return m_ChangePageTool.m_ObjsList.Count > num ? m_ChangePageTool.m_ObjsList[num] : null;
    }
}
