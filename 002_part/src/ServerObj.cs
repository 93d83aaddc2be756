/*
 * One server entry in the login screen, instantiated from the ServerObj prefab and filled from a
 * connection record. It shows the server name and state sprites and keeps the IP and port used for
 * connecting. Clicks raise m_Event, which LoginWnd subscribes to for choosing or opening the
 * server list.
 */
using UnityEngine;
using BT;

public class ServerObj : GeneralObj {
    public UILabel m_ServerObjName;
    public UISprite m_Bg;
    public UISprite m_Ball;
    public UILabel m_State;
    [HideInInspector]
    public string m_pIP;
    [HideInInspector]
    public int m_nPort;
    public GameDataReader._CONNECTION_ m_Connect;

    public event System.Action m_Event;

    /// <summary>
    /// Instantiates the prefab, parents it, runs GameObjectIni, fills it through SetData and shows
    /// it.
    /// </summary>
    public static ServerObj Create( Transform parent , GameDataReader._CONNECTION_ aConnection)
    {
        GameObject pObj;
        pObj = UnityEngine.Object.Instantiate( Resources.Load( "ResGUI/LoginWnd/ServerObj" ) ) as GameObject;
        ServerObj pServerObj = pObj.GetComponent<ServerObj>();
        pServerObj.transform.parent = parent;
        TalvoviaTool.GameObjectIni( pServerObj );
        pServerObj.SetData(aConnection);
        pServerObj.ObjShow( true );
        return pServerObj;
    }

    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(gameObject).onClick = ClickEvent;
    }

    void ClickEvent(GameObject go)
    {
        // m_Event is null when no handler is subscribed, and clicks are then ignored.
        if (m_Event != null)
        {
            m_Event();
        }
    }

    public void SetData(GameDataReader._CONNECTION_ aConnection)
    {
        // A null record falls back to the first connection in the table; if the table is empty
        // aConnection stays null and the next reads throw NullReferenceException.
        if(aConnection == null)
        {
            foreach (var data in GameDataReader.XmlData<uint, GameDataReader._CONNECTION_>.m_Datas.Values) 
            {
                aConnection = data;
                break;
            }                
        }

        m_Connect = aConnection;
        m_pIP = aConnection.pIP;
        m_nPort = aConnection.nPort;

        // Each known state sets its own background, indicator sprite and state text; an unknown
        // state leaves these as they were.
        switch (aConnection.eState) 
        {
        case GameDataReader._CONNECTION_.STATE.SERVER_STATE_FREE:
            m_Bg.spriteName = "228";
            m_Ball.spriteName = "230";
            m_State.text = GameDataReader._STRINGDATA_.GetString(252);
            break;
        case GameDataReader._CONNECTION_.STATE.SERVER_STATE_BUSY:
            m_Bg.spriteName = "226";
            m_Ball.spriteName = "231";
            m_State.text = GameDataReader._STRINGDATA_.GetString(253);
            break;
        case GameDataReader._CONNECTION_.STATE.SERVER_STATE_FULL:
            m_Bg.spriteName = "227";
            m_Ball.spriteName = "229";
            m_State.text = GameDataReader._STRINGDATA_.GetString(254);
            break;
        default:
            break;
        }
        m_ServerObjName.text = aConnection.pName;
        // The GameObject is renamed to the connection id, so id 3 gives "3".
        gameObject.name = aConnection.id.ToString();
    }
    
}
