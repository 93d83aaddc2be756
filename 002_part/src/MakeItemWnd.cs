/*
 * Builds the manufacturing screen, which has a paged grid of craftable items and a grid of
 * machines, each showing one running job. MakeItemWnd.RefreshObj rebuilds the machine row from
 * player data and calls MachineObj.SetData on each machine, which stores the job's uid, finish
 * time and total duration. MachineObj.Ini starts its countdown from the stored finish time, so the
 * countdown only reflects the job if SetData has filled those fields before Ini runs. Item clicks
 * open a quantity picker, and cancel and buy actions send requests only after a local
 * CheckActionTask validation passes. RefreshByParticle plays a finish effect on a matched machine
 * and then runs a callback through Countdown.
 */
using System.Collections.Generic;
using GameDataReader;
using UnityEngine;
using System;
using System.Linq;
using SYRIVO.Network.Protocols;

public partial class MachineObj : GeneralObj
{
    public UIButton m_EventBtn;
    public GameObject m_CancelBtn;
    public Transform m_IconTransform;
    public UILabel m_TimeCountDown;
    public UISprite m_PercentageBar;
    public Transform m_ParticleTransform;

    /// <summary>
    /// Ini creates this effect stopped and plays it only when the countdown ends. Finish destroys
    /// it.
    /// </summary>
    ParticleSystem m_ReadyParticle;

    /// <summary>
    /// Both times are DateTime ticks of 100 ns, as SetData's 10000000L factor shows. m_lTarget is
    /// the machine record's uid, used by the cancel and click requests.
    /// </summary>
    long m_lFinishTime;
    long m_lMaxTime;
    long m_lTarget;

    protected override void Ini()
    {
        base.Ini();
        // The effect is created at the anchor's pose and parented to it so it follows the anchor.
        // It is stopped at once so it stays hidden until the job is ready.
        m_ReadyParticle = (Instantiate(Resources.Load("Partical/20013/20013", typeof(GameObject)),
                    m_ParticleTransform.transform.position,
                    m_ParticleTransform.transform.rotation) as GameObject).GetComponent<ParticleSystem>();
        m_ReadyParticle.transform.parent = m_ParticleTransform.transform;
        m_ReadyParticle.Stop();
        ParticleRenderer.AddParticleRenderMain(m_ReadyParticle.gameObject);

        UIEventListener.Get(m_CancelBtn).onClick = delegate(GameObject go)
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("receive");
            // The cancel request is built only after the player confirms. If CheckActionTask
            // rejects it, the result is shown as a note and nothing is sent.
            YesNoWnd.Create(GameDataReader._STRINGDATA_.GetString(94),
                        delegate()
                        {
                            C2B_CancelManufacture sendData = new C2B_CancelManufacture();
                            sendData.lUID = m_lTarget;
                            DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, sendData);
                            if (result == DEFINE.RESULT.RESULT_SUCCESS)
                            {
                                TalvoviaTool.Send(sendData);
                            }
                            else
                            {
                                TalvoviaTool.SendNote(result);
                            }
                        }, null, "general_click");
        };

        UIEventListener.Get(m_EventBtn.gameObject).onClick = delegate(GameObject go)
        {
            // The machine's uid is passed as a one-element array.
            ClickEvent(new long[] { m_lTarget });
        };

        // Sets the in-progress look: a zeroed time label, a full bar and sprites 249/250. The
        // countdown's end callback swaps these for sprites 251/252.
        m_TimeCountDown.text = "00:00:00";
        m_PercentageBar.fillAmount = 1f;
        m_EventBtn.normalSprite = "249";
        m_EventBtn.hoverSprite = "250";
        m_EventBtn.pressedSprite = "250";
        m_EventBtn.disabledSprite = "249";

        m_CancelBtn.SetActive(true);

        // Remaining time is the finish ticks minus the player's current time in ticks. UpdateTime
        // is the per-update callback. The end callback hides cancel, shows string 241, fills the
        // bar and starts the ready effect.
        Countdown.Set(gameObject, m_lFinishTime - GData.g_PlayerData.GetTime().Ticks, delegate()
        {
            m_CancelBtn.SetActive(false);
            m_EventBtn.normalSprite = "251";
            m_EventBtn.hoverSprite = "252";
            m_EventBtn.pressedSprite = "252";
            m_EventBtn.disabledSprite = "251";

            m_TimeCountDown.text = GameDataReader._STRINGDATA_.GetString(241);
            m_PercentageBar.fillAmount = 1f;

            m_ReadyParticle.Play();
        }, UpdateTime);
    }

    void UpdateTime(Countdown countdown)
    {
        // Remaining ticks are shown as a clock time, so 900,000,000 ticks (90 s) displays
        // "00:01:30". The bar shows the fraction done: with 600 s total and 150 s left, the fill
        // is 1 - 0.25 = 0.75.
        m_TimeCountDown.text = new DateTime(countdown.m_lRTime).ToString("HH:mm:ss");
        m_PercentageBar.fillAmount = 1f - (float)countdown.m_lRTime / (float)m_lMaxTime;
    }

    public void SetData(DB_MACHINE_DATA aData)
    {
        var itemData = XmlData<uint, _ITEM_>.GetData(aData.uXID);
        // With an unknown item id, no icon is made and the timing fields keep their previous
        // values.
        if (itemData == null)
            return;
        var obj = CreateObj<Obj>(m_IconTransform, ObjectReferences.g_Obj);
        obj.SetData(itemData);
        obj.m_Num.text = aData.nNum.ToString();
        obj.ObjShow(true);

        // Total duration is seconds per item times count, in ticks. For example, nNeedTime 30 and
        // nNum 4 give 120 s, or 1,200,000,000 ticks.
        m_lMaxTime = itemData.nNeedTime * aData.nNum * 10000000L;
        m_lFinishTime = aData.lFinishTime;
        m_lTarget = aData.lUID;
    }

    public long m_Uid { get { return m_lTarget; } }

    public void Finish()
    {
        // Swaps the ready effect for the one-shot "20014" effect at the same anchor.
        Destroy(m_ReadyParticle.gameObject);
        StartCoroutine(ParticlePlayer.PlayEff("20014",
                m_ParticleTransform,
                new Vector3(0, 0, 0), true));
    }
}

