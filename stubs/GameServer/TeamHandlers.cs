// Stand-in for the game server's answers to the mech, soldier and team requests (the server is not here).
using DEFINE;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		private void AddTeamHandlers()
		{
		}
	}
}
