/*
 * Shows one seat of a team: the soldier portrait and its skill icon, an arms icon, the AFS name
 * and a looping skeleton animation of the mech, and keeps the six UIDs for that seat. SetData
 * fills everything by calling the Refresh methods and then recomputes the red-point badge. Each
 * Refresh method stores its UID and rebuilds m_SoldierCalculate from all current UIDs, though
 * RefreshAFS and RefreshSoldier do so only when their lookups succeed. Clicks reach the owner
 * through the callback given to AddListener, which the portrait click reuses. Update opens a skill
 * tip once m_PressSkillXid has been non-zero for more than 0.3 seconds.
 */
using UnityEngine;
using System;

/// <summary>
/// Team unit.
/// </summary>
public class TeamUnit : GeneralObj
{


    #region Private Property 
    /// <summary>
    /// Current portrait instance. RefreshSoldier destroys it before creating a new one, so
    /// m_IconParent holds at most one portrait made here.
    /// </summary>
    private SoldierObj m_SoldierObj = null;
    /// <summary>
    /// Current skill icon under m_SkillIconParent, replaced the same way as the portrait.
    /// </summary>
    private SoldierSkill m_SkillIcon;
    /// <summary>
    /// Skill XID whose tip is pending, where zero means none. Update adds frame time to m_Time
    /// while it is non-zero and resets both fields once the tip opens.
    /// </summary>
    private uint m_PressSkillXid = 0;
    private float m_Time = 0;
    /// <summary>
    /// Callback stored by AddListener and invoked by the portrait click. It is null until
    /// AddListener runs.
    /// </summary>
    private System.Action<TeamUnit> action;


    #endregion

    #region Public Property 

    public TweenPosition m_Tween;
    public Transform m_IconParent;
    public Transform m_SkillIconParent;
    public UISprite m_ArmsIcon;
    public UILabel m_CharacterName;
    public UILabel m_AFSName;
    public GameObject m_MechScale;
    public Transform m_MechTransform;
    public SkeletonAnimation m_SkeletonAnimation;
    public GameObject m_EventBtn;
    /// <summary>
    /// Arms and the six UIDs change only through SetData and the Refresh methods. TeamUnitGroup
    /// reads them back to save and score the team.
    /// </summary>
    public DEFINE.ARMS Arms { get; private set; }
	public long SoldierUID { get; private set; }
    public long AFSUID { get; private set; }
	public long SystemUID { get; private set; }
	public long EngineUID { get; private set; }
	public long WeaponUID { get; private set; }
	public long ArmorUID { get; private set; }	
	/// <summary>
	/// Stat calculation rebuilt from the current UIDs and the player's tech effects each time a UID
	/// is accepted.
	/// </summary>
	public SoldierCalculate m_SoldierCalculate = null;

	/// <summary>
	/// Set by TeamUnitGroup's click handlers when this unit is opened, and cleared as the return
	/// tweens finish. While it is true, further clicks on the unit return early.
	/// </summary>
	public bool m_IsSelect = false;

    public GameObject m_RedPointTeamUnitGroup =null;//这是竖条（右下角炮灰 指苗）
    public GameObject m_RedPointTeamUnit =null;//这是背景黑线右边那个白点（角色指苗）
    /// <summary>
    /// Tweened between two fixed local positions by NameUp and NameDown.
    /// </summary>
    public TweenPosition m_NameTweenPos = null;
    #endregion


    #region Inherit	Interface

    protected override void Ini()
    {
        base.Ini();
    }
	
	protected override	void Update()
	{
		base.Update ();
		
		if(m_PressSkillXid != 0)
		{
			// The check is strictly greater than 0.3 and time is added per frame, so the tip opens
			// on the first frame past the threshold. Both fields are then reset, so one press
			// opens one tip.
			if(m_Time > 0.3f)
			{
				GeneralWnd<ItemTipWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/ItemTipWnd");
				GeneralWnd<ItemTipWnd>.g_Self.SetData(GameDataReader.XmlData<uint,GameDataReader._SKILL_>.GetData(m_PressSkillXid));
				GeneralWnd<ItemTipWnd>.g_Self.ObjShow(true);
				m_PressSkillXid = 0;
				m_Time = 0;
			}
			else
			{
				m_Time += Time.deltaTime;
			}
		}
	}

