/*
 * Runs the inventory window. Two tab buttons switch it between items and equipment by swapping
 * three delegates: the list source, the cell factory and the count text. A shared ChangePageTool,
 * fifteen cells per page, calls back into these delegates. Each refresh rebuilds the page and
 * re-clicks the cell at m_SelectIndex, so the detail panel, icon and selector follow it, then
 * updates the page and count labels. Use, sell, bulk sell and lock actions read the record in
 * m_SelectData, build a request and check it with CheckActionTask against local player data. They
 * send it only on success and otherwise show the returned error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SYRIVO.Network;
using Protocols = SYRIVO.Network.Protocols;
using UnityEngine;

/// <summary>
/// 物品界面
/// 
/// 描述:道具界面
/// </summary>
public class ItemWnd : GeneralWnd<ItemWnd>
{
    /// <summary>
    /// 背景
    /// </summary>
    public UISprite m_Bg;
    /// <summary>
    /// 物品 UIGrid
    /// </summary>
    public UIGrid m_Grid;
    /// <summary>
    /// 物品名字Label
    /// </summary>
    public UILabel m_ItemName;
    /// <summary>
    /// 物品注释Label
    /// </summary>
    public UILabel m_ItemComment;
    /// <summary>
    /// 物品数量Label
    /// </summary>
    public UILabel m_ItemNum;
	/// <summary>
    /// 翻页工具
    /// </summary>
    private ChangePageTool<SYRIVO.Network.ProBase.ProtocolBase, Obj> m_ChangePageTool;
    /// <summary>
    /// 页数 UILabel
    /// </summary>
    public UILabel m_PageNum;
    /// <summary>
    /// 右翻按钮
    /// </summary>
    public GameObject m_RightPage;
    /// <summary>
    /// 左翻按钮
    /// </summary>
    public GameObject m_LeftPage;
    /// <summary>
    /// ObjLess transform
    /// </summary>
    public Transform m_IconTransform;
	/// <summary>
    /// Objless对象
    /// </summary>
    private Obj m_Obj;
    /// <summary>
    /// 使用道具按钮 父节点
    /// </summary>
    public GameObject m_UseItemBtnParent;
    /// <summary>
    /// 出售道具按钮父节点
    /// </summary>
    public GameObject m_SellItemBtnParent;
    /// <summary>
    /// 出售装备按钮父节点
    /// </summary>
    public GameObject m_SellEquipBtnParent;
    /// <summary>
    /// 使用物品按钮
    /// </summary>
    public GameObject m_UseItemBtn;
    /// <summary>
    /// 出售物品按钮
    /// </summary>
    public GameObject m_SellItemBtn;
    /// <summary>
    /// 出售装备按钮
    /// </summary>
    public GameObject m_SellEquipBtn;
    /// <summary>
    /// 批量出售按钮
    /// </summary>
    public GameObject m_PluralSellBtn;
    /// <summary>
    /// 锁定装备按钮
    /// </summary>
    public GameObject m_LockEquipBtn;
    /// <summary>
    /// 解锁装备按钮
    /// </summary>
    public GameObject m_unLockEquipBtn;
    /// <summary>
    /// 排序按钮
    /// </summary>
    public GameObject m_ArrangeBtn;
    /// <summary>
    /// 使用道具Label
    /// </summary>
    public UILabel m_UseItemLabel;
	/// <summary>
    /// 选中框
    /// </summary>
    private Selector m_SelectTarget;

    /// <summary>
    /// 选中的物品数据
    /// </summary>
    private SYRIVO.Network.ProBase.ProtocolBase m_SelectData;
    /// <summary>
    /// 类型按钮 UIGrid
    /// </summary>
    public UIGrid m_WndTypeTransform;
    /// <summary>
    /// 装备属性
    /// </summary>
    public GameObject m_EquipComment;

    /// <summary>
    /// 装备Limit
    /// </summary>
    public UILabel[] m_Limit;

    /// <summary>
    /// 属性数量
    /// </summary>
    public UILabel[] m_Status;

    /// <summary>
    /// 物品下标
    /// </summary>
    public int m_SelectIndex = 0;

    /// <summary>
    /// 选中的类型按钮
    /// </summary>
    private WndTypeObj m_WndTypeObj;

    /// <summary>
    /// 得到的背包物品Source
    /// </summary>
    Func<List<SYRIVO.Network.ProBase.ProtocolBase>> m_GetSource;
    /// <summary>
    /// 创建物品Obj的调用接口
    /// </summary>
    Func<SYRIVO.Network.ProBase.ProtocolBase, Obj> m_CreateObj;
    /// <summary>
    /// 获得物品数量的接口
    /// </summary>
    Func<string> m_GetNumString;

    /// <summary>
    /// 是否新手引导
    /// </summary>
    private bool m_Beginer = false;

    /// <summary>
    /// 道具读取状态列表
    /// </summary>
    List<Protocols.DB_ITEM_DATA> NewItemBeRead = new List<SYRIVO.Network.Protocols.DB_ITEM_DATA>();

    /// <summary>
    /// 装备读取状态列表
    /// </summary>
    List<Protocols.DB_EQUIP_DATA> NewEquipBeRead = new List<SYRIVO.Network.Protocols.DB_EQUIP_DATA>();

    /// <summary>
    /// 新手引导
    /// </summary>
    public void SetBeginer()
    {
        // Only read by the fragment branch of UseItem, which copies it into the request's
        // bBeginer.
        m_Beginer = true;
    }
    /// <summary>
    /// Moves tab selection to obj and returns true when obj was already the selected tab, so tab
    /// handlers can skip rebuilding the list. The previous tab is unselected first; the very first
    /// selection passes false to Select and later ones pass true.
    /// </summary>
    bool SelectWndTypeObj(WndTypeObj obj)
    {
        if (m_WndTypeObj == obj)
            return true;

        bool bFirstSelecte = m_WndTypeObj == null;
        if (!bFirstSelecte)
            m_WndTypeObj.UnSelect();
        m_WndTypeObj = obj;
        m_WndTypeObj.Select(!bFirstSelecte);
        return false;
    }

    #region //初始化

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Ini()
    {
        base.Ini();
        #region 锁定解锁装备按钮
        // Both handlers act on m_SelectData, and LockEquip does nothing unless an equipment record
        // is selected; ClickObj for equipment decides which button of the pair is visible.
        UIEventListener.Get(m_LockEquipBtn).onClick =
            (go)=>
            {
                GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
                LockEquip(true);
            };
        UIEventListener.Get(m_unLockEquipBtn).onClick =
            (go) =>
            {
                GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
                LockEquip(false);
            };
        #endregion
        #region 道具
        // Kept in a variable because its handler is invoked with a null argument at the end of Ini
        // to build the first view. That call must follow the creation of m_ChangePageTool, since
        // the handler ends in isKeepCurrentPage, which uses the tool.
        WndTypeObj itemWndTypeObj = WndTypeObj.Create(
                    GameDataReader._STRINGDATA_.GetString(155),
                    m_WndTypeTransform.transform,
                    (obj) =>
                    {
                        // Clicking the already active tab returns here, leaving the current page
                        // and delegates untouched.
                        if (SelectWndTypeObj(obj))
                            return;
                        m_GetNumString = GetItemString;
                        // The page tool runs this lambda on every refresh, so the arrange and bulk
                        // sell buttons are hidden again each time the item list is fetched.
                        m_GetSource =
                            () =>
                            {
                                m_ArrangeBtn.SetActive(false);
                                m_PluralSellBtn.SetActive(false);
                                // Pairs each owned item with its table record only to drop
                                // fragment items, then keeps the protocol records; every owned
                                // uXID is expected to have an item table record.
                                List<Protocols.DB_ITEM_DATA> Itemlist = GData.g_PlayerData.m_ItemDatas.Values.Select(
                                    tar =>
                                    {
                                        return new
                                        {
                                            tar = tar,
                                            XmlData = GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(tar.uXID)
                                        };
                                    }).Where(
                                    a => a.XmlData.m_ItemType != DEFINE.ITEM_TYPE.ITEM_TYPE_FRAGMENT)
                                    .Select(a => a.tar).ToList();
                                // Ascending lUID gives the same order for the same set of items,
                                // so page contents and m_SelectIndex line up across refreshes.
                                Itemlist = Itemlist.OrderBy(x => x.lUID).ToList();

                                // Upcasts to the protocol base type the page tool is declared
                                // with; m_CreateObj casts back.
                                return Itemlist.ConvertAll(x => x as SYRIVO.Network.ProBase.ProtocolBase);
                            };
                        m_CreateObj =
                                (rData) =>
                                {
                                    Protocols.DB_ITEM_DATA source = rData as Protocols.DB_ITEM_DATA;
                                    return CreatItemObj(source);
                                };
                        // The item tab shows the use and sell groups with sell shifted left and
                        // hides the equipment buttons; ClickObj later hides use and recenters sell
                        // for types that cannot be used.
                        m_UseItemBtnParent.SetActive(true);
                        m_SellItemBtnParent.SetActive(true);
                        m_SellItemBtnParent.transform.localPosition = new Vector3(-60f, 0f, 0f);
                        m_SellEquipBtnParent.SetActive(false);
                        m_LockEquipBtn.SetActive(false);
                        m_unLockEquipBtn.SetActive(false);
                        m_UseItemLabel.text = GameDataReader._STRINGDATA_.GetString(105);

                        //刷新调用Refresh()时，不保持当前页，其他调用时保持当前页刷新
                        isKeepCurrentPage(false);
                    });
        #endregion
        #region 装备
        WndTypeObj.Create(
                    GameDataReader._STRINGDATA_.GetString(156),
                    m_WndTypeTransform.transform,
                    (obj) =>
                    {
                        if (SelectWndTypeObj(obj))
                            return;
                        
                        // The equipment tab turns arrange and bulk sell on once per tab switch,
                        // whereas the item source turns them off on every fetch.
                        m_ArrangeBtn.SetActive(true);
                        m_PluralSellBtn.SetActive(true);
                        m_GetNumString = GetEquipString;
                        m_GetSource =
                            () =>
                            {                              
                                List<Protocols.DB_EQUIP_DATA> Equiplist = 
                                    GData.g_PlayerData.m_EquipDatas.Values.Select(tar=>tar).ToList();
                                
                                // The sort choice is stored per server, so with server_id 7 the
                                // key read is "eq_arrange7". A missing key gives 0, which is cast
                                // to the arrange enum, and a value matching no case leaves the
                                // list in dictionary order.
                                int server_id = PlayerPrefs.GetInt("server_id", 0);
                                int ArrangeType = PlayerPrefs.GetInt("eq_arrange" + server_id, 0);
                                switch ((DEFINE.EQ_ITEM_ARRANGE)ArrangeType)
                                {
                                    // Descending lUID puts the highest lUID first.
                                    case DEFINE.EQ_ITEM_ARRANGE.TIME:
                                        {   
                                            Equiplist = Equiplist.OrderByDescending(x => x.lUID).ToList();
                                        }
                                        break;
                                    case DEFINE.EQ_ITEM_ARRANGE.RANK:
                                        {
                                            // LINQ ordering is stable, so the last sort is the
                                            // primary key: eRank descending, ties by seat
                                            // descending, then arms ascending. Two equips of equal
                                            // eRank with seats 3 and 1 come out seat 3 first.
                                            Equiplist = Equiplist.OrderBy(x => GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(x.uXID).arms).ToList();
                                            Equiplist = Equiplist.OrderByDescending(x =>  GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(x.uXID).seat).ToList();
                                            Equiplist = Equiplist.OrderByDescending(x => GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(x.uXID).eRank).ToList();
                                            
                                        }
                                        break;
                                    case DEFINE.EQ_ITEM_ARRANGE.SEAT:
                                        {
                                            // Same stable chaining as the rank order above, but
                                            // slot is the primary key here, rank second and arms last.
                                            Equiplist = Equiplist.OrderBy(x => GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(x.uXID).arms).ToList();
                                            Equiplist = Equiplist.OrderByDescending(x =>  GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(x.uXID).eRank).ToList();
                                            Equiplist = Equiplist.OrderByDescending(x => GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(x.uXID).seat).ToList();
                                        }
                                        break;
                                }
                                return Equiplist.ConvertAll(x => x as SYRIVO.Network.ProBase.ProtocolBase);
                            };
                        m_CreateObj =
                                (rData) =>
                                {
                                    Protocols.DB_EQUIP_DATA source = rData as Protocols.DB_EQUIP_DATA;
                                    return CreatEquipObj(source);
                                };
                        // Only the sell equipment group is shown; lock button visibility is left
                        // to ClickObj for equipment.
                        m_UseItemBtnParent.SetActive(false);
                        m_SellItemBtnParent.SetActive(false);
                        m_SellEquipBtnParent.SetActive(true);
                        //刷新调用Refresh()时，不保持当前页，其他调用时保持当前页刷新
                        isKeepCurrentPage(false);
                    });
        #endregion

        // Going back runs UpdateItemflagBeRead, so read flags collected while the window was open
        // are reported at that point.
        ReturnBtn returnBtn = ReturnBtn.Create(transform, MainScreen.OpenDefaultWnd,false);
        returnBtn.AddEvent(UpdateItemflagBeRead);

        //BG
        m_Bg.LoadIcon("ResDATA/BG/", "4", "bg",true);
        //页数赋值
        m_ChangePageTool = new ChangePageTool<SYRIVO.Network.ProBase.ProtocolBase, Obj>(
            () => { return m_GetSource(); },
            (rData) => { return m_CreateObj(rData); }, 15);
        
        //翻页按钮
        UIEventListener.Get(m_RightPage).onClick = (go) => 
        {
            // Paging plays the click sound and then calls ChangePage, which also selects the first
            // cell of the new page.
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            ChangePage(true); 
        };
        UIEventListener.Get(m_LeftPage).onClick = (go) => {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            ChangePage(false); 
        };
		//使用物品按钮
        UIEventListener.Get(m_UseItemBtn).onClick = (go) =>
        {
            // UseItem and SellItem have no effect unless the selected record is an item.
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            UseItem();
        };
        //出售物品按钮
        UIEventListener.Get(m_SellItemBtn).onClick = (go) =>
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            SellItem();
        };
        //出售装备按钮
        UIEventListener.Get(m_SellEquipBtn).onClick =
            (go) =>
            {
                GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
                SellEquip();
            };
        //装备排序按钮
        UIEventListener.Get(m_ArrangeBtn).onClick =
            go => {GeneralWnd<AudioManager>.g_Self.PlaySound("general_click"); GeneralWnd<ArrangeWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ItemWnd/ArrangeWnd"); GeneralWnd<ArrangeWnd>.g_Self.ObjShow(true);};
        //批量出售装备按钮
        UIEventListener.Get(m_PluralSellBtn).onClick =
            go => { GeneralWnd<AudioManager>.g_Self.PlaySound("general_click"); GeneralWnd<PluralSellWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ItemWnd/PluralSellWnd"); GeneralWnd<PluralSellWnd>.g_Self.ObjShow(true); };
        
        //初始化类型icon 放在CreateObj之后
        itemWndTypeObj.ClickEventBtn(null);
    }
    #endregion

    /// <summary>
    /// Reports which newly obtained items and equipment have been seen. Nothing is sent while
    /// bFirstOpenMainWnd is set or while both lists are empty. Records the player no longer owns
    /// are dropped, and Except also collapses duplicates: queued uXIDs 10, 10 and 12, with item 12
    /// used up, send just 10.
    /// </summary>
    private void UpdateItemflagBeRead()
    {
        //等待服务器C2B_CHECK_NEXT消息返回后再发送道具读取状态
        if (GData.g_PlayerData.GetAccountData.bFirstOpenMainWnd)
            return;

        if (NewItemBeRead.Count == 0 && NewEquipBeRead.Count == 0)
            return;

        //remove消耗掉的道具读取状态
        List<uint> remove_item_flag_items = new List<uint>();
        // GetItem is looked up by uXID, so an item counts as consumed only when no record for that
        // table id remains.
        foreach (var x in NewItemBeRead)
        {
            var item = GData.g_PlayerData.GetItem(x.uXID);
            if (item == null)
                remove_item_flag_items.Add(x.uXID);
        }
        //remove消耗掉的装备读取状态
        List<long> remove_item_flag_equips = new List<long>();
        foreach (var x in NewEquipBeRead)
        {
            var item = GData.g_PlayerData.GetEquip(x.lUID);
            if (item == null)
                remove_item_flag_equips.Add(x.lUID);
        }
        Protocols.C2B_UpdateItemWndNewFlag msg = new Protocols.C2B_UpdateItemWndNewFlag();

        // Items are reported by table id uXID, while equipment below is reported by instance id
        // lUID.
        List<uint> item_items = new List<uint>(NewItemBeRead.ConvertAll(x => x.uXID).ToList());
        msg.Item_uXIDs = item_items.Except(remove_item_flag_items).ToArray();

        List<long> equip_items = new List<long>(NewEquipBeRead.ConvertAll(x => x.lUID).ToList());
        msg.Equip_lUIDs = equip_items.Except(remove_item_flag_equips).ToArray();


        // Follows the pattern of every action in this window: only RESULT_SUCCESS reaches the
        // server, and any other result is shown through SendNote.
        DEFINE.RESULT DataError = CheckActionTask.Check(GData.g_PlayerData, msg);
        if (DataError == DEFINE.RESULT.RESULT_SUCCESS)
            TalvoviaTool.Send(msg);
        else
            TalvoviaTool.SendNote(DataError);
    }

    /// <summary>
    /// 出售装备
    /// </summary>
    void SellEquip()
    {
        // Only an equipment selection can be sold here. The request carries a one-element lUID
        // array, the same shape that PluralSellEquip fills with many ids.
        var equip = m_SelectData as Protocols.DB_EQUIP_DATA;
        if (equip == null)
            return;

        Protocols.C2B_SellEquip SellEquipData = new Protocols.C2B_SellEquip();
        List<long> list = new List<long>();
        list.Add(equip.lUID);
        SellEquipData.lUIDs = list.ToArray();
        DEFINE.RESULT DataError = CheckActionTask.Check(GData.g_PlayerData, SellEquipData);
        if (DataError == DEFINE.RESULT.RESULT_SUCCESS)
            TalvoviaTool.Send(SellEquipData);
        else
            TalvoviaTool.SendNote(DataError);
    }

    /// <summary>
    /// 批量出售装备
    /// </summary>
    public void PluralSellEquip()
    {
        // Needs PluralSellWnd to exist, since its m_SelectList is indexed by each equip's eRank
        // cast to int and must cover every rank value. An equip is included only when its rank is
        // ticked, it is not locked and no team uses it. An empty selection still builds a request
        // with no lUIDs and leaves the outcome to CheckActionTask.
        List<Protocols.DB_EQUIP_DATA> datas = new List<Protocols.DB_EQUIP_DATA>();
        foreach (var a in GData.g_PlayerData.m_EquipDatas.Values)
        {
            var XmlData = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(a.uXID);
            if (GeneralWnd<PluralSellWnd>.g_Self.m_SelectList[((int)XmlData.eRank)] && !TalvoviaTool.IsFlag(a.nFlag, (int)DEFINE.EQUIP_FLAG.LOCK) && !isUsed(a.lUID))
                datas.Add(a);
        }
        
        Protocols.C2B_SellEquip msg = new Protocols.C2B_SellEquip();
        msg.lUIDs = datas.ConvertAll(x => x.lUID).ToArray();

        DEFINE.RESULT DataError = CheckActionTask.Check(GData.g_PlayerData, msg);
        if (DataError == DEFINE.RESULT.RESULT_SUCCESS)
            TalvoviaTool.Send(msg);
        else
            TalvoviaTool.SendNote(DataError);
    }

    /// <summary>
    /// 被阵法使用的物品
    /// </summary>
    /// <param name="lUID"></param>
    /// <returns></returns>
    bool isUsed(long lUID)
    {
        // Checks every team's five slot arrays at indices 0 to 2, so each array must hold at least
        // three entries; the first match returns true.
        foreach (Protocols.DB_TEAM_DATA serverData in GData.g_PlayerData.m_TeamDatas.Values)
        {
            for (int i = 0; i < 3; i++)
            {
                if (serverData.lAFSID[i] == lUID)
                    return true;
                if (serverData.lSystemID[i] == lUID)
                    return true;
                if (serverData.lEngineID[i] == lUID)
                    return true;
                if (serverData.lWeaponID[i] == lUID)
                    return true;
                if (serverData.lArmorID[i] == lUID)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 锁定解锁装备按钮
    /// </summary>
    void LockEquip(bool DoLock)
    {
        // DoLock true requests a lock and false an unlock. Nothing changes locally here; the
        // buttons switch only when ClickObj runs again and reads the LOCK bit of nFlag.
        var equip = m_SelectData as Protocols.DB_EQUIP_DATA;
        if (equip == null)
            return;

        Protocols.C2B_LockEquip LockEquipData = new Protocols.C2B_LockEquip();
        LockEquipData.lUID = equip.lUID;
        LockEquipData.isLock = DoLock;
        DEFINE.RESULT DataError = CheckActionTask.Check(GData.g_PlayerData, LockEquipData);
        if (DataError == DEFINE.RESULT.RESULT_SUCCESS)
            TalvoviaTool.Send(LockEquipData);
        else
            TalvoviaTool.SendNote(DataError);
    }
    /// <summary>
    /// 出售物品
    /// </summary>
    void SellItem()
    {
        // Opens the quantity picker bounded by 1 and the stack size nNum. The confirm callback
        // sends a sell request for the chosen count. The second callback shows the total, so 3
        // units at nSellPrice 20 display "60".
        var item = m_SelectData as Protocols.DB_ITEM_DATA;
        if (item == null)
            return;
        var itemXml = GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(item.uXID);
        SelectNumWnd.Create(
                    SelectNumWnd.SelectNumType.SELL,
                    item.uXID, 1, item.nNum, 1,
                    (nNum) => {
                        Protocols.C2B_SellItem tmpMsg = new Protocols.C2B_SellItem();
                        tmpMsg.uXid = item.uXID;
                        tmpMsg.nNum = nNum;
                        DEFINE.RESULT DataError = CheckActionTask.Check(GData.g_PlayerData, tmpMsg);
                        if (DataError == DEFINE.RESULT.RESULT_SUCCESS)
                            TalvoviaTool.Send(tmpMsg);
                        else
                            TalvoviaTool.SendNote(DataError);
                    },
                    (nNum) => { return (nNum * itemXml.nSellPrice).ToString(); });
    }

    /// <summary>
    /// 使用物品
    /// </summary>
    void UseItem()
    {
        // The types accepted here are the same five for which ClickObj shows the use button; any
        // other type only shows a tip.
        var item = m_SelectData as Protocols.DB_ITEM_DATA;
        if (item == null)
            return;
        var itemXml = GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(item.uXID);
        switch (itemXml.m_ItemType)
        {
            case DEFINE.ITEM_TYPE.ITEM_TYPE_FRAGMENT:
                var a = GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData((uint)itemXml.nValue1);
                // Fragments are used in batches of nValue2 by integer division: 25 fragments with
                // nValue2 10 allow 2 uses, and the 5 left over are not offered. nValue2 must be
                // nonzero.
                int num = item.nNum / itemXml.nValue2;
                if (num < 1)
                {
                    TipWnd.Create(GameDataReader._STRINGDATA_.GetString(165));
                    return;
                }
                // The picker offers at most 50 uses per request, whatever the stack allows.
                int maxnum = num > 50 ? 50 : num;
                SelectNumWnd.Create(SelectNumWnd.SelectNumType.USE, item.uXID, 1, maxnum, 1, (n) =>
                {
                    Protocols.C2B_UseItem tmpMsg = new Protocols.C2B_UseItem();
                    // Only this branch forwards the flag set by SetBeginer.
                    tmpMsg.bBeginer = m_Beginer;
                    tmpMsg.uXid = item.uXID;
                    tmpMsg.nNum = n;
                    DEFINE.RESULT DataError = CheckActionTask.Check(GData.g_PlayerData, tmpMsg);
                    if (DataError == DEFINE.RESULT.RESULT_SUCCESS)
                        TalvoviaTool.Send(tmpMsg);
                    else
                        TalvoviaTool.SendNote(DataError);
                });
                break;
            case DEFINE.ITEM_TYPE.ITEM_TYPE_SP:
            case DEFINE.ITEM_TYPE.ITEM_TYPE_ATTACK:
            case DEFINE.ITEM_TYPE.ITEM_TYPE_CHOICE:
            case DEFINE.ITEM_TYPE.ITEM_TYPE_CHOICEFRAGRNENT:
                // These types are counted one unit per use, so the cap is the lower of the stack
                // size and 50; 120 units allow 50.
                num = item.nNum > 50 ? 50 : item.nNum;
                SelectNumWnd.Create(SelectNumWnd.SelectNumType.USE, item.uXID, 1, num, 1, (n) =>
                {
                    Protocols.C2B_UseItem tmpMsg = new Protocols.C2B_UseItem();
                    tmpMsg.uXid = item.uXID;
                    tmpMsg.nNum = n;
                    DEFINE.RESULT DataError = CheckActionTask.Check(GData.g_PlayerData, tmpMsg);
                    if (DataError == DEFINE.RESULT.RESULT_SUCCESS)
                        TalvoviaTool.Send(tmpMsg);
                    else
                        TalvoviaTool.SendNote(DataError);
                });
                break;
            default:
                TipWnd.Create(GameDataReader._STRINGDATA_.GetString(166));
                break;
        }
    }

    /// <summary>
    /// 刷新物品界面对象
    /// </summary>
    protected override void RefreshObj()
    {
        base.RefreshObj();       
    }
    /// <summary>
    /// 刷新道具界面
    /// </summary>
    public override void Refresh()
    {
        // Keeps the tool's current page; isKeepCurrentPage(false) resets to page 1 before
        // rebuilding.
        base.Refresh();
        RefreshPage();
        m_Grid.Reposition();
    }
    /// <summary>
    /// true refreshes in place on the current page and false jumps to page 1 first. Both tab
    /// handlers pass false, so a tab switch starts on the first page.
    /// </summary>
    public void isKeepCurrentPage(bool bValue)
    {
        //刷新调用Refresh()时，不保持当前页，其他调用时保持当前页刷新
        if (bValue)
        {
            //一般刷新，保持当前页刷新
            Refresh();
        }
        else 
        {
            //主动刷新，不保持当前页刷新
            m_ChangePageTool.DesignationPage(1);
            RefreshPage();
            m_Grid.Reposition();
        }
    }

    /// <summary>
    /// 刷新页数
    /// </summary>
    void RefreshPage()
    {
        // Rebuilds the current page's cells through m_GetSource and m_CreateObj, so both delegates
        // and m_GetNumString must be set before this runs, as the tab handlers do.
        m_ChangePageTool.Refresh();//重新获取记录列表数量
        if (m_ChangePageTool.m_ObjsList.Count> 0)
        {
            // m_SelectIndex is clamped to the last cell: if index 7 was selected and the page now
            // holds 5 cells, cell 4 is clicked. The click handler runs ClickObj and Select and
            // stores the new index, so the detail panel shows a cell of this page whenever the
            // page has cells.
            if (m_SelectIndex >= m_ChangePageTool.m_ObjsList.Count)
            {
                UIEventListener.Get(m_ChangePageTool.m_ObjsList[m_ChangePageTool.m_ObjsList.Count-1].m_EventBtn).onClick(null);
            }
            else
                UIEventListener.Get(m_ChangePageTool.m_ObjsList[m_SelectIndex].m_EventBtn).onClick(null);
        }
        else
        {
            // With no cells the detail panel is cleared and m_SelectData is reset, so the use,
            // sell and lock handlers return without sending anything.
            m_SelectData = null;
            m_ItemName.text = string.Empty;
            m_ItemComment.text = string.Empty;
            m_EquipComment.SetActive(false);
            if (m_Obj != null)
                m_Obj.DestroySelf();
        }
        // Shown as current page over page count.
        m_PageNum.text = m_ChangePageTool.m_nNowPage + "/" + m_ChangePageTool.m_nMaxPageNum;  
        //显示物品数量
        m_ItemNum.text = m_GetNumString();
    }

    /// <summary>
    /// 显示装备数量
    /// </summary>
    string GetEquipString()
    {
        // Owned count over capacity; 37 equips with MaxEquip 100 give "37/100".
        return string.Format("{0}/{1}", GData.g_PlayerData.m_EquipDatas.Count, GData.g_PlayerData.MaxEquip);
    }

    /// <summary>
    /// 显示道具数量
    /// </summary>
    string GetItemString()
    {
        // Counts every item record, fragments included, although the item tab's list leaves
        // fragments out.
        return string.Format("{0}/{1}", GData.g_PlayerData.m_ItemDatas.Count, GData.g_PlayerData.MaxItem);
    }

    /// <summary>
    /// 显示碎片数量
    /// </summary>
    string GetFragmentString()
    {
        // Uses the same type lookup as the item tab's source but keeps only fragments, counted
        // against MaxItem.
        var temp = GData.g_PlayerData.m_ItemDatas.Values.Select(tar => new{tar = tar,
            XmlData = GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(tar.uXID)}).Where
            (a => a.XmlData.m_ItemType == DEFINE.ITEM_TYPE.ITEM_TYPE_FRAGMENT).Select(a=>a.tar).ToList();
        return string.Format("{0}/{1}", temp.Count, GData.g_PlayerData.MaxItem);
    }

    #region 获取道具读取状态接口
    /// <summary>
    /// 记录读取状态道具
    /// </summary>
    /// <param name="item"></param>
    public void AddNewItemBeRead(Protocols.DB_ITEM_DATA item)
    {
        // Duplicates are detected by lUID, so a record queued twice is kept once;
        // UpdateItemflagBeRead later reports these by uXID.
        if (!NewItemBeRead.ConvertAll(x => x.lUID).Contains(item.lUID))
            NewItemBeRead.Add(item);
    }

    /// <summary>
    /// 记录读取状态的装备
    /// </summary>
    /// <param name="equip"></param>
    public void AddNewEquipBeRead(Protocols.DB_EQUIP_DATA equip)
    {
        // Equipment is deduplicated and later reported by the same lUID.
        if (!NewEquipBeRead.ConvertAll(x => x.lUID).Contains(equip.lUID))
            NewEquipBeRead.Add(equip);
    }

    #endregion

    /// <summary>
    /// 点击物品事件
    /// </summary>
    /// <param name="aSource">物品数据</param>
    void ClickObj(Protocols.DB_ITEM_DATA aSource)
    {
        //显示名字
        m_SelectData = aSource;
        // Name, text and type come from the item table record. The comment label is moved back
        // here because the equipment view places it elsewhere.
        var item = GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(aSource.uXID);
        m_ItemName.text = item.pName;
        //显示介绍
        m_ItemComment.text = item.pComment;
        m_ItemComment.gameObject.transform.localPosition = new Vector3(-99, -1, -100);
        //删除已经现实
        if (m_Obj != null)
            m_Obj.DestroySelf();
        //使用按钮
        m_UseItemBtnParent.SetActive(item.m_ItemType == DEFINE.ITEM_TYPE.ITEM_TYPE_FRAGMENT
                                    || item.m_ItemType == DEFINE.ITEM_TYPE.ITEM_TYPE_SP
                                    || item.m_ItemType == DEFINE.ITEM_TYPE.ITEM_TYPE_ATTACK
                                    || item.m_ItemType == DEFINE.ITEM_TYPE.ITEM_TYPE_CHOICE
                                    || item.m_ItemType == DEFINE.ITEM_TYPE.ITEM_TYPE_CHOICEFRAGRNENT);
        // The sell group sits at -60 beside the use button when the type is usable and moves to 0
        // otherwise, following the use button visibility set just above.
        m_SellItemBtnParent.transform.localPosition = 
            (item.m_ItemType == DEFINE.ITEM_TYPE.ITEM_TYPE_FRAGMENT
            || item.m_ItemType == DEFINE.ITEM_TYPE.ITEM_TYPE_SP
            || item.m_ItemType == DEFINE.ITEM_TYPE.ITEM_TYPE_ATTACK
            || item.m_ItemType == DEFINE.ITEM_TYPE.ITEM_TYPE_CHOICE
            || item.m_ItemType == DEFINE.ITEM_TYPE.ITEM_TYPE_CHOICEFRAGRNENT) ? new Vector3(-60f, 0f, 0f) : new Vector3(0f, 0f, 0f);
        //装备Comment
        m_EquipComment.SetActive(false);
        //创建物品图标
        m_Obj = GeneralObj.CreateObj<Obj>(m_IconTransform, ObjectReferences.g_Obj);
        // The icon is built from the table record, not the owned record, so it gets no count or
        // lock state.
        m_Obj.SetData(item,string.Empty);
        m_Obj.ObjShow(true);
    }
    /// <summary>
    /// 点击物品事件
    /// </summary>
    /// <param name="aSource">物品数据</param>
    void ClickObj(Protocols.DB_EQUIP_DATA aSource)
    {
        //显示名字
        m_SelectData = aSource;
        var item = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(aSource.uXID);
        m_ItemName.text = item.pName;
        //显示介绍
        m_ItemComment.text = item.pComment;
        m_ItemComment.gameObject.transform.localPosition = new Vector3(-112f, -140f, -100f);
        //删除已经现实
        if (m_Obj != null)
            m_Obj.DestroySelf();
        //装备Comment
        m_EquipComment.SetActive(true);
        //装备的限制
        for(int i=0; i< 4; i++)
        {
            // m_Limit needs at least four labels. Slot 0 names the required arms type and is blank
            // for any other arms value; slots 1 to 3 show nPowerLimit, nSpeedLimit and
            // nJudgementLimit.
            if (i == 0)
                m_Limit[i].text = item.arms == DEFINE.ARMS.ARMS_SWORD ? GameDataReader._STRINGDATA_.GetString(263)
                                    : item.arms == DEFINE.ARMS.ARMS_SPEAR ? GameDataReader._STRINGDATA_.GetString(264)
                                    : item.arms == DEFINE.ARMS.ARMS_LANCE ? GameDataReader._STRINGDATA_.GetString(265) : string.Empty;
            if (i == 1)
                m_Limit[i].text = item.nPowerLimit.ToString();
            if (i == 2)
                m_Limit[i].text = item.nSpeedLimit.ToString();
            if (i == 3)
                m_Limit[i].text = item.nJudgementLimit.ToString();
        }
        //装备的属性
        for (int i = 0; i < 6; i++)
        {
            // m_Status needs at least six labels. Each slot builds its own EquipCalculate from the
            // owned record and shows nAtk, nDef, nHp, nCriticalProbPoint, nCriticalDamagePoint and
            // nMoveSpeed in that order.
            m_Status[i].text = i == 0 ? new DEFINE.EquipCalculate(aSource).nAtk.ToString() 
                               : i == 1 ? new DEFINE.EquipCalculate(aSource).nDef.ToString() 
                               : i == 2 ? new DEFINE.EquipCalculate(aSource).nHp.ToString()
                               : i == 3 ? new DEFINE.EquipCalculate(aSource).nCriticalProbPoint.ToString()
                               : i == 4 ? new DEFINE.EquipCalculate(aSource).nCriticalDamagePoint.ToString()
                               : i == 5 ? new DEFINE.EquipCalculate(aSource).nMoveSpeed.ToString() : string.Empty;
        }
        //是否锁定装备
        bool bLock = TalvoviaTool.IsFlag(aSource.nFlag, (int)DEFINE.EQUIP_FLAG.LOCK);
        // Exactly one of the lock and unlock buttons is shown, chosen by the LOCK bit of nFlag.
        m_LockEquipBtn.SetActive(!bLock);
        m_unLockEquipBtn.SetActive(bLock);
        //创建物品图标
        m_Obj = GeneralObj.CreateObj<Obj>(m_IconTransform, ObjectReferences.g_Obj,new Vector3(-65,0,-10));
        m_Obj.SetData(aSource, bLock);
        m_Obj.ObjShow(true);
    }

    /// <summary>
    /// 获得物品列表
    /// </summary>
    /// <returns></returns>
    List<SYRIVO.Network.Protocols.DB_ITEM_DATA> GetSource()
    {
        return GData.g_PlayerData.GetItemDatas().ToList();
    }

    #region 创建物品Obj
    /// <summary>
    /// 创建物品Obj
    /// </summary>
    Obj CreatItemObj(Protocols.DB_ITEM_DATA aSource)
    {
        // Each cell gets its own Selector so that Select can move the highlight between cells.
        var obj = GeneralObj.CreateObj<Obj>(m_Grid.transform, ObjectReferences.g_Obj);
        var selector = obj.gameObject.AddComponent<Selector>();
        selector.ObjShow(true);
        obj.SetData(aSource, true);
        obj.ObjShow(true);
        
        // The handler closes over this cell's record and object and stores the cell's position in
        // the tool's current list. A result of -1, when the cell is no longer listed, falls back
        // to 0.
        UIEventListener.Get(obj.m_EventBtn).onClick = 
            (go) => 
            { 
                ClickObj(aSource);
                Select(obj, selector);

                m_SelectIndex = m_ChangePageTool.m_ObjsList.IndexOf(obj);
                if (m_SelectIndex == -1)
                    m_SelectIndex = 0;
            };
        return obj;
    }
    
    /// <summary>
    /// 创建装备Obj
    /// </summary>
    Obj CreatEquipObj(Protocols.DB_EQUIP_DATA aSource)
    {
        // Same as CreatItemObj but uses the equipment overload of SetData, which also takes the
        // player data.
        var obj = GeneralObj.CreateObj<Obj>(m_Grid.transform, ObjectReferences.g_Obj);
        var selector = obj.gameObject.AddComponent<Selector>();
        selector.ObjShow(true);
        obj.SetData(aSource, GData.g_PlayerData, true);
        obj.ObjShow(true);

        UIEventListener.Get(obj.m_EventBtn).onClick =
            (go) =>
            {
                ClickObj(aSource);
                Select(obj, selector);
                m_SelectIndex = m_ChangePageTool.m_ObjsList.IndexOf(obj);
                if (m_SelectIndex == -1)
                    m_SelectIndex = 0;
            };
        return obj;
    }
    #endregion
    #region 翻页
    /// <summary>
    /// 翻页按钮
    /// </summary>
    /// <param name="bNext">是否是右翻页按钮</param>
    void ChangePage(bool bNext)
    {
        // After paging, the first cell of the new page is clicked, so m_SelectIndex becomes 0; an
        // empty page leaves the previous selection and detail panel as they were.
        m_ChangePageTool.ChangePage(bNext);
        m_Grid.Reposition();

        m_PageNum.text = m_ChangePageTool.m_nNowPage + "/" + m_ChangePageTool.m_nMaxPageNum;

        if (m_ChangePageTool.m_ObjsList.Count > 0)
            UIEventListener.Get(m_ChangePageTool.m_ObjsList[0].m_EventBtn).onClick(null);
    }
    #endregion

    /// <summary>
    /// 选中物品
    /// </summary>
    void Select(Obj obj, Selector selector)
    {
        // Works like SelectWndTypeObj: re-selecting the current selector does nothing, the
        // previous one is unselected, and only the first selection passes false.
        if (m_SelectTarget == selector)
            return;
        bool bFirstSelecte = m_SelectTarget == null;
        if (!bFirstSelecte)
            m_SelectTarget.UnSelect();
        m_SelectTarget = selector;
        m_SelectTarget.Select(!bFirstSelecte);
    }
}
