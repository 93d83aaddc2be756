/*
 * Raises m_Event when m_EventBtn is clicked. The click handler is set in Ini, after base
 * initialization, and does nothing if no one subscribes.
 */
using UnityEngine;
using System;

/// <summary>
/// 转移地图的按钮组件
/// </summary>
public class ChangeMapBtn : GeneralObj
{
    public event Action m_Event;

    public UILabel m_Text;
    public UISprite m_Sprite;
    public UIButton m_Button;
    public GameObject m_EventBtn;

    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_EventBtn).onClick = delegate(GameObject go)
        {
            if (m_Event != null)
            {
                m_Event();
            }
        };
    }
}