    #endregion


    #region Public Method 

    //设置车队显示数据
    public void SetData(DEFINE.ARMS arms, long lSoldierUID, long lAFSUID, long lSystemUID, long lEngineUID, long lWeaponUID, long lArmorUID)
    {
        this.Arms = arms;
        SetArmsIcom(arms);
		// Each Refresh call below rebuilds m_SoldierCalculate with whatever UIDs are stored so
		// far. The explicit rebuild after them uses the six parameters directly, so it sees
		// lSoldierUID and lAFSUID even when their refresh did not store them.
		RefreshSoldier(lSoldierUID, false);
		RefreshAFS(lAFSUID);
        RefreshSystem(lSystemUID);
        RefreshEngine(lEngineUID);
        RefreshWeapon(lWeaponUID);
        RefreshArmor(lArmorUID);
        
        // 把计算放在这里做了，避免在战场没击败后统计失败		
		m_SoldierCalculate = new SoldierCalculate(GData.g_PlayerData, lSoldierUID, lAFSUID, lSystemUID,lEngineUID, lWeaponUID, lArmorUID,GData.g_PlayerData.m_TechEff);

        // Runs last because it reads Arms and the stored equipment UIDs set above.
        CheckRedPoint_TeamUnit();
    }

    //红点（显示有最新装备）
    //（右下角炮灰指苗）
    public void CheckRedPoint_TeamUnit()
    {
        // The group badge is on when any of the five equipment seats has a better candidate in
        // EquipWnd's BestEquips, indexed by this unit's arms and then by seat type. The soldier is
        // not checked. The white dot is switched off here and is turned on only by the group's
        // click handlers. An EquipWnd instance must exist, since g_Self is dereferenced directly.
        m_RedPointTeamUnitGroup.SetActive(CheckTeamUnitRedPointBySeat(SystemUID, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int)Arms][(int)DEFINE.SEAT_TYPE.SYSTEM])
        || CheckTeamUnitRedPointBySeat(EngineUID, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int)Arms][(int)DEFINE.SEAT_TYPE.ENGINE])
        || CheckTeamUnitRedPointBySeat(WeaponUID, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int)Arms][(int)DEFINE.SEAT_TYPE.WEAPON])
        || CheckTeamUnitRedPointBySeat(ArmorUID, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int)Arms][(int)DEFINE.SEAT_TYPE.ARMOR])
        || CheckTeamUnitRedPointBySeat(AFSUID, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int)Arms][(int)DEFINE.SEAT_TYPE.AFS])
        );
        m_RedPointTeamUnit.SetActive(false);
    }

    //获取显示
    public bool CheckTeamUnitRedPointBySeat(long lUID, DEFINE.EquipCalculate BestEquip)
    {
        // Returns true when the best candidate's nAllPoint is strictly higher than the equipped
        // item's, for example 150 against 120. It also returns true when lUID has no equipment
        // record and a candidate exists. Equal scores, an equipped item without an XML entry, or
        // no candidate give false.
        var data = GData.g_PlayerData.GetEquip(lUID);
        {
            if (data != null)
            {
                GameDataReader._EQUIP_ data1 = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(data.uXID);
                if (data1 != null)
                {
                    DEFINE.EquipCalculate ec = new DEFINE.EquipCalculate(data);
                    if (BestEquip != null)
                    {
                        return BestEquip.nAllPoint > ec.nAllPoint;
                    }
                }
            }
            else //没有装备，但有最宝评分的装备
            {
                if (BestEquip != null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //设置排位职业
    void SetArmsIcom(DEFINE.ARMS arms)
    {
        // Maps the three arms values to fixed sprite names. Any other value shows the sprite named
        // none.
        switch (arms)
        {
            case DEFINE.ARMS.ARMS_INFANTRY:
                m_ArmsIcon.spriteName = "169";
                break;
            case DEFINE.ARMS.ARMS_MOBILE:
                m_ArmsIcon.spriteName = "167";
                break;
            case DEFINE.ARMS.ARMS_SHOOTER:
                m_ArmsIcon.spriteName = "168";
                break;
            default:
                m_ArmsIcon.spriteName = "none";
                break;
        }
    }
    //刷新AFS
    public void RefreshAFS(long lAFSUID)
    {
        // When the UID has no equipment record or its XML entry, nothing changes, not even AFSUID,
        // so the previous mech stays displayed.
        var Equip = GData.g_PlayerData.GetEquip(lAFSUID);
        if (Equip != null)
        {
            GameDataReader._EQUIP_ data = GameDataReader.XmlData<uint,GameDataReader._EQUIP_>.GetData(Equip.uXID);
            if (data != null)
            {
                this.AFSUID = lAFSUID;
                m_AFSName.text = data.pName;
                //换spine
                GameDataReader._SPINE_  _spinedata = GameDataReader.XmlData<uint, GameDataReader._SPINE_>.GetData(data.uSpineID);
                // The scale comes from the spine record. The animation is reparented under
                // m_MechTransform and recentred after loading, then set to loop in the idle state.
                m_MechScale.transform.localScale = Vector3.one * _spinedata.fScale;
                m_SkeletonAnimation.transform.parent = m_MechTransform;
                m_SkeletonAnimation.LoadAsset("ResDATA/MECH/", _spinedata.pSpine);
                m_SkeletonAnimation.transform.localPosition = Vector3.zero;
                m_SkeletonAnimation.loop = true;
                SetIdle();

                m_SoldierCalculate = new SoldierCalculate(GData.g_PlayerData, SoldierUID, AFSUID, SystemUID, EngineUID, WeaponUID, ArmorUID, GData.g_PlayerData.m_TechEff);                
            }
        }
    }

    //刷新机械
    public void RefreshSystem(long lSystemUID)
    {
        // Unlike RefreshAFS and RefreshSoldier, the system, engine, weapon and armor setters store
        // the UID without any lookup and always rebuild the stats.
        this.SystemUID = lSystemUID;
        m_SoldierCalculate = new SoldierCalculate(GData.g_PlayerData, SoldierUID, AFSUID, SystemUID, EngineUID, WeaponUID, ArmorUID, GData.g_PlayerData.m_TechEff);
    }

    //刷新引擎
    public void RefreshEngine(long lEngineUID)
    {
        this.EngineUID = lEngineUID;
        m_SoldierCalculate = new SoldierCalculate(GData.g_PlayerData, SoldierUID, AFSUID, SystemUID, EngineUID, WeaponUID, ArmorUID, GData.g_PlayerData.m_TechEff);
    }

    //刷新武器
    public void RefreshWeapon(long lWeaponUID)
    {
        this.WeaponUID = lWeaponUID;
        m_SoldierCalculate = new SoldierCalculate(GData.g_PlayerData, SoldierUID, AFSUID, SystemUID, EngineUID, WeaponUID, ArmorUID, GData.g_PlayerData.m_TechEff);
    }

    //刷新防具
    public void RefreshArmor(long lArmorUID)
    {
        this.ArmorUID = lArmorUID;
        m_SoldierCalculate = new SoldierCalculate(GData.g_PlayerData, SoldierUID, AFSUID, SystemUID, EngineUID, WeaponUID, ArmorUID, GData.g_PlayerData.m_TechEff);
    }

    //刷新士兵
    public void RefreshSoldier(long lSoldierUID,bool bPlaySound = false)
    {
		// An unknown soldier UID changes nothing. A known soldier without an XML record still
		// reaches the stats rebuild below, but keeps the old portrait, name and SoldierUID.
		var data = GData.g_PlayerData.GetSoldier(lSoldierUID);
		if(data != null)
		{
	        GameDataReader._SOLDIERDATA_ _Soldierdata = GameDataReader.XmlData<uint,GameDataReader._SOLDIERDATA_>.GetData(data.uXID);
	        if (_Soldierdata != null)
	        {
	            this.SoldierUID = lSoldierUID;
	
	            //设置图片
	            if (m_SoldierObj != null)
	                GameObject.Destroy(m_SoldierObj.gameObject);
	            m_SoldierObj = GeneralObj.CreateObj<SoldierObj>(m_IconParent, ObjectReferences.g_SoldierObj);
	            m_SoldierObj.SetData(data);
	            // The click goes to the AddListener callback, or to SetEquipWnd's soldier selector
	            // while that window exists.
	            m_SoldierObj.AddClickListener(SoldierIconClick());
	            m_SoldierObj.ObjShow(true);
	
	            //设置技能图片
	            if (m_SkillIcon != null)
	                GameObject.Destroy(m_SkillIcon.gameObject);
	            m_SkillIcon = GeneralObj.CreateObj<SoldierSkill>(m_SkillIconParent, ObjectReferences.g_SoldierSkill);
	            // The skill shown is the base skill XID offset by the soldier's rank. For example,
	            // base 5000 and rank 2 shows skill 5002.
	            m_SkillIcon.SetData(_Soldierdata.uSkill + data.cRank);
	            m_SkillIcon.ObjShow(true);
	
	            m_CharacterName.text = _Soldierdata.pName;
	            // Reports the new soldier to the group only when a group instance has registered
	            // itself.
	            if (TeamUnitGroup.g_self != null)
	                TeamUnitGroup.g_self.SetCurrentSoldierUID(lSoldierUID);
	        }
	        m_SoldierCalculate = new SoldierCalculate(GData.g_PlayerData, SoldierUID, AFSUID, SystemUID, EngineUID, WeaponUID, ArmorUID, GData.g_PlayerData.m_TechEff);

            // Plays the choose sound only on request. SetData passes false, so building the view
            // is silent.
            if(bPlaySound)
                GeneralWnd<AudioManager>.g_Self.PlaySound(_Soldierdata.pChooseSound);
		  }
    }

    /// <summary>
    /// The soldier icon click.
    /// </summary>
    public System.Action SoldierIconClick()
    {
        return delegate
        {
            if (GeneralWnd<SetEquipWnd>.g_Self == null)
            {
                action(this);
            }
            else
            {
                GeneralWnd<SetEquipWnd>.g_Self.IniSoldierSelector();
            }

        };
    }
    /// <summary>
    /// The add listener.
    /// </summary>
    /// <param name="act">Act.</param>
    public void AddListener(Action<TeamUnit> act)
    {
        // Assigning onClick replaces any earlier button handler rather than adding one. The same
        // callback is kept in action for the portrait click.
        UIEventListener.Get(m_EventBtn).onClick = delegate(GameObject go)
        {
            act(this);
        };

        this.action = act;
    }

    /// <summary>
    /// Each helper switches the skeleton animation by name, and only SetIdle is called in this
    /// class.
    /// </summary>
    private void SetIdle()
    {
        m_SkeletonAnimation.AnimationName = "I_01";
    }

    private void SetMove()
    {
        m_SkeletonAnimation.AnimationName = "M_01";
    }

    private void SetCast()
    {
        m_SkeletonAnimation.AnimationName = "A_02";
    }

    private void SetAttack()
    {
        m_SkeletonAnimation.AnimationName = "A_01";

    }

    /// <summary>
    /// Both name helpers tween over 0.1 seconds between the same two local positions. NameUp moves
    /// y from -236 to -189, and NameDown moves it back.
    /// </summary>
    public void NameUp()
    {
        Vector3 UpPos = new Vector3(18,-189, 0);
        Vector3 DownPos = new Vector3(18, -236, 0);

        m_NameTweenPos.SetByTime(DownPos,UpPos, 0.1f);        
    }

    public void NameDown()
    {
        Vector3 UpPos = new Vector3(18,-189, 0);
        Vector3 DownPos = new Vector3(18, -236, 0);

        m_NameTweenPos.SetByTime(UpPos,DownPos, 0.1f);
    }
    #endregion
}
