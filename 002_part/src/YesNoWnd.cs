/*
 * Confirmation dialog. Create opens a window from the prefab, sets the message and wires OK,
 * cancel and close. OK plays the given sound, runs the optional OK callback and destroys the
 * window. Cancel and close both go through CloseWnd, which plays "receive", runs the optional
 * cancel callback and destroys the window. Ini sizes the box from the message's line count.
 */
using UnityEngine;

public class YesNoWnd : GeneralWnd<YesNoWnd>
{
    public Transform m_Bg;
    public UISprite m_Box;
    public BoxCollider m_BgCollider;

    public UILabel m_Comment;
    public GameObject m_OKBtn;
    public GameObject m_CancelBtn;

    public GameObject m_OKEvent;
    public GameObject m_CancelEvent;
    public GameObject m_CloseBtn;

    public static void Create(string pMessage, System.Action clickOKCallBack = null, System.Action clickCancelCallBack = null, string pYesSound = "general_click")
    {
        YesNoWnd.g_Self = null;

        YesNoWnd aWnd = YesNoWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/YesNoWnd/YesNoWnd");
        aWnd.m_Comment.text = pMessage;
        aWnd.ObjShow(true);
        UIEventListener.Get(aWnd.m_OKEvent).onClick = (go) =>
        {
            AudioManager.g_Self.PlaySound(pYesSound);


            // The callback runs before DestroySelf, so it can still touch the window.
            if (clickOKCallBack != null)
                clickOKCallBack();

            aWnd.DestroySelf();
        };

        // Cancel and the close button behave identically.
        UIEventListener.Get(aWnd.m_CancelEvent).onClick = (go) => { aWnd.CloseWnd(clickCancelCallBack); };
        UIEventListener.Get(aWnd.m_CloseBtn).onClick = (go) => { aWnd.CloseWnd(clickCancelCallBack); };
    }

    void CloseWnd(System.Action clickCancelCallBack = null)
    {
        AudioManager.g_Self.PlaySound("receive");

        if (clickCancelCallBack != null)
            clickCancelCallBack();

        DestroySelf();
    }

    public void SetBgWH()
    {
        // Integer division gives the line count. For example, height 60 with fontSize 24 gives 2
        // lines and a box height of 24 × (2 + 13) = 360.
        int _lineCount = m_Comment.height / m_Comment.fontSize;
        m_Box.height = m_Comment.fontSize * (_lineCount + 13);

        Vector3 _size = m_BgCollider.size;
        // The collider's height is set to the same value, so it covers the resized box.
        m_BgCollider.size = new Vector3(_size.x, m_Comment.fontSize * (_lineCount + 13), _size.z);

        // Buttons sit 83 units above the box's bottom edge. With height 360 that is y = -180 + 83
        // = -97, at x = ±70.
        m_OKBtn.transform.localPosition = new Vector3(70, -m_Box.height / 2f + 83, -10);
        m_CancelBtn.transform.localPosition = new Vector3(-70, -m_Box.height / 2f + 83, -10);
    }
    protected override void Ini()
    {
        base.Ini();
        SetBgWH();
    }
    protected override void IniTransform()
    {
        // Places the dialog at local z -2500 with identity rotation and unit scale.
        transform.localPosition = new Vector3(0, 0, -2500);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }
}
