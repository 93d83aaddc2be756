/*
 * Detail panel for one tech, with an upgrade button. TechArea creates it and passes the tech ID
 * through SetData. SetComment fills the embedded TechObj, the description and the next-level cost,
 * and Refresh repeats that. Tapping Mask closes the panel, and the upgrade button checks a
 * C2B_UpgradeTech request locally before sending it.
 */
using UnityEngine;

public class TechSubWnd : GeneralWnd<TechSubWnd>
{
    public UILabel m_Comment;
    public UILabel m_Request;
    public UILabel m_RequestTechPoint;
    public UIButton m_UpgradeBtn;
    public UILabel m_UpgradeBtnLabel;
    public Transform m_TechTransform;
    public Transform m_PreTechTrasform;

    private uint m_Target;
    private TechObj m_TechObj;
    private TechObj m_PreTechObj;
    public GameObject m_RequestTechPointObj;
    public GameObject Mask;

    public TechSubWnd()
    {
    }

    protected override void Ini()
    {
        base.Ini();

        m_TechObj = CreateObj<TechObj>(m_TechTransform, "ResGUI/TechWnd/TechSubWndObj");
        UIEventListener.Get(Mask).onClick = delegate (GameObject go)
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("receive");
            GeneralWnd<TechSubWnd>.DestroyWnd();
        };

        UIEventListener.Get(m_UpgradeBtn.gameObject).onClick = delegate (GameObject go)
        {
            var aTech = new SYRIVO.Network.Protocols.C2B_UpgradeTech();
            aTech.uXID = m_Target;

            var result = CheckActionTask.Check(GData.g_PlayerData, aTech);

            if (result == DEFINE.RESULT.SUCCESS)
            {
                GeneralWnd<AudioManager>.g_Self.PlaySound("upgrade_02");
                TalvoviaTool.Send(aTech);
                // Paging in TechWnd stays blocked until TechWnd.RefreshObj sets it ready again.
                GeneralWnd<TechWnd>.g_Self.SetReady(false);
            }
            else
            {
                TalvoviaTool.SendNote(result);
            }
        };

        SetComment();
    }

    protected override void IniTransform()
    {
        base.IniTransform();
        transform.localPosition = new Vector3(0f, 0f, -2500f);
    }

    public override void Refresh()
    {
        base.Refresh();

        SetComment();
    }

    public void SetData(uint uTechID)
    {
        // ID 0 is ignored, leaving the previous target in place.
        if (uTechID == 0)
            return;

        m_Target = uTechID;
    }

    private void SetComment()
    {
        var aLv = GData.g_PlayerData.GetTechLv(m_Target);
        var aTechData = GData.g_PlayerData.GetTech(m_Target);

        var aTech = GameDataReader._TECH_.GetData(m_Target, aLv);

        // The panel's TechObj keeps its prefab position instead of the table coordinates used on
        // the page.
        m_TechObj.m_bSetPos = false;
        m_TechObj.ResolveObject(m_Target);
        m_TechObj.ObjShow(true);

        var aNextTech = aTech.GetNext();

        m_Comment.text = aTech.pComment;

        // A next-level row means the tech can still be upgraded. Without one, the cost line is
        // hidden and the button switches to the other sprite set and label.
        if (aNextTech != null)
        {
            m_RequestTechPointObj.SetActive(true);
            m_RequestTechPoint.text = aNextTech.nTechPoint + "";
            // Green needs strictly more points than the cost: with 50 points and a cost of 50 the
            // number is red.
            m_RequestTechPoint.color = GData.g_PlayerData.GetTechPoint() > aNextTech.nTechPoint ? Color.green : Color.red;

            m_UpgradeBtn.normalSprite = "052";
            m_UpgradeBtn.hoverSprite  = "052";
            m_UpgradeBtn.pressedSprite = "053";
            m_UpgradeBtn.disabledSprite = "052";
            // Level 0 gets a different button label from an upgrade of an existing level.
            if (aLv == 0)
                m_UpgradeBtnLabel.text = GameDataReader._STRINGDATA_.GetString(297);
            else
                m_UpgradeBtnLabel.text = GameDataReader._STRINGDATA_.GetString(64);
        }
        else
        {
            m_RequestTechPointObj.SetActive(false);

            m_UpgradeBtn.normalSprite = "054";
            m_UpgradeBtn.hoverSprite = "054";
            m_UpgradeBtn.pressedSprite = "055";
            m_UpgradeBtn.disabledSprite = "054";
            m_UpgradeBtnLabel.text = GameDataReader._STRINGDATA_.GetString(207);
        }
    }

    private void SetPreTech()
    {
    }
}
