/*
 * Top resource bar: shows the player name, head icon, AP with a regen countdown, and steel,
 * points, tech points and medals. It also opens the AP, coin purchase and head choice windows. Two
 * layouts hold the same values, one for the main window and one for other windows;
 * CheckTopInfoType switches between them, and CheckWndName sets the second layout's title.
 * RefreshObj reads every value from the player data, while Update recomputes AP when the regen
 * time passes and redraws the countdown every frame.
 */
using System;
using SYRIVO.Network.Protocols;
using UnityEngine;

public class ResourcesWnd : GeneralWnd<ResourcesWnd> {

    /// <summary>
    /// One-shot title for the map window, set by SetWndName and cleared once CheckWndName uses it.
    /// </summary>
    private string m_pName = string.Empty;

    public GameObject[] m_BuyApBtn = new GameObject[2];                
    public GameObject m_MainWndTopInfo;

    public GameObject m_Bg;

    public UISprite m_HeadIcon;
    public UISprite m_APbar;

    public GameObject m_HeadBtn;

    public UILabel m_MainAP;
    public UILabel m_MainAPTime;
    public UILabel m_PlayerName;

    public UILabel m_MainSteel;
    public UILabel m_MainPoint;
    public UILabel m_MainTechPoint;
    public UILabel m_MainMedal;

    public GameObject m_BuyCoinBtn;

    public GameObject m_TopInfo;

    public UILabel m_WndName;
    public UILabel m_AP;
    public UILabel m_Steel;
    public UILabel m_Point;
    public UILabel m_TechPoint;
    public UILabel m_Medal;

    public GameObject m_BuyCoinBtn2;

    /// <summary>
    /// Player-clock ticks at which AP is next recomputed; 0 while AP is full.
    /// </summary>
    private long lNextUpdateApTime;

    protected override void Update()
    {
        base.Update();
        long aTicks = GData.g_PlayerData.GetTime().Ticks;
        // While AP is full the stored time is 0, so RefreshAP runs every frame until AP drops
        // below the maximum and a real time is set.
        if (aTicks > lNextUpdateApTime)
        {
            RefreshAP();
        }
        RefreshAPTime(aTicks);
    }

    #region 미땍瞳먁눗왯

    protected override void Ini()
    {
        base.Ini();

        // Each AP button opens the same purchase window with the same two strings.
        for (int i = 0; i < m_BuyApBtn.Length; i++)
        {
            UIEventListener.Get(m_BuyApBtn[i]).onClick = (go) =>{
                AudioManager.g_Self.PlaySound("general_click");
                
                GeneralWnd<ApWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ApWnd/ApWnd");

                GeneralWnd<ApWnd>.g_Self.SetData(GameDataReader._STRINGDATA_.GetString(340),GameDataReader._STRINGDATA_.GetString(339));

                GeneralWnd<ApWnd>.g_Self.ObjShow(true);
            };
        }
        UIEventListener.Get(m_BuyCoinBtn).onClick = (go) =>{
            AudioManager.g_Self.PlaySound("gold");

            // Only the NORMAL and MYCARD modes open a purchase window; any other mode does nothing
            // beyond the sound.
            switch(GameMainObj.g_CashMode)
            {
                case GameMainObj.CASH_MODE.NORMAL:
                    GeneralWnd<BuyCoinWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/BuyCoinWnd/BuyCoinWnd");
                    GeneralWnd<BuyCoinWnd>.g_Self.ObjShow(true);
                    break;

                case GameMainObj.CASH_MODE.MYCARD:
                    GeneralWnd<MyCardCoinWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/BuyCoinWnd/MyCardCoinWnd");
                    GeneralWnd<MyCardCoinWnd>.g_Self.ObjShow(true);
                    break;
            }
        };

        // Same behaviour as the first coin button, for the second layout.
        UIEventListener.Get(m_BuyCoinBtn2).onClick = (go) => {
            AudioManager.g_Self.PlaySound("gold");

            switch(GameMainObj.g_CashMode)
            {
                case GameMainObj.CASH_MODE.NORMAL:
                    GeneralWnd<BuyCoinWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/BuyCoinWnd/BuyCoinWnd");
                    GeneralWnd<BuyCoinWnd>.g_Self.ObjShow(true);
                    break;

                case GameMainObj.CASH_MODE.MYCARD:
                    GeneralWnd<MyCardCoinWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/BuyCoinWnd/MyCardCoinWnd");
                    GeneralWnd<MyCardCoinWnd>.g_Self.ObjShow(true);
                    break;
            }
        };


        UIEventListener.Get(m_HeadBtn).onClick = (go) =>{
            AudioManager.g_Self.PlaySound("general_click");
            GeneralWnd<HeadChoiceWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/HeadChoiceWnd/HeadChoiceWnd");
            GeneralWnd<HeadChoiceWnd>.g_Self.ObjShow(true);
        };

    }

