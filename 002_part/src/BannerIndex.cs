/*
 * Marks one banner dot; isSelect swaps its sprite between the selected and unselected sprite
 * names.
 */
using UnityEngine;

public class BannerIndex : GeneralObj
{
    public UISprite m_Sprite;

    protected override void Ini()
    {
        base.Ini();
    }

    public void isSelect(bool bSelect)
    {
        if (bSelect == true)
        {
            m_Sprite.spriteName = "085";
        }
        else
        {
            m_Sprite.spriteName = "084";
        }
    }
}
