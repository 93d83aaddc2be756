// Stand-in for the game server's answers to the compose, manufacture, tech and exchange requests (the server is not here).
using DEFINE;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		private void AddWorkshopHandlers()
		{
		}
	}
}
