/*
 * Drives one soldier's HUD button. A click raises m_CastSkillEvent, and the owner pushes bar and
 * cooldown fill values in. The cooldown bar toggles a ready effect when it fills or drains, and
 * SkillCutIn shows a cut-in built from the stored IDs and skill name.
 */
using System;
using UnityEngine;
using ENUM;
using GameDataWithPlay;

public class SoldierUnit : GeneralObj
{
    public UISprite m_CDBar;
    public UISprite m_Bar;
    public UISprite m_Pic;
    public GameObject m_EventBtn;
    public Transform m_ParticleTransform;

    private string m_pSoldierID;
    private string m_pMechID;
    private string m_pSkillName;
    private bool m_IsUpdateCDBar = true;

    public event Action m_CastSkillEvent;

    protected override void Ini()
    {
        base.Ini();

        UIEventListener.Get(m_EventBtn).onClick = CastSkill;
        m_CDBar.fillAmount = 0f;
    }

    public void UpdateBar(float fValue)
    {
        m_Bar.fillAmount = fValue;
    }

    public void EndUpdateCDBar()
    {
        // Nothing in this class sets the flag back, so later UpdateCDBar calls are ignored for
        // good.
        m_IsUpdateCDBar = false;
        m_ParticleTransform.gameObject.SetActive(false);
        m_CDBar.fillAmount = 0;
    }

    public void UpdateCDBar(float fValue)
    {
        if (!m_IsUpdateCDBar)
            return;

        // The effect starts only on the step that reaches exactly 1 from below. Repeated calls at
        // 1 do not restart it, and a drop below 1 from full hides it.
        if (m_CDBar.fillAmount != 1f && fValue == 1f)
        {
            m_ParticleTransform.gameObject.SetActive(true);
            StartCoroutine(ParticlePlayer.PlayEff("20010", m_ParticleTransform, default(Vector3), true, null, true, 0));
        }
        else if (m_CDBar.fillAmount == 1f && fValue < 1f)
        {
            m_ParticleTransform.gameObject.SetActive(false);
        }
        m_CDBar.fillAmount = fValue;
    }

    public void SetData(DEFINE.ARMS arms, string pPic, string pMechID, string pSkillName)
    {
        m_pSkillName = pSkillName;
        // The picture name doubles as the soldier ID later passed to the cut-in.
        m_pSoldierID = pPic;
        m_pMechID = pMechID;
        // Arms values without a case keep the current position.
        switch (arms)
        {
            case DEFINE.ARMS.ATACK:
                transform.localPosition = new Vector3(-435, -270, -1020);
                break;
            case DEFINE.ARMS.STAFF:
                transform.localPosition = new Vector3(-195, -270, -1020);
                break;
            case DEFINE.ARMS.SHIELD:
                transform.localPosition = new Vector3(-315, -270, -1020);
                break;
        }
        m_Pic.LoadIcon("ResDATA/SOLDIER/", pPic, "body", true);
    }

    public void CastSkill(GameObject go)
    {
        m_CastSkillEvent();
    }

    public void SkillCutIn()
    {
        var cutInEff = CutInEff.Create(GeneralWnd<BattleWnd>.g_Self.m_CutInTrasform, m_pMechID, m_pSoldierID, m_pSkillName);
        cutInEff.ObjShow(true);
    }
}
