/*
 * Lets the player manage team equipment. A paging tool builds one TeamUnitGroup per team record.
 * Each group's equip request opens a SetEquipWnd. A score label slides in and out. BestEquips
 * holds, for each unit type and seat, the highest-scoring owned equipment the matching soldier can
 * use. It is rebuilt whenever a group is created, and red-point checks compare equipped items
 * against it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using BT;
using SYRIVO.Network.Protocols;
using DEFINE;

/// <summary>
/// 配置裝備
/// </summary>
public class EquipWnd : GeneralWnd<EquipWnd>
{
    /// <summary>
    /// 背景圖片
    /// </summary>
    public UISprite m_Bg;

    /// <summary>
    /// 換頁工具
    /// </summary>
    private ChangePageTool<DB_TEAM_DATA, TeamUnitGroup> m_ChangePageTool;
    /// <summary>
    /// 小隊物件投放處
    /// </summary>
    public Transform m_TeamUnitGroupTransform;

    /// <summary>
    /// 名次TweenPos
    /// </summary>
    public TweenPosition m_ScoreTweenPos;
    /// <summary>
    /// 分數
    /// </summary>
    public UILabel m_Score;
    /// <summary>
    /// 小隊物件
    /// </summary>
    private TeamUnitGroup m_teamUnitGroup;
    //兵科最佳裝備
    public EquipCalculate[][] BestEquips = new EquipCalculate[][] { null,new EquipCalculate[6] , new EquipCalculate[6],new EquipCalculate[6] };

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Ini()
    {
        base.Ini();

        m_Bg.LoadIcon("ResDATA/BG/", "6", "bg");

        // The paging tool pulls team records through GetResources and turns each one into a group
        // through CreateTeamUnitGroup.
        this.m_ChangePageTool = new ChangePageTool<DB_TEAM_DATA, TeamUnitGroup>(
            this.GetResources,
            this.CreateTeamUnitGroup, 1);

        ReturnBtn.Create(this.transform, MainScreen.OpenDefaultWnd, new Vector3(-455, -230, -500));
        Countdown.Set(gameObject, 3f,() =>
        {
            ParticlePlayer.PlayEffect("20042", this.transform, new Vector3(0, 0, -1));
        });
        ShowScore();
    }

    public override void DestroySelf()
    {
        // The paging tool's objects are cleared before the base teardown.
        TalvoviaTool.ClearObj(this.m_ChangePageTool.m_ObjsList);
        base.DestroySelf();
    }
    /// <summary>
    /// 獲取用來生成遊戲物件的資源
    /// </summary>
    /// <returns></returns>
    private List<DB_TEAM_DATA> GetResources()
    {
        return GData.g_PlayerData.m_TeamDatas.Values.ToList();
    }
    /// <summary>
    /// 創建TeamUnitGroup
    /// </summary>
    /// <param name="team"></param>
    /// <returns></returns>
    private TeamUnitGroup CreateTeamUnitGroup(DB_TEAM_DATA team)
    {
        m_teamUnitGroup = GeneralObj.CreateObj<TeamUnitGroup>(this.m_TeamUnitGroupTransform, ObjectReferences.g_TeamUnitGroup);
        m_teamUnitGroup.SetData(team);
        // The group's equip request is routed to ShowEquip.
        m_teamUnitGroup.m_ShowEquip += ShowEquip;
        m_teamUnitGroup.ObjShow(true);

        // BestEquips is rebuilt before the group's red-point and rank-score calls.
        CheckBestEquip();
        m_teamUnitGroup.CheckAllTeamUnitRedPoint();
        m_teamUnitGroup.GetEquipRankScore();

        return m_teamUnitGroup;
    }

    public void CheckBestEquip()
    {
        // Starts from empty rows so equipment that has since been removed does not persist.
        BestEquips = new EquipCalculate[][] { null, new EquipCalculate[6], new EquipCalculate[6], new EquipCalculate[6] };
        var EqDatas = GData.g_PlayerData.GetEquipDatas();
        for (int j = 0; j < EqDatas.Length; j++)
        {
            DB_EQUIP_DATA dBequip = EqDatas[j];
            GameDataReader._EQUIP_ equipdata = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(dBequip.uXID);
            if (equipdata == null) continue;

            EquipCalculate currentBest = BestEquips[(int)equipdata.arms][(int)equipdata.seat];
            EquipCalculate candidate = new EquipCalculate(dBequip);
            // The soldier is taken from the team column at index (unit type minus 1) of the active
            // TeamUnitGroup.
            DB_SOLDIER_DATA soldier = GData.g_PlayerData.GetSoldier(TeamUnitGroup.g_self.GetTeamUnitCol((int)equipdata.arms - 1).m_SoldierCalculate.m_lKey);
            if (currentBest == null)
            {
                if (GData.g_PlayerData.ChickEquipCouldBeUse(soldier, dBequip.lUID))
                    BestEquips[(int)equipdata.arms][(int)equipdata.seat] = candidate;
            }
            else
            {
                // A candidate replaces the current best only when it scores strictly higher and
                // the soldier can use it. With a best of 120, a usable 150 replaces it, while
                // another 120 keeps the earlier one.
                if (currentBest.nAllPoint < candidate.nAllPoint)
                {
                    if (GData.g_PlayerData.ChickEquipCouldBeUse(soldier, dBequip.lUID))
                        BestEquips[(int)equipdata.arms][(int)equipdata.seat] = candidate;
                }

            }
        }
    }

    /// <summary>
    /// Returns true when a better item exists for that slot. With a best of 150 and an equipped
    /// 120, the result is true. If they are equal, it is false.
    /// </summary>
    public bool CheckAFSRedPoint(long lUID, EquipCalculate BestEquip)
    {
        DB_EQUIP_DATA thisequip = GData.g_PlayerData.GetEquip(lUID);
        if (thisequip != null)
        {
            GameDataReader._EQUIP_ EquipTable = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(thisequip.uXID);
            if (EquipTable != null)
            {
                EquipCalculate thisone = new EquipCalculate(thisequip);
                if (BestEquip != null)
                    return BestEquip.nAllPoint > thisone.nAllPoint;
            }
        }
        // When lUID does not resolve to equipment or table data, the result is true whenever any
        // best exists, so an empty slot with a candidate still shows the red point.
        return BestEquip != null;
    }

    /// <summary>
    /// 刷新物件
    /// </summary>
    protected override void RefreshObj()
    {
        base.RefreshObj();
        this.m_ChangePageTool.Refresh();
    }

    /// <summary>
    /// 獲取裝備等級
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public static int GetEquipLV(long uid)
    {
        // An unknown uid gives level 0.
        var equip = GData.g_PlayerData.GetEquip(uid);
        if (equip == null) return 0;
        return equip.nLv;
    }

    public static int GetSoldierScore(DB_SOLDIER_DATA soldier)
    {
        if (soldier == null) return 0;
        int[] rankscore = ALL_DEFINE.EQUIP_RANK_SOCRE_OF_SOILDER_RANK_LV;
        int nTotalScore = 0;
        nTotalScore += rankscore[(int)soldier.cRank];
        // The score is the rank bonus plus twice the sum of power, speed and judgement. Power 10,
        // speed 20 and judgement 5 give 70 plus the rank bonus.
        nTotalScore += ((soldier.nPower + soldier.nSpeed + soldier.nJudgement) * 2);
        return nTotalScore;
    }

    /// <summary>
    /// 顯示裝備
    /// </summary>
    /// <param name="teamUnit"></param>
    public void ShowEquip(TeamUnit teamUnit)
    {
        SetEquipWnd setEquipWnd = GeneralWnd<SetEquipWnd>.Create(this.transform, "ResGUI/EquipWnd/SetEquipWnd");
        // Places the equip window at z -600 as a child of this window.
        setEquipWnd.transform.localPosition = new Vector3(0, -0, -600);
        setEquipWnd.ObjShow(true);
        setEquipWnd.SetData(teamUnit);
    }

    /// <summary>
    /// 顯示分數
    /// </summary>
    public void ShowScore()
    {
        Vector3 pos = new Vector3(0, -268, 0);
        Vector3 closedPos = new Vector3(0, -308, 0);
        // Slides the score label up 40 units, from y -308 to -268, over 0.1 seconds. HideScore
        // runs the same tween in reverse.
        this.m_ScoreTweenPos.SetByTime(closedPos, pos, .1f);
    }

    public void HideScore()
    {
        Vector3 pos = new Vector3(0, -268, 0);
        Vector3 closedPos = new Vector3(0, -308, 0);
        this.m_ScoreTweenPos.SetByTime(pos, closedPos, .1f);
    }

    public void SetCurrentScore(int nScore)
    {
        // Formats the score into string 406.
        this.m_Score.text = GameDataReader._STRINGDATA_.GetString(406u, nScore);
    }
}
