/*
 * Shows a tip for one equipment entry. Two short SetData overloads take stats from an
 * EquipCalculate or a SoldierCalculate and forward them to the full SetData. The soldier overload
 * also passes the soldier's record. The full SetData reads the equipment's table entry by id for
 * icon, frame, name, weapon type, limits and comment, and colours red any limit the soldier falls
 * short of. Ini then sizes the background from the comment already set and wires the close tap.
 */
using SYRIVO.Network.Protocols;
using DEFINE;
using GameDataReader;
using UnityEngine;

/***********************************************************************/
/// <summary>
/// 功能：道具提示
/// </summary>
/***********************************************************************/
public class EquipTipWnd : GeneralWnd<EquipTipWnd>
{
    public Transform m_ChangePoint;
    public GameObject m_Event;

    public UIWidget m_Bg;
    public BoxCollider m_BgCollider;

    public UISprite m_RankFrame;
    public UISprite m_Pic;
    public UILabel m_NameLabel;
    public UILabel m_ArmsLabel;

    public UILabel[] m_LimitLabel = new UILabel[3];
    public UILabel[] m_PointLabel = new UILabel[6];

    public UILabel m_CommentLabel;

    protected override void Ini()
    {
        base.Ini();
        // Ini reads whatever comment text is present when it runs. If that text is empty, the
        // background keeps its base height.
        if (m_CommentLabel.text != string.Empty)
        {
            m_Bg.height += m_CommentLabel.height;
            m_BgCollider.size = m_BgCollider.size + new Vector3(0, m_CommentLabel.height, 0);
        }
        m_ChangePoint.localPosition = new Vector3(0, m_Bg.height / 2, 0);
        UIEventListener.Get(m_Event).onClick = (go) => { DestroyWnd(); };
    }

    public void SetData(uint xid, EquipCalculate aEquip)
    {
        // No soldier record is passed, so none of the limit labels is coloured red.
        SetData(xid, aEquip.nAtk, aEquip.nDef, aEquip.nHp,
                (float)aEquip.nCriticalProbPoint, (float)aEquip.nCriticalDamagePoint,
                aEquip.nMoveSpeed, null);   
    }

    public void SetData(uint xid, SoldierCalculate soldierCalculate)
    {
        // The soldier record is fetched by m_lKey. If that lookup gives null, the limits stay
        // uncoloured.
        SetData(xid, soldierCalculate.m_nAtk, soldierCalculate.m_nDef, soldierCalculate.m_nHP,
                (float)soldierCalculate.m_nCriticalProbPoint, (float)soldierCalculate.m_nCriticalDamageAdditionPoint,
                soldierCalculate.m_nMoveSpeed, GData.g_PlayerData.GetSoldier(soldierCalculate.m_lKey));
    }

    public void SetData(uint xid, int atk, int def, int hp, 
                        float criticalProb, float criticalDamage, int speed,
                        DB_SOLDIER_DATA soldier)
    {
        _EQUIP_ equipXml = XmlData<uint, _EQUIP_>.GetData(xid);

        m_RankFrame.LoadIcon("ResDATA/ICON/", "icon", ((int)equipXml.eRank).ToString(), true);
        m_Pic.LoadIcon("ResDATA/ICON/", "icon", equipXml.pPicID, true);
        m_NameLabel.text = equipXml.pName;
        switch (equipXml.arms)
        {
            case ARMS.HEAVY_CANNON:
                m_ArmsLabel.text = _STRINGDATA_.GetString(282);
                break;
            case ARMS.MACHINE_GUN:
                m_ArmsLabel.text = _STRINGDATA_.GetString(283);
                break;
            case ARMS.MISSILE:
                m_ArmsLabel.text = _STRINGDATA_.GetString(284);
                break;
            case ARMS.TORPEDO:
                m_ArmsLabel.text = _STRINGDATA_.GetString(285);
                break;
            default:
                m_ArmsLabel.text = _STRINGDATA_.GetString(282);
                break;
        }
        m_LimitLabel[0].text = equipXml.nPowerLimit.ToString();
        m_LimitLabel[1].text = equipXml.nSpeedLimit.ToString();
        m_LimitLabel[2].text = equipXml.nJudgementLimit.ToString();
        if (soldier != null)
        {
            // Each limit is checked on its own. For example, power 40 against a power limit of 50
            // turns only the first label red. No branch here sets a label back to another colour.
            if (soldier.nPower < equipXml.nPowerLimit)
                m_LimitLabel[0].color = Color.red;
            if (soldier.nSpeed < equipXml.nSpeedLimit)
                m_LimitLabel[1].color = Color.red;
            if (soldier.nJudgement < equipXml.nJudgementLimit)
                m_LimitLabel[2].color = Color.red;
        }
        // A stat whose table factor is 0 shows "0" whatever value was passed. For example, fAtk 0
        // with atk 120 still shows "0".
        m_PointLabel[0].text = equipXml.fAtk == 0 ? "0" : atk.ToString();
        m_PointLabel[1].text = equipXml.fDef == 0 ? "0" : def.ToString();
        m_PointLabel[2].text = equipXml.fHp == 0 ? "0" : hp.ToString();
        // The critical values are floats, so their text follows float formatting. For example,
        // 12.5 shows as "12.5" and 12 shows as "12".
        m_PointLabel[3].text = equipXml.fCriticalProb == 0 ? "0" : criticalProb.ToString();
        m_PointLabel[4].text = equipXml.fCriticalDamage == 0 ? "0" : criticalDamage.ToString();
        m_PointLabel[5].text = equipXml.fMoveSpeed == 0 ? "0" : speed.ToString();
        m_CommentLabel.text = equipXml.pComment;
    }

    protected override void IniTransform()
    {
        base.IniTransform(new Vector3(0, 0, -2500));
    }
}
