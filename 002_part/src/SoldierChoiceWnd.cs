/*
 * Shows every soldier defined in the game data as a scrollable grid, with the player's owned
 * soldiers first and the rest after them. Owned entries are paged: each one is stored under its
 * page number, and clicking one fills the detail panel for that page. Unowned entries show how to
 * get the soldier or offer to buy it. Two panel pairs slide in and out in sequence: parts 1/2 hold
 * the list and parts A/B hold the details. m_Ready blocks list clicks until the list panels have
 * finished opening, and the return button's handler is swapped at each stage so a back press
 * undoes whichever view is open.
 */
using DEFINE;
using SYRIVO.Network.Protocols;

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Paged window for choosing a soldier, built on the shared GeneralWnd singleton base.
/// </summary>
public class SoldierChoiceWnd : GeneralWnd<SoldierChoiceWnd>
{
    public UISprite m_Bg;
    public TweenPosition m_TweenPart1;
    public TweenPosition m_TweenPart2;
    public TweenPosition m_TweenPartA;
    public TweenPosition m_TweenPartB;

    public UIScrollBar m_ScrollBar;
    public UISprite m_LeftArrow;
    public UISprite m_RightArrow;
    public UIGrid m_Grid;
    public GameObject m_LeftBtn;
    public GameObject m_RightBtn;

    public GameObject m_RankBtn;
    public GameObject m_PointBtn;
    public GameObject m_BodyTransformBtn;
    public GameObject m_ToEQBtn;
    public UILabel[] m_SoldierPointLabel = new UILabel[3];

    public UISprite m_SoldierSprite;
    public UILabel m_SoldierRankLabel;
    public UISprite m_SoldierRankSprite;

    public UILabel m_SoldierNameLabel;
    public UILabel m_SoldierJobLabel;
    public UISprite m_SoldierJobIcon;
    public Transform SkillIconParent;
    public UILabel m_SoldierSkillLabel;
    SoldierSkill m_SkillIcon;
    /// <summary>
    /// Hold timing in Update runs only while this is non-zero or m_PressRank is non-empty.
    /// </summary>
    uint m_PressSkillXid = 0;
    /// <summary>
    /// Seconds the current press has been held. Update shares it between both hold checks and
    /// resets it to zero once neither is pending.
    /// </summary>
    float m_Time = 0;
    /// <summary>
    /// Sprite name of the rank icon while it is held down. An empty string means no press is
    /// pending.
    /// </summary>
    string m_PressRank = string.Empty;

    /// <summary>
    /// False while any panel animation is running. SoldierClick returns early until
    /// Part12_OpenAnimation has fully finished.
    /// </summary>
    bool m_Ready = false;

    public UIScrollView m_sv;
    GameDataReader._SOLDIERDATA_ m_CurrentChooseSoldier;

    /// <summary>
    /// Every grid entry, owned and unowned, in creation order.
    /// </summary>
    List<SoldierChoiceObj> m_SoldierData = new List<SoldierChoiceObj>();
    /// <summary>
    /// Owned entries keyed by their 1-based page. The left and right buttons assume the keys run
    /// from 1 to Count without gaps.
    /// </summary>
    Dictionary<uint, SoldierChoiceObj> m_SoldierHaveData = new Dictionary<uint, SoldierChoiceObj>();

    /// <summary>
    /// 1-based page of the owned soldier shown in the detail panel. RefreshObj also passes it by
    /// reference into each entry's SetData.
    /// </summary>
    uint m_Page = 1;

    /// <summary>
    /// Each panel has a pair of positions. Tweens run between a panel's open and closed positions
    /// in one direction or the other.
    /// </summary>
    Vector3 m_OpenPart1 = new Vector3(0, -223.5f, -1550);
    Vector3 m_ClosePart1 = new Vector3(0, -400, -1550);

    Vector3 m_OpenPart2 = new Vector3(0, 220.5f, 20);
    Vector3 m_ClosePart2 = new Vector3(0, -150, 20);

    Vector3 m_OpenPartA = new Vector3(202, -39, -1300);
    Vector3 m_ClosePartA = new Vector3(1000, -39, -1300);

    Vector3 m_OpenPartB = new Vector3(-290, -300, -1200);
    Vector3 m_ClosePartB = new Vector3(-1000, -300, -1200);

    /// <summary>
    /// Click-sound prefixes. The played clip name is a prefix, an underscore, then the soldier id,
    /// so soldier 12 could play "win_12".
    /// </summary>
    string[] SoundType = new string[4] { "dead", "win", "lose", "choose" };

