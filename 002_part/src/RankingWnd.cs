/*
 * Shows the ranking window with two tabs, equipment and stage, both built from one PlayerRank
 * message. Clicking a tab clears the current rows and creates one RankObj per entry in that
 * ranking, with its 1-based position as the rank. The same click shows the player's own rank and
 * score and chooses which rule text the rule button opens. Update counts down, on the game clock
 * from GData.g_PlayerData, to the next Monday at 09:30, which Ini computes once.
 */
using UnityEngine;
using System.Collections.Generic;
using BT;
using SYRIVO.Network.Protocols;

public class RankingWnd : GeneralWnd<RankingWnd> {

    public UISprite m_Bg;
    public UIGrid m_WndTypeTransform;
    public UIGrid m_RankObjTransform;

    public UIScrollView m_RankScorllView;

    /// <summary>
    /// The currently selected tab; it is null until the first tab is selected.
    /// </summary>
    WndTypeObj m_WndTypeObj;

    public UILabel m_MyRank;
    public UILabel m_MyScore;
    public GameObject m_RuleBtn;
    public UILabel m_Time;

    /// <summary>
    /// Tick value of the next weekly reset; it is set once in Ini and not recomputed after it
    /// passes.
    /// </summary>
    long NextWeekTimeTick;

    uint RuleBtnStringID;

    List<RankObj> RankObjList = new List<RankObj>();


    /// <summary>
    /// Returns true when obj is already selected, which tells the tab handlers to do nothing. The
    /// first selection passes false to Select, and later ones pass true.
    /// </summary>
    bool SelectWndTypeObj(WndTypeObj obj)
    {
        if (m_WndTypeObj == obj)
        {
            return true;
        }

        bool IsFirst = m_WndTypeObj == null;
        if (!IsFirst)
        {
            m_WndTypeObj.UnSelect();
        }

        m_WndTypeObj = obj;
        m_WndTypeObj.Select(!IsFirst);

        return false;
    }

    protected override void Ini()
    {
        base.Ini();

        m_Bg.LoadIcon("ResDATA/BG/", "4", "bg");

        ReturnBtn rb = ReturnBtn.Create(transform, MainScreen.OpenDefaultWnd);
        rb.AddEvent(delegate { DestroySelf(); });
           
        //透視規則
        UIEventListener.Get(m_RuleBtn).onClick = delegate(GameObject go)
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");

            RankRuleWnd.Create(GameDataReader._STRINGDATA_.GetString(RuleBtnStringID));
        };

        System.DateTime Now = GData.g_PlayerData.GetTime();
        // Midnight of today plus 9 hours 30 minutes, built from raw ticks at 10,000,000 per
        // second.
        System.DateTime NextTime = new System.DateTime(Now.Ticks - Now.TimeOfDay.Ticks + (9L * 60 * 60 * 10000000) + (30L * 60 * 10000000));
        if (Now.DayOfWeek != System.DayOfWeek.Monday)
        {
            // Moves forward to the coming Monday. On a Wednesday (3) the offset is 7 - (9 % 7) = 5
            // days; on a Sunday (0) it is 7 - 6 = 1 day.
            NextTime = NextTime.AddDays(7 - ((byte)NextTime.DayOfWeek + 6) % 7);
        }
        else
        {
            // On a Monday both sides carry one day of ticks, so this reduces to whether the time
            // of day has reached 09:30. If it has, the target becomes the following Monday.
            if ((int)Now.DayOfWeek * (24L * 60 * 60 * 10000000) + Now.TimeOfDay.Ticks >= (24L * 60 * 60 * 10000000) + (9L * 60 * 60 * 10000000) + (30L * 60 * 10000000))
            {
                NextTime = NextTime.AddDays(7);
            }
        }

