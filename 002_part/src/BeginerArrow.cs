/*
 * Lights three arrow sprites one after another as this transform moves toward increasing x along
 * its tween, and clears them once it moves back.
 */
using UnityEngine;
using GameDataWithPlay;
using ENUM;
using Spine;

public class BeginerArrow : MonoBehaviour {

    public UISprite[] m_Arrow = new UISprite[3];
    public TweenPosition m_TweenPos;

    float m_LastX;
    float m_X1;
    float m_X2;

    int m_Num;
    void Start () {
        m_Num = 1;
        // Thresholds sit at one third and two thirds of the tween's x span; with from.x 0 and to.x
        // 300 they are 99 and 198.
        m_X1 = (m_TweenPos.to.x - m_TweenPos.from.x) * 0.33f + m_TweenPos.from.x;
        m_X2 = (m_TweenPos.to.x - m_TweenPos.from.x) * 0.66f + m_TweenPos.from.x;
        m_LastX = transform.localPosition.x;
    }

    void Update()
    {
        // m_Num is the step: 1 waits for any rise in x, 2 and 3 wait for x to pass m_X1 and m_X2
        // while rising, and 0 waits for a fall in x, which resets all three arrows.
        if (transform.localPosition.x - m_LastX < 0 && m_Num == 0)
        {
            m_Arrow[0].spriteName = "210";
            m_Arrow[1].spriteName = "210";
            m_Arrow[2].spriteName = "210";
            m_Num = 1;
        }
        else if ((transform.localPosition.x - m_LastX > 0))
        {
            if (m_Num == 1)
            {
                m_Arrow[0].spriteName = "211";
                m_Arrow[1].spriteName = "210";
                m_Arrow[2].spriteName = "210";
                m_Num = 2;
            }
            else if (transform.localPosition.x > m_X1 && m_Num == 2)
            {
                m_Arrow[0].spriteName = "210";
                m_Arrow[1].spriteName = "211";
                m_Arrow[2].spriteName = "210";
                m_Num = 3;
            }
            else if (transform.localPosition.x > m_X2 && m_Num == 3)
            {
                m_Arrow[0].spriteName = "210";
                m_Arrow[1].spriteName = "210";
                m_Arrow[2].spriteName = "211";
                m_Num = 0;
            }
        }
        // Saved after the checks so the next frame compares against this frame's x.
        m_LastX = transform.localPosition.x;
    }
}
