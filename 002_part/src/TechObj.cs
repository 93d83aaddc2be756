/*
 * Fills one tech icon from the player's current level. The table row for that tech and level
 * supplies the icon, name and level badge, and also the item's local position unless m_bSetPos is
 * cleared.
 */
using UnityEngine;

public class TechObj : GeneralObj
{
    public TechLevel m_TechLevel;
    public UILabel m_Label;
    public UISprite m_Icon;

    public bool m_bSetPos = true;

    public TechObj()
    {
    }

    public void ResolveObject(uint uXid)
    {
        var aLv = GData.g_PlayerData.GetTechLv(uXid);

        var aTech = GameDataReader._TECH_.GetData(uXid , aLv);
        m_Icon.LoadIcon("ResDATA/TECHICON/", "TECHICON", aTech.pPicID);
        m_Label.text = aTech.pName;
        m_TechLevel.SetData(aTech.cLevel);

        if (m_bSetPos)
            transform.localPosition = new Vector3(aTech.nPosX, aTech.nPosY);
    }
}
