/*
 * Drives one icon slot for items, equipment, soldiers, mechs and currencies. Each setter loads the
 * icon and rank sprites, count text and markers, and stores in m_PressEvent a delegate that opens
 * the matching tip window. Update fires that delegate after a hold longer than 0.3 seconds, while
 * a click raises m_Event. Ini wires these handlers on the first ObjShow(true). SetDrag and
 * SetComposeWndDrag let a drag switch the hold off through m_AllowPress.
 */
using UnityEngine;
using System;

public class Obj : GeneralObj 
{
	public UISprite m_Icon;
	public UILabel  m_Num;
	public UISprite m_RankIcon;
	public UISprite m_FragmentIcon;
	public UISprite m_UsingIcon;

	public GameObject m_EventBtn;
	public GameObject m_Lock;
	public GameObject m_RedPoint;

	//Ini
	protected override void Ini()
	{
		base.Ini ();
		// Clicks go through ClickEvent to m_Event. The press handler is added with +=, so it sits
		// beside any handler set before the first show; it only records whether the button is
		// held, for Update to read.
		UIEventListener.Get (m_EventBtn).onClick = ClickEvent;
		UIEventListener.Get (m_EventBtn).onPress += delegate (GameObject go, bool bPress) {
			m_Press = bPress;
		};
	}

