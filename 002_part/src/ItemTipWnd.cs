/*
 * Shows a short tip for an item, a skill, raw values, or a rank. Each SetData or SetRank variant
 * fills the icon, name and comment, and turns backgrounds, the frame or the fragment mark on or
 * off as needed. Ini then sizes the background from the comment and wires the close tap. Only the
 * item overload picks a rank-based frame and sets the fragment mark.
 */
using DEFINE;
using GameDataReader;
using UnityEngine;

/***********************************************************************/
/// <summary>
/// 功能：道具View
/// </summary>
/***********************************************************************/
public class ItemTipWnd : GeneralWnd<ItemTipWnd>
{
    public Transform m_ChangePoint;
    public GameObject m_Event;

    public UIWidget m_Bg;
    public BoxCollider m_BgCollider;

    public UISprite m_NormalBg;
    public UISprite m_SkillBg;
    public UISprite m_RankFrame;
    public UISprite m_Pic;
    public UISprite m_Fragment;
    public UILabel m_NameLabel;

    public UILabel m_CommentLabel;

    /// <summary>
    /// Ini runs on the first ObjShow, after SetData/SetRank has set the comment, so the background
    /// grows only when this tip has a comment.
    /// </summary>
    protected override void Ini()
    {
        base.Ini();
        if (m_CommentLabel.text != string.Empty)
        {
            m_Bg.height += m_CommentLabel.height;
            m_BgCollider.size = m_BgCollider.size + new Vector3(0, m_CommentLabel.height, 0);
        }
        // The anchor goes to half the final background height. For example, a height of 240 gives
        // y = 120.
        m_ChangePoint.localPosition = new Vector3(0, m_Bg.height / 2, 0);
        UIEventListener.Get(m_Event).onClick = (go) => { DestroyWnd(); };
    }

    public void SetData(_ITEM_ itemXml)
    {
        m_RankFrame.LoadIcon("ResDATA/ICON/", "icon", ((int)itemXml.eRank).ToString(), true);
        m_Pic.LoadIcon("ResDATA/ICON/", "icon", itemXml.pPic, true);
        m_NameLabel.text = itemXml.pName;
        // The fragment mark is shown only for soldier-page items and hidden for every other item
        // type.
        if (itemXml.m_ItemType == ITEM_TYPE.ITEM_SOLDIER_PAGE)
            m_Fragment.enabled = true;
        else
            m_Fragment.enabled = false;
        m_CommentLabel.text = itemXml.pComment;
    }

    public void SetData(_SKILL_ skillXml)
    {
        // The skill tip swaps the normal background for the skill background and does not load any
        // rank frame.
        m_NormalBg.enabled = false;
        m_SkillBg.enabled = true;
        m_Pic.LoadIcon("ResDATA/ICON/", "icon", skillXml.pIcon, true);
        m_NameLabel.text = skillXml.pName;
        m_CommentLabel.text = skillXml.pComment;
    }

    public void SetData(string pic, string name, string comment)
    {
        // Frame "0" is used because raw values carry no rank.
        m_RankFrame.LoadIcon("ResDATA/ICON/", "icon", "0", true);
        m_Pic.LoadIcon("ResDATA/ICON/", "icon", pic, true);
        m_NameLabel.text = name;
        m_CommentLabel.text = comment;
    }

    public void SetRank(string pic, string name, string comment)
    {
        m_Pic.LoadIcon("ResDATA/ICON/", "icon", pic, true);
        // The rank picture is drawn at 80% size in x and y. The normal background is hidden, and
        // no frame is loaded.
        m_Pic.transform.localScale = new Vector3(0.8f,0.8f,1);
        m_NameLabel.text = name;
        m_CommentLabel.text = comment;
        
        m_NormalBg.enabled = false;
    }

    protected override void IniTransform()
    {
        base.IniTransform(new Vector3(0, 0, -2600));
    }
}
