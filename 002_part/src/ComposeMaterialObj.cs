/*
 * Shows one ingredient slot of a compose recipe. The item id and required count arrive as a
 * key/value pair and are compared with the player's owned count. IsAccomplish records whether the
 * requirement is met, and the owner reads it right after SetData.
 */
using UnityEngine;

public class ComposeMaterialObj : GeneralObj
{
    public Transform m_IconTransform;
    public UISprite m_Bg;
    public UILabel m_Label;

    public bool IsAccomplish { get; private set; }

    Obj m_obj;

    public void SetData(System.Collections.Generic.KeyValuePair<uint, int> kvp , GameObject ShineLine )
    {
        // The icon from any earlier SetData is destroyed first, so refreshing does not stack
        // icons.
        if (m_obj != null)
        {
            m_obj.DestroySelf();
        }

        // Key 0 marks an unused slot. It is hidden and counts as accomplished, so it never blocks
        // an all-slots check.
        if (kvp.Key == 0) 
        {
            this.gameObject.SetActive(false);
            ShineLine.SetActive(false);
            m_Label.text = string.Empty;
            m_Bg.gameObject.SetActive(false);
            IsAccomplish = true;
        }
        else
        {     
            this.gameObject.SetActive(true);

            ShineLine.SetActive(true);
            m_obj = CreateObj<Obj>(m_IconTransform, ObjectReferences.g_Obj);
            m_obj.SetData(GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(kvp.Key), string.Empty);
            m_obj.ObjShow(true);

            int num = GData.g_PlayerData.GetItemNum(kvp.Key);
            m_Label.text = num + "/" + kvp.Value;
            // For example, owning 3 of a required 5 shows "3/5", keeps the background and line
            // off, and greys the icon.
            IsAccomplish = num >= kvp.Value;
            m_Bg.gameObject.SetActive(IsAccomplish);
            ShineLine.SetActive(IsAccomplish);
            m_obj.m_Icon.Gray(!IsAccomplish);
            SetBgWH();
        }
    }

    public void SetBgWH()
    {
        int num = m_Label.width / m_Label.fontSize;
    }

};
