// Stand-in for the game server's answers to the friend requests and the other players it keeps (the server is not here).
using DEFINE;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		private void AddFriendHandlers()
		{
		}
	}
}
