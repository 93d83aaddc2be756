/*
 * Runs the game's top-level screen as a singleton window. On init it keeps its fade tween in a
 * static, then shows role creation if the player has no name, or else opens the default windows.
 * ChangeFocusWnd switches screens by closing a fixed set of windows and then running a callback,
 * either at once or behind a fade. The static methods expect Ini to have run first, since
 * g_AlphaSprite is set only there.
 */
using UnityEngine;

public class MainScreen : GeneralWnd<MainScreen>
{
    public TweenAlpha m_TweenAlpha;
    static public TweenAlpha g_AlphaSprite;

    public MainScreen()
    {
    }

    /// <summary>
    /// With bAni true, the switch runs later in the tween's one-shot callback after Play(true). The
    /// collider stays enabled from then until that callback turns it off again.
    /// </summary>
    static public void ChangeFocusWnd(System.Action action, bool bAni=true)
    {
        // action 2번 실행하는것 막기, alpha값 1일때 누르는 것 막기		
        if(bAni)
        {
            // 다른 creat와 공유하고 있으므로 Start에서 값을 변경하면 
            // 기존 값이 Clear되서 CloseWnd()가 실행 안됨. 그래서 함수 재정의.
            g_AlphaSprite.m_CallBackOnce = () =>
            {
                // CloseWnd runs before action so the action's own windows survive; for example,
                // MainWnd is in CloseWnd's list and OpenDefaultWnd's action recreates it.
                CloseWnd();
                if(action != null)
                    action();
                g_AlphaSprite.Play(false);

                g_AlphaSprite.collider.enabled = false;
            };
            g_AlphaSprite.Play(true);

            g_AlphaSprite.collider.enabled = true;
		}
		else
		{
			CloseWnd();
			if(action != null)
				action();
		}
    }

	protected override void Ini()
	{
		base.Ini();
		
		// This must be assigned before OpenDefaultWnd, because its animated ChangeFocusWnd call
		// uses g_AlphaSprite.
		g_AlphaSprite = m_TweenAlpha;

        // An empty name opens role creation directly, with no fade.
        if( GData.g_PlayerData.Name == string.Empty )
        {
			GeneralWnd<CreateRoleWnd>.Create(transform, "ResGUI/CreateRoleWnd/CreateRoleWnd");
			GeneralWnd<CreateRoleWnd>.g_Self.ObjShow(true);
        }
		else
		{
			OpenDefaultWnd();
		}
    }
	
	static public void OpenDefaultWnd()
	{
        ChangeFocusWnd( () =>
        {
			GeneralWnd<ResourcesWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ResourcesWnd/ResourcesWnd");
			GeneralWnd<ResourcesWnd>.g_Self.ObjShow(true);
			
            GeneralWnd<MainWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/MainWnd/MainWnd");
			GeneralWnd<MainWnd>.g_Self.ObjShow(true);

			GeneralWnd<AudioManager>.g_Self.PlayBGM("main");
        });
		
		// Created at once, outside the fade callback; AnnounceWnd is not in CloseWnd's list, so
		// that callback leaves it open.
		GeneralWnd<AnnounceWnd>.Create( GeneralWnd<MainScreen>.g_Self.transform, "ResGUI/AnnounceWnd/AnnounceWnd"
			, new Vector3(0,195,-3100) );
		GeneralWnd<AnnounceWnd>.g_Self.ObjShow(true);
	}

	static public void CloseWnd()
	{
		GeneralWnd<BattleWnd>.DestroyWnd();
		GeneralWnd<ExchangeWnd>.DestroyWnd();
		GeneralWnd<FBFriendWnd>.DestroyWnd();
		GeneralWnd<LoginWnd>.DestroyWnd();
		GeneralWnd<CreateRoleWnd>.DestroyWnd();
		GeneralWnd<TalkWnd>.DestroyWnd();
		GeneralWnd<MainWnd>.DestroyWnd();
		GeneralWnd<QuestWnd>.DestroyWnd();
		GeneralWnd<Report>.DestroyWnd();
		GeneralWnd<EquipWnd>.DestroyWnd();
		GeneralWnd<ItemWnd>.DestroyWnd();
		GeneralWnd<RationWnd>.DestroyWnd();
		GeneralWnd<MakeItemWnd>.DestroyWnd();
		GeneralWnd<ComposeWnd>.DestroyWnd();
		GeneralWnd<TechWnd>.DestroyWnd();
        GeneralWnd<PopupBtnWnd>.DestroyWnd();
        GeneralWnd<MechWnd>.DestroyWnd();
        GeneralWnd<SoldierChoiceWnd>.DestroyWnd();
        MapWnd.DestroyWnd();
        GeneralWnd<EquipTipWnd>.DestroyWnd();
        GeneralWnd<BeforeLogin>.DestroyWnd();
        GeneralWnd<ApWnd>.DestroyWnd();
        GeneralWnd<GashaponWnd>.DestroyWnd();
        GeneralWnd<GiftBoxWnd>.DestroyWnd();
        GeneralWnd<ActivityWnd>.DestroyWnd();
        GeneralWnd<DailyGiftWnd>.DestroyWnd();
        GeneralWnd<TipWnd>.DestroyWnd();
        GeneralWnd<YesNoWnd>.DestroyWnd();
        
        // Frees assets that the destroyed windows no longer reference.
        Resources.UnloadUnusedAssets();
    }

	static public MainScreen Create()
	{
		GeneralWnd<MainScreen>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/MainScreen/MainScreen");
		GeneralWnd<MainScreen>.g_Self.ObjShow(true);
		return GeneralWnd<MainScreen>.g_Self;
	}
}
