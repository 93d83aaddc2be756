using Xunit;

public class AccountTests
{
	[Fact]
	public void StartReachesTheLoginScreenWithTheConfiguredServers()
	{
		using (var game = new GameSession())
		{
			string screen = game.Show();
			Assert.Contains("LoginWnd(Clone)/m_QuickLoginBtn [click]", screen);
			Assert.Contains("m_ServerObjName \"Local\"", screen);
			Assert.Contains("m_ServerObjName \"Local Backup\"", screen);
		}
	}

	[Fact]
	public void GuestLoginCreatesTheRoleAndReachesTheMainScreen()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest("Rex01");
			string screen = game.Show();
			Assert.Contains("MainWnd(Clone)/m_QuestBtn/m_EventBtn [click]", screen);
			Assert.Contains("m_PlayerName \"Rex01\"", screen);
			Assert.Equal("Rex01", GData.g_PlayerData.GetAccountData.pName);
			Assert.Equal(3, GData.g_PlayerData.GetSoldierDatas().Length);
		}
	}
}
