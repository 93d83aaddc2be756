/*
 * Shows a detail tip built only from raw values passed to SetData: an icon name, a name, a comment
 * and six stat numbers. The rank frame is fixed to frame "0". Ini sizes the window from the
 * comment text present when it runs: a non-empty comment adds the label's height to the background
 * and its collider, and the anchor point is set at half the background height. Tapping the event
 * object closes the window.
 */
using DEFINE;
using GameDataReader;
using UnityEngine;

/***********************************************************************/
/// <summary>
/// 功能：詳細道具View
/// </summary>
/***********************************************************************/
public class DetailedItemTipWnd : GeneralWnd<DetailedItemTipWnd>
{
    public Transform m_ChangePoint;
    public GameObject m_Event;

    public UIWidget m_Bg;
    public BoxCollider m_BgCollider;

    public UISprite m_RankFrame;
    public UISprite m_Pic;
    public UILabel m_NameLabel;

    public UILabel[] m_PointLabel = new UILabel[6];

    public UILabel m_CommentLabel;

    /// <summary>
    /// This runs at the first show, after SetData has filled the comment, so the window grows for
    /// the comment it shows.
    /// </summary>
    protected override void Ini()
    {
        base.Ini();
        if (m_CommentLabel.text != string.Empty)
        {
            m_Bg.height += m_CommentLabel.height;
            m_BgCollider.size = m_BgCollider.size + new Vector3(0, m_CommentLabel.height, 0);
        }
        m_ChangePoint.localPosition = new Vector3(0, m_Bg.height / 2, 0);
        UIEventListener.Get(m_Event).onClick = (go) => { DestroyWnd(); };
    }

    public void SetData(string pic, string name, string comment,
                        int atk, int def, int hp,
                        int criticalProb, int criticalDamage, int speed)
    {
        // Frame "0" is loaded because no rank is passed in.
        m_RankFrame.LoadIcon("ResDATA/ICON/", "icon", "0", true);
        m_Pic.LoadIcon("ResDATA/ICON/", "icon", pic, true);
        m_NameLabel.text = name;
        // The six labels follow a fixed order: attack, defence, HP, critical chance, critical
        // damage, speed.
        m_PointLabel[0].text = atk.ToString();
        m_PointLabel[1].text = def.ToString();
        m_PointLabel[2].text = hp.ToString();
        m_PointLabel[3].text = criticalProb.ToString();
        m_PointLabel[4].text = criticalDamage.ToString();
        m_PointLabel[5].text = speed.ToString();
        m_CommentLabel.text = comment;
    }

    protected override void IniTransform()
    {
        base.IniTransform(new Vector3(0, 0, -2500));
    }
}
