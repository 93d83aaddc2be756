/*
 * Shows one team unit's stats and equipped parts, and lets the player swap that unit's equipment
 * or soldier through a paged selector panel. SetData stores the TeamUnit, fills the stat labels
 * and builds the slot icons, so it must run before any selector opens. Clicking a slot calls
 * IniEquipSelector, which lists matching equipment; clicking a list entry previews the resulting
 * stats as coloured differences, and the select button then equips or unequips it.
 * IniSoldierSelector works the same way for soldiers, and on confirm it strips any part whose
 * limits the new soldier does not meet. m_lUID, m_Selector and the two ChangePageTool fields hold
 * the selector's state, and InitData resets all of them.
 */
using SYRIVO.Network.Protocols;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SetEquipWnd : GeneralWnd<SetEquipWnd>
{
    /// <summary>
    /// Colour-tagged format templates used by ShowUpDownValue: the before value is prefixed to one
    /// of them, and {0} receives the difference with its suffix. For example, 120 falling to 100
    /// renders as "120[ff0000](-20)[-]".
    /// </summary>
    private const string RED = "[ff0000](-{0})[-]";
    private const string GREEN = "[00ff00](+{0})[-]";
    public TweenScale m_TweenScale;
    public TweenPosition m_TweenPos;
    public Transform m_SystemTransform;
    public GameObject m_System;
    public GameObject m_SystemRedPoint;
    public Transform m_EngineTransform;
    public GameObject m_Engine;
    public GameObject m_EngineRedPoint;
    public Transform m_WeaponTransform;
    public GameObject m_Weapon;
    public GameObject m_WeaponRedPoint;
    public Transform m_ArmorTransform;
    public GameObject m_Armor;
    public GameObject m_ArmorRedPoint;
    public GameObject m_Soldier;
    public GameObject m_AFS;
    /// <summary>
    /// Icon objects built into the four slot transforms by IniEquipObjs. They are cleared and
    /// rebuilt on every refresh, so none of them outlives a refresh.
    /// </summary>
    private List<Obj> m_EquipObjs = new List<Obj>();
    private TeamUnit m_TeamUnit;
    public TweenScale m_Seletetor;
    public UIGrid m_Grid;
    public UIButton m_SelectBtn;
    public UILabel m_ButtonLabel;
    public UILabel m_PageNum;
    public GameObject m_CloseSelectorBtn;
    public GameObject m_ChangeLeftBtn;
    public GameObject m_ChangeRightBtn;
    public GameObject m_ToSoldierBtn;
    /// <summary>
    /// At most one of these two paging tools is non-null at a time, because both selector openers
    /// call InitData, which clears both, before creating their own.
    /// </summary>
    private ChangePageTool<DB_EQUIP_DATA, Obj> m_ChangePageToolEquip;
    private ChangePageTool<DB_SOLDIER_DATA, SoldierObj> m_ChangePageToolSoldier;
    /// <summary>
    /// UID of the entry currently picked in the selector: an equipment UID or a soldier UID,
    /// depending on which selector is open. It is 0 when nothing is picked, and SelectEquip and
    /// SelectSoldier then return early because the lookup finds nothing.
    /// </summary>
    private long m_lUID;
    /// <summary>
    /// Highlight component of the picked list entry. SelectEquipObj and SelectSoldierObj unselect
    /// it before replacing it.
    /// </summary>
    private Selector m_Selector;
    public UILabel m_NameText;
    public UILabel m_AtkText;
    public UILabel m_DefText;
    public UILabel m_HpText;
    public UILabel m_CriticalProbText;
    public UILabel m_CriticalDamageText;
    public UILabel m_MoveSpeedText;
    public UILabel m_SoldierNameText;
    public UILabel m_SkillNameText;
    public UILabel m_CommentText;

    public void SetData(TeamUnit teamUnit)
    {
        // The stored unit is read by every other method, so it has to be set before ShowStatus and
        // IniEquipObjs run.
        this.m_TeamUnit = teamUnit;
        this.ShowStatus();
        this.IniEquipObjs();
        // The handler is reassigned, not added, so calling SetData again does not stack clicks.
        UIEventListener.Get(this.m_ToSoldierBtn).onClick = o =>
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            // The current soldier is read at click time, so the choice window opens on whichever
            // soldier the unit holds then.
            long currentSoldierlUID = TeamUnitGroup.g_self.GetCurrentSoldierUID();
            MainScreen.ChangeFocusWnd(() =>
            {
                GeneralWnd<SoldierChoiceWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/SoldierWnd/SoldierChoiceWnd");
                GeneralWnd<SoldierChoiceWnd>.g_Self.SetAnim();
                GeneralWnd<SoldierChoiceWnd>.g_Self.ObjShow(true);
                // Projects the choice window's objects to their uid values so the current
                // soldier's position can be found. The object at that position supplies the page
                // passed to SoldierClick.
                long[] source = Array.ConvertAll<SoldierChoiceObj, long>(GeneralWnd<SoldierChoiceWnd>.g_Self.GetSoldierObj().ToArray(), i => i.uid);
                int index = Array.IndexOf<long>(source, currentSoldierlUID);
                GeneralWnd<SoldierChoiceWnd>.g_Self.SoldierClick(GeneralWnd<SoldierChoiceWnd>.g_Self.GetSoldierObj()[index].page, 0.0f, 0.0f);
            }, true);
        };
    }

    private void ShowStatus()
    {
        // Writes the unit's committed stats as plain numbers. This is also how the preview deltas
        // drawn by ShowUpDownValue are erased after a selection or a page change.
        SoldierCalculate soldierCalculate = this.m_TeamUnit.m_SoldierCalculate;
        this.m_AtkText.text = soldierCalculate.m_nAtk.ToString();
        this.m_DefText.text = soldierCalculate.m_nDef.ToString();
        this.m_HpText.text = soldierCalculate.m_nHP.ToString();
        this.m_CriticalProbText.text = soldierCalculate.m_nCriticalProb.ToString() + "%";
        this.m_CriticalDamageText.text = soldierCalculate.m_nCriticalDamageAddition.ToString() + "%";
        this.m_MoveSpeedText.text = soldierCalculate.m_nMoveSpeed.ToString();
        // The heading shows the name of the unit's AFS part, looked up through the player's
        // equipment and then the equipment table.
        this.m_NameText.text = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(GData.g_PlayerData.GetEquip(this.m_TeamUnit.AFSUID).uXID).pName;
        this.m_SoldierNameText.text = this.m_TeamUnit.m_CharacterName.text;
        // The skill comes from the calculated stats rather than from the soldier record, and the
        // same lookup is repeated for a previewed soldier in SelectSoldierObj.
        GameDataReader._SKILL_ data = GameDataReader.XmlData<uint, GameDataReader._SKILL_>.GetData(soldierCalculate.m_SoldierSkillID);
        this.m_SkillNameText.text = data.pName;
        this.m_CommentText.text = data.pComment;
    }

    protected override void Ini()
    {
        base.Ini();
        // Closing the selector first clears its list and restores the plain stats, then plays the
        // panel tween in reverse.
        UIEventListener.Get(this.m_CloseSelectorBtn).onClick = o =>
        {
            this.InitData();
            this.m_Seletetor.Play(false);
        };
        // Each slot button opens the selector filtered to its own seat type. AFS uses the separate
        // m_AFS object rather than a slot built by IniEquipObjs.
        UIEventListener.Get(this.m_System).onClick = o =>
        {
            this.IniEquipSelector(DEFINE.SEAT_TYPE.SYSTEM);
        };
        UIEventListener.Get(this.m_Engine).onClick = o =>
        {
            this.IniEquipSelector(DEFINE.SEAT_TYPE.ENGEN);
        };
        UIEventListener.Get(this.m_Weapon).onClick = o =>
        {
            this.IniEquipSelector(DEFINE.SEAT_TYPE.WEAPON);
        };
        UIEventListener.Get(this.m_Armor).onClick = o =>
        {
            this.IniEquipSelector(DEFINE.SEAT_TYPE.ARMOR);
        };
        UIEventListener.Get(this.m_AFS).onClick = o =>
        {
            this.IniEquipSelector(DEFINE.SEAT_TYPE.AFS);
        };
        // The panel starts with m_Soldier hidden, and both open tweens play forward.
        this.m_Soldier.SetActive(false);
        this.m_TweenScale.Play(true);
        this.m_TweenPos.Play(true);
    }

    public void SetToSoldierBtn()
    {
        // Only shows the button. Its click behaviour is attached in SetData.
        this.m_ToSoldierBtn.SetActive(true);
    }

    private void IniEquipSelector(DEFINE.SEAT_TYPE seatType)
    {
        GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
        // Clears any list left by a previous selector, whether equipment or soldier, before the
        // new tool fills the same grid.
        this.InitData();
        // The source lists every equipment the player owns whose table entry has this seat and the
        // unit's Arms. Items the current soldier cannot use are still listed and are marked in
        // CreateEquipObj.
        this.m_ChangePageToolEquip = new ChangePageTool<DB_EQUIP_DATA, Obj>(() => (GData.g_PlayerData.m_EquipDatas.Values.Select(tar => new { tar, xml = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(tar.uXID) })
        .Where(a => a.xml.seat == seatType && a.xml.arms == this.m_TeamUnit.Arms))
        .Select(a => a.tar).ToList<DB_EQUIP_DATA>(), new Func<DB_EQUIP_DATA, Obj>(this.CreateEquipObj), 9);
        // The paging buttons are shared with the soldier selector, so their handlers are rebound
        // here to page through the equipment list.
        UIEventListener.Get(this.m_ChangeLeftBtn).onClick = o =>
        {
            this.ChangeEquipPage(false);
        };
        UIEventListener.Get(this.m_ChangeRightBtn).onClick = o =>
        {
            this.ChangeEquipPage(true);
        };
        this.m_ChangePageToolEquip.Refresh();
        this.m_Grid.Reposition();
        // Page indicator, for example "1/3", read from the tool after Refresh.
        this.m_PageNum.text = this.m_ChangePageToolEquip.m_nNowPage.ToString() + "/" + (object)this.m_ChangePageToolEquip.m_nMaxPageNum;
        if (this.m_ChangePageToolEquip.m_ObjsList.Count > 0)
        {
            // Automatically clicks the first entry so that m_lUID, the highlight, the button face
            // and the stat preview all start filled in. When the list is empty the select button
            // and its label are hidden instead.
            this.m_ChangePageToolEquip.m_ObjsList[0].ClickEvent(null);
            this.m_ButtonLabel.gameObject.SetActive(true);
            this.m_SelectBtn.gameObject.SetActive(true);
        }
        else
        {
            this.m_ButtonLabel.gameObject.SetActive(false);
            this.m_SelectBtn.gameObject.SetActive(false);
        }
        UIEventListener.Get(this.m_SelectBtn.gameObject).onClick = o =>
        {
            this.SelectEquip();
        };
        this.m_Seletetor.Play(true);
    }

    /// <summary>
    /// Turns the red point on when the best candidate's nAllPoint is higher than that of the part
    /// in this slot, or when the slot is empty and any best candidate exists. If a part is equipped
    /// but there is no best candidate, the red point is left as it was.
    /// </summary>
    public void CheckAFSRedPoint(long lUID, GameObject RedPoint, DEFINE.EquipCalculate BestEquip)
    {
        DB_EQUIP_DATA equip = GData.g_PlayerData.GetEquip(lUID);
        if (equip != null)
        {
            GameDataReader._EQUIP_ data = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(equip.uXID);
            if (data != null)
            {
                DEFINE.EquipCalculate equipCalculate = new DEFINE.EquipCalculate(equip);
                if(BestEquip!=null)
                RedPoint.SetActive(BestEquip.nAllPoint > equipCalculate.nAllPoint);
            }
        }
        else
            RedPoint.SetActive((BestEquip != null));
    }

    private void SelectEquip()
    {
        // Returns with nothing done when no entry is picked (m_lUID is 0) or the UID no longer
        // resolves.
        DB_EQUIP_DATA equip = GData.g_PlayerData.GetEquip(this.m_lUID);
        if (equip == null)
            return;
        GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
        // For each seat, picking the part already equipped unequips it with a UID of 0; picking
        // any other part checks the soldier's limits and equips it only if the check passes.
        switch (GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(equip.uXID).seat)
        {
            case DEFINE.SEAT_TYPE.SYSTEM:
                if (this.m_TeamUnit.SystemUID == this.m_lUID)
                {
                    this.m_TeamUnit.RefreshSystem(0L);
                    break;
                }
                else
                {
                    // When the limits fail, EqLimitWnd lists the reasons and the refresh action is
                    // not called.
                    this.ShowEquipBeUseFailMessage(ref equip.lUID, new Action<long>(this.m_TeamUnit.RefreshSystem));
                    break;
                }
            case DEFINE.SEAT_TYPE.ENGEN:
                if (this.m_TeamUnit.EngineUID == this.m_lUID)
                {
                    this.m_TeamUnit.RefreshEngine(0L);
                    break;
                }
                else
                {
                    this.ShowEquipBeUseFailMessage(ref equip.lUID, new Action<long>(this.m_TeamUnit.RefreshEngine));
                    break;
                }
            case DEFINE.SEAT_TYPE.WEAPON:
                if (this.m_TeamUnit.WeaponUID == this.m_lUID)
                {
                    this.m_TeamUnit.RefreshWeapon(0L);
                    break;
                }
                else
                {
                    this.ShowEquipBeUseFailMessage(ref equip.lUID, new Action<long>(this.m_TeamUnit.RefreshWeapon));
                    break;
                }
            case DEFINE.SEAT_TYPE.ARMOR:
                if (this.m_TeamUnit.ArmorUID == this.m_lUID)
                {
                    this.m_TeamUnit.RefreshArmor(0L);
                    break;
                }
                else
                {
                    this.ShowEquipBeUseFailMessage(ref equip.lUID, new Action<long>(this.m_TeamUnit.RefreshArmor));
                    break;
                }
            case DEFINE.SEAT_TYPE.AFS:
                if (this.m_TeamUnit.AFSUID == this.m_lUID)
                {
                    // An equipped AFS cannot be unequipped. A tip is shown, and the return keeps
                    // the selector open, skipping the reset below.
                    TipWnd.Create(GameDataReader._STRINGDATA_.GetString((uint)126), null);
                    return;
                }
                else
                {
                    // The AFS red point is only updated after a successful equip.
                    if (!this.ShowEquipBeUseFailMessage(ref equip.lUID, new Action<long>(this.m_TeamUnit.RefreshAFS)))
                        break;
                    this.m_TeamUnit.m_RedPointTeamUnit.SetActive(GeneralWnd<EquipWnd>.g_Self.CheckAFSRedPoint(equip.lUID, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int)this.m_TeamUnit.Arms][(int)DEFINE.SEAT_TYPE.AFS]));
                    break;
                }
        }
        // Reached after every seat except the equipped-AFS case: clears the list and hides the
        // panel.
        this.InitData();
        this.m_Seletetor.Play(false);
    }

    private void SelectSoldier()
    {
		// Same early return as SelectEquip when nothing valid is picked.
		DB_SOLDIER_DATA soldierData = GData.g_PlayerData.GetSoldier(this.m_lUID);
		if (soldierData == null)
			return;
		// Choosing the soldier already assigned only shows a tip, and the selector stays open.
		if (this.m_TeamUnit.SoldierUID == this.m_lUID)
		{
			TipWnd.Create(GameDataReader._STRINGDATA_.GetString((uint) 127), null);
		}
		else
		{
			// Copies of the current UIDs, because ChickEquipCouldBeUse zeroes the copy it is given
			// when the new soldier fails a part's limits.
			long lAFSUID = this.m_TeamUnit.AFSUID;
			long lSystemUID = this.m_TeamUnit.SystemUID;
			long lEngineUID = this.m_TeamUnit.EngineUID;
			long lWeaponUID = this.m_TeamUnit.WeaponUID;
			long lArmorUID = this.m_TeamUnit.ArmorUID;
			// An AFS the new soldier cannot use blocks the whole switch with a tip, and nothing
			// changes.
			if (!this.ChickEquipCouldBeUse(soldierData, ref lAFSUID))
			{
				TipWnd.Create(GameDataReader._STRINGDATA_.GetString((uint) 131), null);
			}
			else
			{
				// Each other seat whose part the new soldier fails is refreshed with the zeroed
				// copy, which unequips that part before the soldier changes.
				if (!this.ChickEquipCouldBeUse(soldierData, ref lSystemUID))
					this.m_TeamUnit.RefreshSystem(lSystemUID);
				if (!this.ChickEquipCouldBeUse(soldierData, ref lEngineUID))
					this.m_TeamUnit.RefreshEngine(lEngineUID);
				if (!this.ChickEquipCouldBeUse(soldierData, ref lWeaponUID))
					this.m_TeamUnit.RefreshWeapon(lWeaponUID);
				if (!this.ChickEquipCouldBeUse(soldierData, ref lArmorUID))
					this.m_TeamUnit.RefreshArmor(lArmorUID);
				// After the soldier changes, the best-equipment data and the slot icons are
				// rebuilt, then the unit's AFS red point is recalculated.
				this.m_TeamUnit.RefreshSoldier(this.m_lUID, true);
				this.InitData();
				this.m_Seletetor.Play(false);
				if (GeneralWnd<EquipWnd>.g_Self != null)
					GeneralWnd<EquipWnd>.g_Self.CheckBestEquip();
				this.IniEquipObjs();
				this.m_TeamUnit.m_RedPointTeamUnit.SetActive(GeneralWnd<EquipWnd>.g_Self.CheckAFSRedPoint(this.m_TeamUnit.AFSUID, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int) this.m_TeamUnit.Arms][(int)DEFINE.SEAT_TYPE.AFS]));
			}
		}
    }

    private void ChangeEquipPage(bool bNext)
    {
        // ShowStatus runs after the page change because the stat labels may still show the
        // previous page's preview deltas.
        this.m_ChangePageToolEquip.ChangePage(bNext);
        this.m_Grid.Reposition();
        this.ShowStatus();
        this.m_PageNum.text = this.m_ChangePageToolEquip.m_nNowPage.ToString() + "/" + (object)this.m_ChangePageToolEquip.m_nMaxPageNum;
    }

    private void ChangeSoldierPage(bool bNext)
    {
        this.m_ChangePageToolSoldier.ChangePage(bNext);
        this.m_Grid.Reposition();
        this.ShowStatus();
        this.m_PageNum.text = this.m_ChangePageToolSoldier.m_nNowPage.ToString() + "/" + (object)this.m_ChangePageToolSoldier.m_nMaxPageNum;
    }

    private Obj CreateEquipObj(DB_EQUIP_DATA equip)
    {
        // Each list entry gets its own Selector, and its click handler captures both the entry's
        // data and that Selector for SelectEquipObj.
        Obj obj = GeneralObj.CreateObj<Obj>(this.m_Grid.transform, ObjectReferences.g_Obj);
        Selector p_Selector = obj.gameObject.AddComponent<Selector>();
        obj.SetData(equip, GData.g_PlayerData, false);
        obj.EquipWndBestEquipRedPoint(equip);
        obj.m_Event += () => this.SelectEquipObj(equip, p_Selector);
        // A copy of the UID is checked so that a failing check zeroes only the local copy and the
        // equipment record stays as it is.
        long lUID = equip.lUID;
        // Entries the current soldier fails the speed, judgement or power limits of get a CantUser
        // overlay, but stay clickable.
        if (!this.ChickEquipCouldBeUse(GData.g_PlayerData.GetSoldier(this.m_TeamUnit.SoldierUID), ref lUID))
        {
            CantUser cantUser = obj.gameObject.AddComponent<CantUser>();
            cantUser.ObjShow(true);
            cantUser.CantUse();
        }
        obj.ObjShow(true);
        p_Selector.ObjShow(true);
        return obj;
    }

    private void SelectEquipObj(DB_EQUIP_DATA equip, Selector selector)
    {
        this.m_lUID = equip.lUID;
        // On the very first pick Select receives false, and on every later pick it receives true.
        bool bFirstSelect = this.m_Selector == null;
        if (this.m_Selector != null)
            this.m_Selector.UnSelect();
        this.m_Selector = selector;
        this.m_Selector.Select(!bFirstSelect);
        GameDataReader._EQUIP_ data = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(equip.uXID);
        // Builds a would-be loadout from the unit's current parts, with only the picked item's
        // seat replaced.
        long lAFSUID = this.m_TeamUnit.AFSUID;
        long lSystemUID = this.m_TeamUnit.SystemUID;
        long lEngineUID = this.m_TeamUnit.EngineUID;
        long lWeaponUID = this.m_TeamUnit.WeaponUID;
        long lArmorUID = this.m_TeamUnit.ArmorUID;
        switch (data.seat)
        {
            case DEFINE.SEAT_TYPE.SYSTEM:
                // If the picked item is already in its seat, the button switches to unload and the
                // loadout stays unchanged, so every stat shows with no delta.
                if (this.m_TeamUnit.SystemUID == this.m_lUID)
                {
                    this.SetUnLoadBtn();
                    break;
                }
                else
                {
                    this.SetEquipBtn();
                    lSystemUID = equip.lUID;
                    break;
                }
            case DEFINE.SEAT_TYPE.ENGEN:
                if (this.m_TeamUnit.EngineUID == this.m_lUID)
                {
                    this.SetUnLoadBtn();
                    break;
                }
                else
                {
                    this.SetEquipBtn();
                    lEngineUID = equip.lUID;
                    break;
                }
            case DEFINE.SEAT_TYPE.WEAPON:
                if (this.m_TeamUnit.WeaponUID == this.m_lUID)
                {
                    this.SetUnLoadBtn();
                    break;
                }
                else
                {
                    this.SetEquipBtn();
                    lWeaponUID = equip.lUID;
                    break;
                }
            case DEFINE.SEAT_TYPE.ARMOR:
                if (this.m_TeamUnit.ArmorUID == this.m_lUID)
                {
                    this.SetUnLoadBtn();
                    break;
                }
                else
                {
                    this.SetEquipBtn();
                    lArmorUID = equip.lUID;
                    break;
                }
            case DEFINE.SEAT_TYPE.AFS:
                if (this.m_TeamUnit.AFSUID == this.m_lUID)
                {
                    this.SetUnLoadBtn();
                    break;
                }
                else
                {
                    this.SetEquipBtn();
                    lAFSUID = equip.lUID;
                    break;
                }
        }
        // Recalculates stats for the would-be loadout, on FIELD terrain and with the player's tech
        // effects, and then compares each stat with the unit's committed stats.
        SoldierCalculate soldierCalculate = new SoldierCalculate(GData.g_PlayerData, this.m_TeamUnit.SoldierUID, lAFSUID, lSystemUID, lEngineUID, lWeaponUID, lArmorUID, GData.g_PlayerData.m_TechEff, DEFINE.TERRAIN.FIELD);
        this.ShowUpDownValue(this.m_TeamUnit.m_SoldierCalculate.m_nAtk, soldierCalculate.m_nAtk, this.m_AtkText, string.Empty);
        this.ShowUpDownValue(this.m_TeamUnit.m_SoldierCalculate.m_nDef, soldierCalculate.m_nDef, this.m_DefText, string.Empty);
        this.ShowUpDownValue(this.m_TeamUnit.m_SoldierCalculate.m_nHP, soldierCalculate.m_nHP, this.m_HpText, string.Empty);
        this.ShowUpDownValue(this.m_TeamUnit.m_SoldierCalculate.m_nMoveSpeed, soldierCalculate.m_nMoveSpeed, this.m_MoveSpeedText, string.Empty);
        // The two critical stats carry a "%" suffix, as ShowStatus also uses for them.
        this.ShowUpDownValue(this.m_TeamUnit.m_SoldierCalculate.m_nCriticalDamageAddition, soldierCalculate.m_nCriticalDamageAddition, this.m_CriticalDamageText, "%");
        this.ShowUpDownValue(this.m_TeamUnit.m_SoldierCalculate.m_nCriticalProb, soldierCalculate.m_nCriticalProb, this.m_CriticalProbText, "%");
    }

    private void ShowUpDownValue(int nBefore, int nAfter, UILabel label, string pSuffix = "")
    {
        // The before value is concatenated into the template before formatting, and the suffix
        // lands inside the parentheses. For example, with before 15, after 20 and suffix "%", the
        // label reads "15[00ff00](+5%)[-]". When the values are equal only the after value and
        // suffix are shown, with no colour.
        if (nBefore > nAfter)
            label.text = string.Format(nBefore + RED, nBefore - nAfter + pSuffix);
        else if (nBefore < nAfter)
            label.text = string.Format(nBefore + GREEN, nAfter - nBefore + pSuffix);
        else
            label.text = nAfter + pSuffix;
    }

    private SoldierObj CreateSoldierObj(DB_SOLDIER_DATA soldier)
    {
        SoldierObj soldierObj = GeneralObj.CreateObj<SoldierObj>(this.m_Grid.transform, ObjectReferences.g_SoldierObj);
        Selector p_Selector = soldierObj.gameObject.AddComponent<Selector>();
        // The click handler captures this soldier and this entry's own Selector.
        soldierObj.m_Event += () => this.SelectSoldierObj(soldier, p_Selector);
        soldierObj.SetData(soldier);
        soldierObj.ObjShow(true);
        p_Selector.ObjShow(true);
        return soldierObj;
    }

    private void SelectSoldierObj(DB_SOLDIER_DATA soldier, Selector selector)
    {
        this.m_lUID = soldier.lUID;
        if (this.m_Selector != null)
            this.m_Selector.UnSelect();
        this.m_Selector = selector;
        // Unlike SelectEquipObj, the soldier list always calls Select with true.
        this.m_Selector.Select(true);
        long lSoldierUID = this.m_TeamUnit.SoldierUID;
        long lAFSUID = this.m_TeamUnit.AFSUID;
        long lSystemUID = this.m_TeamUnit.SystemUID;
        long lEngineUID = this.m_TeamUnit.EngineUID;
        long lWeaponUID = this.m_TeamUnit.WeaponUID;
        long lArmorUID = this.m_TeamUnit.ArmorUID;
        // Picking the soldier already assigned switches the button to unload and previews the
        // unchanged loadout.
        if (this.m_lUID == lSoldierUID)
        {
            this.SetUnLoadBtn();
        }
        else
        {
            lSoldierUID = this.m_lUID;
            this.SetEquipBtn();
            // The preview strips system, engine, weapon and armor parts whose limits the candidate
            // fails. The AFS stays in the preview, whereas SelectSoldier refuses the switch if the
            // AFS fails.
            this.ChickEquipCouldBeUse(soldier, ref lSystemUID);
            this.ChickEquipCouldBeUse(soldier, ref lEngineUID);
            this.ChickEquipCouldBeUse(soldier, ref lWeaponUID);
            this.ChickEquipCouldBeUse(soldier, ref lArmorUID);
        }
        SoldierCalculate soldierCalculate = new SoldierCalculate(GData.g_PlayerData, lSoldierUID, lAFSUID, lSystemUID, lEngineUID, lWeaponUID, lArmorUID, GData.g_PlayerData.m_TechEff, DEFINE.TERRAIN.FIELD);
        this.ShowUpDownValue(this.m_TeamUnit.m_SoldierCalculate.m_nAtk, soldierCalculate.m_nAtk, this.m_AtkText, string.Empty);
        this.ShowUpDownValue(this.m_TeamUnit.m_SoldierCalculate.m_nDef, soldierCalculate.m_nDef, this.m_DefText, string.Empty);
        this.ShowUpDownValue(this.m_TeamUnit.m_SoldierCalculate.m_nHP, soldierCalculate.m_nHP, this.m_HpText, string.Empty);
        this.ShowUpDownValue(this.m_TeamUnit.m_SoldierCalculate.m_nMoveSpeed, soldierCalculate.m_nMoveSpeed, this.m_MoveSpeedText, string.Empty);
        this.ShowUpDownValue(this.m_TeamUnit.m_SoldierCalculate.m_nCriticalDamageAddition, soldierCalculate.m_nCriticalDamageAddition, this.m_CriticalDamageText, "%");
        this.ShowUpDownValue(this.m_TeamUnit.m_SoldierCalculate.m_nCriticalProb, soldierCalculate.m_nCriticalProb, this.m_CriticalProbText, "%");
        // The name, skill and comment labels show the candidate. ShowStatus restores the unit's
        // own values when the selector is closed.
        GameDataReader._SOLDIERDATA_ data = GameDataReader.XmlData<uint, GameDataReader._SOLDIERDATA_>.GetData(soldier.uXID);
        this.m_SoldierNameText.text = data.pName;
        GameDataReader._SKILL_ data1 = GameDataReader.XmlData<uint, GameDataReader._SKILL_>.GetData(soldierCalculate.m_SoldierSkillID);
        this.m_SkillNameText.text = data1.pName;
        this.m_CommentText.text = data1.pComment;
    }

    private bool ShowEquipBeUseFailMessage(ref long lEquipUID, Action<long> act)
    {
        // Returns false with no message when the UID does not resolve to equipment.
        DB_EQUIP_DATA equip = GData.g_PlayerData.GetEquip(lEquipUID);
        if (equip == null)
            return false;
        // Limits are checked against the unit's current soldier. A non-empty message list opens
        // EqLimitWnd, sets the referenced UID to 0 and returns false.
        List<string> stringList = GData.g_PlayerData.GetEquipBeUseFailMessage(GData.g_PlayerData.GetSoldier(this.m_TeamUnit.SoldierUID), equip);
        if (stringList.Count > 0)
        {
            GeneralWnd<EqLimitWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/EquipWnd/EqLimitWnd");
            GeneralWnd<EqLimitWnd>.g_Self.SetData(equip, stringList);
            GeneralWnd<EqLimitWnd>.g_Self.ObjShow(true);
            lEquipUID = 0L;
            return false;
        }
        // On success the refresh action receives m_lUID, the picked entry, and the method returns
        // true.
        act(this.m_lUID);
        return true;
    }

    /// <summary>
    /// Returns true when the UID resolves to no equipment, or when the soldier's speed, judgement
    /// and power are each at least the part's limit. Otherwise it sets the referenced UID to 0 and
    /// returns false. For example, speed 40 against a limit of 50 fails.
    /// </summary>
    private bool ChickEquipCouldBeUse(DB_SOLDIER_DATA soldier, ref long lEquipUID)
    {
        DB_EQUIP_DATA equip = GData.g_PlayerData.GetEquip(lEquipUID);
        if (equip != null)
        {
            GameDataReader._EQUIP_ data = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(equip.uXID);
            if (soldier.nSpeed < data.nSpeedLimit || soldier.nJudgement < data.nJudgementLimit || soldier.nPower < data.nPowerLimit)
            {
                lEquipUID = 0L;
                return false;
            }
        }
        return true;
    }

    public void IniSoldierSelector()
    {
        this.InitData();
        // Lists every soldier the player owns whose table Arms matches the unit's Arms.
        this.m_ChangePageToolSoldier = new ChangePageTool<DB_SOLDIER_DATA, SoldierObj>(() => (GData.g_PlayerData.m_SoldierDatas.Values.Select(tar => new { tar, xml = GameDataReader.XmlData<uint, GameDataReader._SOLDIERDATA_>.GetData(tar.uXID) })
        .Where(a => a.xml.aArms == this.m_TeamUnit.Arms))
        .Select(a => a.tar).ToList<DB_SOLDIER_DATA>(), new Func<DB_SOLDIER_DATA, SoldierObj>(this.CreateSoldierObj), 9);
        // Rebinds the shared paging buttons so they page through soldiers instead of equipment.
        UIEventListener.Get(this.m_ChangeLeftBtn).onClick = o =>
        {
            this.ChangeSoldierPage(false);
        };
        UIEventListener.Get(this.m_ChangeRightBtn).onClick = o =>
        {
            this.ChangeSoldierPage(true);
        };
        this.m_ChangePageToolSoldier.Refresh();
        this.m_Grid.Reposition();
        if (this.m_ChangePageToolSoldier.m_ObjsList.Count > 0)
        {
            this.m_ChangePageToolSoldier.m_ObjsList[0].ClickEvent(null);
            this.m_ButtonLabel.gameObject.SetActive(true);
            this.m_SelectBtn.gameObject.SetActive(true);
        }
        else
        {
            this.m_ButtonLabel.gameObject.SetActive(false);
            this.m_SelectBtn.gameObject.SetActive(false);
        }
        this.m_PageNum.text = this.m_ChangePageToolSoldier.m_nNowPage.ToString() + "/" + (object)this.m_ChangePageToolSoldier.m_nMaxPageNum;
        // Selecting a soldier asks for confirmation first, and SelectSoldier runs only on yes.
        Action act = () =>
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            YesNoWnd.Create(GameDataReader._STRINGDATA_.GetString((uint)130), () => this.SelectSoldier(), null, "general_click");
        };
        UIEventListener.Get(this.m_SelectBtn.gameObject).onClick = o =>
        {
            act();
        };
        this.m_Seletetor.Play(true);
    }

    private void InitData()
    {
        // Resets the selection, destroys the list objects of whichever tool exists, and restores
        // the plain stat labels and slot icons. This is why it runs before a selector opens and
        // after one closes.
        this.m_lUID = 0L;
        if (this.m_ChangePageToolEquip != null)
        {
            TalvoviaTool.ClearObj<Obj>(this.m_ChangePageToolEquip.m_ObjsList);
            this.m_ChangePageToolEquip = null;
        }
        if (this.m_ChangePageToolSoldier != null)
        {
            TalvoviaTool.ClearObj<SoldierObj>(this.m_ChangePageToolSoldier.m_ObjsList);
            this.m_ChangePageToolSoldier = null;
        }
        this.ShowStatus();
        this.IniEquipObjs();
    }

    /// <summary>
    /// Builds the slot icon for one part and sets its red point by the same rule as
    /// CheckAFSRedPoint. If the table entry is missing, no icon is made and the red point is left
    /// as it was.
    /// </summary>
    private void IniEquipObj(long lUID, Transform parent, GameObject RedPoint, DEFINE.EquipCalculate BestEquip)
    {
        DB_EQUIP_DATA equip = GData.g_PlayerData.GetEquip(lUID);
        if (equip != null)
        {
            GameDataReader._EQUIP_ equipXml = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(equip.uXID);
            if (equipXml != null)
            {
                Obj obj = GeneralObj.CreateObj<Obj>(parent, ObjectReferences.g_Obj);
                obj.SetData(equip, GData.g_PlayerData, false);
                obj.ObjShow(true);
                // Clicking an equipped part's icon opens the selector for that part's seat.
                obj.m_Event += () => this.IniEquipSelector(equipXml.seat);
                this.m_EquipObjs.Add(obj);
                DEFINE.EquipCalculate equipCalculate = new DEFINE.EquipCalculate(equip);
                if(BestEquip!=null)
                RedPoint.SetActive(BestEquip.nAllPoint > equipCalculate.nAllPoint);
            }
        }
        else
            RedPoint.SetActive((BestEquip != null));
    }

    private void IniEquipObjs()
    {
        // Destroys the previous icons first so that rebuilding does not stack duplicates in the
        // slot transforms.
        TalvoviaTool.ClearObj<Obj>(this.m_EquipObjs);
        // Builds only the four non-AFS slots. Best candidates are indexed by the unit's Arms and
        // then by seat, and this reads EquipWnd's instance directly.
        this.IniEquipObj(this.m_TeamUnit.SystemUID, this.m_SystemTransform, this.m_SystemRedPoint, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int)this.m_TeamUnit.Arms][(int)DEFINE.SEAT_TYPE.SYSTEM]);
        this.IniEquipObj(this.m_TeamUnit.EngineUID, this.m_EngineTransform, this.m_EngineRedPoint, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int)this.m_TeamUnit.Arms][(int)DEFINE.SEAT_TYPE.ENGEN]);
        this.IniEquipObj(this.m_TeamUnit.WeaponUID, this.m_WeaponTransform, this.m_WeaponRedPoint, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int)this.m_TeamUnit.Arms][(int)DEFINE.SEAT_TYPE.WEAPON]);
        this.IniEquipObj(this.m_TeamUnit.ArmorUID, this.m_ArmorTransform, this.m_ArmorRedPoint, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int)this.m_TeamUnit.Arms][(int)DEFINE.SEAT_TYPE.ARMOR]);
    }

    private void SetEquipBtn()
    {
        // All four sprite states and the label are set together, because the same button is
        // switched between the equip face and the unload face on every pick.
        this.m_SelectBtn.normalSprite = "052";
        this.m_SelectBtn.hoverSprite = "052";
        this.m_SelectBtn.pressedSprite = "053";
        this.m_SelectBtn.disabledSprite = "052";
        this.m_ButtonLabel.text = GameDataReader._STRINGDATA_.GetString((uint)128);
    }

    private void SetUnLoadBtn()
    {
        // The unload face shown when the picked item is already equipped, or when the picked
        // soldier is the one already assigned.
        this.m_SelectBtn.normalSprite = "054";
        this.m_SelectBtn.hoverSprite = "054";
        this.m_SelectBtn.pressedSprite = "055";
        this.m_SelectBtn.disabledSprite = "054";
        this.m_ButtonLabel.text = GameDataReader._STRINGDATA_.GetString((uint)129);
    }
}
