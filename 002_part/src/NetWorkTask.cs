using System.Net.Sockets;
using UnityEngine;
using SYRIVO.CSBase;
using SYRIVO.Network.ProBase;
using SYRIVO.Network.Protocols;

/// <summary>
/// The client's one connection, first to the login server and then to the game server. Replies
/// are read every frame and dispatched through ByPassProtocolEvent. A lost or failed connection
/// shows an error on the login screen; elsewhere it opens ReconnectWnd and reconnects to the
/// game server.
/// </summary>
public class NetWorkTask : GeneralWnd<NetWorkTask>
{
    public bool m_IsTryLogin = false;
    public string ReconnectToken = string.Empty;

    private CommunicationBase m_Connect;
    private string m_pIP = string.Empty;
    private int m_nPort;
    private ProtocolBase m_LastMessage;
    private bool m_bShowReconnectWnd = false;

    public static void Send(ProtocolBase aData)
    {
        // Kept even when the connection is down, so SendLastMessage can send it after a reconnect.
        g_Self.m_LastMessage = aData;
        if (g_Self.m_Connect != null)
        {
            // Stands while a login request is out; the replies (or a lost connection) clear it.
            g_Self.m_IsTryLogin |= aData is C2M_Login || aData is C2M_CreateAccount || aData is C2B_Login;
            g_Self.m_Connect.Send(aData);
        }
        else if (GeneralWnd<LoginWnd>.g_Self == null)
        {
            // Off the login screen with no connection (the reconnect was declined): try again.
            g_Self.SetReconnect();
        }
    }

    public void ConnectToServer(string pIP, int nPort)
    {
        Connect(pIP, nPort);
    }

    public void DisConnect()
    {
        if (m_Connect == null)
            return;

        // Cleared first, so the lost-connection handler ignores this close.
        CommunicationBase aConnect = m_Connect;
        m_Connect = null;
        aConnect.DisConnect();
    }

    /// <summary>
    /// Reconnects to the last server and asks it to resume the session with ReconnectToken. The
    /// reply goes to ReconnectWnd, which is opened on the next frame if it is not open then.
    /// </summary>
    public void SetReconnect()
    {
        m_bShowReconnectWnd = true;
        if (!Connect(m_pIP, m_nPort))
            return;

        C2B_ReConnect aData = new C2B_ReConnect();
        aData.aid = GData.g_PlayerData.GetAccountData.lAID;
        aData.token = ReconnectToken;
        aData.nLoginType = PlayerPrefs.GetInt(LoginWnd.Prefs_LoginType, 0);
        aData.os = "Android";
        m_Connect.Send(aData);
    }

    public void SendLastMessage()
    {
        if (m_LastMessage != null)
            Send(m_LastMessage);
    }

    protected override void Update()
    {
        base.Update();
        if (m_bShowReconnectWnd)
        {
            m_bShowReconnectWnd = false;
            if (GeneralWnd<ReconnectWnd>.g_Self == null)
            {
                GeneralWnd<ReconnectWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ReconnectWnd/ReconnectWnd");
                GeneralWnd<ReconnectWnd>.g_Self.ObjShow(true);
            }
        }

        while (ReceiveOne())
        {
        }
    }

    /// <summary>
    /// A message's length and body are taken by two ReceiveMsg calls, so one message needs up to
    /// two. A handler may close or replace the connection meanwhile.
    /// </summary>
    private bool ReceiveOne()
    {
        for (int i = 0; i < 2; i++)
        {
            if (m_Connect != null && m_Connect.ReceiveMsg() != null)
                return true;
        }
        return false;
    }

    private bool Connect(string pIP, int nPort)
    {
        DisConnect();
        m_pIP = pIP;
        m_nPort = nPort;
        try
        {
            m_Connect = new CommunicationBase(new TcpClient(pIP, nPort), ByPassProtocolEvent.m_Event);
        }
        catch (SocketException)
        {
            ConnectionLost(false);
            return false;
        }

        CommunicationBase aConnect = m_Connect;
        aConnect.m_DisConnectEvent += () =>
        {
            if (m_Connect == aConnect)
            {
                m_Connect = null;
                ConnectionLost(true);
            }
        };
        return true;
    }

    /// <summary>
    /// A dropped connection is retried at once; a failed connect only leaves ReconnectWnd open,
    /// whose prompt lets the player retry.
    /// </summary>
    private void ConnectionLost(bool bDropped)
    {
        if (GeneralWnd<LoginWnd>.g_Self != null)
        {
            // On the login screen the player just tries again.
            m_IsTryLogin = false;
            GeneralWnd<LoadingWnd>.DestroyWnd();
            TalvoviaTool.SendNote(DEFINE.RESULT.SERVER_DISCONNECT);
        }
        else if (bDropped)
        {
            SetReconnect();
        }
        else
        {
            m_bShowReconnectWnd = true;
        }
    }
}
