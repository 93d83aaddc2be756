/*
 * Tab button with a text label. Create instantiates the prefab, sets the text and subscribes an
 * action that receives the tab itself, so one handler can tell tabs apart. Select and UnSelect
 * swap the background sprite, play the position tween forward or back, and report the new state to
 * m_SelectAction listeners. A click doesn't select the tab; the handler decides that.
 */
using UnityEngine;

public class WndTypeObj : GeneralObj
{
    public UISprite m_Bg;
    public TweenPosition m_TweenPos;

    public UILabel m_Text;

    public GameObject m_EventBtn;

    event System.Action<WndTypeObj> m_Event;
    public event System.Action<bool> m_SelectAction;

    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_EventBtn).onClick = ClickEventBtn;
    }

    public static WndTypeObj Create(string pString, Transform parent, System.Action<WndTypeObj> action)
    {
        WndTypeObj wnd = CreateObj<WndTypeObj>(parent, ObjectReferences.g_WndTypeObj);
        wnd.m_Event += action;
        wnd.m_Text.text = pString;
        wnd.ObjShow(true);
        return wnd;
    }

    /// <summary>
    /// The null default lets code trigger the click handlers without a GameObject.
    /// </summary>
    public void ClickEventBtn(GameObject go = null)
    {
        if (m_Event != null)
            m_Event(this);
    }

    public void Select(bool bPlaySound = true)
    {
        // Passing false lets a caller select a tab without the click sound, for example when
        // setting up the first tab.
        if (bPlaySound)
            AudioManager.g_Self.PlaySound("general_click");

        m_TweenPos.Play(true);

        m_Bg.spriteName = "197";

        if (m_SelectAction != null)
            m_SelectAction(true);
    }
    public void UnSelect()
    {
        m_TweenPos.Play(false);
        m_Bg.spriteName = "196";
        if (m_SelectAction != null)
            m_SelectAction(false);
    }
}