	/// <summary>
	/// Sets up the background, the return button and the listeners, then starts the list-panel
	/// opening animation.
	/// </summary>
	protected override void Ini()
	{
		base.Ini();

        m_Bg.LoadIcon("ResDATA/BG/", "4", "bg");

        m_Ready = false;
        ResetPage();

        ReturnBtn.Create(transform, () => { MainScreen.OpenDefaultWnd(); });
        
        UIEventListener.Get(m_SoldierSprite.gameObject).onClick = (GameObject go) =>
        {
            if (m_CurrentChooseSoldier == null)
                return;

            // The int overload of Range excludes the maximum, so the index is 0 through 3.
            int rand = UnityEngine.Random.Range(0, SoundType.Length);

            GeneralWnd<AudioManager>.g_Self.StopAllSound();
            GeneralWnd<AudioManager>.g_Self.PlaySound(
                SoundType[rand] + "_" + m_CurrentChooseSoldier.id
                );
        };

        UIEventListener.Get(m_LeftBtn).onClick = (GameObject go) => 
        {
            // Paging wraps around. With 3 owned soldiers, pressing left on page 1 goes to page 3.
            if(m_Page == 1)
            {
                m_Page = (uint)m_SoldierHaveData.Count;
            }
            else
            {
                m_Page--;
            }

            SetPageData();
        };

        UIEventListener.Get(m_RightBtn).onClick = (GameObject go) =>
        {
            // Pressing right on the last page wraps back to page 1.
            if (m_Page == m_SoldierHaveData.Count)
            {
                m_Page = 1;
            }
            else
            {
                m_Page++;
            }

            SetPageData();
        };

        UIEventListener.Get(m_RankBtn).onClick = (GameObject go) =>
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            // The rank, point, body-transform and equip handlers all act on the owned soldier of
            // the current page.
            SoldierChoiceObj obj = m_SoldierHaveData[m_Page];
            if (obj == null)
            {
                TalvoviaTool.SendNote(RESULT.RESULT_ERROR_TRAININGRESOURCENOT);
                return;
            }
            SYRIVO.Network.Protocols.DB_SOLDIER_DATA data = GData.g_PlayerData.GetSoldier(obj.uid);

            // A rank of 4 or more blocks the rank window with a max-level note.
            if (data.cRank >= 4)
            {
                TalvoviaTool.SendNote(RESULT.RESULT_ERROR_MAXSOLDIERLEVE);
                return;
            }

            GeneralWnd<SoldierRankWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/SoldierWnd/SoldierRankWnd");
            GeneralWnd<SoldierRankWnd>.g_Self.SetData(obj.uid);
            GeneralWnd<SoldierRankWnd>.g_Self.ObjShow(true);
        };

        UIEventListener.Get(m_PointBtn).onClick = (GameObject go) =>
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            SoldierChoiceObj obj = m_SoldierHaveData[m_Page];
            if (obj == null)
            {
                TipWnd.Create(GameDataReader._STRINGDATA_.GetString((uint)RESULT.RESULT_ERROR_TRAININGRESOURCENOT));
                return;
            }

