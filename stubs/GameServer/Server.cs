// Stand-in for the game's login and game servers (not here): one listener at the configured address, the
// project's own wire protocol (001_DEFINE), players' records kept in memory for the run. Handlers live in the other
// partial files, one method a request, all run on the loop thread.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using SYRIVO.Network;
using SYRIVO.Network.ProBase;

namespace GameServerStandIn
{
	public partial class Server
	{
		private readonly ProtocolReceived m_Received = new ProtocolReceived();
		private readonly List<Connection> m_Connections = new List<Connection>();
		private TcpListener m_Listener;
		private Thread m_Thread;
		private volatile bool m_bRun;
		private volatile bool m_bDrop;
		private string m_pIP;
		private int m_nPort;

		public Server()
		{
			AddLoginHandlers();
			AddTutorialHandlers();
			AddMainHandlers();
			AddBattleHandlers();
			AddItemHandlers();
			AddTeamHandlers();
			AddQuestHandlers();
			AddWorkshopHandlers();
			AddFriendHandlers();
			AddShopHandlers();
		}

		/// <summary>
		/// Listens on pIP:nPort (0 = any free port), the address M2C_Login hands the client, and returns the bound port.
		/// </summary>
		public int Start(string pIP, int nPort)
		{
			m_pIP = pIP;
			m_Listener = new TcpListener(IPAddress.Parse(pIP), nPort);
			m_Listener.Start();
			m_nPort = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
			m_bRun = true;
			m_Thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			m_Thread.Start();
			return m_nPort;
		}

		public void Stop()
		{
			m_bRun = false;
			m_Thread.Join();
			m_Listener.Stop();
			foreach (Connection c in m_Connections)
				c.DisConnect();
			m_Connections.Clear();
		}

		/// <summary>
		/// Drops every client connection (the players' records stay), as a lost network would: for tests of
		/// the client's reconnect.
		/// </summary>
		public void DropConnections()
		{
			m_bDrop = true;
			while (m_bDrop)
				Thread.Sleep(1);
		}

		private void Loop()
		{
			while (m_bRun)
			{
				if (m_bDrop)
				{
					foreach (Connection c in m_Connections)
					{
						// A reset, so the client's next send fails at once.
						c.m_client.LingerState = new LingerOption(true, 0);
						c.DisConnect();
					}
					m_bDrop = false;
				}
				while (m_Listener.Pending())
					m_Connections.Add(new Connection(m_Listener.AcceptTcpClient(), m_Received));

				foreach (Connection c in m_Connections.ToArray())
				{
					try
					{
						ProtocolBase p;
						while ((p = c.ReceiveMsg()) != null)
						{
							if (!IsHandled(p))
								Console.WriteLine("GameServer: no reply for " + p.GetType().Name);
						}
						if (!c.m_bDisConnect && c.m_client.Client.Poll(0, SelectMode.SelectRead) && c.m_client.Available == 0)
							c.DisConnect();
					}
					catch (Exception ex)
					{
						Console.WriteLine("GameServer: " + ex);
						c.DisConnect();
					}
					if (c.m_bDisConnect)
						m_Connections.Remove(c);
				}
				Thread.Sleep(1);
			}
		}

		// A request is answered when its On<Name>Received event has a subscriber.
		private bool IsHandled(ProtocolBase p)
		{
			FieldInfo field = typeof(ProtocolReceived).GetField("On" + p.GetType().Name + "Received", BindingFlags.NonPublic | BindingFlags.Instance);
			return field != null && field.GetValue(m_Received) != null;
		}
	}
}
