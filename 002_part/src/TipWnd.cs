/*
 * Shows a message popup sized to its text. Its OK and close buttons both run the optional callback
 * and then destroy the window; they differ only in the sound they play.
 */
using UnityEngine;
using System;


public class TipWnd : GeneralWnd<TipWnd>
{
    public UISprite m_Box;
    public BoxCollider m_BgCollider;
    public UILabel m_Comment;
    public GameObject m_OKBtn;
    public GameObject m_OKEvent;
    public UISprite m_Bg;
    public GameObject m_CloseBtn;
    public static void Create(string pMessage,Action clickOKCallBack = null)
    {
        TipWnd a = Create(GameMainObj.GetMainPanel.transform, "ResGUI/TipWnd/TipWnd");
        a.m_Comment.text = pMessage;
        a.SetBgWH();
        a.ObjShow(true);

        UIEventListener.Get(a.m_OKEvent).onClick = (o) =>
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            if (clickOKCallBack != null)
                clickOKCallBack();
            DestroyWnd();
        };

        UIEventListener.Get(a.m_CloseBtn).onClick = (o) =>
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("receive");
            if (clickOKCallBack != null)
                clickOKCallBack();
            DestroyWnd();
        };
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Estimates the rows as label height divided by font size, then makes the box and collider 13
    /// rows taller than that. Font 20 with label height 60 or 70 gives 3 rows and a height of 320,
    /// and the OK button sits at y -77, 83 units above the bottom edge.
    /// </summary>
    public void SetBgWH()
    {
        
        int numberOfRow = m_Comment.height / m_Comment.fontSize;
        m_Box.height = m_Comment.fontSize * (numberOfRow + 13);
        var v1 = m_BgCollider.size;
        m_BgCollider.size = new Vector3(v1.x, m_Comment.fontSize * (numberOfRow + 13), v1.z);
        m_OKBtn.transform.localPosition = new Vector3(0, -m_Box.height / 2f + 83, -10);
    }

    protected override void Ini()
    {
        base.Ini();
        // Ini runs at the first show, after Create has set the text; Create sizes the box again
        // when it reuses a window that is already open.
        SetBgWH();
    }

    /// <summary>
    /// Sets z -2600, no rotation and unit scale directly instead of calling the base version.
    /// </summary>
    protected override void IniTransform()
    {
        transform.localPosition = new Vector3(0, 0, -2600);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }

}
