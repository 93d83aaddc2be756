/*
 * Shows the details of a design paper. SetData reads the paper's nValue1 as a compose id, looks up
 * that recipe, then looks up the equipment the recipe makes. It fills the paper icon, a grid of
 * the other costed materials, the result's icon, weapon type, three stat limits and six stats
 * computed by EquipCalculate. Neither lookup is checked for null, so the paper must point at a
 * recipe and a result that both exist. A non-empty comment grows the background and its collider
 * before the anchor point is placed.
 */
using DEFINE;
using GameDataReader;
using System.Collections.Generic;
using UnityEngine;

/***********************************************************************/
/// <summary>
/// 功能：圖紙檢視View
/// </summary>
/***********************************************************************/
public class DesignTipWnd : GeneralWnd<DesignTipWnd>
{
    public Transform m_ChangePoint;

    public UIWidget m_Bg;
    public BoxCollider m_BgCollider;

    public GameObject m_CloseBtn;

    public Transform m_DesignIcon;
    public UIGrid m_Grid;

    public UILabel m_DesignName;

    public Transform  m_EquipIcon;
    public UILabel m_EquipName;
    public UILabel m_EquipArms;
    public UILabel[] m_EquipLimit = new UILabel[3];
    public UILabel[] m_EquipPoint = new UILabel[6];

    public UILabel m_CommentLabel;

    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_CloseBtn).onClick = (go) => { DestroyWnd(); };
    }

    public void SetData(_ITEM_ designPaperXml)
    {
        _COMPOSE_ designXml = XmlData<uint, _COMPOSE_>.GetData((uint)designPaperXml.nValue1);
        _EQUIP_ resultXml = XmlData<uint, _EQUIP_>.GetData(designXml.uItemID);
        EquipCalculate resultCalc = new EquipCalculate(resultXml);

        m_DesignName.text = designPaperXml.pName;
        Obj designObj = CreateObj<Obj>(m_DesignIcon, ObjectReferences.g_Obj);
        designObj.SetData(designPaperXml, string.Empty);
        designObj.SetAllowPress(false);
        designObj.ObjShow(true);
        foreach (KeyValuePair<uint, int> stuff in designXml.costDic)
        {
            // If the paper's own id appears among the recipe costs, it is skipped, so the grid
            // lists only the other materials. Material icons allow press, unlike the paper and
            // result icons.
            if (stuff.Key == designPaperXml.id)
                continue;
            Obj stuffObj = CreateObj<Obj>(m_Grid.transform, ObjectReferences.g_Obj);
            stuffObj.SetData(XmlData<uint, _ITEM_>.GetData(stuff.Key), string.Empty);
            stuffObj.SetAllowPress(true);
            stuffObj.ObjShow(true);
        }
        // Reposition runs once, after every material icon has been added, to lay out the grid.
        m_Grid.Reposition();
        m_EquipName.text = resultXml.pName;
        Obj resultObj = CreateObj<Obj>(m_EquipIcon, ObjectReferences.g_Obj);
        resultObj.SetData(resultXml, false, 1);
        resultObj.SetAllowPress(false);
        resultObj.ObjShow(true);
        // Any weapon type other than the four listed falls back to the same text as the heavy
        // cannon, string 282.
        switch (resultXml.arms)
        {
            case ARMS.HEAVY_CANNON:
                m_EquipArms.text = _STRINGDATA_.GetString(282);
                break;
            case ARMS.MACHINE_GUN:
                m_EquipArms.text = _STRINGDATA_.GetString(283);
                break;
            case ARMS.MISSILE:
                m_EquipArms.text = _STRINGDATA_.GetString(284);
                break;
            case ARMS.TORPEDO:
                m_EquipArms.text = _STRINGDATA_.GetString(285);
                break;
            default:
                m_EquipArms.text = _STRINGDATA_.GetString(282);
                break;
        }
        m_EquipLimit[0].text = resultXml.nPowerLimit.ToString();
        m_EquipLimit[1].text = resultXml.nSpeedLimit.ToString();
        m_EquipLimit[2].text = resultXml.nJudgementLimit.ToString();
        m_EquipPoint[0].text = resultCalc.nAtk.ToString();
        m_EquipPoint[1].text = resultCalc.nDef.ToString();
        m_EquipPoint[2].text = resultCalc.nHp.ToString();
        m_EquipPoint[3].text = resultCalc.nCriticalProb.ToString();
        m_EquipPoint[4].text = resultCalc.nCriticalDamagePoint.ToString();
        m_EquipPoint[5].text = resultCalc.nMoveSpeed.ToString();

        m_CommentLabel.text = designPaperXml.pComment;
        if (m_CommentLabel.text != string.Empty)
        {
            // The label's height is read after its text was set just above, so the background
            // grows by the height this comment takes. The collider grows by the same amount, which
            // keeps taps matching the drawn area.
            m_Bg.height += m_CommentLabel.height;
            m_BgCollider.size = m_BgCollider.size + new Vector3(0, m_CommentLabel.height, 0);
        }
        // The anchor goes to half the final height using integer division. For example, a height
        // of 300 gives y = 150, and 301 also gives 150.
        m_ChangePoint.localPosition = new Vector3(0, m_Bg.height / 2, 0);
    }

    protected override void IniTransform()
    {
        base.IniTransform(new Vector3(0, 0, -2300));
    }
}
