/*
 * Detail popup for one mech. Create builds a single shared instance on first use and reuses it
 * afterwards, and ShowStatus fills it from the player's mech record and the static row for its
 * level. Attack, defence and HP are scaled by the player's tech bonus percentages, and the next
 * level's row supplies the upgrade cost. The level-up button checks a C2B_LvUpMech request locally
 * and then either sends it or shows the failure note. Every close path goes through DestroySelf,
 * which refreshes MechWnd first, and Refresh redraws from the stored uid.
 */
using UnityEngine;

using SYRIVO.Network.Protocols;

public class MechStatusWnd : GeneralWnd<MechStatusWnd>
{
    public GameObject m_LvUpBtn;
    public SkeletonAnimation m_SkeletonAnimation;
    public GameObject m_Bg;
    public UILabel m_LvText;
    public UILabel m_NameText;
    public UILabel m_AtkText;
    public UILabel m_DefText;
    public UILabel m_HpText;
    public UILabel m_CriticalProbText;
    public UILabel m_CriticalDamageText;
    public UILabel m_MoveSpeedText;
    public UILabel m_UpdateText;
    public UILabel m_CommentLabel;
    // 種類Icon
    public UISprite m_MechTypeIcon;
    // ==================================================

    private long m_lUID;
    /// <summary>
    /// Copied into every level-up request; once SetBeginer sets it, nothing here clears it.
    /// </summary>
    private bool m_Beginer;

    // ==================================================

    public void SetBeginer()
    {
        m_Beginer = true;
    }

    public static void Create(Transform parent, long lUID)
    {
        // Only the first call builds and shows the window. Later calls keep the existing parent
        // and just redraw for the new uid.
        if (g_Self == null)
        {
            GeneralWnd<MechStatusWnd>.Create(parent, "ResGUI/MechWnd/MechStatusWnd");
            g_Self.ObjShow(true);
        }

        g_Self.ShowStatus(lUID);
    }
    void ShowStatus(long lUID)
    {
        m_lUID = lUID;

        var t_DB = GData.g_PlayerData.GetMech(lUID);
        var t_EnemyData = GameDataReader.XmlData<uint, GameDataReader._ENEMY_>.GetData(t_DB.uXid + t_DB.uLv);

        m_LvText.text = t_DB.uLv.ToString();
        m_NameText.text = t_EnemyData.pName;

        // 攻擊力加成科技（科技加成）
        m_AtkText.text = ((int)(t_EnemyData.nAtk
            * ((100f + GData.g_PlayerData.m_TechEff[DEFINE.TECH_TYPE._ATK]) / 100f))).ToString();
        // 防禦力加成科技（科技加成）
        m_DefText.text = ((int)(t_EnemyData.nDef
            * ((100f + GData.g_PlayerData.m_TechEff[DEFINE.TECH_TYPE._DEF]) / 100f))).ToString();
        // 血量加成科技（科技加成）
        m_HpText.text = ((int)(t_EnemyData.nHp
            * ((100f + GData.g_PlayerData.m_TechEff[DEFINE.TECH_TYPE._HP]) / 100f))).ToString();

        m_CriticalProbText.text = t_EnemyData.nCriticalProb.ToString();
        m_CriticalDamageText.text = t_EnemyData.nCriticalDamage.ToString();
        m_MoveSpeedText.text = t_EnemyData.nMoveSpeed.ToString();
        m_CommentLabel.text = t_EnemyData.pComment;

        // 機體 類型Icon
        SetMechTypeIcon(t_EnemyData.mechType);


        // Row uXid + uLv + 1 is the next level. When that row is absent, the cost label reads N/A.
        var t_NextEnemyData = GameDataReader.XmlData<uint, GameDataReader._ENEMY_>.GetData(t_DB.uXid + t_DB.uLv + 1);
        m_UpdateText.text = t_NextEnemyData != null ? t_NextEnemyData.nLvUpCostSteel.ToString() : "N/A";
        GameDataReader._SPINE_ spine = GameDataReader.XmlData<uint, GameDataReader._SPINE_>.GetData(t_EnemyData.uSpineID);
        m_SkeletonAnimation.LoadAsset("ResDATA/MECH/", spine.pSpine);
        m_SkeletonAnimation.loop = true;
        m_SkeletonAnimation.AnimationName = "I_01";
        float tempScale = spine.fScale;
        // The negated X mirrors the model horizontally while keeping the configured size.
        m_SkeletonAnimation.transform.localScale = new Vector3(-tempScale, tempScale, tempScale);
    }
    void CloseWnd()
    {
        GeneralWnd<AudioManager>.g_Self.PlaySound("receive");
        DestroySelf();
    }

    protected override void Ini()
    {
        base.Ini();

        // A background click closes without a sound, but still passes through the overridden
        // DestroySelf.
        UIEventListener.Get(m_Bg).onClick = delegate(GameObject go)
        {
            DestroySelf();
        };
        
        UIEventListener.Get(m_LvUpBtn).onClick = LvUpMech;
    }
    protected override void IniTransform()
    {
        base.IniTransform();

        transform.localPosition = new Vector3(0f, 0f, -300f);
    }

    // =============================================

    public override void Refresh()
    {
        base.Refresh();
        ShowStatus(m_lUID);
    }
    public void SetMechTypeIcon(DEFINE.MECH_TYPE type)
    {
        switch (type)
        {
            case DEFINE.MECH_TYPE.ATK:
                m_MechTypeIcon.spriteName = "030";
                break;
            case DEFINE.MECH_TYPE.REMOTE_ATK:
                m_MechTypeIcon.spriteName = "098";
                break;
            case DEFINE.MECH_TYPE.GUARD:
                m_MechTypeIcon.spriteName = "099";
                break;
            case DEFINE.MECH_TYPE.HEAL:
                m_MechTypeIcon.spriteName = "151";
                break;
            default:
                m_MechTypeIcon.gameObject.SetActive(false);
                break;
        }
    }
    void LvUpMech(GameObject go)
    {
        GeneralWnd<AudioManager>.g_Self.PlaySound("upgrade_01");

        var t_LvUpMech = new C2B_LvUpMech();
        t_LvUpMech.lUID = m_lUID;
        t_LvUpMech.beginer = m_Beginer;

        // The request is checked against cached player data first, so only a SUCCESS result
        // reaches the network; any other result is shown as a note.
        var CheckResult = CheckActionTask.Check(GData.g_PlayerData, t_LvUpMech);

        if (CheckResult == DEFINE.RESULT.SUCCESS)
        {
            TalvoviaTool.Send(t_LvUpMech);
        }
        else
        {
            TalvoviaTool.SendNote(CheckResult);
        }
    }

    /// <summary>
    /// MechWnd is refreshed before this window goes, so the list shows any level change made here.
    /// </summary>
    public override void DestroySelf() {
        if (MechWnd.g_Self != null)
        {
            MechWnd.g_Self.Refresh();
        }

        base.DestroySelf();
    }
}
