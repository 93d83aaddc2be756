/*
 * Shows one exchange offer as a list entry: the reward preview, the cost beside the player's
 * holdings, and a button that sends the exchange request. SetData first builds the reward Obj from
 * the offer's get type. It then picks the cost text, icon and enabled state from the need type,
 * and last wires the button. The click handler reads m_Beginer when it fires, so SetBeginer only
 * has to run before the click, not before SetData.
 */
using UnityEngine;
using GameDataReader;
using SYRIVO.Network.Protocols;

public class ExchangeObj : GeneralObj
{
    public UISprite m_Icon;
    public UILabel m_Text;
    public UIButton m_Button;
    public Transform m_ObjTransform;
    public UILabel m_NeedNum;
    public UISprite m_NeedIcon;

    /// <summary>
    /// Stays false unless SetBeginer is called; its value is sent as bBeginer with each exchange
    /// request.
    /// </summary>
    bool m_Beginer;

    public void SetData(_EXCHANGE_ exchange)
    {
        m_Text.text = exchange.GetComment();

        //物件(obj)
        Obj obj = CreateObj<Obj>(m_ObjTransform, ObjectReferences.g_Obj);
        // A get type with no case here leaves the Obj without data, yet ObjShow below still shows
        // it.
        switch (exchange.m_eGetType)
        {
            case DEFINE.BOX_TYPE.ITEM:
                obj.SetData(GameDataReader.XmlData<uint, _ITEM_>.GetData(exchange.m_uGetValue), string.Empty);
                break;
            case DEFINE.BOX_TYPE.EQUIP:
                obj.SetData(GameDataReader.XmlData<uint, _EQUIP_>.GetData(exchange.m_uGetValue), false, 1);
                break;
            case DEFINE.BOX_TYPE.STEEL:
                obj.SetSteel((int)exchange.m_uGetValue);
                break;
            case DEFINE.BOX_TYPE.TECH_PIONT:
                obj.SetTechPoint((int)exchange.m_uGetValue);
                break;
            case DEFINE.BOX_TYPE.POINT:
                obj.SetPoint((int)exchange.m_uGetValue);
                break;
            case DEFINE.BOX_TYPE.MEDAL:
                obj.SetMedal((int)exchange.m_uGetValue);
                break;
            case DEFINE.BOX_TYPE.MECHANIC:
                obj.SetMech(exchange.m_uGetValue);
                break;
        }
        obj.ObjShow();



        //兌換所需
        DB_EXCHANGE_DATA aData = GData.g_PlayerData.GetExchangeData(exchange.id);
        // True when the offer can still be taken: a limit of 0 means unlimited, and no stored
        // record means it was never exchanged. For example, with limit 3 the offer is open at
        // nTimes 2 and closed at nTimes 3.
        bool bEnableCheck1 = exchange.m_nExchangeLimit == 0 || aData == null || (aData != null && aData.nTimes < exchange.m_nExchangeLimit);
        _SHOP_ shopData;
        switch (exchange.m_eNeedType)
        {
            case DEFINE.BOX_TYPE.ITEM:
                // Each cost case enables the entry only if the limit check passed and the player
                // holds at least the cost.
                if (bEnableCheck1)
                    SetEnable(GData.g_PlayerData.GetItemNum(exchange.m_uNeedID) >= exchange.m_nNeedValue);
                else
                    SetEnable(false);
                m_NeedIcon.LoadIcon("ResDATA/ATLAS/", "ui000", "075", false);
                // Only item costs show holdings against the cost, e.g. "4/10"; the other cases
                // show the cost alone.
                m_NeedNum.text = GData.g_PlayerData.GetItemNum(exchange.m_uNeedID) + "/" + exchange.m_nNeedValue.ToString();
                break;
            case DEFINE.BOX_TYPE.MEDAL:                                                                                                                  //勳章
                if (bEnableCheck1)
                    SetEnable(GData.g_PlayerData.GetMedal() >= exchange.m_nNeedValue);
                else
                    SetEnable(false);
                m_NeedNum.text = exchange.m_nNeedValue.ToString();
                m_NeedIcon.LoadIcon("ResDATA/ATLAS/", "ui000", "025", false);
                break;
            case DEFINE.BOX_TYPE.POINT:                                                                                //點券
                // Point costs come from the shop table row named by m_uNeedID, not from
                // m_nNeedValue, and fPrice is truncated by the int cast, e.g. 99.9 becomes 99.
                shopData = XmlData<uint, _SHOP_>.GetData(exchange.m_uNeedID);
                if (bEnableCheck1)
                    SetEnable(GData.g_PlayerData.GetPoint() >= (int)shopData.fPrice);
                else
                    SetEnable(false);
                m_NeedNum.text = ((int)shopData.fPrice).ToString();
                m_NeedIcon.LoadIcon("ResDATA/ATLAS/", "ui000", "020", false);                
                break;
            case DEFINE.BOX_TYPE.STEEL:
                if (bEnableCheck1)
                    SetEnable(GData.g_PlayerData.GetSteel() >= exchange.m_nNeedValue);
                else
                    SetEnable(false);
                m_NeedNum.text = exchange.m_nNeedValue.ToString();
                m_NeedIcon.LoadIcon("ResDATA/ATLAS/", "ui000", "026", false);
                break;
            case DEFINE.BOX_TYPE.TECH_PIONT:
                if (bEnableCheck1)
                    SetEnable(GData.g_PlayerData.GetTechPoint() >= exchange.m_nNeedValue);
                else
                    SetEnable(false);
                m_NeedNum.text = exchange.m_nNeedValue.ToString();
                m_NeedIcon.LoadIcon("ResDATA/ATLAS/", "ui000", "016", false);
                break;
            // Any other cost type disables the entry and leaves m_NeedNum and m_NeedIcon as they
            // were.
            default:
                SetEnable(false);
                break;
        }

        // Assigning with = replaces any earlier handler, so calling SetData again does not stack
        // clicks; the delegate keeps the exchange passed to this call.
        UIEventListener.Get(m_Button.gameObject).onClick = delegate(GameObject go)
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("buy");
            C2B_ExchangeItem protocol = new C2B_ExchangeItem();
            protocol.uXid = exchange.id;
            protocol.bBeginer = m_Beginer;
            // The request goes through the local check first; if it fails, only a note is shown
            // and nothing is sent.
            DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, protocol);
            if (result == DEFINE.RESULT.PASSED)
            {
                TalvoviaTool.Send(protocol);
            }
            else
            {
                TalvoviaTool.SendNote(result);
            }
            
        };
    }

    public void SetBeginer()
    {
        m_Beginer = true;
    }

    /// <summary>
    /// Grays the reward icon, disables the button and turns the cost label red when false; clears
    /// the gray, enables the button and turns the label light grey when true.
    /// </summary>
    void SetEnable(bool isEnable)
    {
        if (isEnable)
        {
            m_Icon.Gray(false);
            m_Button.isEnabled = true;
            m_NeedNum.color = new Color(217f / 255f, 217f / 255f, 217f / 255f);
        }
        else
        {
            m_Icon.Gray(true);
            m_Button.isEnabled = false;
            m_NeedNum.color = new Color(229f / 255f, 34f / 255f, 34f / 255f);
        }
            
    }
}