	//set data interface-----------------------------
	public string SetByBoxData(GameDataReader.BoxData boxData,Obj aObj)
	{
		// Fills aObj, not this instance, from one box entry and returns its display name. Item and
		// equip names come from their XML records, the currency cases return fixed words, and a
		// mech returns the enemy name.
		switch(boxData.m_ItemType){
			case DEFINE.BOX_TYPE.ITEM:
			{
				GameDataReader._ITEM_ aXmlData = GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(boxData.m_uXID);
				aObj.SetData(aXmlData, boxData.m_nNum.ToString());
				return aXmlData.pName;
			}
			
			case DEFINE.BOX_TYPE.STEEL:
			{
				aObj.SetSteel(boxData.m_nNum);
				return "Steel";
			}

			case DEFINE.BOX_TYPE.TECHPOINT:
			{
				aObj.SetTechPoint(boxData.m_nNum);
				return "TechPoint";
			}
			
			case DEFINE.BOX_TYPE.EQUIP:
			{
				GameDataReader._EQUIP_ aXmlEquipData = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(boxData.m_uXID);
				aObj.SetData(aXmlEquipData);
				return aXmlEquipData.pName;
			}

			case DEFINE.BOX_TYPE.MEDAL:
			{
				aObj.SetMedal(boxData.m_nNum);
				return "Medals";
			}

			case DEFINE.BOX_TYPE.POINT:
			{
				aObj.SetPoint(boxData.m_nNum);
				return "Point";
			}
			
			case DEFINE.BOX_TYPE.MECH:
			{
				// Enemy records are read at m_uXID + 1, the same offset SetMech uses; for example,
				// m_uXID 4 reads record 5. A missing record returns an empty name without touching
				// aObj.
				GameDataReader._ENEMY_ enemyXml = GameDataReader.XmlData< uint, GameDataReader._ENEMY_ >.GetData(boxData.m_uXID + 1);
				if(enemyXml == null)
					return string.Empty;

				aObj.SetMech(boxData.m_uXID);
				return enemyXml.pName;
			}

			default:{
				// An unknown type destroys aObj and returns an empty string. Destroy takes effect
				// at the end of the frame, so callers should not reuse aObj after this case.
				Destroy(aObj.gameObject);
				return string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Set by HaveScrollView. The start position is taken at that call, not at each press.
	/// </summary>
	private Transform m_ScrollViewTransform;
	private Vector3 m_vScrollViewStartPos;
	private bool m_Press;
	/// <summary>
	/// Seconds the current hold has lasted; reset to 0 once the hold ends.
	/// </summary>
	private float m_PressTime;
	/// <summary>
	/// Raised on click. m_PressEvent, by contrast, is replaced by each setter, so only the last
	/// setter's tip opens on a hold.
	/// </summary>
	public event Action m_Event;
	private event Action m_PressEvent;
	protected override void Update ()
	{
		base.Update ();
		// A hold counts only while m_AllowPress is true. If the scroll view drifts more than 3
		// units from its recorded start, m_Press is cleared and the hold ends from the next frame
		// on.
		if (m_Press && m_AllowPress) {
                    if (m_ScrollViewTransform != null && Vector3.Distance(m_vScrollViewStartPos, m_ScrollViewTransform.position) > 3) {
                            m_Press = false;
                    }
			// The time is checked before it is added. At 60 frames per second the sum passes 0.3
			// after about 19 frames, and the event fires on the frame after that. Firing clears
			// m_Press, so the event runs once per hold; with no press event set, the time simply
			// keeps growing until release.
			if (m_PressTime > 0.3f && m_PressEvent != null) {
				m_PressEvent ();
				m_Press = false;
			} else {
				m_PressTime += Time.deltaTime;
			}
		} else if (m_PressTime != 0) {
			// Resetting here makes the next hold start from zero.
			m_PressTime = 0;
		}
	}
	
	public void ClickEvent(GameObject go)
	{
		if (m_Event != null)
			m_Event ();
	}

	/// <summary>
	/// Passing null turns the drift check off.
	/// </summary>
	public void HaveScrollView(Transform _transform = null) 
	{
	    m_ScrollViewTransform = _transform;
        if (m_ScrollViewTransform != null)
        {
            m_vScrollViewStartPos = m_ScrollViewTransform.position;
        }
    }

	public void SetTechPoint(int nNum = -1)
	{
		m_Icon.LoadIcon("ResDATA/ICON/", "icon", "002");
		// The count is written only when above 0, so the default -1 or a 0 leaves the label as it
		// was.
		if(nNum > 0) {
			m_Num.text = nNum.ToString();
		}
		m_PressEvent = delegate {
			ItemTipWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/ItemTipWnd");
			ItemTipWnd.g_Self.SetData("002", GameDataReader._STRINGDATA_.GetString(79), GameDataReader._STRINGDATA_.GetString(287));
			ItemTipWnd.g_Self.ObjShow(true);
		};
	}

    // 设置机甲属性.
	public void SetMech(uint xid) {
        // Uses xid + 1, like SetByBoxData. With no record, the icon and the press event are left
        // unchanged.
        GameDataReader._ENEMY_ enemyXml = GameDataReader.XmlData<uint, GameDataReader._ENEMY_>.GetData(xid + 1);
        if (enemyXml == null) {
            return;
        }

        // The icon name appends the spine id; for example, uSpineID 7 gives Mech7. The delegate
        // captures iconNum and enemyXml, so the tip shows these same values.
        string iconNum = "Mech" + enemyXml.uSpineID;
        m_Icon.LoadIcon("ResDATA/ICON/", "icon", iconNum);
        m_PressEvent = delegate {
            DetailedItemTipWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/DetailedItemTipWnd");
            DetailedItemTipWnd.g_Self.SetData(iconNum, enemyXml.pName, enemyXml.pComment,
                    enemyXml.nAtk, enemyXml.nDef, enemyXml.nHp,
                    enemyXml.nCriticalProb, enemyXml.nCriticalDamage, enemyXml.nMoveSpeed);
            DetailedItemTipWnd.g_Self.ObjShow(true);
        };
    }

    public void SetMedal(int nNum = -1) {
		m_Icon.LoadIcon("ResDATA/ICON/", "icon", "003");
		// Same rule as SetTechPoint: only counts above 0 are written.
		if(nNum > 0) {
			m_Num.text = nNum.ToString();
		}
		m_PressEvent = delegate {
			ItemTipWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/ItemTipWnd");
			ItemTipWnd.g_Self.SetData("003", GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000224), GameDataReader._STRINGDATA_.GetString(288));
			ItemTipWnd.g_Self.ObjShow(true);
		};
	}

	public void SetPoint(int nNum){
		// Unlike the other currency setters, this one always writes the count, including 0 and
		// negatives.
		SetPoint ();
		m_Num.text = nNum.ToString ();
	}

	public void SetPoint(){
		m_Icon.LoadIcon ("ResDATA/ICON/", "icon", "coinIcon0");
		m_PressEvent = delegate {
			ItemTipWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/ItemTipWnd");
			ItemTipWnd.g_Self.SetData("004", GameDataReader._STRINGDATA_.GetString(234), GameDataReader._STRINGDATA_.GetString(289));
			ItemTipWnd.g_Self.ObjShow(true);
		};
	}

    public void SetSteel(int nNum = -1) {
		m_Icon.LoadIcon("ResDATA/ICON/", "icon", "001");
		// Steel writes any count from 0 up, so 0 shows as 0, while the default -1 leaves the label
		// alone.
		if (nNum > -1) {
			m_Num.text = nNum.ToString();
		}
		m_PressEvent = delegate {
			ItemTipWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/ItemTipWnd");
			ItemTipWnd.g_Self.SetData("001", GameDataReader._STRINGDATA_.GetString(236), GameDataReader._STRINGDATA_.GetString(286));
			ItemTipWnd.g_Self.ObjShow(true);
		};
	}

	/// <summary>
	/// True by default. Drag handlers set it to false, and a press sets it back to true.
	/// </summary>
	private bool m_AllowPress = true;
	public void SetAllowPress(bool allow){
		m_AllowPress = allow;
	}

	public void SetData(GameDataReader._SKILL_ skillXml) {
		// Only the icon and the press tip change; the count, rank and markers keep their earlier
		// values.
		m_Icon.LoadIcon("ResDATA/ICON/", "icon", skillXml.pIcon);
		m_PressEvent = delegate {
			ItemTipWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/ItemTipWnd");
			ItemTipWnd.g_Self.SetData(skillXml);
			ItemTipWnd.g_Self.ObjShow(true);
		};
	}
	
	public void SetData(SYRIVO.Network.Protocols.DB_ITEM_DATA item, bool bCheckRedPoint = false) {
		// An XML record must exist for item.uXID; the count comes from the network record.
		GameDataReader._ITEM_ aXmlData = GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(item.uXID);
		SetData(aXmlData, item.nNum.ToString());
		// A NEW flag shows the red point and registers the item with ItemWnd.g_Self, which must
		// exist whenever bCheckRedPoint is true.
		if (bCheckRedPoint) {
			bool bRedPoint = TalvoviaTool.IsFlag(item.nFlag, (int)DEFINE.ITEM_FLAG.NEW);
			m_RedPoint.SetActive(bRedPoint);
			if(bRedPoint)
				ItemWnd.g_Self.AddNewItemBeRead(item);
		}
	}

	public void SetData(GameDataReader._ITEM_ aXmlData, string pNum = "")
	{
		// The label is always overwritten, so the default empty string clears any old count.
		m_Num.text = pNum;
		SetData(aXmlData.pPic, aXmlData.eRank);
		FragmentCheck(aXmlData.m_ItemType);
		m_PressEvent = delegate {
			// Materials open the design tip and every other type opens the plain item tip. The
			// type check runs at press time on the captured record.
			if(aXmlData.m_ItemType == DEFINE.ITEM_TYPE.MATERIAL){
				DesignTipWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/DesignTipWnd");
				DesignTipWnd.g_Self.SetData(aXmlData);
				DesignTipWnd.g_Self.ObjShow(true);
			}
			else{
				ItemTipWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/ItemTipWnd");
				ItemTipWnd.g_Self.SetData(aXmlData);
				ItemTipWnd.g_Self.ObjShow(true);
			}
		};
	}

	public void SetData(SYRIVO.Network.Protocols.DB_EQUIP_DATA equip, PlayerDataCache playerData, bool bCheckRedPoint = false) {
		// The lock follows the LOCK flag. The equipped mark comes from TeamUnitGroup's list while
		// that group exists, and otherwise from scanning every team in playerData.
		SetData(equip, TalvoviaTool.IsFlag(equip.nFlag, (int)DEFINE.EQUIP_FLAG.LOCK));
		if (TeamUnitGroup.g_self != null) {
			UsingCheck(equip.lUID, TeamUnitGroup.g_self.GetUsingEquip().ToArray());
		} else {
			UsingCheck(playerData, equip.lUID);
		}
		if (TeamUnitGroup.g_self != null) {
			CheckRedPoint (equip, TeamUnitGroup.g_self.GetUsingEquip ().ToArray ());
		}
		if(bCheckRedPoint)
		{
			// A NEW flag shows the red point and registers the equipment with ItemWnd.g_Self, as
			// for items.
			bool bRedPoint = TalvoviaTool.IsFlag(equip.nFlag, (int)DEFINE.EQUIP_FLAG.NEW);
			m_RedPoint.SetActive(TalvoviaTool.IsFlag(equip.nFlag, (int)DEFINE.EQUIP_FLAG.NEW));
			if(bRedPoint)
				ItemWnd.g_Self.AddNewEquipBeRead(equip);
		}
	}

	public void EquipWndBestEquipRedPoint(SYRIVO.Network.Protocols.DB_EQUIP_DATA equip) {
		// Sets the red point from ChickEquipCouldBeUse only when equip scores at least as high as
		// the stored best for its arms and seat. Every early return leaves the point as it was.
		if (EquipWnd.g_Self == null)
			return;
		GameDataReader._EQUIP_ equipXml = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(equip.uXID);
		if (equipXml == null)
			return;
		if (SetEquipWnd.g_Self == null)
			return;
		SetEquipWnd s = SetEquipWnd.g_Self;
		// The seat value is the index. Values 1 to 4 pick the SetEquipWnd system, engine, weapon
		// and armor points, and 5 picks the red point of team column arms - 1; for example, seat 3
		// checks m_WeaponRedPoint.
		GameObject[] aSeatRedPoints = new GameObject []{null, 
			s.m_SystemRedPoint, s.m_EngineRedPoint, s.m_WeaponRedPoint, s.m_ArmorRedPoint, 
			TeamUnitGroup.g_self.GetTeamUnitCol((int)equipXml.arms-1).m_RedPointTeamUnit }; 

		// Nothing happens unless that seat's red point is already showing.
		if(!aSeatRedPoints[(int)equipXml.seat].activeInHierarchy)
			return;

		DEFINE.EquipCalculate cur,best;
		cur = new DEFINE.EquipCalculate (equip);
		best = EquipWnd.g_Self.BestEquips [(int)equipXml.arms] [(int)equipXml.seat];
		if (best == null)
			return;
		// Ties count, so an item equal to the stored best can still light the point.
		if (best.nAllPoint <= cur.nAllPoint) {
			SYRIVO.Network.Protocols.DB_SOLDIER_DATA sol = GData.g_PlayerData.GetSoldier(TeamUnitGroup.g_self.GetTeamUnitCol((int)equipXml.arms-1).m_SoldierCalculate.m_lKey);
			m_RedPoint.SetActive (GData.g_PlayerData.ChickEquipCouldBeUse(sol, equip.lUID));
		}
	}

	//get interface---------------------------------
	public void SetData(SYRIVO.Network.Protocols.DB_SOLDIER_DATA soldier)
	{	
		GameDataReader._SOLDIERDATA_ aXmlData = GameDataReader.XmlData< uint, GameDataReader._SOLDIERDATA_ >.GetData(soldier.uXID);
		SetData(aXmlData);
	}
	
	public void SetData(GameDataReader._SOLDIERDATA_ soldierXml)
	{
		// The 88 by 88 size is applied in the load callback.
		m_Icon.LoadIcon("ResDATA/SOLDIER/", soldierXml.pPicID, "head", delegate {
			m_Icon.width = 88;
			m_Icon.height = 88;
		}, true);
	}

	public void SetData(GameDataReader._EQUIP_ aXmlData, bool isLock = false, int nNum = 1)
	{
		// The lock is only switched on here; a false leaves it as it was on a reused slot.
		if (isLock) {
						m_Lock.SetActive (isLock);
				}
		// Counts of 1 or less leave the label unchanged.
		if(nNum > 1){
			m_Num.text = nNum.ToString();
		}
		SetData(aXmlData.pPicID, aXmlData.eRank);
		DEFINE.EquipCalculate aEquip = new DEFINE.EquipCalculate (aXmlData);
		m_PressEvent = delegate {
			EquipTipWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/EquipTipWnd");
			EquipTipWnd.g_Self.SetData(aXmlData.id, aEquip);
			
			EquipTipWnd.g_Self.ObjShow(true);
		};
	}

	public void SetData(SYRIVO.Network.Protocols.DB_EQUIP_DATA equip, bool isLock = false)
	{
		if (isLock) {
						m_Lock.SetActive (isLock);
				}
		GameDataReader._EQUIP_ aXmlData = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(equip.uXID);
		SetData(aXmlData.pPicID, aXmlData.eRank);
		DEFINE.EquipCalculate aEquip = new DEFINE.EquipCalculate (aXmlData);
		m_PressEvent = delegate {
			EquipTipWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/EquipTipWnd");
			// The tip is built at press time from equip itself rather than from its XML record.
			EquipTipWnd.g_Self.SetData(aXmlData.id, new DEFINE.EquipCalculate (equip));
			
			EquipTipWnd.g_Self.ObjShow(true);
		};
	}
	
	//private--------------------------------------
	private void SetData(string pPicID, DEFINE.RANK eRank)
	{
		m_Icon.LoadIcon("ResDATA/ICON/", "icon", pPicID);
		// The rank sprite name is the rank's numeric value; for example, a rank whose value is 3
		// loads sprite 3.
		m_RankIcon.LoadIcon("ResDATA/ICON/", "icon", ((int)eRank).ToString ());
	}
	
	private void FragmentCheck(DEFINE.ITEM_TYPE type)
	{
		if(type == DEFINE.ITEM_TYPE.FRAGMENT){
			m_FragmentIcon.enabled = true;
		}
		else{
			m_FragmentIcon.enabled = false;
		}
	}

	/// <summary>
	/// Shows the equipped mark when uid is among usingEqip, and hides it otherwise.
	/// </summary>
	/// <param name="uid">UID.</param>
	/// <param name="usingEqip">Arr using equip.</param>
	private void UsingCheck( long uid , params long[] usingEqip)
	{
		// The first match shows the mark; an empty list hides it.
		foreach (var equip in usingEqip) {
			if(uid == equip){
				m_UsingIcon.enabled = true;
				return;
			}
		}
		m_UsingIcon.enabled = false;
	}

	private void UsingCheck(PlayerDataCache playerData, long uid) {
		foreach (SYRIVO.Network.Protocols.DB_TEAM_DATA team in playerData.m_TeamDatas.Values) {
			// Checks slots 0 to 2 of each team's lAFSID, lSystemID, lEngineID, lWeaponID and
			// lArmorID arrays, and stops at the first match.
			for(uint i=0; i < 3; i++){
				if (team.lAFSID[i] == uid || team.lSystemID[i] == uid || team.lEngineID[i] == uid ||
				    team.lWeaponID[i] == uid || team.lArmorID[i] == uid) {
					m_UsingIcon.enabled = true;
					return;
				}
			}
		}
		m_UsingIcon.enabled = false;
	}

	private void CheckRedPoint(SYRIVO.Network.Protocols.DB_EQUIP_DATA Equip, params long[] lUsingEqip) {
		SYRIVO.Network.Protocols.DB_TEAM_DATA team = GData.g_PlayerData.GetTeam(0);
	}

	public void AddDragScrollView(){
		// Lets drags that start on the button reach the enclosing NGUI scroll view.
		m_EventBtn.AddComponent<UIDragScrollView> ();
	}

	public void  SetComposeWndDrag(){
		if (ComposeWnd.g_Self == null) {
			return;
		}
		// A drag passes its delta to ComposeWnd and stops the hold. Any press, down or up,
		// forwards to ComposeWnd and allows holds again.
		UIEventListener.Get (m_EventBtn).onDrag = delegate(GameObject go, Vector2 v2) {
			ComposeWnd.g_Self.Drag (v2);
			SetAllowPress (false);
		};
		// Plain assignment replaces the press handlers already on the button, including the one
		// Ini adds once the object has been shown, so m_Press then stops tracking this button. If
		// this runs before the first show, Ini adds its handler on top afterwards.
		UIEventListener.Get (m_EventBtn).onPress = delegate(GameObject go, bool b) {
			ComposeWnd.g_Self.Press (b);
			SetAllowPress (true);
		};
	}

	public void SetDrag(){
		UIEventListener.Get (m_EventBtn).onDrag = delegate(GameObject go, Vector2 v2) {
			SetAllowPress (false);
		};
		// Using += keeps Ini's hold tracking; both press and release re-allow holds after a drag.
		UIEventListener.Get (m_EventBtn).onPress += delegate(GameObject go, bool b) {
			SetAllowPress (true);
		};
	}
}