    protected override void RefreshObj()
    {
        base.RefreshObj();

        #region 蓼몋땍듐瞳侶냥뀌놓迦뺏

        m_HeadIcon.LoadIcon("ResDATA/SOLDIER/", GData.g_PlayerData.GetAccountData.HeadPic, "head", true);

        // Each value is read once and written to both layouts, so the two always match.
        string strTechPoint = GData.g_PlayerData.GetTechPoint().ToString();
        string strMedal = GData.g_PlayerData.GetMedal().ToString();
        string strSteel = GData.g_PlayerData.GetSteel().ToString();
        string strPoint = GData.g_PlayerData.GetPoint().ToString();

        m_PlayerName.text = GData.g_PlayerData.GetAccountData.pName;
        m_TechPoint.text = strTechPoint;
        m_Medal.text = strMedal;
        m_Steel.text = strSteel;
        m_Point.text = strPoint;

        m_MainSteel.text = strSteel;
        m_MainPoint.text = strPoint;
        m_MainTechPoint.text = strTechPoint;
        m_MainMedal.text = strMedal;

        #endregion

        RefreshAP();
    }

    private void RefreshAP()
    {
        int nTotalAP = GData.g_PlayerData.MaxAP;
        int nAP = GData.g_PlayerData.GetAP();

        // For example, 37 of 50 shows "37/50" and fills the bar to 0.74.
        string strAP = nAP + "/" + nTotalAP;
        m_AP.text = strAP;
        m_MainAP.text = strAP;
        m_APbar.fillAmount = (float)nAP / (float)nTotalAP;

        if (nAP >= nTotalAP)
        {
            lNextUpdateApTime = 0;
        }
        else
        {
            long aNow = GData.g_PlayerData.GetTime().Ticks;
            long aFullAP = GData.g_PlayerData.GetAccountData.lFullAPTime;
            long aDeta = aFullAP - aNow;
            if (aDeta > 0)
            {
                long aRemainder = 0;
                // AP regenerates in three-minute steps counted back from the full-AP time, so the
                // remainder is the time left in the current step. For example, full AP in 7.5
                // minutes gives a remainder of 1.5 minutes and the next refresh 1.5 minutes from
                // now; an exact multiple gives 0, which becomes a full three minutes.
                Math.DivRem(aDeta, TimeSpan.TicksPerMinute * 3, out aRemainder);
                lNextUpdateApTime = (aRemainder == 0 ? TimeSpan.TicksPerMinute * 3 : aRemainder ) + aNow;
            }
            else
            {
                // If the full-AP time has passed but AP is still below the maximum, the next check
                // waits one full step.
                lNextUpdateApTime = (TimeSpan.TicksPerMinute * 3) + aNow;
            }
        }
    }

    private void RefreshAPTime(long lNowTicks)
    {
        long aDeta = lNextUpdateApTime - lNowTicks;
        if (aDeta > 0)
        {
            // Remaining ticks are formatted as a time of day, so 90 seconds shows "01:30"; a step
            // never exceeds three minutes, so no hour part is needed.
            m_MainAPTime.text = new DateTime(aDeta).ToString("mm:ss");
        }
        else
        {
            // Also shown whenever AP is full, because the next time is then 0.
            m_MainAPTime.text = "00:00";
        }
    }

