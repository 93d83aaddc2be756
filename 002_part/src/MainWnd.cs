/*
 * Drives the main screen: Ini wires the drag handles, button clicks and red-point badges once, and
 * after that the class mostly reacts to clicks and to Countdown callbacks. All sliding feature
 * buttons feed one Drag handler, which moves m_DragObj sideways within a clamped range. Each
 * feature click plays a sound and builds its window inside MainScreen.ChangeFocusWnd; three
 * features first require a logged quest and can show a teaching window that sends an unlock
 * packet. Red points are computed from GData.g_PlayerData, and two of the checks also schedule
 * timers that turn a badge on later. Activity IDs are compared with the config's current set so
 * the server can be asked to refresh, and the ranking window opens only while the flag raised by
 * the ranking button is still set.
 */
using UnityEngine;
using System.Collections.Generic;
using SYRIVO.Network.Protocols;
using System.Linq;
using System;

/// <summary>
/// 主頁面
/// </summary>
public class MainWnd : GeneralWnd<MainWnd>
{
    /// <summary>
	/// 右側按鈕功能
	/// </summary>
	public Transform m_DragObj;     

    /// <summary>
    /// 撥動區域
    /// </summary>
    public GameObject m_DragBtn;

    /// <summary>
    /// 背景 目前無用
    /// </summary>
    public Transform m_Bg;

	/// <summary>
	/// 函數按鈕 左上
	/// </summary>
    public UIButton m_BtnMenuBtn;

	/// <summary>
	/// 函數按鈕 左上
	/// </summary>
    public GameObject m_BtnMenu;

	/// <summary>
	/// 任務按鈕 右側會移動
	/// </summary>
    public MainWndBtn m_QuestBtn;

	/// <summary>
	/// 加工按鈕 右側會移動
	/// </summary>
    public MainWndBtn m_MachineBtn;

	/// <summary>
	/// 交換按鈕 右側會移動
	/// </summary>
    public MainWndBtn m_ExchangeBtn;

	/// <summary>
	/// 設計圖按鈕 右側會移動
	/// </summary>
    public MainWndBtn m_ComposeBtn;

	/// <summary>
	/// 機甲按鈕 右側會移動
	/// </summary>
    public MainWndBtn m_MechBtn;

	/// <summary>
	/// 關卡按鈕 右側會移動
	/// </summary>
    public MainWndBtn m_BattleBtn;

	/// <summary>
	/// 道具按鈕 右側會移動
	/// </summary>
    public MainWndBtn m_ItemBtn;

	/// <summary>
	/// 士兵按鈕 右側會移動
	/// </summary>
    public MainWndBtn m_SoldierBtn;

	/// <summary>
	/// 裝備按鈕 右側會移動
	/// </summary>
    public MainWndBtn m_EquipBtn;

	/// <summary>
	/// 科技按鈕 右側會移動
	/// </summary>
    public MainWndBtn m_TechBtn;

	/// <summary>
	/// 活動按鈕 右側會移動
	/// </summary>
    public MainWndBtn m_BoardBtn;

	/// <summary>
	/// 活動按鈕 右側會移動
	/// </summary>
    public MainWndBtn m_GashaponBtn;

	/// <summary>
	/// 排行榜按鈕 右側會移動
	/// </summary>
    public MainWndBtn m_RankingBtn;

	/// <summary>
	/// 活動管理器 controller objEqAllPoint
	/// </summary>
	public UISprite m_BoardSprite;

	/// <summary>
	/// 禮物盒 按鈕
	/// </summary>
    public GameObject m_GifttBoxBtn;

	/// <summary>
	/// 禮物盒 紅點
	/// </summary>
    public GameObject m_GifttBoxRedPoint;

	/// <summary>
	/// 在線禮物 按鈕
	/// </summary>
	public GameObject m_OnlineGiftBtn;

	/// <summary>
	/// 在線禮物 倒數時間
	/// </summary>
    public UILabel m_OnlineGiftLabel;

	/// <summary>
	/// 每日簽到 按鈕
	/// </summary>
    public GameObject m_DailyGiftBtn;

	/// <summary>
	/// 每日簽到 紅點
	/// </summary>
    public GameObject m_DailyGiftRedPoint;

	/// <summary>
	/// 好友 按鈕
	/// </summary>
    public GameObject m_FriendBtn;

	/// <summary>
	/// 好友 紅點
	/// </summary>
    public GameObject m_FriendRedPoint;

	/// <summary>
	/// 設定 按鈕
	/// </summary>
    public GameObject m_SettingBtn;

    /// <summary>
    /// 聯絡客服 按鈕
    /// </summary>
    public GameObject m_WebBtn;
    
    /// <summary>
    /// mycard儲值 按鈕
    /// </summary>
    public GameObject m_MyCardBtn;

	/// <summary>
	/// 左側按鈕區是否展開
	/// </summary>
	private bool m_IsOpenBtnMenu = true;

	/// <summary>
	/// 左側頭像最大拖曳值
	/// </summary> 	
	private float m_DragMaxX = 0;	  	

	/// <summary>
	/// 左側頭像最小拖曳值
	/// </summary> 	
	private float m_DragMinX = -512;

	/// <summary>
	/// 在線禮物倒數計時
	/// </summary> 	
	public GameObject m_CountDownObj;

	/// <summary>
	/// 在線禮物完成
	/// </summary> 	
	public GameObject m_GetObj;

	/// <summary>
	/// 在線禮物圖示
	/// </summary> 	
	public UISprite m_Icon;

	// 背景流動人物控制
	public Transform BG_SoliderPos;

	// 背景流動人物動畫
	public Spine.Unity.SkeletonAnimation skeletonAnimation;

    // 排行榜是否可開啟
    private bool isCanOpenRankingWnd = false;

    public Dictionary<long, DEFINE.EquipCalculate> allEquipAllPoint = new Dictionary<long, DEFINE.EquipCalculate>();
    /// <summary>
    /// CreateBG_Particle indexes slots 0 through 8 directly, so this list must hold at least nine
    /// transforms before Ini runs.
    /// </summary>
    public List<Transform> m_ParticleTransform = new List<Transform>();

    ///================================================================
    ///  功能區
    ///================================================================

	/// <summary>
	/// 左側鑰匙移動功能
	/// </summary>
	public void BeginerDrag( float speed)
    {
		// Scales the speed by the frame time, so a caller that runs this every frame moves the
		// handle by speed units per second; for example, speed -256 at 60 fps moves it about -4.27
		// per frame.
		Drag(new Vector2(speed * Time.deltaTime, 0f));
    }

	/// <summary>
	/// Uses only the x part of the delta, so the handle's y and z never change, and the result
	/// always stays within [m_DragMinX, m_DragMaxX], which is [-512, 0] with the field defaults.
	/// </summary>
	private void Drag(Vector2 v2)
	{
		// 取得現在座標
		Vector3 vec = m_DragObj.localPosition;

		// 取得新建捕獲
		float newX = vec.x + v2.x;
			
		// Example: at x = -500, a delta of -30 gives -530, which is clamped back to -512; from
		// -100, a delta of +600 gives 500, which is clamped to 0.
		if (newX > m_DragMaxX)
		{
			newX = m_DragMaxX;
		}
		else if (newX < m_DragMinX)
		{
			newX = m_DragMinX;
		}

		// 更新鑰匙座標
		m_DragObj.localPosition = new Vector3(newX, vec.y, vec.z);
	}


