// Stand-in for the game server's answers to the quest, ration draw and gashapon requests (the server is not here).
using DEFINE;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		private void AddQuestHandlers()
		{
		}
	}
}
