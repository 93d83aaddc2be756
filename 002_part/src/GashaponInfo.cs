/*
 * Shows the detail panel for one gashapon and sends the player's one-pull or ten-pull request.
 * SetData looks up the gashapon record, picks a random entry from its showcase list, and fills in
 * the stats and prices. Each button handler looks the record up again by the stored uXid, so
 * nothing works if that lookup fails. Update counts down to the next free single pull, which
 * SetCost reads from the account data. DownAnimation slides the panel out and destroys it, and can
 * first queue the result window to open when GashaponWnd's "A_01" animation finishes.
 */
using UnityEngine;
using System;

public class GashaponInfo : GeneralWnd<GashaponInfo>
{
	public UILabel Title;
	public UISprite TitleBg;
	public UISprite Banner;
	public BoxCollider BtnCollider;
	public GameObject DetailsInfoBtn;

	public TweenPosition tweenPosition;

	public UILabel AtkPoint;
	public UILabel DefPoint;
	public UILabel HpPoint;
	public UILabel CritPoint;
	public UILabel CritDamagePoint;
	public UILabel SpeedPoint;
	public UILabel JobLimit;
	public UILabel PowerLimit;
	public UILabel SpeedLimit;
	public UILabel HpLimit;
	public UILabel Name;
	public UILabel Content;

	public UISprite OneCostType;
	public UILabel OneCost;
	public GameObject OneCostBtn;

	public UISprite TenCostType;
	public UILabel TenCost;
	public GameObject TenCostBtn;

	public UILabel FreeGashaponTime;
	public UILabel OneCostBtnText;

	/// <summary>
	/// Index into m_GashaponMechList of the showcase entry currently shown; ChangeInfoPage wraps it
	/// around.
	/// </summary>
	int nShowIndex;
	uint uXid;

	public SkeletonAnimation m_Mech;
	public GameObject LimitInfo;
	public Transform PointInfoTransfrom;

	public GameObject RightBtn;
	public GameObject LeftBtn;

	public GameObject OnePurpleBanner;
	/// <summary>
	/// Time of the next free single pull in DateTime ticks, compared against
	/// GData.g_PlayerData.GetTime().Ticks.
	/// </summary>
	long lFreeGashaponTime;
	/// <summary>
	/// True while a free single pull is available; Update only runs the countdown while this is
	/// false.
	/// </summary>
	bool bHaveFreeGashaponTime = true;
	/// <summary>
	/// Sent as bBeginer only with the ten-pull request; SetBeginer is the only place that sets it.
	/// </summary>
	bool m_Beginer = false;

	public void SetBeginer()
	{
		m_Beginer = true;
	}

	protected override void Ini()
	{
		base.Ini();
		// The panel slides up from the y = -500 position that IniTransform sets.
		UpAnimation();

		UIEventListener.Get(RightBtn).onClick = (delegate(GameObject go){
			ChangeInfoPage(1);
		});
		UIEventListener.Get(LeftBtn).onClick = (delegate(GameObject go){
			ChangeInfoPage(-1);
		});
		UIEventListener.Get(DetailsInfoBtn).onClick = (delegate(GameObject go){
			OpenDetailsWnd();
		});
		UIEventListener.Get(OneCostBtn).onClick = (delegate(GameObject go){

			OneCostBtnDown();
		});
		UIEventListener.Get(TenCostBtn).onClick = (delegate(GameObject go){

			TenCostBtnDown();
		});
	}

	protected override void Update()
	{
		base.Update();

		// Nothing counts down while the free pull is already available.
		if( bHaveFreeGashaponTime == true )
			return ;

		// Ticks left until the free pull; at or below zero the pull becomes free again.
		long lTime = lFreeGashaponTime - GData.g_PlayerData.GetTime().Ticks;
		if( lTime > 0L )
		{
			// DateTime built from the remaining ticks gives the minutes and seconds. The whole
			// hours, at 36,000,000,000 ticks each, are put into the format string as literal
			// digits, so hours past 24 still show. For example, 2 h 5 min 30 s gives the format
			// "2:mm:ss" and the text "2:05:30".
			System.DateTime leftTime = new System.DateTime(lTime);
			FreeGashaponTime.text = leftTime.ToString( ((int)(lTime/36000000000)) + ":mm:ss" );
		}
		else
		{
			// Once the time runs out, the button switches to its free state, and that also stops
			// this countdown.
			SetFreeGashapon(true);
		}
	}

