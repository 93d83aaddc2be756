/*
 * Builds a store category header that shows the player's current amount of the currency a box type
 * needs. The title, background, icon and banner are chosen per type. Create instantiates the
 * prefab, fills it through the switch, then appends a common title suffix and attaches the click
 * action. UpdateOwnNeedValue later re-reads the same player counts using the type stored at
 * creation. The item type alone has two counts, so it also repositions and shows the second label
 * and icon.
 */
using UnityEngine;

public class WndNeedTypeObj : GeneralObj
{
    public GameObject m_EventBtn;
    public UILabel m_TitleName;
    public UISprite m_BG;
    public UIDragScrollView m_DragScrollView;

    public UILabel m_OwnNum1;
    public UILabel m_OwnNum2;

    public UISprite m_TypeIcon1;
    public UISprite m_TypeIcon2;

    public UISprite m_Banner;
    public UISprite m_Line;

    DEFINE.BOX_TYPE m_NeedType;

    event System.Action m_Event;
    public event System.Action<bool> m_SelectAction;

    protected override void Ini()
    {
        base.Ini();
        // When the exchange window exists, dragging on this header scrolls that window's list.
        UIEventListener.Get(m_EventBtn).onClick = ClickEventBtn;
        if (ExchangeWnd.g_Self != null)
            m_DragScrollView.scrollView = ExchangeWnd.g_Self.m_ScrollView;
    }

    public static WndNeedTypeObj Create(DEFINE.BOX_TYPE boxType, Transform parent, System.Action action)
    {
        WndNeedTypeObj wnd = CreateObj<WndNeedTypeObj>(parent, ObjectReferences.g_WndNeedTypeObj);
        // Stored so UpdateOwnNeedValue knows which count to refresh.
        wnd.m_NeedType = boxType;
        // A box type outside these five keeps the prefab's labels and sprites, but still gets the
        // sizing, title suffix and action below.
        switch (boxType)
        {
            case DEFINE.BOX_TYPE.BT_RESET:
                // Only this type's title gets a gradient, and it draws its count from the point
                // total.
                wnd.m_TitleName.applyGradient = true;
                wnd.m_TitleName.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000225);
                wnd.m_OwnNum1.text = GData.g_PlayerData.GetPoint().ToString();
                wnd.m_BG.spriteName = "908";
                wnd.m_TypeIcon1.spriteName = "020";
                wnd.m_Banner.LoadIcon("ResDATA/BANNER/", "banner", "store001", true);
                break;
            case DEFINE.BOX_TYPE.BT_RESOURCE:
                wnd.m_TitleName.applyGradient = false;
                wnd.m_TitleName.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000222);
                wnd.m_OwnNum1.text = GData.g_PlayerData.GetSteel().ToString();
                wnd.m_BG.spriteName = "909";
                wnd.m_TypeIcon1.spriteName = "026";
                wnd.m_Banner.LoadIcon("ResDATA/BANNER/", "banner", "store004", true);
                break;
            case DEFINE.BOX_TYPE.BT_TECH:
                wnd.m_TitleName.applyGradient = false;
                wnd.m_TitleName.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000223);
                wnd.m_OwnNum1.text = GData.g_PlayerData.GetTechPoint().ToString();
                wnd.m_BG.spriteName = "909";
                wnd.m_TypeIcon1.spriteName = "016";
                wnd.m_Banner.LoadIcon("ResDATA/BANNER/", "banner", "store005", true);
                break;
            case DEFINE.BOX_TYPE.BT_MEDAL:
                wnd.m_TitleName.applyGradient = false;
                wnd.m_TitleName.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000224);
                wnd.m_OwnNum1.text = GData.g_PlayerData.GetMedal().ToString();
                wnd.m_BG.spriteName = "909";
                wnd.m_TypeIcon1.spriteName = "025";
                wnd.m_Banner.LoadIcon("ResDATA/BANNER/", "banner", "store002", true);
                break;
            case DEFINE.BOX_TYPE.BT_ITEM:
                wnd.m_TitleName.applyGradient = false;
                wnd.m_TitleName.text = GameDataReader._STRINGDATA_.GetString(238);
                wnd.m_BG.spriteName = "909";
                // Item stock comes from two fixed item IDs, each shown on its own row with the
                // separator line moved between them.
                wnd.m_OwnNum1.text = GData.g_PlayerData.GetItemNum(300001).ToString();
                wnd.m_OwnNum1.transform.localPosition = new Vector3(-103, 1, -5);
                wnd.m_TypeIcon1.spriteName = "047";
                wnd.m_TypeIcon1.width = 26;
                wnd.m_TypeIcon1.height = 32;
                wnd.m_OwnNum2.text = GData.g_PlayerData.GetItemNum(300002).ToString();
                wnd.m_OwnNum2.transform.localPosition = new Vector3(-103, -29, -5);
                wnd.m_TypeIcon2.spriteName = "048";
                // The second count label is shown only for this type.
                wnd.m_OwnNum2.gameObject.SetActive(true);
                wnd.m_Banner.LoadIcon("ResDATA/BANNER/", "banner", "store003", true);
                wnd.m_Line.transform.localPosition = new Vector3(0,-14.5f,-1);

                // The second icon copies the first icon's atlas sprite size, so both item icons
                // match.
                wnd.m_TypeIcon2.width = wnd.m_TypeIcon1.GetAtlasSprite().width;
                wnd.m_TypeIcon2.height = wnd.m_TypeIcon1.GetAtlasSprite().height;
                break;
        }
        // Every type ends with its first icon at the native size of its atlas sprite.
        wnd.m_TypeIcon1.width = wnd.m_TypeIcon1.GetAtlasSprite().width;
        wnd.m_TypeIcon1.height = wnd.m_TypeIcon1.GetAtlasSprite().height;
        // Every title gets string entry 72 appended after its per-type text.
        wnd.m_TitleName.text += GameDataReader._STRINGDATA_.GetString(72);
        // += adds the action to any existing handlers instead of replacing them.
        wnd.m_Event += action;
        wnd.ObjShow(true);
        return wnd;
    }

    public void UpdateOwnNeedValue()
    {
        // Mirrors the switch in Create but touches only the number labels. A type outside the five
        // changes nothing.
        switch (m_NeedType)
        {
            case DEFINE.BOX_TYPE.BT_RESET:
                m_OwnNum1.text = GData.g_PlayerData.GetPoint().ToString();
                break;
            case DEFINE.BOX_TYPE.BT_RESOURCE:
                m_OwnNum1.text = GData.g_PlayerData.GetSteel().ToString();
                break;
            case DEFINE.BOX_TYPE.BT_TECH:
                m_OwnNum1.text = GData.g_PlayerData.GetTechPoint().ToString();
                break;
            case DEFINE.BOX_TYPE.BT_MEDAL:
                m_OwnNum1.text = GData.g_PlayerData.GetMedal().ToString();
                break;
            case DEFINE.BOX_TYPE.BT_ITEM:
                m_OwnNum1.text = GData.g_PlayerData.GetItemNum(300001).ToString();
                m_OwnNum2.text = GData.g_PlayerData.GetItemNum(300002).ToString();
                break;
        }
    }

    public void ClickEventBtn(GameObject go)
    {
        // Runs the actions attached through Create, if any.
        if (m_Event != null)
            m_Event();
    }
}
