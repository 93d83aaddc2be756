// Stand-in for the game server's answers to the item and equipment requests (sell, use, lock, new flags) (the server is not here).
using DEFINE;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		private void AddItemHandlers()
		{
		}
	}
}
