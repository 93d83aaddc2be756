/*
 * Pops up a rule text window over the main panel, with a close button that plays a sound and
 * destroys the window. The window sizes its background box and collider from the height of the
 * text.
 */
using UnityEngine;

public class RankRuleWnd : GeneralWnd<RankRuleWnd> {

    public UISprite m_Box;
    public BoxCollider m_BgCollider;
	public UILabel m_Comment;
	public UISprite m_Bg;
	public GameObject m_CloseBtn;
	
	public static void Create(string pMessage)
	{
		RankRuleWnd wnd = GeneralWnd<RankRuleWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/RankingWnd/RankRuleWnd");
		wnd.m_Comment.text = pMessage;
        wnd.ObjShow(true);
		UIEventListener.Get(wnd.m_CloseBtn).onClick = delegate(GameObject go){
			GeneralWnd<AudioManager>.g_Self.PlaySound("receive");
			DestroyWnd();
		};
	}

    protected override void Ini()
    {
        base.Ini();

        SetBgWH();
    }

    public void SetBgWH()
    {
		// Integer division gives the number of text lines, and eight lines of padding are added. A
		// label 90 high at font size 20 gives 4 lines and a box 240 high.
		int Count = m_Comment.height/ m_Comment.fontSize;

        m_Box.height = m_Comment.fontSize * (Count +8);

        Vector3 nSize = m_BgCollider.size;
        m_BgCollider.size = new Vector3(nSize.x, (m_Comment.fontSize * (Count+8)), nSize.z);
    }

	protected override void IniTransform()
	{
		transform.localPosition = new Vector3(0, 0, -2600f);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
	}
}