	public void SetData(uint ukey)
	{
		GameDataReader._GASHAPON_ gashapon = GameDataReader.XmlData<uint, GameDataReader._GASHAPON_>.GetData(ukey);
		// uXid is stored even when the record is missing, so later handlers find nothing and
		// return early.
		uXid = ukey;
		if( gashapon == null )
			return ;
		// Chooses the starting showcase entry at random; RefreshInfo ignores an index past the end
		// of the list.
		nShowIndex = UnityEngine.Random.Range(0, gashapon.m_GashaponMechList.Count - 1);
		RefreshInfo(nShowIndex);
		SetCost(gashapon);
	}

	public void UpAnimation()
	{
		tweenPosition.SetByTime(new Vector3(0,-500, -100), new Vector3(0,0,-100), 0.2f, (Action)(delegate(){
			SetFinishTweenPostion();
		}) );
	}

	public void DownAnimation(SYRIVO.Network.Protocols.B2C_Gashapon data = null, Action BG_SpineAnim = null)
	{
		// Slides the panel from y = 0 back down to -500, the reverse of UpAnimation.
		tweenPosition.SetByTime(new Vector3(0,0,-100), new Vector3(0,-500, -100), 0.2f, (Action)(delegate(){
			// Without pull result data, the panel only closes. With data, the background animation
			// starts and the result window is queued for when it ends.
			if( data != null )
			{
				if( BG_SpineAnim != null )
					BG_SpineAnim();
				// The queued action uses only static windows and the captured data, so it can
				// still run after DestroySelf below has removed this panel.
				Action action = (Action)(delegate()
				                         {
					GeneralWnd<LoadingMaskWnd>.DestroyWnd();
					
					GeneralWnd<DoGashaponWnd>.Create(GeneralWnd<GashaponWnd>.g_Self.transform, Resources.Load("ResGUI/GashaponWnd/DoGashaponWnd", typeof(DoGashaponWnd)));
					GeneralWnd<DoGashaponWnd>.g_Self.SetData(data);
					GeneralWnd<DoGashaponWnd>.g_Self.ObjShow(true);
				});


				// The result window opens only through GashaponWnd's "A_01" completion handler; if
				// GashaponWnd is gone, the action is dropped.
				if( GeneralWnd<GashaponWnd>.g_Self != null )
					GeneralWnd<GashaponWnd>.g_Self.ActionOfSpineA_01(action);
			}
			DestroySelf();
		}) );
	}

