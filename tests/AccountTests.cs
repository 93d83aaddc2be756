/*
 * End-to-end tests of the login and account flow, driven through GameSession, which runs scripted
 * clicks, typing, key presses and waits and prints the active objects with Show. Each UI test
 * opens its own GameSession in a using block and disposes it at the end. Some tests also read
 * global state after the steps, such as GData.g_PlayerData and PlayerPrefs, to check what the
 * client kept. The last test opens no session: after GameSession.ReadTables it calls
 * CheckActionTask.Check on request objects to pin each validation result.
 */
using SYRIVO.Network.Protocols;
using UnityEngine;
using Xunit;
using RESULT = DEFINE.RESULT;

public class AccountTests
{
	/// <summary>
	/// This is the tip window's label path as Show prints it, with a trailing space; tests append
	/// the quoted message to match a whole line.
	/// </summary>
	const string Tip = "TipWnd(Clone)/m_Comment ";

	/// <summary>
	/// Fills and sends the create-account form from the login screen. It returns the Show output
	/// after a one-second wait, so callers can assert on the tip the server's answer produced.
	/// </summary>
	static string CreateAccount(GameSession game, string pAccount, string pPassword)
	{
		return game.Do("click m_NormalLoginBtn", "click m_OpenCreateAccountObjBtn", "type m_CreateAccountAccountInput " + pAccount,
			"type m_CreateAccountPasswordInput " + pPassword, "type m_CreateAccountCheckPasswordInput " + pPassword,
			"click m_CreateAccountBtn", "wait 1", "show");
	}

	// From the main screen: Settings, Bind, the account form filled in and not yet sent.
	static void FillBindForm(GameSession game, string pAccount, string pPassword)
	{
		// The form is left unsent so each test can decide what happens before m_CreateAccountBtn
		// is clicked: a normal server, dropped connections, or a stopped server.
		game.Do("click m_SettingBtn", "wait 1", "click m_BindBtn", "wait 1", "click NormalBtn", "type m_CreateAccountAccountInput " + pAccount,
			"type m_CreateAccountPasswordInput " + pPassword, "type m_CreateAccountCheckPasswordInput " + pPassword);
	}

	[Fact]
	public void StartReachesTheLoginScreenWithTheConfiguredServers()
	{
		using (var game = new GameSession())
		{
			// Server grid entries are numbered from 1 in the printed paths.
			string screen = game.Show();
			Assert.Contains("LoginWnd(Clone)/m_QuickLoginBtn [click]", screen);
			Assert.Contains("m_ServerObjGrid/1/m_ServerObjName \"Local\"", screen);
			Assert.Contains("m_ServerObjGrid/2/m_ServerObjName \"Local Backup\"", screen);
		}
	}

	[Fact]
	public void GuestLoginCreatesTheRoleAndASecondGuestLoginReusesTheStoredCredentials()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest("Rex01");
			string screen = game.Show();
			Assert.Contains("MainWnd(Clone)/m_QuestBtn/m_EventBtn [click]", screen);
			Assert.Contains("m_PlayerName \"Rex01\"", screen);
			// A new guest role starts with three soldiers.
			Assert.Equal(3, GData.g_PlayerData.GetSoldierDatas().Length);
			long lAID = GData.g_PlayerData.GetAccountData.lAID;

