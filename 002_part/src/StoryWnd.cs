/*
 * Plays a story image that scrolls upward over one or two backgrounds, then fades out and invokes
 * m_CallBack. SetData starts the sequence with a one-second fade from black followed by a scroll
 * at 30 units per second. Reaching the end or pressing skip calls PlayEnd, and m_bEnding keeps it
 * from running twice.
 */
using UnityEngine;

public class StoryWnd : GeneralWnd<StoryWnd>
{
    public UISprite Story;
    public TweenPosition StoryTweenPos;
    public UISprite BG1;
    public UISprite BG2;
    public UIPanel Mask;
    public UISprite BlackMask;
    public TweenAlpha BlackMaskTweenAlpha;
    public System.Action m_CallBack;
    public GameObject SkipBtn;

    private bool m_bEnding;

    public void SetData(string storyName, string bg1Name, string bg2Name = "")
    {
        BG1.LoadIcon("ResDATA/BG/", bg1Name, "bg", true);
        // An empty second background name hides BG2.
        if (bg2Name.Length > 0)
        {
            BG2.LoadIcon("ResDATA/BG/", bg2Name, "bg", true);
        }
        else
        {
            BG2.gameObject.SetActive(false);
        }
        Story.LoadIcon("ResDATA/BG/", storyName, storyName, true);
        Snap(Story);
        Vector3 origTopPos = new Vector3(0, -175, 0);
        // The end point adds the image height and the mask's clip height, so the image scrolls
        // until it has fully passed the mask.
        Vector3 origBottomPos = new Vector3(0, -175 + Story.GetAtlasSprite().height + Mask.finalClipRegion.w, 0);
        float speed = 30;
        // For example, an image 1000 tall under a 600-tall clip moves 1600 units, which takes
        // about 53 s.
        float time = Mathf.Abs(origBottomPos.y - origTopPos.y) / speed;
        StoryTweenPos.SetByTime(origTopPos, origBottomPos, time, delegate ()
        {
            if (!m_bEnding)
            {
                PlayEnd();
            }
        });
        // The scroll starts only when the fade-in finishes.
        BlackMaskTweenAlpha.SetByTime(1, 0, 1, StoryTweenPos.PlayForward);
        BlackMaskTweenAlpha.PlayForward();
        UIEventListener.Get(SkipBtn).onClick = (GameObject go) =>
        {
            if (!m_bEnding)
            {
                PlayEnd();
            }
        };
    }

    /// <summary>
    /// Fades to black over one second, hides the backgrounds and the story, fades back in over one
    /// second, then calls m_CallBack if it is set.
    /// </summary>
    private void PlayEnd()
    {
        m_bEnding = true;
        BlackMaskTweenAlpha.SetByTime(0, 1, 1, delegate ()
        {
            BG1.gameObject.SetActive(false);
            BG2.gameObject.SetActive(false);
            Story.gameObject.SetActive(false);
            BlackMaskTweenAlpha.SetByTime(1, 0, 1, delegate ()
            {
                if (m_CallBack != null)
                {
                    m_CallBack();
                }
            });
        });
    }

    /// <summary>
    /// Sizes the sprite to Story's atlas sprite dimensions; it is only called with Story.
    /// </summary>
    private void Snap(UISprite sprite)
    {
        sprite.width = Story.GetAtlasSprite().width;
        sprite.height = Story.GetAtlasSprite().height;
    }

    protected override void IniTransform()
    {
        base.IniTransform();
        transform.position = new Vector3(0, 0, -3001f);
    }
}
