/*
 * Runs the exchange shop window in two stages. Ini gathers the cost types found in the exchange
 * table and adds one button per type to part A. Clicking a button sets m_NeedType and calls
 * SetStore, which builds tabs for the page types sold for that cost, creates a paging tool fed by
 * GetResources, and slides from part A to part B. A tab click sets m_PageType and jumps back to
 * page 1. The return button in part B destroys the tabs and entries, clears the paging tool and
 * reopens part A. GetResources drops offers whose exchange limit is used up, so they leave the
 * list on refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GameDataReader;
using SYRIVO.Network.Protocols;

public class ExchangeWnd : GeneralWnd<ExchangeWnd>
{
    //UI
    public Transform m_Info;//大框
    public UISprite m_InfoBg;
    public UISprite m_Bg;//背景
    public GameObject m_LeftBtn;//左箭頭
    public GameObject m_RightBtn;//右箭頭
    public UILabel m_PageLabel;//排數
    public UIGrid m_Grid;//程式生成的部分
    /// <summary>
    /// Created in SetStore and set to null once part B has slid out; Refresh uses it without a null
    /// check, while RefreshObj returns early when it is null.
    /// </summary>
    ChangePageTool<_EXCHANGE_, ExchangeObj> m_ChangePageTool;

    public UIGrid m_WndTypeTransform;//購買類型(上方)子物件生成點
    public UIGrid m_WndNeedTypeTransform;//需求類型(左方)子物件生成點

    public Transform m_NpcTransform;
    public TweenPosition m_NpcTweenPosition;

    public UIScrollView m_ScrollView;
    public TweenPosition m_PartA;
    public TweenPosition m_PartB;

    public UISprite m_SaleOut;//缺貨

    /// <summary>
    /// The tab now selected; SelectWndTypeObj compares it by reference to skip reloading the same
    /// tab.
    /// </summary>
    WndTypeObj m_WndTypeObj;
    /// <summary>
    /// Filled once in Ini; each entry's owned amount is updated every time part A finishes sliding
    /// in.
    /// </summary>
    public List<WndNeedTypeObj> wndNeedTypeObjList = new List<WndNeedTypeObj>(); //拿來影響現有數量
    DEFINE.BOX_TYPE m_NeedType;

    DEFINE.BOX_TYPE_EXCHANGE m_PageType;

    public uint MechStrID
    {
        get { return strID[2]; }
    }
    public DEFINE.BOX_TYPE_EXCHANGE PageType
    {
        get { return m_PageType; }
    }
    public WndTypeObj WndTypeObj
    {
        get { return m_WndTypeObj; }
    }

    Vector3 vOn = new Vector3(0, +0, 0);           //將背景位移至螢幕可視區的向量
    Vector3 vOff = new Vector3(0, -614, 0);           //將背景脫離螢幕可視區的向量
    Vector3 vOpen_NPC = new Vector3(-13, +0, -1400);//將NPC位移至螢幕可視區的向量
    Vector3 vClose_NPC = new Vector3(-700, +0, -1400);//將NPC脫離螢幕可視區的向量

    /// <summary>
    /// Indexed in step with aPageTypeOrder in SetStore, so both arrays must keep the same order and
    /// length.
    /// </summary>
    uint[] strID = { 386, 77, 387, 78, 388, 390, 391 };

    /// <summary>
    /// Returns true when obj is already selected, so the tab handler skips the reload. Otherwise it
    /// unselects the old tab, selects obj and returns false; Select gets false only on the very
    /// first selection, when no tab was selected before.
    /// </summary>
    bool SelectWndTypeObj(WndTypeObj obj)
    {
        if (m_WndTypeObj == obj)
            return true;

        bool bIsNull = m_WndTypeObj == null;

        if (!bIsNull)
            m_WndTypeObj.UnSelect();
        m_WndTypeObj = obj;
        m_WndTypeObj.Select(!bIsNull);

        return false;
    }

    List<_EXCHANGE_> GetResources()
    {
        // Keeps offers that match both the current page type and cost type and still have uses
        // left. A limit of 0 always passes, and with limit 5 an offer drops out once the player's
        // count reaches 5. The paging tool calls this, so the list follows whatever m_PageType and
        // m_NeedType hold at that moment.
        List<_EXCHANGE_> list = XmlData<uint, _EXCHANGE_>.m_Datas.Values.Where(tar => tar.m_PageType == m_PageType &&
                                                                                      (tar.m_nExchangeLimit == 0 ||
                                                                                       tar.m_nExchangeLimit >
                                                                                       GData.g_PlayerData.GetExchangeDataNum(
                                                                                           tar.id)) &&
                                                                                      tar.m_eNeedType == m_NeedType)
            .
            ToList();

        return (list);
    }

    protected override void Ini()
    {
        base.Ini();

        m_Bg.LoadIcon("ResDATA/BG/", "4", "bg", true);

        //npc
        Npc.Create("6", m_NpcTransform, false);

        //購買類型物件
        List<DEFINE.BOX_TYPE> aNeedTypes = new List<DEFINE.BOX_TYPE>();
        // Gathers distinct cost types in table order; unsupported types are skipped.
        foreach (var exchange in XmlData<uint, _EXCHANGE_>.m_Datas.Values)
        {
            if (aNeedTypes.Contains(exchange.m_eNeedType))
                continue;
            if (exchange.m_eNeedType != DEFINE.BOX_TYPE.POINT && exchange.m_eNeedType != DEFINE.BOX_TYPE.STEEL &&
                exchange.m_eNeedType != DEFINE.BOX_TYPE.TECH_PIONT && exchange.m_eNeedType != DEFINE.BOX_TYPE.MEDAL &&
                exchange.m_eNeedType != DEFINE.BOX_TYPE.ITEM)
                continue;
            aNeedTypes.Add(exchange.m_eNeedType);
        }

        // Sets the button order on screen no matter what order the table uses; a type with no
        // offers gets no button.
        DEFINE.BOX_TYPE[] aNeedTypeOrder = {
            DEFINE.BOX_TYPE.POINT,
            DEFINE.BOX_TYPE.MEDAL,
            DEFINE.BOX_TYPE.STEEL,
            DEFINE.BOX_TYPE.TECH_PIONT,
            DEFINE.BOX_TYPE.ITEM
        };

        for (int i = 0; i < aNeedTypeOrder.Length; i++)
        {
            if (!aNeedTypes.Contains(aNeedTypeOrder[i]))
                continue;

            // Copied into a local inside the loop so each delegate keeps its own type; reading
            // aNeedTypeOrder[i] inside the delegate would see i after the loop ended.
            DEFINE.BOX_TYPE type = aNeedTypeOrder[i];
            WndNeedTypeObj obj = WndNeedTypeObj.Create(type, m_WndNeedTypeTransform.transform, delegate()
            {
                m_NeedType = type;
                SetStore(); //生成兌換物
            });
            wndNeedTypeObjList.Add(obj);
        }
        // Part A is shown once the cost buttons exist, so its slide-in callback can update every
        // one of them.
        isOpenPartA(true);
    }

    void SetStore() //生成兌換物(物件生成)
    {
        DEFINE.BOX_TYPE_EXCHANGE[] aPageTypeOrder = {
            DEFINE.BOX_TYPE_EXCHANGE.ITEM,
            DEFINE.BOX_TYPE_EXCHANGE.STEEL,
            DEFINE.BOX_TYPE_EXCHANGE.TECH_PIONT,
            DEFINE.BOX_TYPE_EXCHANGE.EQUIP,
            DEFINE.BOX_TYPE_EXCHANGE.MEDAL,
            DEFINE.BOX_TYPE_EXCHANGE.POINT,
            DEFINE.BOX_TYPE_EXCHANGE.MECHANIC
        };                                                                   //空白為不生成             
        DEFINE.BOX_TYPE_EXCHANGE[] haveSales = GetHaveSale(m_NeedType);      //要生成的東西

        List<WndTypeObj> wndTypeObjList = new List<WndTypeObj>();
        for (int i = 0; i < aPageTypeOrder.Length; i++)
        {
            // Local copy for the same capture reason as in Ini.
            DEFINE.BOX_TYPE_EXCHANGE Pagetype = aPageTypeOrder[i];
            if (!haveSales.Contains(Pagetype))
                continue;
            WndTypeObj obj = WndTypeObj.Create(
                GameDataReader._STRINGDATA_.GetString(strID[i]), m_WndTypeTransform.transform,
                delegate(WndTypeObj temWndTypeObj)
                {
                    if (SelectWndTypeObj(temWndTypeObj))
                        return;
                    m_PageType = Pagetype;
                    isKeepCurrentPage(false);
                });
            wndTypeObjList.Add(obj);
        }

        //ChangePageTool 請搜尋
        m_ChangePageTool = new ChangePageTool<_EXCHANGE_, ExchangeObj>(GetResources, CreateObj, 8);
        // Reads index 0 directly, so the chosen cost type must yield at least one tab. The
        // simulated click selects the first tab and loads page 1 through isKeepCurrentPage.
        wndTypeObjList[0].ClickEventBtn();

        // Handlers are assigned with =, so entering SetStore again replaces them instead of adding
        // more.
        UIEventListener.Get(m_LeftBtn).onClick = delegate(GameObject go)
        {
            ChangePage(false);
        };
        UIEventListener.Get(m_RightBtn).onClick = delegate(GameObject go)
        {
            ChangePage(true);
        };

        m_WndTypeTransform.Reposition();
        isOpenPartA(false);
        isOpenPartB(true);

    }

    public override void Refresh()
    {
        base.Refresh();
        // The label shows the page out of the total, e.g. "2/5".
        m_ChangePageTool.DesignationPage(m_ChangePageTool.m_nNowPage);  //為了解決部分分頁未關閉  
        m_PageLabel.text = m_ChangePageTool.m_nNowPage + "/" + m_ChangePageTool.m_nMaxPageNum;
        m_Grid.Reposition();
    }

    protected override void RefreshObj()
    {
        base.RefreshObj();
        // RefreshObj can arrive while part A is showing and no paging tool exists; the method
        // returns then.
        if (m_ChangePageTool == null)
            return;
        Debug.LogError("RefreshObj");
        m_ChangePageTool.Refresh();
        m_PageLabel.text = m_ChangePageTool.m_nNowPage + "/" + m_ChangePageTool.m_nMaxPageNum;
        m_Grid.Reposition();
    }

    /// <summary>
    /// Factory handed to the paging tool; each entry is parented under m_Grid and filled from its
    /// exchange row.
    /// </summary>
    ExchangeObj CreateObj(_EXCHANGE_ exchange)
    {
        ExchangeObj obj = CreateObj<ExchangeObj>(m_Grid.transform, ObjectReferences.g_ExchangeObj);
        obj.SetData(exchange);
        obj.ObjShow();
        return obj;
    }

    public void isOpenPartA(bool open)
    {
        if (open)
        {
            // The old return button is destroyed first so only one exists. In part A its action
            // goes back to the main screen, while part B sets its own action.
            if (GeneralWnd<ReturnBtn>.g_Self != null)
                GeneralWnd<ReturnBtn>.DestroyWnd();
            ReturnBtn.Create(this.transform, delegate()
            {
                MainScreen.OpenDefaultWnd();
            }, false);

            m_NpcTweenPosition.SetByTime(vClose_NPC, vOpen_NPC, 0.6f, null);

            m_PartA.gameObject.SetActive(true);
            // Owned amounts are refreshed only after the slide-in finishes, not when it starts.
            m_PartA.SetByTime(vOff, vOn, 0.2f, delegate()
            {
                foreach (WndNeedTypeObj obj in wndNeedTypeObjList)
                {
                    obj.UpdateOwnNeedValue();
                }
                m_PartA.gameObject.SetActive(false);
                m_PartA.gameObject.SetActive(true);
            });
        }
        else
        {
            // The NPC leaves over 0.8 s while part A slides out in 0.2 s.
            m_NpcTweenPosition.SetByTime(vOpen_NPC, vClose_NPC, 0.8f, null);
            m_PartA.SetByTime(vOn, vOff, 0.2f, delegate()
            {
                m_PartA.gameObject.SetActive(false);
            });            
        }
    }

    public void isOpenPartB(bool open)
    {
        if (open)
        {
            if (GeneralWnd<ReturnBtn>.g_Self != null)
                GeneralWnd<ReturnBtn>.DestroyWnd();
            // In part B, return reverses the stage change: it reopens part A and closes part B.
            ReturnBtn.Create(this.transform, delegate()
            {
                isOpenPartA(true);
                isOpenPartB(false);
            }, false);
            m_PartB.gameObject.SetActive(true);
            m_PartB.SetByTime(vOff, vOn, 0.2f, delegate()
            {
                m_PartB.gameObject.SetActive(false);
                m_PartB.gameObject.SetActive(true);
            });
        }
        else
        {
            // Cleanup runs in the tween callback, after the slide-out ends. It destroys the
            // entries and tabs and clears the paging tool, so the next SetStore starts empty.
            m_PartB.SetByTime(vOn, vOff, 0.2f, delegate()
            {
                if (m_ChangePageTool != null)
                {
                    foreach (ExchangeObj obj in m_ChangePageTool.m_ObjsList)
                    {
                        obj.DestroySelf();
                    }
                }
                foreach (Transform temTransform in m_WndTypeTransform.GetChildList())
                {
                    Destroy(temTransform.gameObject);
                }
                m_ChangePageTool = null;
                m_PartB.gameObject.SetActive(false);
            });
        }
    }

    void ChangePage(bool bNext)
    {
        m_ChangePageTool.ChangePage(bNext);
        m_Grid.Reposition();
        // The label is updated after the page change so it shows the new page number.
        m_PageLabel.text = m_ChangePageTool.m_nNowPage + "/" + m_ChangePageTool.m_nMaxPageNum;        
    }

    /// <summary>
    /// True re-shows the current page through Refresh; false jumps to page 1, which is used on a
    /// tab switch. Either way the sold-out marker shows when the shown page has no entries.
    /// </summary>
    public void isKeepCurrentPage(bool bValue)
    {
        if (bValue)
        {
            Refresh();
        }
        else
        {
            m_ChangePageTool.DesignationPage(1);
            m_PageLabel.text = m_ChangePageTool.m_nNowPage + "/" + m_ChangePageTool.m_nMaxPageNum;
            m_Grid.Reposition();
        }
        m_SaleOut.gameObject.SetActive(m_ChangePageTool.m_ObjsList.Count < 1);
    }

    /// <summary>
    /// Returns each distinct page type in table order among offers with the given cost type, or an
    /// empty array when there is none.
    /// </summary>
    public DEFINE.BOX_TYPE_EXCHANGE[] GetHaveSale(DEFINE.BOX_TYPE NeedType)
    {
        List<DEFINE.BOX_TYPE_EXCHANGE> list = new List<DEFINE.BOX_TYPE_EXCHANGE>();
        foreach (var exchange in XmlData<uint, _EXCHANGE_>.m_Datas.Values)
        {
            if (exchange.m_eNeedType != NeedType)
                continue;
            if (!list.Contains(exchange.m_PageType))
                list.Add(exchange.m_PageType);
        }
        return list.ToArray();
    }
}