public class MakeItemWnd : GeneralWnd<MakeItemWnd>
{
    public UISprite m_Bg;

    public UIGrid m_Grid;
    /// <summary>
    /// Pages _ITEM_.g_MakeItems nine per page, building each entry with CreatItemObj.
    /// </summary>
    ChangePageTool<_ITEM_, Obj> m_ChangePageTool;
    public UILabel m_PageNum;


    /// <summary>
    /// 瞄具机器相关
    /// </summary>
    public UIGrid m_MachineGrid;
    public UILabel m_MachineNum;
    public GameObject m_BuyMachineBtn;
    /// <summary>
    /// Holds only the machines currently shown. RefreshObj clears and rebuilds it, and
    /// RefreshByParticle searches it.
    /// </summary>
    List<MachineObj> m_MachineList = new List<MachineObj>();

    public GameObject m_LeftBtn;
    public GameObject m_RightBtn;

    protected override void Ini()
    {
        base.Ini();
        ReturnBtn.Create(transform, delegate()
        {
            MainScreen.OpenDefaultWnd();
        });

        m_Bg.LoadIcon("ResDATA/BG/", "4", "bg", true);

        m_ChangePageTool = new ChangePageTool<_ITEM_, Obj>(GetSource, CreatItemObj, 9);

        Npc.Create("6", transform);

        UIEventListener.Get(m_LeftBtn).onClick = delegate(GameObject go)
        {
            ChangePage(false);
        };
        UIEventListener.Get(m_RightBtn).onClick = delegate(GameObject go)
        {
            ChangePage(true);
        };
        UIEventListener.Get(m_BuyMachineBtn).onClick = delegate(GameObject go)
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("gold");
            // The prompt shows shop entry 4's price cast to int. On confirm, one unit of that
            // entry is requested after the same local check.
            YesNoWnd.Create(GameDataReader._STRINGDATA_.GetString(95, (int)XmlData<uint, _SHOP_>.GetData(4).fPrice),
                delegate()
                {
                    C2B_BuyShop sendData = new C2B_BuyShop();
                    sendData.nNum = 1;
                    sendData.uXid = 4;
                    DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, sendData);
                    if (result == DEFINE.RESULT.RESULT_SUCCESS)
                    {
                        TalvoviaTool.Send(sendData);
                    }
                    else
                    {
                        TalvoviaTool.SendNote(result);
                    }
                }, null, "general_click");
        };

        GeneralWnd<AudioManager>.g_Self.PlaySound("interface_makeitemwnd");
    }

    void ChangePage(bool bNext)
    {
        // The pager swaps the page's objects, and the grid is repositioned so the new entries are
        // laid out. The label reads current/max, for example "2/5".
        m_ChangePageTool.ChangePage(bNext);
        m_Grid.Reposition();
        m_PageNum.text = m_ChangePageTool.m_nNowPage + "/" + m_ChangePageTool.m_nMaxPageNum;
    }

    protected override void RefreshObj()
    {
        base.RefreshObj();
        m_ChangePageTool.Refresh();
        m_PageNum.text = m_ChangePageTool.m_nNowPage + "/" + m_ChangePageTool.m_nMaxPageNum;

        int nCount = 0;
        TalvoviaTool.ClearObj(m_MachineList);
        foreach (var machine in GData.g_PlayerData.GetMachineDatas())
        {
            // Records with uXID 0 are skipped and not counted, so the label compares filled slots
            // with MaxMachine.
            if (machine.uXID == 0)
                continue;
            var obj = CreateObj<MachineObj>(m_MachineGrid.transform, ObjectReferences.g_MachineObj);
            obj.SetData(machine);
            obj.ObjShow(true);
            nCount++;

            m_MachineList.Add(obj);
        }
        m_MachineNum.text = nCount + "/" + GData.g_PlayerData.MaxMachine;

        m_Grid.Reposition();
        m_MachineGrid.Reposition();
    }
    public override void Refresh()
    {
        base.Refresh();
        RefreshObj();
    }

    List<_ITEM_> GetSource()
    {
        return _ITEM_.g_MakeItems;
    }

    Obj CreatItemObj(_ITEM_ aSource)
    {
        var obj = CreateObj<Obj>(m_Grid.transform, ObjectReferences.g_Obj);
        obj.SetData(aSource);
        // The number label on an item shows its steel cost, not a stack count.
        obj.m_Num.text = aSource.nNeedSteel.ToString();
        obj.ObjShow(true);

        UIEventListener.Get(obj.m_EventBtn).onClick = delegate(GameObject go)
        {
            ClickObj(aSource);
        };
        return obj;
    }
    void ClickObj(_ITEM_ aSource)
    {
        // The confirm callback sends the manufacture request for the chosen count. The other two
        // callbacks format the cost and time preview for that count.
        SelectNumWnd.Create(SelectNumWnd.SelectNumType.MAKE, aSource.id, 1, 10, 1, delegate(int nNum)
        {
            C2B_ManufactureItem sendData = new C2B_ManufactureItem();
            sendData.uXID = aSource.id;
            sendData.nNum = nNum;
            DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, sendData);
            if (result == DEFINE.RESULT.RESULT_SUCCESS)
            {
                TalvoviaTool.Send(sendData);
            }
            else
            {
                TalvoviaTool.SendNote(result);
            }
        },
        delegate(int nNum)
        {
            // Steel cost is cut by the DA_ZAO_SHE_BEI tech percentage and truncated. For example,
            // 50 steel × 3 with 20 gives 150 × 0.8 = 120.
            return ((int)(aSource.nNeedSteel * nNum * ((100f - GData.g_PlayerData.m_TechEff[DEFINE.TECH_TYPE.DA_ZAO_SHE_BEI]) / 100f))).ToString();
        },
        delegate(int nNum)
        {
            // Time is count × seconds per item in ticks, cut by the DA_ZAO_JI_XIE percentage. For
            // example, 2 × 60 s with 25 gives 90 s, shown as "00:01:30".
            long t = nNum * aSource.nNeedTime * 10000000L;
            t = (long)(t * ((100f - GData.g_PlayerData.m_TechEff[DEFINE.TECH_TYPE.DA_ZAO_JI_XIE]) / 100f));
            return new DateTime(t).ToString("HH:mm:ss");
        });
    }

    public List<MachineObj> GetMachineList { get { return m_MachineList; } }

    public void RefreshByParticle(Action action, params long[] Uid)
    {
        // Only the first machine whose uid is in Uid plays its finish effect, because the loop
        // breaks there.
        foreach (var node in m_MachineList)
        {
            if (Uid.Contains(node.m_Uid))
            {
                node.Finish();
                break;
            }
        }

        // The action runs through Countdown with 0.31f whether or not a machine matched.
        Countdown.Set(this.gameObject, 0.31f, action);
    }
}
