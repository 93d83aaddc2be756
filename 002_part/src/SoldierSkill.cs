/*
 * Skill icon that opens an item tip for its skill after being held more than 0.3 seconds. SetData
 * binds the press listener, which stores the skill ID while pressed. Update counts the hold time
 * and shows the tip.
 */
using UnityEngine;

public class SoldierSkill : GeneralObj
{
    public UISprite m_SkillIcon;

    /// <summary>
    /// 0 means no press, so a skill with ID 0 never shows a tip.
    /// </summary>
    uint m_PressSkillXid = 0;
    float m_Time = 0;

    protected override void Ini()
    {
        base.Ini();
    }

    protected override void Update()
    {
        base.Update();
        if (m_PressSkillXid != 0)
        {
            if (m_Time > 0.3f)
            {
                ItemTipWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/ItemTipWnd");
                ItemTipWnd.g_Self.SetData(GameDataReader._SKILL_.GetData(m_PressSkillXid));
                ItemTipWnd.g_Self.ObjShow(true);

                // Clearing both makes the tip open once per hold.
                m_PressSkillXid = 0;
                m_Time = 0;
            }
            else
                m_Time += Time.deltaTime;
        }
    }



    public void SetData(uint uSkill)
    {
        // Assignment replaces the previous press handler, so calling SetData again switches the
        // skill.
        UIEventListener.Get(m_SkillIcon.gameObject).onPress = (go, bPress) =>
        {
            if (bPress)
                m_PressSkillXid = uSkill;
            else
                m_PressSkillXid = 0;
        };

        m_SkillIcon.LoadIcon("ResDATA/ICON/", "icon", GameDataReader._SKILL_.GetData(uSkill).pIcon,true);
    }
}