	/// <summary>
	/// 左側按鈕展開 切換狀態
	/// </summary>
	private void ChangeBtnMenuStatus()
	{
		// 改變狀態
		m_IsOpenBtnMenu = !m_IsOpenBtnMenu;

		// 打開
		if (m_IsOpenBtnMenu == true)
		{
			// The open state sets all four button states to one sprite pair and the closed state
			// below sets them to another, so the icon always matches m_IsOpenBtnMenu; because the
			// field starts true, the first click switches to the closed set.
			m_BtnMenuBtn.normalSprite = "217";
			m_BtnMenuBtn.hoverSprite = "218";
			m_BtnMenuBtn.pressedSprite = "218";
			m_BtnMenuBtn.disabledSprite = "217";
		}
		else
		{
			// Hover and pressed share one sprite, and normal and disabled share the other, in both
			// states.
			m_BtnMenuBtn.normalSprite = "214";
			m_BtnMenuBtn.hoverSprite = "215";
			m_BtnMenuBtn.pressedSprite = "215";
			m_BtnMenuBtn.disabledSprite = "214";
		}

		// 打開按鈕區
		m_BtnMenu.SetActive(m_IsOpenBtnMenu);
	}

    ///================================================================
    ///  Function
    ///================================================================

    protected override void Ini()
    {
		// Runs the base window's initialisation before any listener is attached or any player data
		// is read here.
		base.Ini();

        // 生成BG粒子
        CreateBG_Particle();

		// 關閉音樂
		GeneralWnd<AudioManager>.g_Self.StopAllSound();

		// 檢查功能
		GeneralWnd<ResourcesWnd>.g_Self.CheckTopInfoType(true);

        // 拖曳功能
        UIEventListener dragListener = UIEventListener.Get( m_DragBtn );

        // 當拖曳中
        dragListener.onDrag = ( go, v2 ) =>
        {
            // The drag area passes NGUI's raw drag delta straight into Drag, so this handle moves
            // with the pointer, unlike BeginerDrag, which uses a speed.
            Drag(v2);
        };

		// 左側功能按鈕
		UIEventListener.Get(m_BtnMenuBtn.gameObject).onClick = ( go ) => 
		{
			// 刷新狀態
			ChangeBtnMenuStatus();
		};
        
        
        // 拖曳事件
        m_QuestBtn.m_DragEvent += Drag;
        
        // These sliding buttons forward their drag events to the same Drag, so dragging across
        // them also slides the row; m_BattleBtn is the one right-side button not subscribed.
        m_MachineBtn.m_DragEvent += Drag;

        m_ExchangeBtn.m_DragEvent += Drag;

        m_ComposeBtn.m_DragEvent += Drag;

        m_RankingBtn.m_DragEvent += Drag;

        m_MechBtn.m_DragEvent += Drag;

        m_ItemBtn.m_DragEvent += Drag;

        m_SoldierBtn.m_DragEvent += Drag;

        m_EquipBtn.m_DragEvent += Drag;
        
        m_TechBtn.m_DragEvent += Drag;

        m_BoardBtn.m_DragEvent += Drag;

        m_GashaponBtn.m_DragEvent += Drag;

        // 排行榜功能..
        m_RankingBtn.m_ClickEvent += () =>
        {
            // 閃現下
            isCanOpenRankingWnd = true;
            
            // SetData hands this action to the loading window; whenever it runs, it clears the
            // flag, and after that OpenRankingWnd returns without opening anything.
            System.Action closeRankingLoadingAction = () => {
                isCanOpenRankingWnd = false;
            };

            // The loading window is created and shown before the rank request goes out;
            // OpenRankingWnd destroys it once it accepts the data.
            GeneralWnd<LoadingWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/LoadingWnd/LoadingWnd");
            GeneralWnd<LoadingWnd>.g_Self.SetData(closeRankingLoadingAction);
            GeneralWnd<LoadingWnd>.g_Self.ObjShow(true);
            
            // The request carries only the account ID from the player's account data and is sent
            // without a CheckActionTask validation.
            TalvoviaTool.Send(new C2B2M_AskRank() { lAid = GData.g_PlayerData.GetAccountData.lAID });
        };

        // 檢測聯絡客服按鈕
        m_WebBtn.transform.parent.gameObject.SetActive(false);

        // 連結
        UIEventListener.Get(m_WebBtn).onClick += (go) =>
        {
            // 導向聯絡客服
            Application.OpenURL("https://support.example/forms/contact");
        };

        // 檢測mycard儲值按鈕
        if (GameMainObj.g_CashMode == GameMainObj.CASH_MODE.MYCARD)
        {
            // The parent object is toggled instead of the button, so the whole container appears
            // only in this cash mode, and the click listener is attached only in this branch.
            m_MyCardBtn.transform.parent.gameObject.SetActive(true);

            // 連結
            UIEventListener.Get(m_MyCardBtn).onClick += (go) =>
            {
                // g_Self is read right after Create, which relies on Create assigning the window
                // singleton; every window opened in this class follows this create-then-ObjShow
                // order.
                GeneralWnd<MyCardCoinWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/BuyCoinWnd/MyCardCoinWnd");
                GeneralWnd<MyCardCoinWnd>.g_Self.ObjShow(true);
            };
        }
        else
        {
            m_MyCardBtn.transform.parent.gameObject.SetActive(false);
        }

        // 科學
        m_TechBtn.m_ClickEvent += () =>
        {
            // The tech window stays locked until quest 1002 is in the player's quest log; until
            // then, a tip is built from string 385 formatted with that quest's name.
            if (GData.g_PlayerData.GetLogQuest(1002) == null)
            {
                GameDataReader._QUEST_ missionData = GameDataReader._QUEST_.GetData(1002);
                string text = GameDataReader._STRINGDATA_.GetString(385, missionData.pName);
                TipWnd.Create(text);
            }
            else
            {
                GeneralWnd<AudioManager>.g_Self.PlaySound("science");
                // Inside the focus change, the teaching window is requested only while the
                // TECH_TEACH account flag is clear, and the tech window is created afterwards
                // either way.
                MainScreen.ChangeFocusWnd(() =>
                {
                    if (TalvoviaTool.IsFlag(GData.g_PlayerData.GetAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.TECH_TEACH) == false)
                    {
                        // The teaching window's callback validates C2B_TechUnlock locally and
                        // sends it only on SUCCESS; any other result goes to SendNote and nothing
                        // is sent. The compose, make and online-gift packets use the same pattern.
                        TeachWnd.Create(DEFINE.ALL_DEFINE.TECH_TEACH_PIC, () =>
                        {
                            C2B_TechUnlock c2BMessagePacket = new C2B_TechUnlock();
                            DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, c2BMessagePacket);
                            if (result == DEFINE.RESULT.SUCCESS)
                            {
                                TalvoviaTool.Send(c2BMessagePacket);
                            }
                            else
                            {
                                TalvoviaTool.SendNote(result);
                            }
                        });
                    }

                    // Created after the teaching branch whether or not that branch ran, so a first
                    // visit requests both windows in the same callback.
                    GeneralWnd<TechWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/TechWnd/TechWnd");
                    GeneralWnd<TechWnd>.g_Self.ObjShow(true);
                });
            }
        };

