/*
 * Crafting screen that turns the player's design papers into equipment. Owned design-paper items
 * become DesignObj cards on a horizontal strip built through a ChangePageTool. Dragging DragBtn
 * changes the shared DragPosX, which every card reads each frame to move, and which Drag maps to
 * the card to select. Selecting a card rebuilds the centre panel, with the resulting equipment and
 * a compose button, and refills four fixed ingredient slots. The background shine reflects
 * ingredients only. The main particle effect ends up on only when both the ingredients and the
 * steel cost are covered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYRIVO.Network.Protocols;
using UnityEngine;


public class ComposeWnd : GeneralWnd<ComposeWnd>
{
    #region - - - - - - - - - - - - - 物件宣告 - - - - - - - - - - - - -
    public UISprite m_Bg;

    public GameObject DragBtn;

    public UIGrid m_DesignObjsGrid;
    public Transform DownPart;

    public ChangePageTool<DB_ITEM_DATA, DesignObj> m_ChangePageTool;

    DesignObj m_SelectTarget;

    public UILabel m_CenterName;
    public Transform m_IconTransform;
    public UIGrid m_ComposeMaterialObjsGrid;

    /// <summary>
    /// There are exactly four slots, so a recipe with more cost entries shows only the first four.
    /// </summary>
    ComposeMaterialObj[] m_NeedMaterials = new ComposeMaterialObj[4];

    Obj m_Obj;

    /// <summary>
    /// Slots index this list by position, so it must hold at least four lines.
    /// </summary>
    public List<GameObject> ComposeLine = new List<GameObject>();

    /// <summary>
    /// Horizontal drag offset shared with every DesignObj. When it is a multiple of 100, one card
    /// sits at x 0.
    /// </summary>
    public float DragPosX;

    public UISprite m_BGShine;
    public GameObject m_Center;
    public GameObject MainLine;//主线条，白色发光

    public GameObject MainParticlePos;

    #endregion

    #region - - - - - - - - - - - - - 位置设定 - - - - - - - - - - - - -
    static float[] g_RotateEulerAngles = new float[4] { 0, 270, 90, 180};
    #endregion

    protected override void Ini()
    {
        base.Ini();

        m_Bg.LoadIcon("ResDATA/BG/", "4", "bg", true);

        Npc.Create("6", transform, false);

        ReturnBtn.Create(this.transform, MainScreen.OpenDefaultWnd, false);

		// The third argument is the paper count, or 1 when there are none, so it is never zero.
		m_ChangePageTool = new ChangePageTool<DB_ITEM_DATA, DesignObj>(GetResources, CreateDesignObj, GetResources().Count == 0 ? 1 : GetResources().Count);

        CreateComposeMaterialObj();

        UIEventListener.Get(DragBtn).onDrag = delegate(GameObject go, Vector2 v2) { Drag(v2); };
        // Releasing the press snaps DragPosX to a multiple of 100 in Press.
        UIEventListener.Get(DragBtn).onPress = delegate(GameObject go, bool b) { Press(b); };

        GeneralWnd<AudioManager>.g_Self.PlaySound("interface_composewnd");
        CheckTeach();

        ParticlePlayer.PlayEffect("20050", MainParticlePos.transform, new Vector3(0f, 0f, -100f), true);
    }

    private void CheckTeach()//检测教学
    {
        if (TalvoviaTool.IsFlag(GData.g_PlayerData.GetAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.COMPOSE_TEACH) == true)
            return;

    }

    public void Drag(Vector2 v2)
    {
        DragPosX += v2.x;


        // Rounds DragPosX to the nearest 100 and maps it to a card: 0 for the centre, odd indices
        // for negative offsets, even for positive. For example, -160 rounds toward -200 and gives
        // 2*2-1 = 3, the card made at x 200. +100 gives 2, the card at x -100. The result is never
        // negative.
        int nIndex = 0; 
        if (Math.Abs(DragPosX % 100) >= 50f)
        {
            nIndex = Math.Abs((int)(DragPosX / 100 + (DragPosX > 0 ? 1 : -1)) * 2) + (DragPosX > 0 ? 0 : -1);
        }
        else if (DragPosX > -50 && DragPosX <= 0)
        {
            nIndex = 0;
        }
        else
        {
            nIndex = Math.Abs((int)(DragPosX / 100) * 2) + (DragPosX > 0 ? 0 : -1);
        }


        // Past the last card, this drag step is undone, so the strip cannot move beyond its cards.
        if (nIndex >= m_ChangePageTool.m_ObjsList.Count)
        {

            DragPosX -= v2.x;
            return;
        }

        SelectDesignObj(m_ChangePageTool.m_ObjsList[nIndex]);         
    }


    public void Press(bool b)
    {
        if (!b)
        {
            // A remainder of 50 or more rounds away from zero, so 160 becomes 200. Otherwise it
            // truncates toward zero, so -130 becomes -100.
            if (Math.Abs(DragPosX % 100) >= 50f )
            {
                DragPosX = (int)(DragPosX / 100 + (DragPosX > 0 ? 1 : -1)) * 100;
            }
            else
            {
                DragPosX = (int)(DragPosX / 100) * 100;
            }


        }
    }

    List<DB_ITEM_DATA> GetResources()
    {
        return GData.g_PlayerData.m_ItemDatas.Values
            .Where(tar => GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(tar.uXID).m_ItemType == DEFINE.ITEM_TYPE.DESIGN_PAPER)
            .ToList();
    }

    DesignObj CreateDesignObj(DB_ITEM_DATA itemData)
    {
        int count = m_ChangePageTool.m_ObjsList.Count;
        // Cards alternate sides by creation order: count 0 is at x 0, 1 at 100, 2 at -100, 3 at
        // 200 and 4 at -200. This matches the index mapping in Drag.
        float Dis = Convert.ToInt32(Math.Pow(-1, count) * Convert.ToInt16(Math.Ceiling( count / 2f)) * 100);
        Vector3 vPos = new Vector3(-Dis, -60, -5);
        DesignObj designObj = CreateObj<DesignObj>(DownPart, ObjectReferences.g_DesignObj, vPos);
        designObj.ResolveObject(itemData);
        designObj.ObjShow(true);

        return designObj;
    }

    void SelectDesignObj(DesignObj obj)
    {
        // Reselecting the same card does nothing, so dragging within one card's range does not
        // replay the sound or rebuild the panels.
        if (m_SelectTarget == obj)
            return;

        GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");

        m_SelectTarget = obj;
        RefreshCenterObj(obj);
        RefreshComposeMaterialObj(obj);
    }

    protected override void RefreshObj()
    {
        base.RefreshObj();
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        m_ChangePageTool.Refresh();

        // An existing selection is kept. Only when nothing is selected is the first card picked,
        // or both panels are cleared if there are no papers.
        if (m_SelectTarget == null)
        {
            if (m_ChangePageTool.m_ObjsList.Count > 0)
            {
                SelectDesignObj(m_ChangePageTool.m_ObjsList[0]);
            }
            else
            {
                RefreshCenterObj(null);
                RefreshComposeMaterialObj(null);
            }
        }
        // Puts the first-created card back at the centre.
        DragPosX = 0;
    }

    void CreateComposeMaterialObj()
    {
        for (int i = 0; i < 4; i++)
        {
            // The slots are created once here and reused by every refresh.
            ComposeMaterialObj materialObj = CreateObj<ComposeMaterialObj>(m_ComposeMaterialObjsGrid.transform, ObjectReferences.g_ComposeMaterialObj);
            materialObj.ObjShow(true);
            m_NeedMaterials[i] = materialObj;
        }

        m_ComposeMaterialObjsGrid.Reposition();
    }

    void RefreshCenterObj(DesignObj designPaperObj)
    {
        if (designPaperObj == null)
        {
            m_CenterName.text = string.Empty;
            m_Center.SetActive(false);
            return;
        }

        m_Center.SetActive(true);

        if (m_Obj != null)
        {
            m_Obj.DestroySelf();
        }

        m_Obj = CreateObj<Obj>(m_IconTransform, ObjectReferences.g_Obj);

        // The background shine compares only the ingredient counts, not steel.
        bool pShine = true;
        foreach (var item in designPaperObj.GetComposeData.costDic)
        {
            if (GData.g_PlayerData.GetItemNum(item.Key) < item.Value)
            {
                pShine = false;
                break;
            }
        }
        m_BGShine.gameObject.SetActive(pShine);
        MainParticlePos.SetActive(pShine);

        GameDataReader._EQUIP_ aItem = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(designPaperObj.GetComposeData.uItemID);
        m_Obj.SetData(aItem, false, 1);
        m_CenterName.text = aItem.pName;
        m_Obj.ObjShow(true);
        // The handler reads m_SelectTarget when clicked, not the card this icon was built for.
        UIEventListener.Get(m_Obj.m_EventBtn).onClick = (go) =>
        {
            if (m_SelectTarget == null)
                return;

            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");

            C2B_Compose protocol = new C2B_Compose()
            {  uXid = m_SelectTarget.GetComposeData.id};

            DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, protocol);
            if (result == DEFINE.RESULT.OK)
            {
                TalvoviaTool.Send(protocol);
            }
            else
            {
                TalvoviaTool.SendNote(result);
            }
        };
    }

    void RefreshComposeMaterialObj(DesignObj designrObj)
    {
        if(designrObj == null)
        {
            for (int i = 0; i < 4; i++)
            {
                ComposeMaterialObj materialObj = m_NeedMaterials[i];
                materialObj.SetData(new KeyValuePair<uint, int>(0, 0), ComposeLine[i]);
            }
            MainParticlePos.SetActive(false);
            return;
        }        

        var costDic = designrObj.GetComposeData.costDic;

        bool pShine = true;
        for (int i = 0; i < 4; i++  )
        {
            ComposeMaterialObj materialObj = m_NeedMaterials[i];
            // Cost entries follow the dictionary's enumeration order. Missing positions get key 0,
            // which hides that slot and counts as met.
            KeyValuePair<uint, int> kvp = costDic.Count > i ? costDic.ElementAt(i) : new KeyValuePair<uint, int>( 0 , 0 );
            materialObj.SetData(kvp,ComposeLine[i]);
            // Once any slot is unmet, pShine stays false.
            if (pShine == true)
                pShine = materialObj.IsAccomplish;
        }



        // Steel is checked only after every ingredient slot passes.
        if (pShine == true)
        {
            pShine = GData.g_PlayerData.GetSteel() >= designrObj.GetComposeData.nCostSteel;
        }

        MainParticlePos.SetActive(pShine);
    }

};
