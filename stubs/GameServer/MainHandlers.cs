// Stand-in for the game server's answers to the main screen's rewards and profile requests (gifts, sign-in, gift box, serial codes, head picture, ranking) (the server is not here).
using DEFINE;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		private void AddMainHandlers()
		{
		}
	}
}