	///////////////////////////
	/// OneCostBtnDown
	/// 1次扭蛋按鈕按下去
	//////////////////////////
	public void OneCostBtnDown()
	{
		GameDataReader._GASHAPON_ gashapon = GameDataReader.XmlData<uint, GameDataReader._GASHAPON_>.GetData(uXid);
		if( gashapon == null )
			return ;

		GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");

		string confirmText = string.Empty;
		// A free pull shows the free text instead of a price.
		if( bHaveFreeGashaponTime == true )
		{
			confirmText = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000380);
		}
		else
		{
			switch( gashapon.m_CostType )
			{
			// MECH: m_CostPriceOne is the price itself and is shown directly.
			case DEFINE.GASHAPON_TYPE.MECH:
				confirmText = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000378, gashapon.m_CostPriceOne);
				confirmText += GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000222) + "?";
				break;
			// CATH: m_CostPriceOne is a _SHOP_ key, and the shown price is that shop entry's
			// fPrice.
			case DEFINE.GASHAPON_TYPE.CATH:
				GameDataReader._SHOP_ shopData = GameDataReader.XmlData<uint, GameDataReader._SHOP_>.GetData((uint)gashapon.m_CostPriceOne);
				confirmText = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000378, shopData.fPrice);
				confirmText += GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000225) + "?";
				break;
			default:
				break;
			}
		}
		// The request is built only when the player confirms. isFree is read at that moment, so it
		// reflects a countdown that ended while the dialog was open.
		YesNoWnd.Create(confirmText, (Action)(delegate()
		                                    {
			SYRIVO.Network.Protocols.C2B_Gashapon proto = new SYRIVO.Network.Protocols.C2B_Gashapon();
			proto.uXID = uXid;
			proto.uBoxID = gashapon.m_BoxID;
			proto.isFree = bHaveFreeGashaponTime;
			DEFINE.RESULT Result = DEFINE.RESULT.SUCCESS;
			// The request is checked against the local player data first; only a SUCCESS result
			// sends it and shows the loading mask.
			Result = CheckActionTask.Check(GData.g_PlayerData, proto);
			
			if( Result == DEFINE.RESULT.SUCCESS )
			{
				TalvoviaTool.Send(proto);
				GeneralWnd<LoadingMaskWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/LoadingMaskWnd/LoadingMaskWnd");
				GeneralWnd<LoadingMaskWnd>.g_Self.ObjShow(true);
			}
			else
			{
				TalvoviaTool.SendNote(Result);	
			}
			return ;
		}), null, "general_click" );
	}

	/////////////////////////
	/// TenCostBtnDown
	/// 10次扭蛋下去
	////////////////////////
	public void TenCostBtnDown()
	{
		GameDataReader._GASHAPON_ gashapon = GameDataReader.XmlData<uint, GameDataReader._GASHAPON_>.GetData(uXid);
		if( gashapon == null )
			return ;

		GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
		string confirmText = string.Empty;
		// The ten-pull never checks the free state and always shows a price.
		switch( gashapon.m_CostType )
		{
		case DEFINE.GASHAPON_TYPE.MECH:
			confirmText = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000378, gashapon.m_CostPriceTen);
			confirmText += GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000222) + "?";
			break;
		case DEFINE.GASHAPON_TYPE.CATH:
			GameDataReader._SHOP_ shopData = GameDataReader.XmlData<uint, GameDataReader._SHOP_>.GetData((uint)gashapon.m_CostPriceTen);
			confirmText = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000378, shopData.fPrice);
			confirmText += GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000225) + "?";
			break;
		default:
			break;
		}
		
		YesNoWnd.Create(confirmText, (Action)(delegate()
		                                    {
			SYRIVO.Network.Protocols.C2B_Gashapon proto = new SYRIVO.Network.Protocols.C2B_Gashapon();
			proto.uXID = uXid;
			// Uses the separate ten-pull box ID, and sends the beginner flag in place of isFree.
			proto.uBoxID = gashapon.m_TenBoxID;
			proto.bBeginer = m_Beginer;
			DEFINE.RESULT Result = DEFINE.RESULT.SUCCESS;
			Result = CheckActionTask.Check(GData.g_PlayerData, proto);
			
			if( Result == DEFINE.RESULT.SUCCESS )
			{
				TalvoviaTool.Send(proto);
				GeneralWnd<LoadingMaskWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/LoadingMaskWnd/LoadingMaskWnd");
				GeneralWnd<LoadingMaskWnd>.g_Self.ObjShow(true);
			}
			else
			{
				TalvoviaTool.SendNote(Result);	
			}
			return ;
		}), null, "general_click");
	}

	/// <summary>
	/// Sets the title, cost icons and price labels for the cost type, and reads that type's
	/// free-pull time from the account data. The default case changes nothing, so the free state
	/// stays as it was.
	/// </summary>
	public void SetCost(GameDataReader._GASHAPON_ data_XML)
	{
		switch( data_XML.m_CostType )
		{
		case DEFINE.GASHAPON_TYPE.MECH:
			OnePurpleBanner.SetActive(false);
			Title.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000373);
			TitleBg.spriteName = "069";
			OneCostType.spriteName = "026";
			TenCostType.spriteName = "026";
			OneCost.text = data_XML.m_CostPriceOne.ToString();
			TenCost.text = data_XML.m_CostPriceTen.ToString();
			OneCostBtnText.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000376);
			// MECH uses lSteelGashapon as its free-pull time.
			lFreeGashaponTime = GData.g_PlayerData.GetAccountData.lSteelGashapon;
			// A time at or before now makes the pull free, and Update then stops counting.
			if( lFreeGashaponTime - GData.g_PlayerData.GetTime().Ticks <= 0L )
				SetFreeGashapon(true);
			else
				SetFreeGashapon(false);
			break;
		case DEFINE.GASHAPON_TYPE.CATH:

			OnePurpleBanner.SetActive(true);
			Title.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000374);
			TitleBg.spriteName = "265";
			OneCostType.spriteName = "020";
			TenCostType.spriteName = "020";

			// For CATH both prices are _SHOP_ keys, resolved to their fPrice values.
			GameDataReader._SHOP_ OneCostData = GameDataReader.XmlData<uint, GameDataReader._SHOP_>.GetData((uint)data_XML.m_CostPriceOne);
			GameDataReader._SHOP_ TenCostData = GameDataReader.XmlData<uint, GameDataReader._SHOP_>.GetData((uint)data_XML.m_CostPriceTen);
			OneCost.text = OneCostData.fPrice.ToString();
			TenCost.text = TenCostData.fPrice.ToString();
			OneCostBtnText.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000376);

			// CATH uses lGoldGashapon as its free-pull time.
			lFreeGashaponTime = GData.g_PlayerData.GetAccountData.lGoldGashapon;
			if( lFreeGashaponTime - GData.g_PlayerData.GetTime().Ticks <= 0L )
				SetFreeGashapon(true);
			else
				SetFreeGashapon(false);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Stores the free state that Update and OneCostBtnDown read, and lays out the one-pull button
	/// to match.
	/// </summary>
	public void SetFreeGashapon(bool isHaveFreeGashaponTime)
	{
		bHaveFreeGashaponTime = isHaveFreeGashaponTime;
		if( isHaveFreeGashaponTime == true )
		{
			OneCostBtnText.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000380);
			// Free: the label is centred and the countdown is hidden.
			OneCostBtnText.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
			FreeGashaponTime.gameObject.SetActive(false);
		}
		else
		{
			OneCostBtnText.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000376);
			// Not free: the label moves up 7.2 to leave room for the countdown shown below it.
			OneCostBtnText.transform.localPosition = new Vector3(0.0f, 7.2f, -1.0f );
			FreeGashaponTime.gameObject.SetActive(true);
		}
	}

	public void OpenDetailsWnd()
	{
		GeneralWnd<GashaponDetailsWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/GashaponWnd/GashaponDetailsWnd");
		GeneralWnd<GashaponDetailsWnd>.g_Self.SetData(uXid);
		GeneralWnd<GashaponDetailsWnd>.g_Self.ObjShow(true);
	}

	public void RefreshInfo(int index)
	{
		GameDataReader._GASHAPON_ gashapon = GameDataReader.XmlData<uint, GameDataReader._GASHAPON_>.GetData(uXid);
		if( gashapon == null )
			return ;

		// An index past the end of the list leaves the display unchanged; entries of other types
		// show nothing.
		if( gashapon.m_GashaponMechList.Count > index )
		{
			GameDataReader._GASHAPON_.Gashapon_Mech info = gashapon.m_GashaponMechList[index];
			switch( info.m_MechType )
			{
			case DEFINE.GASHAPON_SHOE_TYPE.EQUIP:
				SetEquipMech(info.m_MechID);
				break;
			case DEFINE.GASHAPON_SHOE_TYPE.MECH:
				SetCallMech(info.m_MechID);
				break;
			default:
				break;
			}
		}
	}

	void SetEquipMech(uint id)
	{
		GameDataReader._EQUIP_ equip = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(id);
		if( equip == null )
			return ;
		
		// Equipment shows the limit panel, so the stat panel sits at x = 191; SetCallMech hides
		// that panel and uses x = 111.
		LimitInfo.SetActive(true);
		PointInfoTransfrom.localPosition = new Vector3(191.0f, 132.0f, -1.0f);
		// The shown stats come from EquipCalculate, not from the raw equipment fields.
		DEFINE.EquipCalculate EC = new DEFINE.EquipCalculate(equip);
		
		AtkPoint.text = EC.nAtk.ToString();
		DefPoint.text = EC.nDef.ToString();
		HpPoint.text = EC.nHp.ToString();
		CritPoint.text = EC.nCriticalProb.ToString();
		CritDamagePoint.text = EC.nCriticalDamage.ToString();
		SpeedPoint.text = EC.nMoveSpeed.ToString();
		Content.text = equip.pComment.ToString();
		Name.text = equip.pName;
		JobLimit.text = equip.GetJobName();
		PowerLimit.text = equip.nPowerLimit.ToString();
		HpLimit.text = equip.nJudgementLimit.ToString();
		SpeedLimit.text = equip.nSpeedLimit.ToString();
		
		GameDataReader._SPINE_ spine = GameDataReader.XmlData<uint, GameDataReader._SPINE_>.GetData(equip.uSpineID);
		
		// The stats are already filled in at this point; a missing spine only reports an error and
		// keeps the previous model.
		if( spine == null )
		{
			TalvoviaTool.SendNote(DEFINE.RESULT.ERROR_IN_WINDOWS);
			return ;
		}
		
		m_Mech.LoadAsset("ResDATA/MECH/", spine.pSpine);
		m_Mech.loop = true;
		m_Mech.AnimationName = "I_01";
	}

	void SetCallMech(uint id)
	{
		GameDataReader._ENEMY_ enemy = GameDataReader.XmlData<uint, GameDataReader._ENEMY_>.GetData(id);
		if( enemy == null )
			return ;
		
		LimitInfo.SetActive(false);
		PointInfoTransfrom.localPosition = new Vector3(111.0f, 132.0f, -1.0f);
		
		AtkPoint.text = enemy.nAtk.ToString();
		DefPoint.text = enemy.nDef.ToString();
		HpPoint.text = enemy.nHp.ToString();
		CritPoint.text = enemy.nCriticalProb.ToString();
		CritDamagePoint.text = enemy.nCriticalDamage.ToString();
		SpeedPoint.text = enemy.nMoveSpeed.ToString();
		Content.text = enemy.pComment.ToString();
		Name.text = enemy.pName;
		
		GameDataReader._SPINE_ spine = GameDataReader.XmlData<uint, GameDataReader._SPINE_>.GetData(enemy.uSpineID);
		
		if( spine == null )
		{
			TalvoviaTool.SendNote(DEFINE.RESULT.ERROR_IN_WINDOWS);
			return ;
		}
		m_Mech.LoadAsset("ResDATA/MECH/", spine.pSpine);
		m_Mech.loop = true;
		m_Mech.AnimationName = "I_01";
	}

	void ChangeInfoPage(int nChange)
	{
		GameDataReader._GASHAPON_ gashapon = GameDataReader.XmlData<uint, GameDataReader._GASHAPON_>.GetData(uXid);
		if( gashapon == null )
			return ;
		
		GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
		
		int nCount = gashapon.m_GashaponMechList.Count;
		nShowIndex += nChange;
		// Wraps around in both directions, for example with 3 entries: 0 + (-1) gives (3 - 1) % 3
		// = 2, and 2 + 1 gives (3 + 3) % 3 = 0.
		nShowIndex = (nCount + nShowIndex) % nCount;
		RefreshInfo(nShowIndex);
	}

	public void SetFinishTweenPostion()
	{
		// After the slide-in, the object is switched off and on again, which runs its components'
		// OnDisable and OnEnable.
		if(transform.position.y >= 0)
		{
			this.gameObject.SetActive(false);
			this.gameObject.SetActive(true);
		}
	}

	protected override void IniTransform()
	{
		// Starts below the view, where UpAnimation begins its slide.
		transform.localPosition = new Vector3(0f, -500f, -100f);
		transform.localEulerAngles = Vector3.zero;
		transform.localScale = Vector3.one;
	}
}
