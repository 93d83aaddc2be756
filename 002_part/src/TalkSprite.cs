/*
 * Dialogue portrait that tweens between grey and white, and between two z positions. Start sets
 * both tweens to 0.5-second ranges. Each Set/Un pair plays a tween forward or in reverse. Show and
 * talker states share the colour tween and differ only in the start colour set before playing.
 */
using UnityEngine;

public class TalkSprite : GeneralObj
{
    public UISprite m_Sprite;
    public TweenColor m_Color;
    public TweenPosition m_Pos;

    float m_Duration = 0.5f;

    Vector3 m_Forward = new Vector3(0f, 0f, -10f);
    Vector3 m_Back = new Vector3(0f, 0f, -5f);

    protected override void Start()
    {
        base.Start();
        // The position tween runs from z -5 to z -10 when played forward, and back when reversed.
        m_Pos.from = m_Back;
        m_Pos.to = m_Forward;
        m_Pos.duration = m_Duration;

        m_Color.from = Color.gray;
        m_Color.to = Color.white;
        m_Color.duration = m_Duration;
    }

    public void SetShow()
    {
        ControlShow(true);
    }
    public void SetUnShow()
    {
        ControlShow(false);
    }

    void ControlShow(bool bShow)
    {
        if (m_Color != null)
        {
            // Starts from transparent grey, so playing forward fades the portrait in and playing
            // in reverse fades it out.
            m_Color.from = new Color(0.5f, 0.5f, 0.5f,0f);
            m_Color.Play(bShow);
        }
    }

    public void SetTalker()
    {
        ControlTalker(true);
    }
    public void SetUnTalker()
    {
        ControlTalker(false);
    }

    void ControlTalker(bool bTalker)
    {
        if (m_Color != null)
        {
            // Restores an opaque grey start, so playing forward brightens to white and playing in
            // reverse dims.
            m_Color.from = Color.gray;
            m_Color.Play(bTalker);
        }
    }
    public void SetTalkerPos()
    {
        ControlTalkerPos(true);
    }
    public void SetUnTalkerPos()
    {
        ControlTalkerPos(false);
    }

    void ControlTalkerPos(bool bTalker)
    {
        if (m_Pos != null)
        {
            m_Pos.Play(bTalker);
        }
    }
}
