/*
 * Cycles a home banner through the activities current at the player's time. SetBanner picks a
 * random start, loads its image, fades Frame out and rebuilds one index dot per activity. Update
 * waits fDelay seconds, then UpdateBanner fades Frame in and advances the index. When that fade
 * finishes, the onFinished hook calls UpdateBanner again, which loads the new image, fades Frame
 * out and clears bGoChange so the wait restarts.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rotating home banner. It waits fDelay seconds on an event, then fades Frame in, swaps the
/// image, and fades Frame back out.
/// </summary>
public class Board : MonoBehaviour
{
    public UISprite Frame;
    public UISprite Banner;
    public UIGrid m_IndexGrid;

    private TweenAlpha tweenAlpha;
    private float fChangeTime = 0.3f;
    private float fDelay = 3f;
    private float fStartTime;
    private int nCurrentActivityIndex;
    /// <summary>
    /// True from the moment the delay expires until the new image starts fading out. It stops
    /// Update from retriggering, and it makes tween callbacks outside a change return at once.
    /// </summary>
    private bool bGoChange;

    private List<uint> uActivityXids = new List<uint>();
    private List<BannerIndex> BannerIndexList = new List<BannerIndex>();

    private Dictionary<uint, List<GameDataReader._ACTIVITY_>> tempActivity = new Dictionary<uint, List<GameDataReader._ACTIVITY_>>();

    void Start()
    {
        SetBanner();
    }

    public void Refresh()
    {
        SetBanner();
    }

    void Update()
    {
        if (bGoChange == true)
        {
            return;
        }
        if (Time.time - fStartTime > fDelay)
        {
            bGoChange = true;
            UpdateBanner();
        }
    }

    void ResizeBanner()
    {
        Banner.height = 100;
        Banner.width = 284;
    }

    void SetBanner()
    {
        fStartTime = Time.time;
        bGoChange = false;
        uActivityXids.Clear();
        tempActivity.Clear();

        uActivityXids = new List<uint>(GameDataReader._ACTIVITY_.GetCurrentActivity(GData.g_PlayerData.GetTime().Ticks).Keys);

        // With no activities, the method returns before loading an image, starting the tween or
        // rebuilding the dots.
        if (uActivityXids.Count == 0)
        {
            return;
        }

        tempActivity = GameDataReader._ACTIVITY_.GetCurrentActivity(GData.g_PlayerData.GetTime().Ticks);

        // The integer Range excludes its upper bound, so with three activities the start is 0 or
        // 1, and with one activity it is 0.
        nCurrentActivityIndex = Random.Range(0, uActivityXids.Count - 1);

        Banner.LoadIcon(@"ResDATA/BANNER/", "banner", GameDataReader._ACTIVITY_.GetActivity(uActivityXids[nCurrentActivityIndex], GData.g_PlayerData.GetTime().Ticks)[0].m_pBannerName + "1", ResizeBanner);

        tweenAlpha = TweenAlpha.Begin(Frame.gameObject, fChangeTime, 0f);
        tweenAlpha.from = 1.0f;

        tweenAlpha.delay = 0;

        // Makes the end of a fade call UpdateBanner, which drives the second half of each change.
        EventDelegate.Set(tweenAlpha.onFinished, UpdateBanner);

        SetBannerIndex();
        BannerIndexList[nCurrentActivityIndex].isSelect(true);
    }

    public int GetCurrentBannerIndex()
    {
        return nCurrentActivityIndex;
    }

    public void SetBannerIndex()
    {
        if (BannerIndexList.Count > 0)
        {
            foreach (BannerIndex obj in BannerIndexList)
            {
                obj.DestroySelf();
            }
            BannerIndexList.Clear();
        }

        for (int i = 0; i < uActivityXids.Count; i++)
        {
            BannerIndex indexObj = GeneralObj.CreateObj<BannerIndex>(m_IndexGrid.transform, ObjectReferences.g_BannerIndexObj);
            indexObj.ObjShow(true);
            BannerIndexList.Add(indexObj);
        }
        m_IndexGrid.Reposition();
    }

    void UpdateBanner()
    {
        if (bGoChange == false)
        {
            return;
        }

        if (uActivityXids.Count == 0)
        {
            return;
        }

        // A visible Frame means the fade-in half has finished, so the image is swapped while Frame
        // is shown.
        if (Frame.color.a > 0)
        {
            Banner.LoadIcon(@"ResDATA/BANNER/", "banner", tempActivity[uActivityXids[nCurrentActivityIndex]][0].m_pBannerName + "1", ResizeBanner);

            tweenAlpha = TweenAlpha.Begin(Frame.gameObject, fChangeTime, 0f);
            tweenAlpha.from = 1.0f;

            bGoChange = false;
        }
        else
        {
            tweenAlpha = TweenAlpha.Begin(Frame.gameObject, fChangeTime, 1f);
            tweenAlpha.from = 0;

            fStartTime = Time.time;

            BannerIndexList[nCurrentActivityIndex].isSelect(false);
            // Wraps back to the first activity: index 2 of 3 becomes 0.
            nCurrentActivityIndex = (nCurrentActivityIndex + 1) % uActivityXids.Count;
            BannerIndexList[nCurrentActivityIndex].isSelect(true);
        }
    }
}
