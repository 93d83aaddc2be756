/*
 * Shows one enemy unit slot: its icon and cost, red or green styling depending on affordability
 * and a waiting meter, and a two-part door that animates shut or open. An empty slot stays fully
 * closed and ignores door and update calls.
 */
using System.Collections;
using UnityEngine;
using GameDataWithPlay;

public class UnitObj : GeneralObj
{
    public UISprite m_MechSprite;
    public GameObject m_EventBtn;
    public Transform m_MechTransform;
    public UILabel m_Label;
    public UISprite m_TopO;
    public UISprite m_TopBar;
    public UISprite m_ShineBg;
    public UISprite m_ShineBar;
    public UISprite m_TopDoor;
    public UISprite m_BottomDoor;

    /// <summary>
    /// Set by SetData; true when the slot has no unit data.
    /// </summary>
    private bool m_bIsEmpty;

    public Color m_RedColor;
    public Color m_GreenColor;

    public float m_fNeedGo;

    /// <summary>
    /// Local y range of the shine bar; ShineLineYDis equals the distance from min to max.
    /// </summary>
    private const float ShineLineMaxY = 40f;
    private const float ShineLineMinY = -30f;
    private const float ShineLineYDis = 70f;


    public void OpenDoor()
    {
        StartCoroutine(DoorAni(true));
    }

    public void CloseDoor()
    {
        StartCoroutine(DoorAni(false));
    }

    /// <summary>
    /// Opening shrinks both door halves from their atlas sprite heights to 0, and closing grows
    /// them from 0. fT rises by twice the frame time, so the animation lasts about half a second.
    /// </summary>
    private IEnumerator DoorAni(bool bIsOpen)
    {
        if (m_bIsEmpty)
            yield break;

        var topH = m_TopDoor.GetAtlasSprite().height;
        var bottomH = m_BottomDoor.GetAtlasSprite().height;    
        Vector2 vFrom;
        Vector2 vTo;
        if (bIsOpen)
        {
            m_TopDoor.height = topH;
            m_BottomDoor.height = bottomH;
            vFrom = new Vector2(topH, bottomH);
            vTo = Vector2.zero;
        }
        else 
        {
            m_TopDoor.height = 0;
            m_BottomDoor.height = 0;
            vFrom = Vector2.zero;
            vTo = new Vector2(topH, bottomH);
        }

        var fT = 0f;
        while (fT < 1f)
        {
            fT += Time.deltaTime * 2f;
            var v = Vector2.Lerp(vFrom, vTo, fT);
            m_TopDoor.height = (int)v.x;
            m_BottomDoor.height = (int)v.y;

            yield return new WaitForEndOfFrame();
        }

        // Sets the exact end heights after the loop.
        m_TopDoor.height = (int)vTo.x;
        m_BottomDoor.height = (int)vTo.y;
    }

    /// <summary>
    /// Heights match the full atlas sprites, so the doors are drawn closed.
    /// </summary>
    public void SetEmpty()
    {
        m_TopDoor.height = m_TopDoor.GetAtlasSprite().height;
        m_BottomDoor.height = m_BottomDoor.GetAtlasSprite().height;

        m_Label.text = string.Empty;
        m_TopO.spriteName = string.Empty;
        m_TopBar.spriteName = string.Empty;
    }

    public void SetData(GameDataReader._ENEMY_ unitData)
    {
        m_bIsEmpty = unitData == null;

        if (m_bIsEmpty)
        {
            SetEmpty();
            return;
        }

        m_fNeedGo = unitData.nCostGo;
        m_MechSprite.LoadIcon("ResDATA/ICON/", "icon", "Mech" + unitData.uSpineID, true);
    }

    public void OnUpdate(float fPercent, bool bIsEnough)
    {
        if (m_bIsEmpty)
        {
            return;
        }

        var bIsRed = false;
        // Cost is truncated to an integer for display.
        m_Label.text = ((int) m_fNeedGo).ToString();
        bIsRed = !bIsEnough;

        // A positive fPercent means waiting: styling is forced red, the label shows WAIT, and the
        // shine bar y is -30 + fPercent*70, so 0.5 gives 5 and 1 gives 40.
        if (fPercent <= 0)
        {
        }
        else
        {
            bIsRed = true;
            m_Label.text = "WAIT";
            m_ShineBar.transform.localPosition = new Vector3(-2, (ShineLineMinY + (fPercent*ShineLineYDis)), -5);
        }

        // Each branch swaps all four sprites and the label colour as one set.
        if (bIsRed)
        {
            m_TopO.spriteName = "129";
            m_TopBar.spriteName = "131";
            m_ShineBg.spriteName = "133";
            m_ShineBar.spriteName = "140";
            m_Label.color = m_RedColor;
        }
        else
        {
            m_TopO.spriteName = "128";
            m_TopBar.spriteName = "130";
            m_ShineBg.spriteName = "132";
            m_ShineBar.spriteName = "139";
            m_Label.color = m_GreenColor;
        }
    }

}