            GeneralWnd<SoldierPointWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/SoldierWnd/SoldierPointWnd");
            GeneralWnd<SoldierPointWnd>.g_Self.SetData(obj.uid);
            GeneralWnd<SoldierPointWnd>.g_Self.ObjShow(true);
        };

        UIEventListener.Get(m_BodyTransformBtn).onClick = (GameObject go) =>
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            SoldierChoiceObj obj = m_SoldierHaveData[m_Page];
            if (obj == null)
            {
                TipWnd.Create(GameDataReader._STRINGDATA_.GetString((uint)RESULT.RESULT_ERROR_TRAININGRESOURCENOT));
                return;
            }

            GeneralWnd<SoldierBodyTransformWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/SoldierWnd/SoldierBodyTransformWnd");
            GeneralWnd<SoldierBodyTransformWnd>.g_Self.SetData(obj.uid);
            GeneralWnd<SoldierBodyTransformWnd>.g_Self.ObjShow(true);
        };

        UIEventListener.Get(m_ToEQBtn).onClick = (GameObject go) =>
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            SoldierChoiceObj obj = m_SoldierHaveData[m_Page];
            if (obj == null)
            {
                TipWnd.Create(GameDataReader._STRINGDATA_.GetString((uint)RESULT.RESULT_ERROR_TRAININGRESOURCENOT));
                return;
            }

            // The equip window is built inside the callback passed to ChangeFocusWnd, not directly
            // in this click handler.
            MainScreen.ChangeFocusWnd(()=>
            {
                GeneralWnd<EquipWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/EquipWnd/EquipWnd");
                GeneralWnd<EquipWnd>.g_Self.ObjShow(true);

                //把選到的品項打開來吧~~~~
                GameDataReader._SOLDIERDATA_ soldier = GameDataReader._SOLDIERDATA_.GetData(obj.xid);
                // Soldiers with no arms type stop here, so the column index below is never
                // computed from None.
                if (soldier.aArms == ARMS.None)
                    return;

                // The team-unit column index is the arms value minus one. Invoking that column's
                // icon-click action opens the category for this soldier.
                TeamUnitGroup.g_self.GetTeamUnitCol((int)soldier.aArms - 1).SoldierIconClick().Invoke();
            }, true);
        };

        // Only records the pressed sprite here. Update measures how long the press lasts and shows
        // the tip.
        UIEventListener.Get(m_SoldierRankSprite.gameObject).onPress += (GameObject go, bool bPress) =>
        {
            if (bPress == true)
            {
                m_PressRank = m_SoldierRankSprite.spriteName;
            }
            else
            {
                m_PressRank = string.Empty;
            }
        };

        // If SetAnim ran before initialization, speedUP opens the list panels with zero durations
        // instead of animating them.
        if (speedUP == null)
        {
            Part12_OpenAnimation(0.2f, 0.25f);
        }
        else
        {
            speedUP();
        }
    }

    /// <summary>
    /// Rebuilds the grid from scratch and starts paging again from 1.
    /// </summary>
    protected override void RefreshObj()
    {
        base.RefreshObj();

        TalvoviaTool.ClearObj(m_SoldierData);
        m_SoldierHaveData.Clear();
        ResetPage();

        List<SoldierChoiceData> SoldierChoiceDatas = new List<SoldierChoiceData>();
        Dictionary<uint, SoldierChoiceData> TempSoldierDatas = new Dictionary<uint, SoldierChoiceData>();
        // Owned soldiers go in first, in the order the player data returns them, so they take the
        // earliest places in the grid.
        foreach (DB_SOLDIER_DATA soldierData in GData.g_PlayerData.GetSoldierDatas())
        {
            SoldierChoiceData Soldier = new SoldierChoiceData();
            Soldier.Xid = soldierData.uXID;
            Soldier.Uid = soldierData.lUID;
            Soldier.Have = true;
            // Map of owned xids, used only to keep the table pass below from adding the same
            // soldier again as unowned.
            TempSoldierDatas[Soldier.Xid] = Soldier;
            Soldier.Layer = GameDataReader._SOLDIERDATA_.GetData(soldierData.uXID).nLayer;
            SoldierChoiceDatas.Add(Soldier);
        }
        foreach (GameDataReader._SOLDIERDATA_ soldier in GameDataReader._SOLDIERDATA_.m_Datas.Values)
        {
            SoldierChoiceData Soldier = new SoldierChoiceData();
            // Any table entry the player already owns is skipped.
            if (TempSoldierDatas.ContainsKey(soldier.id)) continue;
            Soldier.Xid = soldier.id;
            Soldier.Have = false;
            Soldier.Layer = soldier.nLayer;
            SoldierChoiceDatas.Add(Soldier);
        }

        foreach (SoldierChoiceData data in SoldierChoiceDatas)
        {
            // The z offset is the negated table layer, so a larger layer places the entry closer
            // to the camera.
            SoldierChoiceObj obj = GeneralObj.CreateObj<SoldierChoiceObj>(m_Grid.transform, ObjectReferences.g_SoldierChoiceObj, new Vector3(0f, 0f, -data.Layer));
            obj.SetData(data, ref m_Page);
            obj.ObjShow(true);
            m_SoldierData.Add(obj);

            if (data.Have)
            {
                // If two entries end up on the same page, the first one created is the one kept.
                if (m_SoldierHaveData.ContainsKey(obj.page) == false)
                {
                    m_SoldierHaveData[obj.page] = obj;
                }

                UIEventListener.Get(obj.gameObject).onClick = (GameObject go) =>
                {
                    // Captures obj, so each entry opens its own page rather than whatever m_Page
                    // holds when it is clicked.
                    SoldierClick(obj.page, 0.2f, 0.1f);
                };
            }
            else
            {
                GameDataReader._SOLDIERDATA_ soldier = GameDataReader._SOLDIERDATA_.GetData(data.Xid);
                UIEventListener.Get(obj.gameObject).onClick = (GameObject go) => 
                {
                    // Acquisition-type 1 soldiers come from a quest. Text 192 is formatted with
                    // the soldier name as {0} and the quest name as {1}.
                    if(soldier.aGetType == GET_TYPE.GET_TYPE_1)
                    {
                        string questName = GameDataReader._QUEST_.GetData(soldier.uGetID).pName;
                        string info = string.Format(GameDataReader._STRINGDATA_.GetString(192), soldier.pName, questName);
                        TipWnd.Create(info);
                    }
                    else if(soldier.aGetType == GET_TYPE.GET_TYPE_2)
                    {
                        // Acquisition-type 2 soldiers can be bought. The buy window calls
                        // BuySoldier only through its confirm callback.
                        BuySoldierWnd.Create(soldier, () => { BuySoldier(soldier.id); });
                    }
                    else
                    {
                        TalvoviaTool.SendNote(RESULT.RESULT_ERROR_DATANOTFOUND);
                    }
                };
            }
        }

        // Lays out the entries that were added.
        m_Grid.Reposition();
    }
    
	/// <summary>
	/// Switches from the list to the details of an owned soldier's page.
	/// </summary>
	public void SoldierClick(uint page, float Time2 = 0.2f, float Time1 = 0.1f)
	{
        if (!m_Ready)
            return;

        m_Page = page;
        SetPageData();

        // Clears the return handler so a back press during the transition does nothing.
        // PartAB_OpenAnimation sets a new one once its tween ends.
        GeneralWnd<ReturnBtn>.g_Self.onReturn = null;

        // Uses Time2 as the duration for both panels.
        Part12_CloseAnimation(null, Time2, Time2);
        PartAB_OpenAnimation();
    }

	/// <summary>
	/// Fills the detail panel from the static soldier table and the player's record for the owned
	/// soldier on m_Page.
	/// </summary>
	public void SetPageData()
	{
        const string path = "ResDATA/SOLDIER/";

        GameDataReader._SOLDIERDATA_ soldier = GameDataReader._SOLDIERDATA_.GetData(m_SoldierHaveData[m_Page].xid);
        DB_SOLDIER_DATA data = GData.g_PlayerData.GetSoldier(m_SoldierHaveData[m_Page].uid);
        // Stat cap for the soldier's current rank. The rank also indexes the icon and name tables
        // below.
        int MaxStatus = DEFINE.ALL_DEFINE.g_RankMaxStatusTable[data.cRank];

        switch (soldier.aArms)
        {
            case ARMS.None:
            default:
                m_SoldierJobIcon.spriteName = "none";
                m_SoldierJobLabel.text = string.Empty;
                break;
            case ARMS.ARMS_01:
                m_SoldierJobIcon.spriteName = "167";
                m_SoldierJobLabel.text = GameDataReader._STRINGDATA_.GetString(283);
                break;
            case ARMS.ARMS_02:
                m_SoldierJobIcon.spriteName = "168";
                m_SoldierJobLabel.text = GameDataReader._STRINGDATA_.GetString(284);
                break;
            case ARMS.ARMS_03:
                m_SoldierJobIcon.spriteName = "169";
                m_SoldierJobLabel.text = GameDataReader._STRINGDATA_.GetString(285);
                break;
        }

        int[] dataInfo = new int[3] { data.nPower, data.nSpeed, data.nJudgement };
        for (int i = 0; i < 3; i++)
        {
            m_SoldierPointLabel[i].text = dataInfo[i].ToString();
            // A stat at or above the rank cap is shown in red. With a cap of 100, a power of 100
            // turns red and 99 stays white.
            if (dataInfo[i] >= MaxStatus)
            {
                m_SoldierPointLabel[i].color = Color.red;
            }
            else
            {
                m_SoldierPointLabel[i].color = Color.white;
            }
        }

        m_SoldierSprite.LoadIcon(path, soldier.pPicID, "body");
        m_SoldierRankSprite.LoadIcon("ResDATA/ICON/", "icon", ALL_DEFINE.g_SoldierRankIcon[data.cRank]);
        m_SoldierRankLabel.text = GameDataReader._STRINGDATA_.GetString(ALL_DEFINE.g_SoldierRankName[data.cRank]);

        m_SoldierNameLabel.text = soldier.pName;

        // Removes the previous page's skill icon before a new one may be made.
        if (m_SkillIcon != null)
        {
            Destroy(m_SkillIcon.gameObject);
        }

        // The skill id is the base skill plus the rank, so base 500 at rank 2 looks up skill 502.
        // A missing skill leaves the label blank and creates no icon.
        GameDataReader._SKILL_ skill = GameDataReader._SKILL_.GetData(soldier.uSkill + data.cRank);
        if (skill == null)
        {
            m_SoldierSkillLabel.text = string.Empty;
        }
        else
        {
            m_SkillIcon = GeneralObj.CreateObj<SoldierSkill>(SkillIconParent, ObjectReferences.g_SoldierSkill);
            m_SkillIcon.SetData(soldier.uSkill + data.cRank);
            m_SkillIcon.ObjShow(true);
            m_SoldierSkillLabel.text = skill.pName;
        }

        m_CurrentChooseSoldier = soldier;

        // No choose sound plays while a rank, point or body-transform window is open.
        if (GeneralWnd<SoldierBodyTransformWnd>.g_Self != null ||
            GeneralWnd<SoldierPointWnd>.g_Self != null ||
            GeneralWnd<SoldierRankWnd>.g_Self != null)
        {
            return;
        }

        GeneralWnd<AudioManager>.g_Self.StopAllSound();
        GeneralWnd<AudioManager>.g_Self.PlaySound(soldier.pChooseSound);
	}

    public override void Refresh()
    {
        base.Refresh();
        RefreshObj();
    }

    public List<SoldierChoiceObj> GetSoldierObj()
    {
        return m_SoldierData;
    }

    /// <summary>
    /// Updates the scroll arrows every frame and turns a long press into a tip once it has been
    /// held for more than 0.3 seconds.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        SetArrow();

        if (m_PressSkillXid != 0)
        {
            if (m_Time > 0.3f)
            {
                GeneralWnd<ItemTipWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/ItemTipWnd");
                GeneralWnd<ItemTipWnd>.g_Self.SetData(GameDataReader._SKILL_.GetData(m_PressSkillXid));
                GeneralWnd<ItemTipWnd>.g_Self.ObjShow(true);
                m_PressSkillXid = 0;
            }
            else
            {
                m_Time += Time.deltaTime;
            }
        }
        else if (m_PressRank != string.Empty)
        {
            if (m_Time > 0.3f)
            {
                // Matches the pressed sprite name to its rank index to find the rank description
                // text.
                for (int i = 0; i < ALL_DEFINE.g_SoldierRankIcon.Length; i++)
                {
                    if (m_PressRank == ALL_DEFINE.g_SoldierRankIcon[i])
                    {
                        GeneralWnd<ItemTipWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/ItemTipWnd");
                        GeneralWnd<ItemTipWnd>.g_Self.SetRank(m_PressRank, m_SoldierRankLabel.text,
                            GameDataReader._STRINGDATA_.GetString(ALL_DEFINE.g_SoldierRankXid[i]));
                        GeneralWnd<ItemTipWnd>.g_Self.ObjShow(true);
                        // Clearing the press makes the tip open once per hold. On the next frame
                        // the final branch resets m_Time.
                        m_PressRank = string.Empty;
                    }
                }
            }
            else
            {
                m_Time += Time.deltaTime;
            }
        }
        else
        {
            m_Time = 0;
        }
    }

    void ResetPage()
    {
        m_Page = 1;
    }

    /// <summary>
    /// Checks the purchase against the player data locally first. The request is sent only if that
    /// check passes, and any other result is shown as a note.
    /// </summary>
    void BuySoldier(uint xid)
    {
        C2B_BuySoldier j = new C2B_BuySoldier();
        j.uXid = xid;

        RESULT fail_code = CheckActionTask.Check(GData.g_PlayerData, j);
        if (fail_code == RESULT.RESULT_OK)
        {
            TalvoviaTool.Send(j);
        }
        else
        {
            TalvoviaTool.SendNote(fail_code);
        }
    }

    void SetArrow()
    {
        // Near either end of the scroll range, only the arrow pointing off that end is hidden.
        // Both arrows turn white again only in between.
        if (m_ScrollBar.value < 0.01)
        {
            m_LeftArrow.color = Color.clear;
        }
        else if (m_ScrollBar.value > 0.99)
        {
            m_RightArrow.color = Color.clear;
        }
        else
        {
            m_LeftArrow.color = Color.white;
            m_RightArrow.color = Color.white;
        }
    }

	/// <summary>
	/// 參1-2
	/// </summary>
	/// <param name="fdurationOpenPart1"></param>
	/// <param name="fdurationOpenPart2"></param>
	void Part12_OpenAnimation(float fdurationOpenPart1 = 0.2f, float fdurationOpenPart2 = 0.25f)
	{
        // Clears m_Ready at the start so list clicks are ignored until part 2 has finished
        // opening.
        m_Ready = false;

		// 把part1.pan刷出來
        m_TweenPart1.SetByTime(m_ClosePart1, m_OpenPart1, fdurationOpenPart1, ()=>
        {
			// Moves each grid entry by -1 along its own z axis once part 1 is in place.
			foreach(SoldierChoiceObj _gameObject in m_SoldierData)
				_gameObject.transform.Translate(0, 0, -1);

            m_TweenPart2.easeType = uTools.EaseType.easeOutQuint;
			// part2.pan刷出來
            m_TweenPart2.SetByTime(m_ClosePart2, m_OpenPart2, fdurationOpenPart2, () =>
            {
                // The list becomes clickable and the return button is set only after both panels
                // are open.
                m_Ready = true;

                // Back from the list closes parts 2 then 1, then opens the default window. The
                // handler clears itself, so a second press does nothing.
                GeneralWnd<ReturnBtn>.g_Self.onReturn = ()=>
                {    
                    Part12_CloseAnimation(()=>
                    {
                        MainScreen.OpenDefaultWnd();
                    });
                    GeneralWnd<ReturnBtn>.g_Self.onReturn = null;
                };
            });
        });
	}

    /// <summary>
    /// Makes the next Ini open the list panels instantly instead of animating them.
    /// </summary>
    public void SetAnim()
    {
        Action action = () =>
        {
            Part12_OpenAnimation(0, 0);
        };
        speedUP = action;
    }
    Action speedUP = null;
	
	/// <summary>
	/// 參2-1
	/// </summary>
	/// <param name="action"></param>
	/// <param name="fdurationClosePart2"></param>
	/// <param name="fdurationClosePart1"></param>
	void Part12_CloseAnimation(Action action, float fdurationClosePart2 = 0.2f, float fdurationClosePart1 = 0.1f)
	{
        // Closes in the reverse order of opening: part 2 first, then part 1 in its completion
        // callback, then the optional action.
        m_Ready = false;

        m_TweenPart2.easeType = uTools.EaseType.easeInQuint;
        m_TweenPart2.SetByTime(m_OpenPart2, m_ClosePart2, fdurationClosePart2, () =>
        {
            m_TweenPart1.SetByTime(m_OpenPart1, m_ClosePart1, fdurationClosePart1, () =>
            {
                if (action != null)
                    action();
            });
        });
    }

    /// <summary>
    /// 參3-4
    /// </summary>
    void PartAB_OpenAnimation()
    {
        // A and B slide in together. B's completion sets the return handler, since both tweens
        // last 0.6 seconds.
        m_TweenPartA.SetByTime(m_ClosePartA, m_OpenPartA, 0.6f);

        m_TweenPartB.SetByTime(m_ClosePartB, m_OpenPartB, 0.6f, () =>
        {
            GeneralWnd<ReturnBtn>.g_Self.onReturn = ()=>
            {
                PartAB_CloseAnimation();
                // The list panels start reopening after 0.5 seconds, while the 0.8-second detail
                // close is still running.
                Countdown.Set(this.gameObject, 0.5f, () =>
                {
                    Part12_OpenAnimation(0.2f, 0.25f);
                });

                GeneralWnd<ReturnBtn>.g_Self.onReturn = null;
            };
        });
    }

    /// <summary>
    /// 參4-3
    /// </summary>
    void PartAB_CloseAnimation()
    {
        // Both detail panels slide out over 0.8 seconds with no completion callback.
        m_TweenPartA.SetByTime(m_OpenPartA, m_ClosePartA, 0.8f);
        m_TweenPartB.SetByTime(m_OpenPartB, m_ClosePartB, 0.8f);
    }
}

/// <summary>
/// One grid entry's input to SoldierChoiceObj.SetData, built in RefreshObj.
/// </summary>
public class SoldierChoiceData
{
    /// <summary>
    /// Set only for owned soldiers and left at zero for unowned entries.
    /// </summary>
    public long Uid;
    public uint Xid;
    public bool Have;
    /// <summary>
    /// Table layer value, which RefreshObj negates to give the entry's z offset.
    /// </summary>
    public int Layer;
}
