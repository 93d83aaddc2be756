// Stand-in for the game server's side of one client connection (the server is not here): the project's
// CommunicationBase plus the player that C2B_Login or C2B_ReConnect bound to it.
using System.Net.Sockets;
using SYRIVO.CSBase;
using SYRIVO.Network;

namespace GameServerStandIn
{
	public class Connection : CommunicationBase
	{
		public Player m_Player;

		public Connection(TcpClient client, ProtocolReceived received) : base(client, received)
		{
		}
	}
}
