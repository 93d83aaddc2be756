/*
 * Shows a soldier's current rank beside the next one: rank names and icons, power, speed and
 * judgement before and after with their rank caps, the skill text for both ranks, the next rank's
 * skill icon and the items the rank-up costs. SetData stores the uid that RefreshObj and Refresh
 * look up. Refresh closes the window once the soldier's rank reaches 4 and otherwise redraws.
 * Holding either rank icon opens a rank tip after 0.3 s, and the rank-up button sends its request
 * only after a local check passes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoldierRankWnd : GeneralWnd<SoldierRankWnd>
{
    public UISprite m_RankUpBtn;
    public UILabel m_BeforeRankLabel;
    public UISprite m_BeforeRankSprite;
    public UILabel m_AfterRankLabel;
    public UISprite m_AfterRankSprite;
    public GameObject m_CloseBtn;
    public UIGrid m_Grid;
    public UILabel m_PowerBeforeRank;
    public UILabel m_PowerMaxBeforeRank;
    public UILabel m_PowerAfterRank;
    public UILabel m_PowerMaxAfterRank;
    public UILabel m_SpeedBeforeRank;
    public UILabel m_SpeedMaxBeforeRank;
    public UILabel m_SpeedAfterRank;
    public UILabel m_SpeedMaxAfterRank;
    public UILabel m_HPBeforeRank;
    public UILabel m_HPMaxBeforeRank;
    public UILabel m_HPAfterRank;
    public UILabel m_HPMaxAfterRank;
    public UILabel m_SkillBeforeRank;
    public UILabel m_SkillAfterRank;
    public Transform m_SkillIconTransform;

    /// <summary>
    /// Skill icon for the next rank, destroyed and recreated on every refresh.
    /// </summary>
    private SoldierSkill soldierSkill = null;
    //資料
    private long m_Uid;
    /// <summary>
    /// How long the current rank-icon press has lasted.
    /// </summary>
    private float m_Time = 0;
    private List<Obj> m_ItemData = new List<Obj>();
    /// <summary>
    /// Sprite name and label of the rank icon being held; empty when none is held.
    /// </summary>
    private string m_PressRankSprite = string.Empty;
    private string m_PressRankLabel = string.Empty;
    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_CloseBtn).onClick = (GameObject go) =>
        {
            DestroyWnd();
        };
        UIEventListener.Get(m_RankUpBtn.gameObject).onClick = (GameObject go) => { RankUp(); };
        // Pressing a rank icon records its sprite name and label for Update; releasing clears
        // them.
        UIEventListener.Get(m_BeforeRankSprite.gameObject).onPress += (GameObject go, bool bPress) =>
        {
            if (bPress)
            {
                m_PressRankSprite = m_BeforeRankSprite.spriteName;
                m_PressRankLabel = m_BeforeRankLabel.text;
            }
            else
            {
                m_PressRankSprite = string.Empty;
                m_PressRankLabel = string.Empty;
            }
        };
        UIEventListener.Get(m_AfterRankSprite.gameObject).onPress += (GameObject go, bool bPress) =>
        {
            if (bPress)
            {
                m_PressRankSprite = m_AfterRankSprite.spriteName;
                m_PressRankLabel = m_AfterRankLabel.text;
            }
            else
            {
                m_PressRankSprite = string.Empty;
                m_PressRankLabel = string.Empty;
            }
        };
    }

    protected override void Update()
    {
        base.Update();
        if (m_PressRankSprite != string.Empty)
        {
            // After a press of more than 0.3 s, the held sprite name is looked up in the rank icon
            // table and the tip shows that rank's label and string; clearing the press fields
            // makes it open once per press.
            if (m_Time > 0.3f)
            {
                for (int i = 0; i < DEFINE.ALL_DEFINE.g_SoldierRankIcon.Length; ++i)
                {
                    if (m_PressRankSprite == DEFINE.ALL_DEFINE.g_SoldierRankIcon[i])
                    {
                        GeneralWnd<ItemTipWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/ItemTipWnd");
                        GeneralWnd<ItemTipWnd>.g_Self.SetRank(m_PressRankSprite, m_PressRankLabel, GameDataReader._STRINGDATA_.GetString(DEFINE.ALL_DEFINE.g_SoldierRankXid[i]));
                        GeneralWnd<ItemTipWnd>.g_Self.ObjShow(true);

                        m_PressRankSprite = string.Empty;
                        m_PressRankLabel = string.Empty;
                    }
                }
            }
            else m_Time += Time.deltaTime;
        }
        else m_Time = 0;
    }

    protected override void RefreshObj()
    {
        base.RefreshObj();
        // Without data, only a note is shown and the window keeps its previous contents.
        var data = GData.g_PlayerData.GetSoldier(m_Uid);
        if (data == null)
        {
            TalvoviaTool.SendNote(DEFINE.RESULT.RESULT_ERROR_CERTAINSOLDIER_NO_DATA);
            return;
        }
        // Soldier template, looked up by the soldier's XID, supplying the per-rank stat bonuses
        // and the base skill id.
        var data1 = GameDataReader.XmlData<uint, GameDataReader._SOLDIERDATA_>.GetData(data.uXID);
        m_BeforeRankLabel.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ALL_DEFINE.g_SoldierRankName[data.cRank]);
        m_BeforeRankSprite.LoadIcon("ResDATA/ICON/", "icon", DEFINE.ALL_DEFINE.g_SoldierRankIcon[data.cRank]);
        // cRank + 1 indexes the next rank; Refresh only redraws below rank 4.
        m_AfterRankLabel.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ALL_DEFINE.g_SoldierRankName[data.cRank + 1]);
        m_AfterRankSprite.LoadIcon("ResDATA/ICON/", "icon", DEFINE.ALL_DEFINE.g_SoldierRankIcon[data.cRank + 1]);
        string beforeRankMax = DEFINE.ALL_DEFINE.g_RankMaxStatusTable[data.cRank].ToString();
        m_PowerBeforeRank.text = data.nPower.ToString();
        m_SpeedBeforeRank.text = data.nSpeed.ToString();
        m_HPBeforeRank.text = data.nJudgement.ToString();
        m_PowerMaxBeforeRank.text = beforeRankMax;
        m_SpeedMaxBeforeRank.text = beforeRankMax;
        m_HPMaxBeforeRank.text = beforeRankMax;
        m_SkillBeforeRank.text = GameDataReader._STRINGDATA_.GetString(368, data.cRank + 1);
        string afterRankMax = DEFINE.ALL_DEFINE.g_RankMaxStatusTable[data.cRank + 1].ToString();
        // Stats after rank-up are the current values plus the template bonus stored at the next
        // rank's index.
        m_PowerAfterRank.text = (data.nPower + data1.PowerAddByRankUp[data.cRank + 1]).ToString();
        m_SpeedAfterRank.text = (data.nSpeed + data1.SpeedAddByRankUp[data.cRank + 1]).ToString();
        m_HPAfterRank.text = (data.nJudgement + data1.HpAddByRankUp[data.cRank + 1]).ToString();
        m_PowerMaxAfterRank.text = afterRankMax;
        m_SpeedMaxAfterRank.text = afterRankMax;
        m_HPMaxAfterRank.text = afterRankMax;
        m_SkillAfterRank.text = GameDataReader._STRINGDATA_.GetString(368, data.cRank + 2);
        // The previous skill icon is destroyed first so refreshes do not stack icons.
        if (soldierSkill != null) soldierSkill.DestroySelf();
        soldierSkill = GeneralObj.CreateObj<SoldierSkill>(m_SkillIconTransform, ObjectReferences.g_SoldierSkill);
        // The next rank's skill id is the template's base id plus cRank + 1.
        soldierSkill.SetData(data1.uSkill + data.cRank + 1);
        soldierSkill.ObjShow(true);

        // Item rows are rebuilt from scratch; the button is ungrayed here and grayed again by any
        // item the player has too few of.
        TalvoviaTool.ClearObj(m_ItemData);
        m_RankUpBtn.Gray(false);
        // itemData[0] holds the required item ids and itemData[1] the matching counts, paired by
        // index.
        int[][] itemData = DEFINE.ALL_DEFINE.g_SoldierRankTable[data.cRank];
        for (int j = 0; j < itemData[0].Length; ++j)
        {
            GameDataReader._ITEM_ item = GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData((uint)itemData[0][j]);
            Obj obj = GeneralObj.CreateObj<Obj>(m_Grid.transform, ObjectReferences.g_Obj);
            int itemNum = GData.g_PlayerData.GetItemNum((uint)itemData[0][j]);
            obj.SetData(item);
            obj.m_Num.text = itemNum + "/" + itemData[1][j];
            // Owning 3 of 5 required reads 3/5 and grays both the item icon and the rank-up
            // button.
            if (itemNum < itemData[1][j])
            {
                obj.m_Icon.Gray(true);
                m_RankUpBtn.Gray(true);
            }
            obj.ObjShow(true);
            m_ItemData.Add(obj);
        }
        m_Grid.Reposition();
    }

    public override void Refresh()
    {
        base.Refresh();
        var soldier = GData.g_PlayerData.GetSoldier(m_Uid);
        // At rank 4 or higher the window closes; a missing soldier falls through to RefreshObj,
        // which shows the note.
        if (soldier != null && soldier.cRank >= 4)
        {
            DestroyWnd();
        }
        else RefreshObj();
    }

    public void SetData(long uid)
    {
        m_Uid = uid;
    }

    /// <summary>
    /// Builds a rank-up request for the stored uid, validates it locally against the player data,
    /// and sends it only on OK; otherwise it shows the rejection note.
    /// </summary>
    private void RankUp()
    {
        SYRIVO.Network.Protocols.C2B_SoldierRankLvUp sendData = new SYRIVO.Network.Protocols.C2B_SoldierRankLvUp();
        sendData.lUID = m_Uid;
        DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, sendData);
        if (result == DEFINE.RESULT.OK)
        {
            TalvoviaTool.Send(sendData);
        }
        else
        {
            TalvoviaTool.SendNote(result);
        }
    }

    protected override void IniTransform()
    {
        base.IniTransform();
        transform.localPosition = new Vector3(0, 0, -2450);
    }
}
