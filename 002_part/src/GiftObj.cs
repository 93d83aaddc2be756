/*
 * One row of the gift box list. SetData fills the row from a gift record: the content text, the
 * end time, and an icon and name looked up from the item or equipment table according to the gift
 * type. It also keeps the gift's id. The claim button sends that single id in a C2B_GetGift
 * request, but only after the local check passes.
 */
using SYRIVO.Network.Protocols;
using DEFINE;
using GameDataReader;
using System.Collections.Generic;
using UnityEngine;

/***********************************************************************/
/// <summary>
/// 功能：禮物物件
/// </summary>
/***********************************************************************/
public class GiftObj : GeneralObj
{
    public UILabel m_EndDate;
    public UILabel m_ItemName;
    public UILabel m_Num;
    public UILabel m_Content;
    public Transform m_ItemTransform;
    public GameObject m_GetBtn;

    private long m_lUID;

    public UISprite m_Frame;
    public UISprite m_Icon;

    protected override void Ini()
    {
        base.Ini();
        // The claim button sends m_lUID, so it depends on SetData having run; before that the
        // field holds 0.
        UIEventListener.Get(m_GetBtn).onClick = (go) =>
        {
            C2B_GetGift action = new C2B_GetGift();
            List<long> rewards = new List<long>();
            rewards.Add(m_lUID);
            action.lUIDs = rewards.ToArray();
            RESULT result = GData.g_PlayerData.Check(action);
            if (result == RESULT.SUCCESS)
            {
                TalvoviaTool.Send(action);
            }
            else
            {
                TalvoviaTool.SendNote(result);
            }
        };
    }

    public void SetData(DB_GIFTBOX_DATA aData)
    {
        Obj itemObj = CreateObj<Obj>(m_ItemTransform, ObjectReferences.g_Obj);
        m_lUID = aData.lUID;
        m_Content.text = aData.pContent;
        System.DateTime startDate = new System.DateTime(aData.lStartTime);
        // The end time is read as ticks, formatted as year-month-day hour:minute, and placed into
        // string 383.
        string endDateString = new System.DateTime(aData.lEndTime).ToString("yyyy-MM-dd HH:mm");
        m_EndDate.text = _STRINGDATA_.GetString(383, endDateString);
        // Only ITEM and STUFF gifts get an icon and name; STUFF reads the equipment table and
        // passes the count as a number. Any other type leaves the icon unset and the name
        // unchanged, though the icon object is still shown.
        switch ((GIFT_TYPE)aData.cType)
        {
            case GIFT_TYPE.ITEM:
                _ITEM_ itemXml = XmlData<uint, _ITEM_>.GetData(aData.uXID);
                itemObj.SetData(itemXml, aData.nNum.ToString());
                m_ItemName.text = itemXml.pName;
                break;
            case GIFT_TYPE.STUFF:
                _EQUIP_ equipXml = XmlData<uint, _EQUIP_>.GetData(aData.uXID);
                itemObj.SetData(equipXml, false, aData.nNum);
                m_ItemName.text = equipXml.pName;
                break;
            default:
                break;
        }
        itemObj.ObjShow(true);
    }
}
