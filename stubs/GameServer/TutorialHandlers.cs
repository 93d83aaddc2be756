// Stand-in for the game server's tutorial requests (the server is not here).
using System.Linq;
using DEFINE;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		// Every step of the tutorial chain (ACCOUNT_FLAG STEP1_BATTLE1 .. STEP7_SKIP).
		private const long TUTORIAL_FLAGS = 511;

		private void AddTutorialHandlers()
		{
			m_Received.OnC2B_BeginerSkipReceived += OnC2B_BeginerSkip;
		}

		// Skipping marks every tutorial step done and counts the tutorial stage as cleared.
		private void OnC2B_BeginerSkip(object e, C2B_BeginerSkip p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			player.m_Account.lFlag |= TUTORIAL_FLAGS;
			DB_STAGE_DATA stage = player.m_Stages.FirstOrDefault(r => r.uXID == (uint)STAGE.BATTLE_TEST);
			if (stage == null)
			{
				stage = new DB_STAGE_DATA() { lUID = NewUID(), lAid = player.lAID, uXID = (uint)STAGE.BATTLE_TEST, nTotalTimes = 1 };
				player.m_Stages.Add(stage);
			}
			((Connection)e).Send(new B2C_BeginerSkip() { lFlag = player.m_Account.lFlag, stage = new[] { stage } });
		}
	}
}
