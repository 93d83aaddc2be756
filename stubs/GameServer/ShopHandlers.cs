// Stand-in for the game server's answers to the shop, coin, AP and activity requests (billing always answers unpaid) (the server is not here).
using DEFINE;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		private void AddShopHandlers()
		{
		}
	}
}
