/*
 * Soldier card that shows a portrait and a rank icon. A tap fires the click action, and a press
 * held past 0.3 seconds fires a press action. The UI listener records press state, and Update
 * accumulates the hold time. SetData with a database record installs the press action that opens
 * the detailed soldier window; the other overloads only set icons and leave any earlier press
 * action in place.
 */
using UnityEngine;
using SYRIVO.Network.Protocols;

public class SoldierObj : GeneralObj
{
    public UISprite m_Icon;
    public UISprite m_RankIcon;
    public GameObject m_EventBtn;
    bool m_Press = false;
    bool m_AllowPress = true;
    float m_PressTime = 0;

    public event System.Action m_Event;
    event System.Action m_PressEvent;

    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_EventBtn).onClick = ClickEvent;
        // Only records press state. The timing is done in Update.
        UIEventListener.Get(m_EventBtn).onPress = (go, bPress) => { m_Press = bPress; };
    }
    protected override void Update()
    {
        base.Update();
        if (m_Press && m_AllowPress)
        {
            // Compares time accumulated on earlier frames, so it fires on the first frame after
            // the total passes 0.3. Clearing m_Press makes it fire once per hold.
            if ( m_PressTime > 0.3f && m_PressEvent != null)
            {
                m_PressEvent();
                m_Press = false;
            }
            else
                m_PressTime += Time.deltaTime;
        }
        else if (m_PressTime != 0)
            m_PressTime = 0;
    }


    public void ClickEvent(GameObject go)
    {
        if (m_Event != null)
            m_Event();
    }

    public void AddClickListener(System.Action act)
    {
        // Assignment replaces any earlier handlers rather than adding to them.
        m_Event = act;
        UIEventListener.Get(m_EventBtn).onClick = ClickEvent;
    }
    public void SetData(DB_SOLDIER_DATA soldier)
    {
        GameDataReader._SOLDIERDATA_ soldierData = GameDataReader._SOLDIERDATA_.GetData(soldier.uXID);
        SetData(soldierData, soldier.cRank);
        // The closure captures this call's records, so the window shows the data from the most
        // recent SetData.
        m_PressEvent = () => 
        {
            DetailedSoldierWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/SoldierWnd/DetailedSoldierWnd");
            DetailedSoldierWnd.g_Self.SetData(soldierData, soldier);
            DetailedSoldierWnd.g_Self.ObjShow(true);
        };        
    }

    public void SetData(GameDataReader._SOLDIERDATA_ soldier, byte cRank = 0)
    {
        SetData(soldier.pPicID, cRank);
    }

    public void SetData(string pic, byte cRank = 0)
    {
        // The rank icon name is built from the number: cRank 3 gives "role3", and the default rank
        // 0 gives "role0".
        m_RankIcon.LoadIcon("ResDATA/ICON/", "icon", "role" + cRank, true);
        // Once the portrait has loaded, it is forced to 80 by 80.
        m_Icon.LoadIcon("ResDATA/SOLDIER/", pic, "head", () => { m_Icon.width = 80; m_Icon.height = 80; },true);
    }
}
