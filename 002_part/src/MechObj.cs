/*
 * Renders one owned mech as a list cell. It reads the static row keyed by type id plus level and
 * fills the icon, the level, the type icon and a cost or SELECT label. A red point appears when
 * the NEW flag is set. Flagged mechs are registered with the open MechWnd, so SetData needs
 * MechWnd.g_Self to exist.
 */
using UnityEngine;

using SYRIVO.Network.Protocols;

public class MechObj : GeneralObj
{
    public UILabel m_Lv;
    public UILabel m_CostValue;
    public UISprite m_MechSprite;
    public Color m_RedColor;
    public Color m_GreenColor;
    public GameObject m_EventBtn;
    public Transform m_BtnGroupTransform;
    // Red Point
    public GameObject m_RedPoint;
    // 機體 類型Icon
    public UISprite m_TypeIcon;

    // ==================================================

    public long lUID { get; private set; }
    
    // ==================================================

    public void SetData(DB_MECH_DATA mech,bool CheckRedPoint = false)
    {
        // The row key is uXid + uLv, so each level has its own row; for example, uXid 1000 at
        // level 3 reads row 1003.
        GameDataReader._ENEMY_ enemyData = GameDataReader.XmlData<uint ,GameDataReader._ENEMY_>.GetData(mech.uXid + mech.uLv);
        m_MechSprite.LoadIcon("ResDATA/ICON/", "icon", "Mech" + enemyData.uSpineID, true);
        m_Lv.text = "Lv." + mech.uLv;
        lUID = mech.lUID;

        // 機體 類型Icon
        SetMechTypeIcon(enemyData.mechType);

        // A positive cSet means the mech sits in a slot, so the label shows SELECT in red instead
        // of the nCostGo value in green.
        if (mech.cSet > 0)
        {
            m_CostValue.text = "SELECT";
            m_CostValue.color = m_RedColor;
        }
        else
        {
            m_CostValue.text = enemyData.nCostGo.ToString();
            m_CostValue.color = m_GreenColor;
        }

        // 當機體是最新 flag是1

        // 當進入機體畫面的時候 只有最新的會顯示 RedPoint on
        // 點選機體後  該位機體的RedPoint off
        // 關掉機體畫面的時候 原本的RedPoint 機體才存檔 flag設為 0

        // NewMechBeRead 收集更新false的機體後 通知Server讓他存檔  Server收到後送回新機體DB
        // 改變當前緩存
        var show_redPoint = TalvoviaTool.IsFlag(mech.nFlag, (int)DEFINE.MECH_FLAG.NEW);
        m_RedPoint.SetActive(show_redPoint);

        // AddNewMechBeRead skips a uid it already holds, so redrawing the page adds no duplicates.
        if (show_redPoint)
            GeneralWnd<MechWnd>.g_Self.AddNewMechBeRead(mech);
    }
    /// <summary>
    /// Four types map to sprite names; any other type hides the icon object.
    /// </summary>
    public void SetMechTypeIcon(DEFINE.MECH_TYPE type)
    {
        switch (type)
        {
            case DEFINE.MECH_TYPE.ATK:
                m_TypeIcon.spriteName = "030";
                break;
            case DEFINE.MECH_TYPE.REMOTE_ATK:
                m_TypeIcon.spriteName = "098";
                break;
            case DEFINE.MECH_TYPE.GUARD:
                m_TypeIcon.spriteName = "099";
                break;
            case DEFINE.MECH_TYPE.HEAL:
                m_TypeIcon.spriteName = "151";
                break;
            default:
                m_TypeIcon.gameObject.SetActive(false);
                break;
        }
    }
}