        NextWeekTimeTick = NextTime.Ticks;
    }

    protected override void  Update()
    {
        base.Update();
        long LeftTime = NextWeekTimeTick - GData.g_PlayerData.GetTime().Ticks;
        // Once the deadline passes, the label keeps its last text.
        if (LeftTime < 0)
        {
            return;
        }

        // The remaining span is read as a date counted from January 1 of year 1, so Day - 1 is the
        // number of whole days left. With 2 days 3 hours left, Day is 3 and the label shows 02.
        System.DateTime LeftDtTime = new System.DateTime(NextWeekTimeTick - GData.g_PlayerData.GetTime().Ticks);

        m_Time.text = GameDataReader._STRINGDATA_.GetString((uint)TextForMatID.RankWnd_LeftTimeFormat,
            (LeftDtTime.Day - 1).ToString("00"), LeftDtTime.Hour.ToString("00"),
            LeftDtTime.Minute.ToString("00"), LeftDtTime.Second.ToString("00"));
    }

    public void SetData(PlayerRank data)
    {
        WndTypeObj obj = WndTypeObj.Create(GameDataReader._STRINGDATA_.GetString((uint)TextForMatID.RankWnd_TypeName_Equip),
        m_WndTypeTransform.transform, delegate(WndTypeObj _obj)
        {
            if(SelectWndTypeObj(_obj))
            {
                return;
            }
            ResetRankObj();
            SetRankInfo(data.equipRank);
            m_RankObjTransform.Reposition();
            ResetScorllView();

            m_MyRank.text = data.myEquipRank.ToString();
            // The player's own score is looked up in the stored rank data by account id, not taken
            // from this message.
            m_MyScore.text = GData.g_PlayerData.m_EquipRankDatas[GData.g_PlayerData.GetAccountData.lAID].nScore.ToString();
            RuleBtnStringID = (uint)TextForMatID.RankWnd_Equip_Rule;
        });

        WndTypeObj.Create(GameDataReader._STRINGDATA_.GetString((uint)TextForMatID.RankWnd_TypeName_Stage),
        m_WndTypeTransform.transform, delegate(WndTypeObj _obj)
        {
            if (SelectWndTypeObj(_obj))
            {
                return;
            }
            ResetRankObj();
            SetRankInfo(data.stageRank);
            m_RankObjTransform.Reposition();
            ResetScorllView();
            m_MyRank.text = data.myStageRank.ToString();
            m_MyScore.text = GData.g_PlayerData.m_StageRankDatas[GData.g_PlayerData.GetAccountData.lAID].nScore.ToString();
            RuleBtnStringID = (uint)TextForMatID.RankWnd_Stage_Rule;
        });

        // Runs on the equipment tab, whose handler above is what fills the list the first time.
        // The stage tab is filled only when it is clicked.
        obj.ClickEventBtn(null);
    }

    /// <summary>
    /// Destroys every row made by SetRankInfo, so rows from the two tabs never mix.
    /// </summary>
    void ResetRankObj()
    {
        foreach (RankObj rankObj in RankObjList)
        {
            rankObj.DestroySelf();
        }
        RankObjList.Clear();
    }

    void ResetScorllView()
    {
        m_RankScorllView.ResetPosition();
        // After the scroll is reset, the view is put back at a fixed local position.
        m_RankScorllView.transform.localPosition = new Vector3(55f, 9f, 0);
    }

    void SetRankInfo(DB_EQUIP_RANK_DATA[] datas)
    {
        // Row i gets rank i + 1, so array order is rank order; an empty array leaves the list
        // empty.
        for (int i = 0; i < datas.Length; i++)
        {
            RankObj obj = CreateObj<RankObj>(m_RankObjTransform.transform, ObjectReferences.g_RankObj);
            obj.SetData(datas[i], i + 1);
            obj.ObjShow(true);
            RankObjList.Add(obj);
        }
    }

    void SetRankInfo(DB_STAGE_RANK_DATA[] datas)
    {
        for (int i = 0; i < datas.Length; i++)
        {
            RankObj obj = CreateObj<RankObj>(m_RankObjTransform.transform, ObjectReferences.g_RankObj);
            obj.SetData(datas[i], i + 1);
            obj.ObjShow(true);
            RankObjList.Add(obj);
        }
    }
}