			// This clears the cached player data and reloads the scene, so the second quick login
			// can only rely on what the first one stored. The matching lAID then shows that the
			// same account was reused and no new role was created.
			GData.ReIniPlayerDataCache();
			Application.LoadLevel("Reload");
			game.Do("wait 4", "click m_QuickLoginBtn", "wait 4");
			Assert.DoesNotContain("CreateRoleWnd", game.Show());
			Assert.Equal(lAID, GData.g_PlayerData.GetAccountData.lAID);
			Assert.Equal("Rex01", GData.g_PlayerData.GetAccountData.pName);
		}
	}

	[Fact]
	public void CreatedAccountLogsInAndAWrongPasswordIsRefused()
	{
		using (var game = new GameSession())
		{
			Assert.Contains(Tip + "\"Account created. You can log in with it now.\"", CreateAccount(game, "pilot123", "secret99"));
			// Creating the same account name a second time gets the already-exists tip.
			Assert.Contains(Tip + "\"That account already exists.\"", CreateAccount(game, "pilot123", "secret99"));

			// AssertShows takes the expected text first, then the steps to run. m_Account is never
			// typed here, yet the wrong-password tip shows the form is already aimed at pilot123.
			game.AssertShows(Tip + "\"Wrong password.\"", "click m_OKEvent", "type m_Password wrong999", "click m_LoginBtn2");
			// The correct password on a fresh account with no role leads to role creation.
			game.AssertShows("CreateRoleWnd(Clone)/m_InputName", "click m_OKEvent", "type m_Password secret99", "click m_LoginBtn2");
		}
	}

	[Fact]
	public void ALoginRefusedBeforeSendingLeavesTheNextLoginFree()
	{
		using (var game = new GameSession())
		{
			CreateAccount(game, "pilot123", "secret99");
			game.AssertShows(Tip + "\"Account created. You can log in with it now.\"");
			// "pil1" is four characters, so the client refuses it with the too-short tip.
			game.Do("click m_OKEvent", "type m_Account pil1", "type m_Password secret99", "click m_LoginBtn2", "wait 1");
			Assert.Contains(Tip + "\"The account or password is too short.\"", game.Show());

			// Only the account is retyped; the password secret99 is still in place. Reaching role
			// creation shows that the earlier refusal left nothing pending that blocks this login.
			game.AssertShows("CreateRoleWnd(Clone)/m_InputName", "click m_OKEvent", "type m_Account pilot123", "click m_LoginBtn2");
		}
	}

	[Fact]
	public void FacebookLoginReachesTheRoleWindow()
	{
		using (var game = new GameSession())
		{
			game.AssertShows("CreateRoleWnd(Clone)/m_InputName", "click m_FBLoginBtn");
			// In this setup the Facebook token saved to PlayerPrefs starts with "local-".
			Assert.StartsWith("local-", PlayerPrefs.GetString(LoginWnd.Prefs_FBToken));
		}
	}

	[Fact]
	public void GuestBindsToAnAccountAndToFacebook()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest("Bob01");
			FillBindForm(game, "bobacct01", "bobpass01");
			game.Do("click m_CreateAccountBtn", "wait 2");
			Assert.Contains(Tip + "\"Account bound.\"", game.Show());
			// The bound account name is stored under Prefs_Account with 1 appended.
			Assert.Equal("bobacct01", PlayerPrefs.GetString(LoginWnd.Prefs_Account + 1));
			// Binding clears QUICK_PLAY from the account flags.
			Assert.False(TalvoviaTool.IsFlag(GData.g_PlayerData.GetAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.QUICK_PLAY));
		}
		// This second session uses a new guest so that the Facebook bind starts from an unbound
		// account.
		using (var game = new GameSession())
		{
			game.LoginAsGuest("Bob02");
			game.Do("click m_SettingBtn", "wait 1", "click m_BindBtn", "wait 1", "click BindWnd(Clone)/m_FBLoginBtn", "wait 2");
			Assert.Contains(Tip + "\"Account bound.\"", game.Show());
			Assert.StartsWith("local-", PlayerPrefs.GetString(LoginWnd.Prefs_FBToken));
		}
	}

	[Fact]
	public void DroppedConnectionReconnectsAndSendsTheLastRequestAgain()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest("Ann01");
			FillBindForm(game, "annacct01", "annpass01");
			// Connections are dropped after the form is filled, so the bind click meets a dead
			// connection. The test expects ReconnectWnd to open, the bind to succeed without a
			// second click, and the window to close.
			game.Server.DropConnections();
			game.Do("click m_CreateAccountBtn");
			game.AssertBecomesTrue(() => ReconnectWnd.g_Self != null);
			game.AssertShows(Tip + "\"Account bound.\"");
			game.AssertBecomesTrue(() => ReconnectWnd.g_Self == null);
		}
	}

	[Fact]
	public void DecliningTheReconnectAsksAgainAtTheNextRequest()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest("Ann02");
			FillBindForm(game, "annacct02", "annpass02");
			// With the server stopped, reconnecting cannot succeed, and the client asks whether to
			// reconnect.
			game.Server.Stop();
			game.AssertShows("YesNoWnd(Clone)/m_Comment \"Connection lost. Reconnect?\"", "click m_CreateAccountBtn");
			// Declining closes the prompt without opening ReconnectWnd.
			game.Do("click m_CancelEvent", "wait 1");
			Assert.DoesNotContain("ReconnectWnd", game.Show());

			// The next request opens the reconnect path again.
			game.Do("click m_CreateAccountBtn", "wait 1");
			Assert.Contains("ReconnectWnd(Clone)", game.Show());
		}
	}

	[Fact]
	public void AnotherServerIsPickedFromTheListAndEscapeAsksToQuit()
	{
		using (var game = new GameSession())
		{
			// Entry 2 of the grid is picked, and the login window then shows it as the current
			// server.
			game.Do("click LoginWnd(Clone)/1", "click m_ServerObjGrid/2");
			Assert.Contains("LoginWnd(Clone)/2/m_ServerObjName \"Local Backup\"", game.Show());
			game.Do("click m_QuickLoginBtn", "wait 4");
			// The chosen server id is saved once the login goes through.
			Assert.Equal(2, PlayerPrefs.GetInt(LoginWnd.Prefs_ServerID));

			game.Do("key escape", "wait 1");
			Assert.Contains("YesNoWnd(Clone)/m_Comment \"Quit the game?\"", game.Show());
		}
	}

	[Fact]
	public void AccountAndNameChecksFollowTheirRules()
	{
		// Only the data tables are loaded; no GameSession is opened here.
		GameSession.ReadTables();

		RESULT Account(string a, string p) { return CheckActionTask.Check(new C2M_CreateAccount() { pAccount = a, pPassWord = p }); }
		// The failing cases below isolate one rule each. "pilot12" has 7 characters and gets
		// FAIL_MIN_ID, while "pilot123" has 8 and passes. "pilot1234567890x" has 16 characters and
		// gets FAIL_MAX_ID. "pilotabc" has no digit and fails the letter-and-digit mix.
		Assert.Equal(RESULT.OK, Account("pilot123", "secret99"));
		Assert.Equal(RESULT.FAIL_NULL_ID, Account("", "secret99"));
		Assert.Equal(RESULT.FAIL_CONTAIN_SPECIAL_WORD, Account("pilot 123", "secret99"));
		Assert.Equal(RESULT.FAIL_CONTAIN_RESERVED_WORD, Account("admin123", "secret99"));
		Assert.Equal(RESULT.FAIL_NOT_ENG_NUM_MIX, Account("pilotabc", "secret99"));
		Assert.Equal(RESULT.FAIL_MIN_ID, Account("pilot12", "secret99"));
		Assert.Equal(RESULT.FAIL_MAX_ID, Account("pilot1234567890x", "secret99"));
		Assert.Equal(RESULT.FAIL_SAME_ID_PWD, Account("pilot123", "pilot123"));

		// A first guest login sends no credentials and is not checked; a stored one is.
		Assert.Equal(RESULT.OK, CheckActionTask.Check(new C2M_Login() { nLoginType = 1 }));
		// "guest1" has 6 characters, so stored guest credentials are held to the same minimum
		// length.
		Assert.Equal(RESULT.FAIL_MIN_ID, CheckActionTask.Check(new C2M_Login() { nLoginType = 1, pAccount = "guest1", pPassWord = "p1234567" }));
		// A Facebook login with no token is refused.
		Assert.Equal(RESULT.FAIL_FB_AUTH_FAILED, CheckActionTask.Check(new C2M_Login() { nLoginType = 2 }));

		var player = new ClientPlayerDataCache();
		// The default account data has no name, so a role name may still be set.
		player.UpdateData(new DB_ACCOUNT_DATA());
		RESULT Name(string n) { return CheckActionTask.Check(player, new C2B_CreateRole() { pName = n }); }
		Assert.Equal(RESULT.OK, Name("戰士Rex"));
		Assert.Equal(RESULT.NAME_IS_NULL, Name(""));
		Assert.Equal(RESULT.FILTER_WORD, Name("xdamnx"));
		// An underscore is outside the allowed letters, digits and Chinese characters.
		Assert.Equal(RESULT.FAIL_NOT_ENG_NUM_CHI, Name("Rex_01"));
		Assert.Equal(RESULT.OK, Name("戰士戰士戰士戰士"));           // 8 wide characters: width 16
		// Adding one narrow character brings the width to 17, one past the 16 limit.
		Assert.Equal(RESULT.FAIL_MAX_CHAR_NAME, Name("戰士戰士戰士戰士a"));
		// Once the account has a name, any other name is refused.
		player.GetAccountData.pName = "Rex";
		Assert.Equal(RESULT.FAIL_ROLE_CAN_NOT_SET_NAME, Name("Other"));
	}
}