    #endregion


    public override void Refresh()
    {
        RefreshObj();
    }

    protected override void IniTransform()
    {
        // Sets position, rotation and scale itself, at z -1500, without calling the base method.
        transform.localPosition = new UnityEngine.Vector3(0, 0, -1500);
        transform.localEulerAngles = UnityEngine.Vector3.zero;
        transform.localScale = UnityEngine.Vector3.one;
    }


    /// <summary>
    /// true shows the main-window layout and hides the other; false does the reverse.
    /// </summary>
    public void CheckTopInfoType(bool bMainWnd)
    {
        m_MainWndTopInfo.SetActive(bMainWnd);
        m_TopInfo.SetActive(!bMainWnd);
    }

    public void SetWndName(string pName)
    {
        m_pName = pName;
    }

    /// <summary>
    /// Compares the given window with each known window singleton and shows that window's title
    /// string; a window not listed leaves the current title unchanged.
    /// </summary>
    public void CheckWndName<V>(V aWnd) where V : GeneralWnd<V>
    {
        if (GeneralWnd<ExchangeWnd>.g_Self == aWnd)
        {
            m_WndName.text = GameDataReader._STRINGDATA_.GetString(72);
        }
        else if (GeneralWnd<QuestWnd>.g_Self == aWnd)
        {
            m_WndName.text = GameDataReader._STRINGDATA_.GetString(17);
        }
        else if (GeneralWnd<EquipWnd>.g_Self == aWnd)
        {
            m_WndName.text = GameDataReader._STRINGDATA_.GetString(77);
        }
        else if (GeneralWnd<ItemWnd>.g_Self == aWnd)
        {
            m_WndName.text = GameDataReader._STRINGDATA_.GetString(78);
        }
        else if (GeneralWnd<RationWnd>.g_Self == aWnd)
        {
            m_WndName.text = GameDataReader._STRINGDATA_.GetString(85);
        }
        else if (GeneralWnd<MakeItemWnd>.g_Self == aWnd)
        {
            m_WndName.text = GameDataReader._STRINGDATA_.GetString(73);
        }
        else if (GeneralWnd<ComposeWnd>.g_Self == aWnd)
        {
            m_WndName.text = GameDataReader._STRINGDATA_.GetString(75);
        }
        else if (GeneralWnd<TechWnd>.g_Self == aWnd)
        {
            m_WndName.text = GameDataReader._STRINGDATA_.GetString(79);
        }
        else if (GeneralWnd<MechWnd>.g_Self == aWnd)
        {
            m_WndName.text = GameDataReader._STRINGDATA_.GetString(133);
        }
        else if (GeneralWnd<SoldierChoiceWnd>.g_Self == aWnd)
        {
            m_WndName.text = GameDataReader._STRINGDATA_.GetString(76);
        }
        else if(GeneralWnd<MapWnd>.g_Self== aWnd)
        {
            // A name from SetWndName is shown once and cleared, so the next map opening falls back
            // to the default title unless a new name is set.
            if(m_pName != string.Empty)
            {
                m_WndName.text = m_pName;
                m_pName = string.Empty;
            }
            else
            {
                m_WndName.text = GameDataReader._STRINGDATA_.GetString(219);
            }
                
        }
        else if (GeneralWnd<Report>.g_Self == aWnd)
        {
            m_WndName.text = GameDataReader._STRINGDATA_.GetString(372);
        }
        else if (GeneralWnd<GashaponWnd>.g_Self == aWnd)
        {
            m_WndName.text = GameDataReader._STRINGDATA_.GetString(375);
        }else if (GeneralWnd<RankingWnd>.g_Self == aWnd)
        {
            m_WndName.text = GameDataReader._STRINGDATA_.GetString(414);
        }
    }

}
