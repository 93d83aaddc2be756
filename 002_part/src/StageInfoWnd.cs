/*
 * Popup that shows one stage's picture, name, comment, remaining daily attacks, score, AP cost and
 * rewards. SetData fills it from _STAGE_ and the player's stage record. The start button only
 * raises m_BattleEvent, which MapWnd.ShowStageInfo subscribes to in order to send the battle
 * request.
 */
using UnityEngine;
using GameDataReader;
using DEFINE;
using System;
using SYRIVO.Network.Protocols;

public class StageInfoWnd : GeneralWnd<StageInfoWnd>
{
    #region DEFINE
    /// <summary>
    /// Raised by the start button. The window stays open, so subscribers decide what happens next.
    /// </summary>
    public event System.Action m_BattleEvent;

    public GameObject m_StartBattleBtn;
    public GameObject m_CloseBtn;
    public UIGrid m_RewardGrid;
    public UILabel m_Comment;
    public UILabel m_StageName;
    public UILabel m_APCost;
    public UISprite m_Bg;
    public UILabel m_Times;
    public UILabel m_RankScore;
    #endregion

    #region INITIAL
    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_CloseBtn).onClick = delegate(GameObject go)
        {
            AudioManager.g_Self.PlaySound("receive");
            DestroySelf();
        };
        UIEventListener.Get(m_StartBattleBtn).onClick = delegate(GameObject go)
        {
            AudioManager.g_Self.PlaySound("general_click");

            if (m_BattleEvent != null) m_BattleEvent();
        };
    }
    #endregion

    public void SetData(uint uStageID)
    {
        _STAGE_ data = _STAGE_.GetData(uStageID);
        m_Bg.LoadIcon("ResDATA/BG/", data.pPics[0], "bg", true);
        m_StageName.text = data.pName;
        m_Comment.text = data.pComment;
        DB_STAGE_DATA stageData = GData.g_PlayerData.GetStage(uStageID);
        // Remaining attacks are the per-day limit minus attacks so far, or the full limit when
        // there is no stage record. For example, limit 3 with 1 attack gives "2/3", while 3
        // attacks give "0/3", wrapped in an NGUI color tag.
        int sub = data.nPreDayAttackTimes - (stageData == null ? 0 : stageData.nAttackTimes);
        string subStr = sub + "/" + data.nPreDayAttackTimes;
        if (sub == 0) subStr = "[f90000]" + subStr + "[-]";
        m_Times.text = _STRINGDATA_.GetString(276, subStr);
        m_RankScore.text = "" + data.nStageScore;
        m_APCost.text = _STRINGDATA_.GetString(344, data.nCostAP);

        foreach (var kv in data.m_RewardCol)
        {
            // One reward object per entry. An entry whose type matches no case still gets an
            // object shown, without reward data.
            Obj addObj = GeneralObj.CreateObj<Obj>(m_RewardGrid.transform, ObjectReferences.g_Obj);

            switch (kv.Key)
            {
                case BOX_TYPE.STEEL:
                    addObj.SetSteel((int)kv.Value);
                    break;
                case BOX_TYPE.ITEM:
                    addObj.SetData(_ITEM_.GetData(kv.Value), string.Empty);
                    break;
                case BOX_TYPE.EQUIP:
                    addObj.SetData(_EQUIP_.GetData(kv.Value), false, 1);
                    break;
                case BOX_TYPE.TECH_POINT:
                    addObj.SetTechPoint((int)kv.Value);
                    break;
                case BOX_TYPE.MEDAL:
                    addObj.SetMedal((int)kv.Value);
                    break;
                case BOX_TYPE.POINT:
                    addObj.SetPoint((int)kv.Value);
                    break;
                case BOX_TYPE.MECHE_SHARD:
                    addObj.SetMech(kv.Value);
                    break;
            }

            addObj.ObjShow(true);
        }

        // Repositions once, after all rewards are added, so the grid lays them all out.
        m_RewardGrid.Reposition();
    }

    protected override void IniTransform()
    {
        base.IniTransform();
        // Sets the world position, not the local one, with z -1800.
        transform.position = new Vector3(0, 0, -1800);
    }
}