		// 活動
		m_BoardBtn.m_ClickEvent += () =>
		{
		    // 檢查活動是否更新
		    if (CheckIsNeedUpdateActivity())
		    {
		        // When local activities differ from the config's current set, this click only asks
		        // the server to refresh and does not open the window.
		        AskServerUpdateActivity();
		    }
		    else
		    {
		        OpenActivityWnd();
		    }
		};

        // 轉蛋
        m_GashaponBtn.m_ClickEvent += () =>
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("rationing");
            // The window is built inside the callback handed to ChangeFocusWnd, not right after
            // the sound, so when it appears depends on that call.
            MainScreen.ChangeFocusWnd(() =>
            {
                GeneralWnd<GashaponWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/GashaponWnd/GashaponWnd");
                GeneralWnd<GashaponWnd>.g_Self.ObjShow(true);
            });
        };

		// 裝備
		m_EquipBtn.m_ClickEvent += () => 
		{
			GeneralWnd<AudioManager>.g_Self.PlaySound("equipment");
			MainScreen.ChangeFocusWnd( () => 
			{
				GeneralWnd<EquipWnd>.Create( GameMainObj.GetMainPanel.transform, "ResGUI/EquipWnd/EquipWnd" );
				GeneralWnd<EquipWnd>.g_Self.ObjShow( true );
			} );
		};
		
		// 關卡
		m_BattleBtn.m_ClickEvent += () => 
		{
			GeneralWnd<AudioManager>.g_Self.PlaySound("fighting");
            MainScreen.ChangeFocusWnd(() =>
            {
                // MapWnd.nGroup is set after Create but before ObjShow, so the value is already 1
                // when the map window is shown.
                GeneralWnd<MapWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/MapWnd/MapWnd");
                MapWnd.nGroup = 1;
                GeneralWnd<MapWnd>.g_Self.ObjShow(true);
            });
		};

		// 士兵
		m_SoldierBtn.m_ClickEvent += () => 
		{
			GeneralWnd<AudioManager>.g_Self.PlaySound("character");
			MainScreen.ChangeFocusWnd( () =>
			{
				GeneralWnd<SoldierChoiceWnd>.Create( GameMainObj.GetMainPanel.transform, "ResGUI/SoldierWnd/SoldierChoiceWnd" );
				GeneralWnd<SoldierChoiceWnd>.g_Self.ObjShow( true );
			} );
		};

		// 任務
		m_QuestBtn.m_ClickEvent += () => 
		{
			GeneralWnd<AudioManager>.g_Self.PlaySound("intelligence");
			MainScreen.ChangeFocusWnd( () =>
			{
				GeneralWnd<QuestWnd>.Create( GameMainObj.GetMainPanel.transform, "ResGUI/QuestWnd/QuestWnd" );
				GeneralWnd<QuestWnd>.g_Self.ObjShow( true );
			} );
		};

		// 生產
		m_ComposeBtn.m_ClickEvent += () => 
		{
		    // Same gate as the tech button, keyed on quest 1001 and the COMPOSE_TEACH flag; the
		    // teaching callback sends C2B_ComposeUnlock.
		    if (GData.g_PlayerData.GetLogQuest(1001) == null)
		    {
		        GameDataReader._QUEST_ missionData = GameDataReader._QUEST_.GetData(1001);
                string text = GameDataReader._STRINGDATA_.GetString(385, missionData.pName);
                TipWnd.Create(text);
		    }
		    else
		    {
                GeneralWnd<AudioManager>.g_Self.PlaySound("design");
                MainScreen.ChangeFocusWnd(() =>
                {
                    if (TalvoviaTool.IsFlag(GData.g_PlayerData.GetAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.COMPOSE_TEACH) == false)
                    {
                        TeachWnd.Create(DEFINE.ALL_DEFINE.COMPOSE_TEACH_PIC, () =>
                        {
                            C2B_ComposeUnlock c2BMessagePacket = new C2B_ComposeUnlock();
                            DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, c2BMessagePacket);
                            if (result == DEFINE.RESULT.SUCCESS)
                            {
                                TalvoviaTool.Send(c2BMessagePacket);
                            }
                            else
                            {
                                TalvoviaTool.SendNote(result);
                            }
                        });
                    }

                    // Created after the optional teaching window, as in the tech branch.
                    GeneralWnd<ComposeWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ComposeWnd/ComposeWnd");
                    GeneralWnd<ComposeWnd>.g_Self.ObjShow(true);
                });
		    }
		};

		// 交換
		m_ExchangeBtn.m_ClickEvent += () => 
		{
			GeneralWnd<AudioManager>.g_Self.PlaySound("store");
			MainScreen.ChangeFocusWnd( () =>
			{
				GeneralWnd<ExchangeWnd>.Create( GameMainObj.GetMainPanel.transform, "ResGUI/ExchangeWnd/ExchangeWnd" );
				GeneralWnd<ExchangeWnd>.g_Self.ObjShow( true );
			} );
		};

		// 機器
		m_MachineBtn.m_ClickEvent += () => 
		{
            // Same gate again, keyed on quest 1003 and the MAKE_TEACH flag; the teaching callback
            // sends C2B_MakeUnlock before the make-item window is created.
            if (GData.g_PlayerData.GetLogQuest(1003) == null)
            {
                GameDataReader._QUEST_ missionData = GameDataReader._QUEST_.GetData(1003);
                string text = GameDataReader._STRINGDATA_.GetString(385, missionData.pName);
                TipWnd.Create(text);
            }
            else
            {
                GeneralWnd<AudioManager>.g_Self.PlaySound("manufacture");
                MainScreen.ChangeFocusWnd(() =>
                {
                    if (TalvoviaTool.IsFlag(GData.g_PlayerData.GetAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.MAKE_TEACH) == false)
                    {
                        TeachWnd.Create(DEFINE.ALL_DEFINE.MAKE_TEACH_PIC, () =>
                        {
                            C2B_MakeUnlock c2BMessagePacket = new C2B_MakeUnlock();
                            DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, c2BMessagePacket);
                            if (result == DEFINE.RESULT.SUCCESS)
                            {
                                TalvoviaTool.Send(c2BMessagePacket);
                            }
                            else
                            {
                                TalvoviaTool.SendNote(result);
                            }
                        });
                    }

                    GeneralWnd<MakeItemWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/MakeItemWnd/MakeItemWnd");
                    GeneralWnd<MakeItemWnd>.g_Self.ObjShow(true);
                });
            }
        };

		// 機甲
		m_MechBtn.m_ClickEvent += () => 
		{
			GeneralWnd<AudioManager>.g_Self.PlaySound("mech");
			MainScreen.ChangeFocusWnd( () =>
			{
				GeneralWnd<MechWnd>.Create( GameMainObj.GetMainPanel.transform, "ResGUI/MechWnd/MechWnd" );
				GeneralWnd<MechWnd>.g_Self.ObjShow( true );
			} );
		};

		// 道具
		m_ItemBtn.m_ClickEvent += () => 
		{
			GeneralWnd<AudioManager>.g_Self.PlaySound("props");
			MainScreen.ChangeFocusWnd( () =>
			{
				GeneralWnd<ItemWnd>.Create( GameMainObj.GetMainPanel.transform, "ResGUI/ItemWnd/ItemWnd" );
				GeneralWnd<ItemWnd>.g_Self.ObjShow( true );
			} );
		};
        
        
        
		// 禮物收取功能
		UIEventListener.Get( m_GifttBoxBtn ).onClick =  ( go ) =>
		{
			// These listeners are assigned with =, which replaces any handler already on the
			// button, whereas the web and cash-mode buttons use += and add to it.
			GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
			GeneralWnd<GiftBoxWnd>.Create( GameMainObj.GetMainPanel.transform, "ResGUI/GiftBoxWnd/GiftBoxWnd" );
			GeneralWnd<GiftBoxWnd>.g_Self.ObjShow( true );
		};

		// 設定功能
		UIEventListener.Get( m_SettingBtn ).onClick = ( go ) =>
		{
			GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
			GeneralWnd<SettingWnd>.Create( GameMainObj.GetMainPanel.transform, "ResGUI/SettingWnd/SettingWnd" );
			GeneralWnd<SettingWnd>.g_Self.ObjShow( true );
		};

		// 好友功能
		UIEventListener.Get( m_FriendBtn ).onClick = ( go ) =>
		{
			GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
			GeneralWnd<FriendWnd>.Create( GameMainObj.GetMainPanel.transform, "ResGUI/FriendWnd/FriendWnd" );
			GeneralWnd<FriendWnd>.g_Self.ObjShow( true );
		};

		// 線上禮物功能
		UIEventListener.Get( m_OnlineGiftBtn ).onClick = ( go ) =>
		{
			// Plays the receive sound before validation, so it is heard even when the check then
			// fails.
			GeneralWnd<AudioManager>.g_Self.PlaySound("receive");
			
			// 是否可收取紅包
			C2B_OnlineGift msg = new C2B_OnlineGift();
			// The online gift request goes out only if the local check passes; a failure is
			// reported through SendNote, and the gift display is left unchanged here.
			DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, msg);
			if (result == DEFINE.RESULT.SUCCESS)
			{
				TalvoviaTool.Send(msg);
			}
			else
			{
				TalvoviaTool.SendNote(result);
			}
		};

		// 每日簽到功能
		UIEventListener.Get( m_DailyGiftBtn ).onClick = ( go ) =>
		{
			GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
			GeneralWnd<DailyGiftWnd>.Create( GameMainObj.GetMainPanel.transform, "ResGUI/DailyGiftWnd/DailyGiftWnd" );
			GeneralWnd<DailyGiftWnd>.g_Self.ObjShow( true );
		};
        
        ///
        /// 紅點功能..
        ///
        m_MachineBtn.m_RedPoint.SetActive(MakeItemWndRedPointCheck());
        // Like the machine badge set just above, each badge is set once here from its check
        // method; the machine and gashapon checks can return false while scheduling a timer that
        // turns the badge on later.
        m_ComposeBtn.m_RedPoint.SetActive(ComposeWndRedPointCheck());
        m_QuestBtn.m_RedPoint.SetActive(QuestWndRedPointCheck());
        m_BoardBtn.m_RedPoint.SetActive(ActivityWndRedPointCheck());
        m_ItemBtn.m_RedPoint.SetActive(ItemWndRedPointCheck());
        m_EquipBtn.m_RedPoint.SetActive(EquipWndRedPointCheck());
        m_MechBtn.m_RedPoint.SetActive(MechWndRedPointCheck());
        m_GashaponBtn.m_RedPoint.SetActive(GashaponWndRedPointCheck());
        
		// 刷新線上禮物資訊
		OnlineGiftRefresh();

		// 檢查各項窗口開啟狀態
		OpenWndCheck();

        // 檢查活動是否更新
        if (CheckIsNeedUpdateActivity())
        {
            // Ini runs the same activity comparison as the board button and asks the server to
            // refresh whenever the sets differ.
            AskServerUpdateActivity();
        }

		// 檢查每日簽到
		m_DailyGiftRedPoint.SetActive(DailyGiftRedPointCheck());

		// 禮物盒
		m_GifttBoxRedPoint.SetActive(GifBoxtRedPointCheck());

		// 好友
		m_FriendRedPoint.SetActive(FriendWndRedPointCheck());

        // 檢測教學中
        if (GeneralWnd<BeginerWnd>.g_Self != null)
        {
            // While the beginner tutorial window exists, the board's badge and banner parts are
            // hidden and the background soldier animation is not started.
            CloseActivityBtn();
        }
        else
        {
            // 動畫開啟
            Animation_BG();
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    public void CloseActivityBtn()
    {
        // Requires a Board component on m_BoardBtn's object; this hides the badge along with the
        // board's frame, banner and index grid.
        m_BoardBtn.m_RedPoint.SetActive(false);
        Board tempBoard = m_BoardBtn.GetComponent<Board>();
        tempBoard.Frame.gameObject.SetActive(false);
        tempBoard.Banner.gameObject.SetActive(false);
        tempBoard.m_IndexGrid.gameObject.SetActive(false);
    }

    public void OpenActivityWnd(bool bShowFirst = false)
    {
        GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
        GeneralWnd<ActivityWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ActivityWnd/ActivityWnd");
        
        // With bShowFirst, the activity window opens at index 0; otherwise it opens at the banner
        // the board is currently showing, so it matches what the player clicked.
        if (bShowFirst)
        {
            GeneralWnd<ActivityWnd>.g_Self.SetCurrentActivity(0);
        }
        else
        {
            int index = m_BoardBtn.GetComponent<Board>().GetCurrentBannerIndex();
            GeneralWnd<ActivityWnd>.g_Self.SetCurrentActivity(index);
        }

        GeneralWnd<ActivityWnd>.g_Self.ObjShow(true);
    }

	/// <summary>
	/// 主系統 每次刷回時檢查各項功能是否需要執行
	/// </summary>
	private void OpenWndCheck()
	{
		// Acts on at most one branch per call: the newbie tutorial while NEWBIE_TEACH is clear,
		// otherwise the daily sign-in, and the sign-in only while bDailyGiftWndCheck is still
		// false.
		SYRIVO.Network.Protocols.DB_ACCOUNT_DATA tempAccountData = GData.g_PlayerData.GetAccountData;
		// 檢查 開啟初始教學
		if (TalvoviaTool.IsFlag(tempAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.NEWBIE_TEACH) == false)
		{
            // Returns early if a tutorial window already exists, so repeated Ini calls never stack
            // a second one.
            if (GeneralWnd<BeginerWnd>.g_Self != null)
            {
                return;
            }
            
            // 開啟教學
            GeneralWnd<BeginerWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/BeginerWnd/BeginerWnd");
            GeneralWnd<BeginerWnd>.g_Self.ObjShow(true);
		}
		else if(tempAccountData.bDailyGiftWndCheck == false)
		{
            // 第一次開啟主界面就直接更新活動
            if (tempAccountData.bFirstOpenMainWnd == true)
            {
                // bFirstOpenMainWnd is cleared on the local account record right after this call,
                // so later openings of the main screen skip the day-login update.
                UpdateActivityAtFirst();
                tempAccountData.bFirstOpenMainWnd = false;
            }

            // 檢查時間 已領過...
            if (tempAccountData.lDailyGiftDate >= GData.g_PlayerData.GetTime().Date.Ticks )
            {
                // lDailyGiftDate is compared with the ticks of midnight today on the player's
                // clock, so a claim stamped at or after that midnight counts as already claimed.
                return;
            }
                
            // 檢查天數 滿...
            if (tempAccountData.nDailyGiftNum >= 28 )
            {
                // 28 claimed days is the ceiling; at 28 or more, this method never opens the
                // sign-in window.
                return;
            }

			// 是否開過
			tempAccountData.bDailyGiftWndCheck = true;

            // 開啟...
            GeneralWnd<DailyGiftWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/DailyGiftWnd/DailyGiftWnd");
            // bDailyGiftWndCheck was set just before this, so the sign-in window opens here at
            // most once while that flag stays true, even if it is closed without claiming.
            GeneralWnd<DailyGiftWnd>.g_Self.ObjShow(true);

			// 提示
			string text = GameDataReader._STRINGDATA_.GetString(316);
			// The tip is string 316 with no format arguments.
			TipWnd.Create( text );
		}
	}

    public void UpdateActivityAtFirst()
    {
        // Collects the IDs of day-login activities that are not deleted, are not dated today, and
        // are in the config's current set, then sends them all in one packet.
        DB_ACTIVITY_DATA[] arrActivity = GData.g_PlayerData.GetActivityDatas();
        List<uint> updateActivityIDs = new List<uint>();
        foreach (SYRIVO.Network.Protocols.DB_ACTIVITY_DATA oneActivity in arrActivity)
        {
            if (oneActivity.nType != (int) DEFINE.ACTIVITY_TYPE.DAY_LOGIN)
            {
                continue;
            }

            if (oneActivity.cStatus == (int)DB_ACTIVITY_DATA.STATUS.DELETE)
            {
                continue;
            }

            // date_value1 must equal today's midnight ticks exactly to be skipped, so a value from
            // any other day, earlier or later, qualifies.
            if (oneActivity.date_value1 == GData.g_PlayerData.GetTime().Date.Ticks)
            {
                continue;
            }

            // The current-activity dictionary is rebuilt for every activity that reaches this
            // point, even though the lookup key is the only per-activity part.
            Dictionary<uint, List<GameDataReader._ACTIVITY_>> currentActivityDic = GameDataReader._ACTIVITY_.GetCurrentActivity(GData.g_PlayerData.GetTime().Ticks);
            if (currentActivityDic.ContainsKey(oneActivity.uXID))
            {
                // Logs each activity ID added to the update list.
                Debug.Log("活動 " + oneActivity.uXID + " 已更新");
                updateActivityIDs.Add(oneActivity.uXID);
            }
        }

        // The packet is built and checked even when no IDs were collected, in which case uXIDs is
        // an empty array; it is sent only on SUCCESS, and a failure is dropped without a note.
        C2B_UpdateDayLoginActivity c2BMessagePacket = new C2B_UpdateDayLoginActivity();
        c2BMessagePacket.uXIDs = updateActivityIDs.ToArray();
        DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, c2BMessagePacket);
        if (result == DEFINE.RESULT.SUCCESS)
        {
            TalvoviaTool.Send(c2BMessagePacket);
        }
    }

	/// <summary>
	/// 在線禮物更新
	/// </summary>
	public void OnlineGiftRefresh()
	{
		// 可領取紅包
		GameDataReader._ONLINE_GIFT_ giftData = GameDataReader._ONLINE_GIFT_.GetData((uint)(GData.g_PlayerData.GetAccountData.onlineGiftNum + 1));
		// giftData is the config for the next gift, one past onlineGiftNum, and lSubTime is the
		// number of ticks since onlineGiftTime.
		long lCurrTime = GData.g_PlayerData.GetTime().Ticks;
		long lSaveTime = GData.g_PlayerData.GetAccountData.onlineGiftTime;
		long lSubTime = lCurrTime - lSaveTime;

		// 進入倒數計時
		m_CountDownObj.SetActive(true);
		// Starts in the counting-down display; the Countdown below gets nTime converted to ticks
		// (10,000,000 per second) minus the elapsed ticks, so nTime 300 with 120 s elapsed leaves
		// 1,800,000,000 ticks.
		m_GetObj.SetActive(false);

		// 變更物件
		m_Icon.LoadIcon("ResDATA/ICON/", "icon", GameDataReader._ITEM_.GetData((uint)giftData.nGift).pPic);

		// 倒數計時器-冷卻時間
		Countdown.Set( gameObject, ( giftData.nTime * 10000000L ) - lSubTime, () =>
		{
			// 線上禮物可以領取了..
			m_OnlineGiftLabel.text = GameDataReader._STRINGDATA_.GetString(65);
			// When the countdown ends, the label shows string 65 and the get object replaces the
			// countdown object; each tick before that formats m_lRTime as a DateTime with
			// HH:mm:ss, whose hour field wraps at 24.
			m_CountDownObj.SetActive(false);
			m_GetObj.SetActive(true);
		}, 
		( countdown ) => // 倒數計時器-倒數時間
		{
			// 刷新顯示..
			m_OnlineGiftLabel.text = new DateTime(countdown.m_lRTime).ToString("HH:mm:ss");
		} );
	}

    /// <summary>
    /// 是否需要更新活動
    /// </summary>
    public bool CheckIsNeedUpdateActivity()
    {
        // Compares activity IDs in both directions with Except: any current config activity
        // missing from the player's list, or any player activity no longer current, means an
        // update is needed.
        Dictionary<uint, List<GameDataReader._ACTIVITY_>> currentActivityDic = GameDataReader._ACTIVITY_.GetCurrentActivity(GData.g_PlayerData.GetTime().Ticks);
        SYRIVO.Network.Protocols.DB_ACTIVITY_DATA[] arrActivity = GData.g_PlayerData.GetActivityDatas();

        // 轉換ID
        List<uint> activityIDList = arrActivity.Select(x => x.uXID).ToList();
        List<uint> currentActivityIDList = new List<uint>(currentActivityDic.Keys);

        // 新開啟的活動
        int needAddActivityCount = currentActivityIDList.Except(activityIDList).Count();
        // Example: config {1,2,3} and player {2,3,4} leaves 1 to add, so the method returns true
        // without counting removals; two empty sets give false.
        if (needAddActivityCount > 0)
        {
            return true;
        }

        // 新關閉的活動
        int needRemoveActivityCount = activityIDList.Except(currentActivityIDList).Count();
        if (needRemoveActivityCount > 0)
        {
            return true;
        }

        return false;
    }

    public void AskServerUpdateActivity()
    {
        // Sends the refresh request with no payload set and no local CheckActionTask validation.
        C2B_UpdateAllActivity c2BMessagePacket = new C2B_UpdateAllActivity();
        TalvoviaTool.Send(c2BMessagePacket);
    }

    /// <summary>
    /// 加工機
    /// </summary>
    private bool MakeItemWndRedPointCheck()
    {
        // -1 means no counted machine has been seen yet; otherwise this holds the smallest
        // remaining time in ticks.
        long minsTickCount = -1;
        DB_MACHINE_DATA[] arrMachine = GData.g_PlayerData.GetMachineDatas();
        foreach (var oneMachine in arrMachine)
        {
            long currentTicks = GData.g_PlayerData.GetTime().Ticks;

            // Machines with nNum at or below zero are skipped and never affect the timer.
            if (oneMachine.nNum <= 0)
            {
                continue;
            }

            // Any counted machine whose finish time has passed lights the badge at once and skips
            // the timer.
            if (oneMachine.lFinishTime <= currentTicks)
            {
                return true;
            }

            // 統計最短時間
            long differTime = oneMachine.lFinishTime - currentTicks;
            if (minsTickCount == -1)
            {
                minsTickCount = differTime;
            }
            else
            {
                if (differTime < minsTickCount)
                {
                    minsTickCount = differTime;
                }
            }
        }

        // With no counted machines, the badge stays off and no timer is set.
        if (minsTickCount == -1)
        {
            return false;
        }

        // 倒數計時器-冷卻時間
        Countdown.Set(
            m_MachineBtn.gameObject, 
            minsTickCount / 10000000f, 
            () => { 
                // The timer runs on the machine button for the shortest remaining time converted
                // from ticks to seconds, so 45,000,000,000 ticks becomes 4500 s, and its callback
                // then turns the badge on.
                m_MachineBtn.m_RedPoint.SetActive(true); 
            }, 
            null);

        // Returns false for now even though a timer was set; the badge appears only when that
        // timer fires.
        return false;
    }

    /// <summary>
    /// 生產設計圖
    /// </summary>
    private bool ComposeWndRedPointCheck()
    {
        // Blueprints are the owned items whose config type is ITEM_BLUE_PRINT, and each one's
        // nValue1 is used as its compose config ID.
        List<DB_ITEM_DATA> designItemList = GData.g_PlayerData.m_ItemDatas.Values.Where(tar => GameDataReader._ITEM_.GetData(tar.uXID).m_ItemType == DEFINE.ITEM_TYPE.ITEM_BLUE_PRINT).ToList();
        foreach (var oneDesignItem in designItemList)
        {
            GameDataReader._ITEM_ tItemConf = GameDataReader._ITEM_.GetData(oneDesignItem.uXID);
            GameDataReader._COMPOSE_ tCompose = GameDataReader._COMPOSE_.GetData((uint)tItemConf.nValue1);
            
            // 純粹判斷材料
            bool bHaveMaterial = true;
            // A blueprint qualifies only if the player's count covers every cost entry; the first
            // shortfall stops the check for that blueprint.
            foreach (var kv in tCompose.costDic)
            {
                if (GData.g_PlayerData.GetItemNum(kv.Key) < kv.Value)
                {
                    bHaveMaterial = false;
                    break;
                }
            }

            // The first blueprint with all materials returns true, so blueprints after it are not
            // examined.
            if (bHaveMaterial)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 任務 - 主線的不算..
    /// </summary>
    public bool QuestWndRedPointCheck()
    {
        // 依序判定每日.紅點.每周的任務完成狀態
        DEFINE.QUEST_TYPE[] checkQuestType = new DEFINE.QUEST_TYPE[] { DEFINE.QUEST_TYPE.dailyQuest, DEFINE.QUEST_TYPE.collect, DEFINE.QUEST_TYPE.weekQuest };
        // Checks daily, collect and weekly quests in that order; quests of any other type never
        // light this badge.
        for(int i = 0; i < checkQuestType.Length; ++i)
        {
            // 取得
            List<DB_QUEST_DATA> questDataList = GData.g_PlayerData.m_QuestDatas.Values.Where(tar => tar.cType == (byte)checkQuestType[i]).ToList();

            // 檢查是否有達成條件
            foreach(var oneQuest in questDataList)
            {
                // CheckQuestFinish gets the saved quest record together with its config, and the
                // first finished quest ends the whole search.
                var questData = GameDataReader._QUEST_.GetData(oneQuest.uXID);

                // 檢查是否有達此條件..
                bool bIsFinish = CheckActionTask.CheckQuestFinish(GData.g_PlayerData, oneQuest, questData);

                // 有達成一項就跳出-呼叫紅點
                if (bIsFinish)
                {
                    return true;
                }
            }
        }
 
        return false;
    }

    /// <summary>
    /// 活動
    /// </summary>
    public bool ActivityWndRedPointCheck()
    {
        // IDType
        DB_ACTIVITY_DATA[] arrActivity = GData.g_PlayerData.GetActivityDatas();
        long currentTicks = GData.g_PlayerData.GetTime().Ticks;
        foreach (DB_ACTIVITY_DATA tempActivity in arrActivity)
        {
            // Each config step n maps to bit value 2^(n-1) in lReceive; for example, step 3 is bit
            // value 4.
            List<GameDataReader._ACTIVITY_> tempListConf = GameDataReader._ACTIVITY_.GetActivity(tempActivity.uXID, currentTicks);

            // 累計活動已領取最後一項
            if (tempActivity.cStatus == (int)DB_ACTIVITY_DATA.STATUS.DELETE)
            {
                // For a DELETE-status activity, any step whose bit is still clear counts as
                // unclaimed, whatever the progress.
                foreach (var oneConf in tempListConf)
                {
                    // 尚有一個還未領取..
                    if (TalvoviaTool.IsFlag(tempActivity.lReceive, Convert.ToInt64(Math.Pow(2, (oneConf.m_nStep - 1)))) == false)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // For other activities, a step counts only once nStep has moved strictly past it;
                // nStep 3 makes steps 1 and 2 eligible, and step 2 lights the badge if bit value 2
                // is clear.
                foreach (var oneConf in tempListConf)
                {
                    // 檢查交易進度
                    if (tempActivity.nStep > oneConf.m_nStep)
                    {
                        // 檢查是否已領取
                        if (TalvoviaTool.IsFlag(tempActivity.lReceive, Convert.ToInt64(Math.Pow(2, (oneConf.m_nStep - 1)))) == false)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 道具
    /// </summary>
    public bool ItemWndRedPointCheck()
    {
        // 道具背包檢查
        SYRIVO.Network.Protocols.DB_ITEM_DATA[] arrItem = GData.g_PlayerData.GetItemDatas();
        // Items whose type is ITEM_CHECK are excluded even when flagged NEW; any other item with
        // the NEW bit lights the badge.
        foreach (SYRIVO.Network.Protocols.DB_ITEM_DATA tiem in arrItem)
        {
            // 檢查類道具不顯示..
            if (GameDataReader._ITEM_.GetData(tiem.uXID).m_ItemType != DEFINE.ITEM_TYPE.ITEM_CHECK)
            {
                if (TalvoviaTool.IsFlag(tiem.nFlag, (int)DEFINE.ITEM_FLAG.NEW))
                {
                    // Equipment is checked only when no item qualified.
                    return true;
                }
            }
        }

        // 裝備背包檢查
        SYRIVO.Network.Protocols.DB_EQUIP_DATA[] arrEquip = GData.g_PlayerData.GetEquipDatas();
        foreach (SYRIVO.Network.Protocols.DB_EQUIP_DATA tiem in arrEquip)
        {
            // Equipment has its own flag enum; items and mechs use ITEM_FLAG and MECH_FLAG.
            if (TalvoviaTool.IsFlag(tiem.nFlag, (int)DEFINE.EQUIP_FLAG.NEW))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 裝備
    /// </summary>
    public bool EquipWndRedPointCheck()
    {
        // 強化後有相同部位比較強的
        SYRIVO.Network.Protocols.DB_EQUIP_DATA[] arrEquip = GData.g_PlayerData.GetEquipDatas();
        SYRIVO.Network.Protocols.DB_TEAM_DATA tTeam = GData.g_PlayerData.GetTeam(0);
        foreach (SYRIVO.Network.Protocols.DB_EQUIP_DATA oneEquip in arrEquip)
        {
            GameDataReader._EQUIP_ tEquipConf = GameDataReader._EQUIP_.GetData(oneEquip.uXID);
            // arms is treated as 1-based; subtracting one turns it into the slot index EquipCheck
            // uses in team 0's per-slot arrays, so arms 2 selects index 1.
            if(EquipCheck((int)tEquipConf.arms - 1, oneEquip ))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 機甲有任一為新取得 就有紅點!
    /// </summary>
    public bool MechWndRedPointCheck()
    {
        // True as soon as any mech has the NEW bit; an empty mech list gives false.
        SYRIVO.Network.Protocols.DB_MECH_DATA[] arrMech = GData.g_PlayerData.GetMechDatas();
        foreach(SYRIVO.Network.Protocols.DB_MECH_DATA oneData in arrMech)
        {
            // 可合成且未看過
            if (TalvoviaTool.IsFlag(oneData.nFlag, (int)DEFINE.MECH_FLAG.NEW))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 每日簽到
    /// </summary>
    public bool DailyGiftRedPointCheck()
    {
        // Uses the same two tests as OpenWndCheck: no badge if claimed since today's midnight,
        // otherwise a badge while fewer than 28 days have been claimed.
        SYRIVO.Network.Protocols.DB_ACCOUNT_DATA tempAccountData = GData.g_PlayerData.GetAccountData;

        // 檢查時間 已領過
        if (tempAccountData.lDailyGiftDate >= GData.g_PlayerData.GetTime().Date.Ticks)
        {
            return false;
        }

        // 檢查天數 沒滿
        if (tempAccountData.nDailyGiftNum < 28)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 禮物盒檢查
    /// </summary>
    public bool GifBoxtRedPointCheck()
    {
        long curTicks = GData.g_PlayerData.GetTime().Ticks;

        // 若有可領取
        SYRIVO.Network.Protocols.DB_GIFTBOX_DATA[] giftBoxData = GData.g_PlayerData.GetGiftBoxDatas();
        foreach (var oneGift in giftBoxData)
        {
            // Both ends are inclusive, so a gift whose lEndTime equals the current tick still
            // counts.
            if (curTicks >= oneGift.lStartTime && curTicks <= oneGift.lEndTime)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 好友檢查
    /// </summary>
    public bool FriendWndRedPointCheck()
    {
        // 檢查好友邀請
        SYRIVO.Network.Protocols.DB_FRIEND_DATA[] arrInvite = GData.g_PlayerData.GetFriendInviteList();

        // A single pending invite is enough, and the friend list is then not scanned.
        if (arrInvite.Length > 0)
        {
            return true;
        }

        // 檢查可領取體力
        SYRIVO.Network.Protocols.DB_FRIEND_DATA[] arrFriend = GData.g_PlayerData.GetFriendDatas();

        // 檢查是否有體力可以收取
        foreach (SYRIVO.Network.Protocols.DB_FRIEND_DATA tempData in arrFriend)
        {
            // A friend only counts when both the ADD_STAMINA flag and the FRIEND flag are set.
            if (TalvoviaTool.IsFlag(tempData.nFlag, (int)DEFINE.FRIEND_FLAG.ADD_STAMINA))
            {
                // 一開始進入檢查過..若剛不是由對方方加入自己的(全是false)
                if (TalvoviaTool.IsFlag(tempData.nFlag, (int)DEFINE.FRIEND_FLAG.FRIEND))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Compares one equipment piece with what team 0 has equipped in the same seat at
    /// teamDataIndex, using nAllPoint from EquipCalculate.
    /// </summary>
    public bool EquipCheck( int teamDataIndex, SYRIVO.Network.Protocols.DB_EQUIP_DATA EquipData )
    {
        SYRIVO.Network.Protocols.DB_TEAM_DATA tTeam = GData.g_PlayerData.GetTeam(0);
    
        // 檢查是否有更強的..
        DEFINE.EquipCalculate oneEquipCal = new DEFINE.EquipCalculate(EquipData);
        // Stays null only for a seat type the switch does not cover, and then the method returns
        // false.
        DEFINE.EquipCalculate compareEquipCal = null;
        GameDataReader._EQUIP_ tEquipConf = GameDataReader._EQUIP_.GetData(EquipData.uXID);
    
        // 若有其他裝備 ..
        switch( tEquipConf.seat )
        {
            case DEFINE.SEAT_TYPE.ACCESSORIES:
                // Each seat case reads the matching per-slot ID array of the team at teamDataIndex
                // and wraps the equipped piece for comparison.
                compareEquipCal = new DEFINE.EquipCalculate(GData.g_PlayerData.GetEquip(tTeam.lAFSID[teamDataIndex]));
                break;
            case DEFINE.SEAT_TYPE.ARMOR:
                compareEquipCal = new DEFINE.EquipCalculate(GData.g_PlayerData.GetEquip(tTeam.lArmorID[teamDataIndex]));
                break;
            case DEFINE.SEAT_TYPE.ENGINE:
                compareEquipCal = new DEFINE.EquipCalculate(GData.g_PlayerData.GetEquip(tTeam.lEngineID[teamDataIndex]));
                break;
            case DEFINE.SEAT_TYPE.SYSTEM:
                compareEquipCal = new DEFINE.EquipCalculate(GData.g_PlayerData.GetEquip(tTeam.lSystemID[teamDataIndex]));
                break;
            case DEFINE.SEAT_TYPE.WEAPON:
                compareEquipCal = new DEFINE.EquipCalculate(GData.g_PlayerData.GetEquip(tTeam.lWeaponID[teamDataIndex]));
                break;
        }
    
        if (compareEquipCal == null)
        {
            return false;
        }

        // 若比現在裝備強且士兵可以換裝..
        if (compareEquipCal.nAllPoint < oneEquipCal.nAllPoint )
        {
    
            // Reached only when the candidate's nAllPoint is strictly higher, since a tie returns
            // false; the soldier in the same team slot then decides through ChickEquipCouldBeUse.
            SYRIVO.Network.Protocols.DB_SOLDIER_DATA temsoldierData = GData.g_PlayerData.GetSoldier(tTeam.lSoldierID[teamDataIndex]);
            return GData.g_PlayerData.ChickEquipCouldBeUse(temsoldierData, EquipData.lUID);
        }

        return false;
    }

    /// <summary>
    /// 轉蛋檢查
    /// </summary>
    private bool GashaponWndRedPointCheck()
    {
        long minsTickCount = -1;
        // Uses whichever of the two gashapon times is smaller; steel 500 and gold 300 give lDiffer
        // 200, so gold's time is used, and equal times use steel.
        long lDiffer = GData.g_PlayerData.m_AccountData.lSteelGashapon - GData.g_PlayerData.m_AccountData.lGoldGashapon;
        if (lDiffer > 0)
        {
            minsTickCount = GData.g_PlayerData.m_AccountData.lGoldGashapon - GData.g_PlayerData.GetTime().Ticks;
        }
        else
        {
            minsTickCount = GData.g_PlayerData.m_AccountData.lSteelGashapon - GData.g_PlayerData.GetTime().Ticks;
        }

        // A remainder of zero or less means the chosen time has passed, so the badge lights at
        // once.
        if (minsTickCount <= 0)
        {
            return true;
        }

        // 倒數計時器-冷卻時間
        Countdown.Set(
            m_MachineBtn.gameObject,
            minsTickCount / 10000000f,
            () => {
                m_GashaponBtn.m_RedPoint.SetActive(true);
            },
            null);

        // Returns false for now; the timer above lights the gashapon badge once the remaining
        // ticks, converted to seconds, have run out.
        return false;
    }


    public override void DestroySelf()
    {
        // The base teardown runs first, and then CheckTopInfoType(false) undoes the true set in
        // Ini.
        base.DestroySelf();

        // 檢查功能
        GeneralWnd<ResourcesWnd>.g_Self.CheckTopInfoType(false);
    }

    private void CreateBG_Particle()
    {
        // Plays nine effects on slots 0 to 8 at a local offset with z of -10; the last effect is
        // also raised 30 on y.
        ParticlePlayer.PlayEffect("20033", m_ParticleTransform[0], new Vector3(0, 0, -10), true);
        ParticlePlayer.PlayEffect("20038", m_ParticleTransform[1], new Vector3(0, 0, -10), true);
        ParticlePlayer.PlayEffect("20039", m_ParticleTransform[2], new Vector3(0, 0, -10), true);
        ParticlePlayer.PlayEffect("20035", m_ParticleTransform[3], new Vector3(0, 0, -10), true);
        ParticlePlayer.PlayEffect("20032", m_ParticleTransform[4], new Vector3(0, 0, -10), true);
        ParticlePlayer.PlayEffect("20032", m_ParticleTransform[5], new Vector3(0, 0, -10), true);
        ParticlePlayer.PlayEffect("20040", m_ParticleTransform[6], new Vector3(0, 0, -10), true);
        ParticlePlayer.PlayEffect("20039", m_ParticleTransform[7], new Vector3(0, 0, -10), true);
        ParticlePlayer.PlayEffect("20044", m_ParticleTransform[8], new Vector3(0, 30, -10), true);
    }

    private void BG_SoldierMove(int PosX)
    {
        float fMoveX;
        // fMoveX is the signed distance to the target: a move to the right flips the x scale to
        // -1, and a move left or a zero move keeps scale 1.
        fMoveX = PosX - BG_SoliderPos.localPosition.x;
        
        if(fMoveX > 0)
        {
            BG_SoliderPos.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            BG_SoliderPos.localScale = new Vector3(1, 1, 1);
        }

        // M_01 plays during the walk, and I_01 is restored when the tween finishes.
        skeletonAnimation.AnimationName = "M_01";
        // The tween takes 0.015 s per unit of horizontal distance, so 400 units takes 6 s; the
        // target's y and z are fixed at -245 and -100.
        TweenPosition PosTween = BG_SoliderPos.GetComponent<TweenPosition>();

        // 依時間移動
         PosTween.SetByTime(BG_SoliderPos.localPosition, new Vector3(PosX, -245, -100), Mathf.Abs(BG_SoliderPos.localPosition.x - PosX) * 0.015f, () =>
         {
             skeletonAnimation.AnimationName = "I_01";

             // After arriving, the character waits a random 2 to 5 seconds and then walks to a new
             // integer x from -350 up to 749, so each arrival schedules the next walk and the loop
             // keeps going.
             Countdown.Set(BG_SoliderPos.gameObject, UnityEngine.Random.Range(2f, 5f), () =>  
             {
                 BG_SoldierMove(UnityEngine.Random.Range(-350, 750));
             }, null);
         });
    }

    private void Animation_BG()
    {
        // Picks a random slot from team 0's accessory IDs; the integer Random.Range excludes its
        // upper bound, so the index is always a valid slot.
        long[] afsUIDs = GData.g_PlayerData.GetTeamDatas()[0].lAFSID;
        int afsIndex = UnityEngine.Random.Range(0, afsUIDs.Length);
        DB_EQUIP_DATA tempEquip = GData.g_PlayerData.GetEquip(afsUIDs[afsIndex]);
        GameDataReader._EQUIP_ tempEquipData = GameDataReader._EQUIP_.GetData(tempEquip.uXID);
        GameDataReader._SPINE_ tempSpine = GameDataReader._SPINE_.GetData(tempEquipData.uSpineID);

        // If the equipment has no spine config, nothing is loaded and no movement is scheduled.
        if (tempSpine == null)
        {
            return;
        }

        skeletonAnimation.LoadAsset("ResDATA/MECH/", tempSpine.pSpine);
        skeletonAnimation.loop = true;
        skeletonAnimation.AnimationName = "I_01";

        // The character starts idle at a random x, and its first walk is scheduled 2 to 5 seconds
        // later.
        int PosX = UnityEngine.Random.Range(-350, 750);
        BG_SoliderPos.localPosition = new Vector3(PosX, -245, -100);

        Countdown.Set(BG_SoliderPos.gameObject, UnityEngine.Random.Range(2f, 5f),  () =>
        {
            BG_SoldierMove(UnityEngine.Random.Range(-350, 750));
        }, null);
    }
    
    public void OpenRankingWnd( SYRIVO.Network.Protocols.PlayerRank data )
    {
        // When the flag is false, the data is dropped and no window is touched.
        if( !isCanOpenRankingWnd )
        {
            return;
        }

        // Destroys the loading window shown by the ranking button before the ranking window is
        // built inside ChangeFocusWnd.
        GeneralWnd<LoadingWnd>.DestroyWnd();

        // 開啟排行榜
        GeneralWnd<AudioManager>.g_Self.PlaySound("rationing");
        MainScreen.ChangeFocusWnd(() =>
        {
            GeneralWnd<RankingWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/RankingWnd/RankingWnd");
            GeneralWnd<RankingWnd>.g_Self.SetData(data);
            GeneralWnd<RankingWnd>.g_Self.ObjShow(true);
        });
    }
}
