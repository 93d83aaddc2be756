/*
 * Fills one friend entry with a label of the form "mapped name(player name)" and a picture loaded
 * asynchronously by the friend's pFBUID; an unmapped UID leaves a null name, which formats as
 * empty and gives "(name)".
 */
using UnityEngine;

public class FBFriendObj : GeneralObj
{
    public UITexture m_Texture;
    public UILabel m_Label;
    public GameObject m_EventBtn;

    public void SetData(SYRIVO.Network.Protocols.FBFRIEND_DATA friendObj)
    {
        string labelStr = string.Empty;
        GData.m_FBIDAndName.TryGetValue(friendObj.pFBUID, out labelStr);
        labelStr = string.Format("{0}({1})", labelStr, friendObj.pName);
        m_Label.text = labelStr;

        ResourcesLoader.GetTexture2D(friendObj.pFBUID, delegate(object obj)
        {
            Texture2D texture2D = obj as Texture2D;
            m_Texture.mainTexture = texture2D;
            m_Texture.CheckDepth();
        });
    }

}
