/*
 * Turns press, click and drag input on m_EventBtn into a highlight toggle and two public events.
 * Start hides m_Shine and then wires one listener: m_Shine shows only while the button is held, a
 * click raises m_ClickEvent, and a drag passes its delta to m_DragEvent. An event with no
 * subscribers is skipped.
 */
using UnityEngine;
using System;

public class MainWndBtn : GeneralObj
{
    public event Action m_ClickEvent;
    public event Action<Vector2> m_DragEvent;
    public GameObject m_Shine;
    public GameObject m_EventBtn;
    public GameObject m_RedPoint;


    protected override void Start()
    {
        m_Shine.SetActive(false);
        UIEventListener eventListener = UIEventListener.Get(m_EventBtn);
        eventListener.onPress = delegate(GameObject go, bool isPress)
        {
            m_Shine.SetActive(isPress);
        };
        eventListener.onClick = ClickEvent;
        eventListener.onDrag = delegate(GameObject go, Vector2 v2)
        {
            DragEvent(v2);
        };
    }
    private void ClickEvent(GameObject go)
    {
        if (m_ClickEvent != null)
        {
            m_ClickEvent();
        }
    }
    private void DragEvent(Vector2 v2)
    {
        if (m_DragEvent != null)
        {
            m_DragEvent(v2);
        }
    }
}
