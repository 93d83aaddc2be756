// Stand-in for the game server's answers to the battle requests (create and finish a battle) (the server is not here).
using DEFINE;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		private void AddBattleHandlers()
		{
		}
	}
}
