/*
 * Tests the friend window's three tabs in two ways. Most tests drive the running game through
 * GameSession text commands ("click", "type", "wait"), then check the printed screen from Show,
 * the tip text returned by CloseTip and the client's records in GData.g_PlayerData. One test logs
 * a second guest in on its own socket, so the two players can invite each other. The last four
 * tests skip the UI and call CheckActionTask.Check on a PlayerDataCache built in memory. Every UI
 * test starts from Open, and row buttons are reached through Row, which gives rows the names used
 * in the click paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using DEFINE;
using GameServerStandIn;
using SYRIVO.CSBase;
using SYRIVO.Network;
using SYRIVO.Network.Protocols;
using UnityEngine;
using Xunit;

// The friend jobs (FriendWnd's three tabs) against the server stand-in, whose other players Aria, Boris, Chen and
// Dana have invited every new player and Elio and Fumi are suggested; each accepts an invitation at once and sends
// a new friend a gift.
public class FriendTests
{
	// A new guest on the main screen with the friend window open. The skipped tutorial shows its prompt again (its
	// skip reply restarts BeginerWnd): closed here so it does not take the dialog clicks.
	static GameSession Open()
	{
		var game = new GameSession();
		// The guest's name Abc01 is the one InvitingByNameSearchesTheName searches for to get the
		// self-invitation refusal.
		game.LoginAsGuest("Abc01");
		GeneralWnd<BeginerWnd>.DestroyWnd();
		GeneralWnd<YesNoWnd>.DestroyWnd();
		// Every UI step here ends with "wait 1", so the window's reply has come in before the test
		// reads the screen or the records.
		game.Do("click m_FriendBtn", "wait 1");
		return game;
	}

	// The list row showing pName, named after it for the text player's paths (rows share one name).
	static string Row(string pName)
	{
		// Both grids are scanned, so a row on any tab can be found. Every row whose labels include
		// pName is renamed to pName. If no row shows the name, nothing is renamed, and the
		// returned path does not lead to a row.
		FriendWnd wnd = GeneralWnd<FriendWnd>.g_Self;
		foreach (Transform grid in new[] { wnd.m_Grid13.transform, wnd.m_Grid2.transform })
			for (int i = 0; i < grid.childCount; i++)
				if (grid.GetChild(i).GetComponentsInChildren<UILabel>().Any(r => r.text == pName))
					grid.GetChild(i).gameObject.name = pName;
		return pName;
	}

	static void Click(GameSession game, string pName, string pButton)
	{
		// For example, Click(game, "Aria", "m_YesBtn") sends "click Aria/m_YesBtn". Row is called
		// again on each click, because a row rebuilt after a reply has the shared name again.
		game.Do("click " + Row(pName) + "/" + pButton, "wait 1");
	}

	static string Search(GameSession game, string pName)
	{
		// The search box only exists on the suggestions tab, so callers open that tab first. The
		// tip shown for the search is closed, and its text is returned for the assertion.
		game.Do("type m_SearchName " + pName, "click m_SearchEnterBtn");
		return game.CloseTip();
	}

	static void OpenSuggestions(GameSession game)
	{
		game.Do("click m_PageSprite1");
		// The test waits until at least one suggested player has arrived, so later row clicks and
		// Show calls find the list filled.
		game.WaitUntil(() => GData.g_PlayerData.GetFriendRandomDatas().Length > 0, 300);
	}

	// The client's FRIEND_FLAG bits for that player, or -1 without a record.
	static int Flag(string pName)
	{
		DB_FRIEND_DATA data = GData.g_PlayerData.GetFriendDatas().FirstOrDefault(r => r.pName == pName);
		// Returning -1 lets callers wait for a removed record with Flag(name) < 0.
		return data == null ? -1 : data.nFlag;
	}

	static void AcceptAriaAndBoris(GameSession game)
	{
		// Tab 2 holds the invitations. Each tip is closed before the next click so it does not
		// take that click.
		game.Do("click m_PageSprite2", "wait 1");
		Click(game, "Aria", "m_YesBtn");
		game.CloseTip();
		Click(game, "Boris", "m_YesBtn");
		game.CloseTip();
		game.Do("click m_PageSprite0");
		// Back on tab 0, the friend list asks for a refresh now that there are friends. The
		// non-zero lRefreshLoginTime marks that the reply has come in.
		game.WaitUntil(() => GData.g_PlayerData.GetAccountData.lRefreshLoginTime != 0, 300);
	}

	[Fact]
	public void FriendListRefreshesWithFriendsOncePerHour()
	{
		using (var game = Open())
		{
			string screen = game.Show();
			Assert.Contains("m_TipLabel \"Friends 0/50\"", screen);
			Assert.DoesNotContain("m_SearchEnterBtn", screen);   // the search box belongs to the suggestions tab
			// A zero refresh time means the list did not ask the server while there were no
			// friends.
			Assert.Equal(0, GData.g_PlayerData.GetAccountData.lRefreshLoginTime);   // no friend: nothing asked

			AcceptAriaAndBoris(game);
			screen = game.Show();
			Assert.Contains("m_TipLabel \"Friends 2/50\"", screen);
			Assert.Contains("m_FriendName \"Aria\"", screen);
			Assert.Contains("m_LastPlayTime \"5 minutes ago\"", screen);
			Assert.Contains("m_LastPlayTime \"3 hours ago\"", screen);
			long lRefreshed = GData.g_PlayerData.GetAccountData.lRefreshLoginTime;
			Assert.NotEqual(0, lRefreshed);

			// Leaving the tab and coming back within the hour must not ask again, so the stored
			// refresh time stays the same.
			game.Do("click m_PageSprite1", "wait 1", "click m_PageSprite0", "wait 2");
			Assert.Equal(lRefreshed, GData.g_PlayerData.GetAccountData.lRefreshLoginTime);
		}
	}

	[Fact]
	public void SuggestionsRefreshOncePerHour()
	{
		using (var game = Open())
		{
			OpenSuggestions(game);
			string screen = game.Show();
			// The two suggested players, Elio and Fumi, fill 2 of the 10 places.
			Assert.Contains("m_TipLabel \"Suggestions 2/10\"", screen);
			Assert.Contains("m_RandomName \"Elio\"", screen);
			Assert.Contains("m_RandomName \"Fumi\"", screen);
			Assert.Contains("m_SearchEnterBtn [click]", screen);
			long lRefreshed = GData.g_PlayerData.GetAccountData.lRefreshFriendRandomTime;
			Assert.NotEqual(0, lRefreshed);

			game.Do("click m_PageSprite0", "wait 1", "click m_PageSprite1", "wait 2");
			Assert.Equal(lRefreshed, GData.g_PlayerData.GetAccountData.lRefreshFriendRandomTime);
			Assert.Equal(2, GData.g_PlayerData.GetFriendRandomDatas().Length);
		}
	}

	[Fact]
	public void InvitingByNameSearchesTheName()
	{
		using (var game = Open())
		{
			OpenSuggestions(game);
			Assert.Equal("You cannot invite yourself.", Search(game, "Abc01"));
			Assert.Equal("Player Nobody was not found.", Search(game, "Nobody"));
			Assert.Equal("Invitation sent to Elio.", Search(game, "Elio"));
			Assert.Equal("Invitation sent to Fumi.", Search(game, "Fumi"));
			// Elio accepted the first invitation at once, so a second search is refused.
			Assert.Equal("Elio is already your friend.", Search(game, "Elio"));
			// Fumi's record has FRIEND set and also GIFT_GET, since the new friend's gift is
			// waiting.
			Assert.Equal((int)(FRIEND_FLAG.FRIEND | FRIEND_FLAG.GIFT_GET), Flag("Fumi"));
		}
	}

	[Fact]
	public void InvitingSuggestedPlayers()
	{
		using (var game = Open())
		{
			OpenSuggestions(game);
			Click(game, "Elio", "m_InviteBtn");
			Assert.Equal("Invitation sent to Elio.", game.CloseTip());
			// An invited player's row leaves the suggestions, and the record turns into a friend.
			Assert.DoesNotContain("m_RandomName \"Elio\"", game.Show());
			Assert.True(Flag("Elio").IsFlag((int)FRIEND_FLAG.FRIEND));

			// Searching for Fumi first makes Fumi a friend. The row button is then refused, and
			// Fumi's row stays in the list.
			Search(game, "Fumi");
			Click(game, "Fumi", "m_InviteBtn");
			Assert.Equal("Fumi is already your friend.", game.CloseTip());
			Assert.Contains("m_RandomName \"Fumi\"", game.Show());
		}
	}

	[Fact]
	public void AcceptingInvitations()
	{
		using (var game = Open())
		{
			// The red point on the main screen is lit at login by the invitations waiting for the
			// new guest.
			Assert.True(GeneralWnd<MainWnd>.g_Self.m_FriendRedPoint.activeSelf);
			OpenSuggestions(game);
			Search(game, "Chen");   // Chen accepts at once; Chen's own invitation stays
			game.Do("click m_PageSprite2", "wait 1");
			// The four invitations are Aria's, Boris's, Chen's and Dana's.
			Assert.Contains("m_TipLabel \"Invitations 4/15\"", game.Show());

			Click(game, "Aria", "m_YesBtn");
			Assert.Equal("Aria is now your friend.", game.CloseTip());
			Click(game, "Boris", "m_YesBtn");
			Assert.Equal("Boris is now your friend.", game.CloseTip());
			Click(game, "Chen", "m_YesBtn");
			Assert.Equal("Chen is already your friend.", game.CloseTip());

			string screen = game.Show();
			// Four minus Aria's and Boris's leaves 2: Dana's, and Chen's, which the refused
			// acceptance did not remove. That makes three friends: Aria, Boris and Chen.
			Assert.Contains("m_TipLabel \"Invitations 2/15\"", screen);
			Assert.DoesNotContain("m_InviteName \"Aria\"", screen);
			Assert.Equal(3, GData.g_PlayerData.GetFriendNum);
			Assert.Equal((int)(FRIEND_FLAG.FRIEND | FRIEND_FLAG.GIFT_GET), Flag("Boris"));
		}
	}

	[Fact]
	public void DecliningInvitations()
	{
		using (var game = Open())
		{
			OpenSuggestions(game);
			Search(game, "Chen");
			game.Do("click m_PageSprite2", "wait 1");
			Click(game, "Dana", "m_NoBtn");
			// Declining Dana, who is not a friend, removes the whole record.
			game.WaitUntil(() => Flag("Dana") < 0, 300);
			Click(game, "Chen", "m_NoBtn");   // the invitation goes, the friend stays
			// The wait ends once Chen's flags have moved off the FRIEND, INVITE and GIFT_GET set.
			// The next line then checks that only INVITE was cleared.
			game.WaitUntil(() => Flag("Chen") != (int)(FRIEND_FLAG.FRIEND | FRIEND_FLAG.INVITE | FRIEND_FLAG.GIFT_GET), 300);
			Assert.Equal((int)(FRIEND_FLAG.FRIEND | FRIEND_FLAG.GIFT_GET), Flag("Chen"));

			// The first click's Row call has already named the row Boris, so the second click can
			// use the path directly.
			game.Do("click " + Row("Boris") + "/m_NoBtn", "click Boris/m_NoBtn");   // twice before the reply
			Assert.Equal("This invitation no longer exists.", game.CloseTip());
			string screen = game.Show();
			// Only Aria's invitation is left after Dana, Chen and Boris were declined.
			Assert.Contains("m_TipLabel \"Invitations 1/15\"", screen);
			Assert.Contains("m_InviteName \"Aria\"", screen);
		}
	}

	[Fact]
	public void DeletingFriends()
	{
		using (var game = Open())
		{
			AcceptAriaAndBoris(game);
			Click(game, "Aria", "m_DeleteBtn");
			// Two confirmation dialogs are now open for Aria. The first OK removes her, and the
			// second OK then meets a player who is no longer a friend.
			game.Do("click Aria/m_DeleteBtn");   // a second confirmation for the same friend
			Assert.Contains("m_Comment \"Remove Aria from your friends?\"", game.Show());
			game.Do("click m_OKEvent");
			game.WaitUntil(() => Flag("Aria") < 0, 300);
			game.Do("click m_OKEvent");
			Assert.Equal("That player is not your friend.", game.CloseTip());

			Click(game, "Boris", "m_DeleteBtn");
			game.Do("click m_OKEvent");
			game.WaitUntil(() => Flag("Boris") < 0, 300);
			string screen = game.Show();
			Assert.Contains("m_TipLabel \"Friends 0/50\"", screen);
			Assert.DoesNotContain("m_SearchEnterBtn", screen);   // the search box belongs to the suggestions tab
			Assert.Equal(-1, Flag("Boris"));
		}
	}

	[Fact]
	public void SendingGifts()
	{
		using (var game = Open())
		{
			AcceptAriaAndBoris(game);
			Assert.Contains("m_GiftBtn sprite=154", game.Show());
			Click(game, "Aria", "m_GiftBtn");
			Assert.Equal("Gift sent to Aria.", game.CloseTip());
			Click(game, "Boris", "m_GiftBtn");
			Assert.Equal("Gift sent to Boris.", game.CloseTip());
			Assert.True(Flag("Boris").IsFlag((int)FRIEND_FLAG.GIFT_SEND));
			// Zero means no friend is left to send a gift to today.
			Assert.Equal(0, GData.g_PlayerData.Get_SendFriendGiftNum());
			Assert.DoesNotContain("m_GiftBtn sprite=154", game.Show());   // both now collect Aria's and Boris's gifts
		}
	}

	[Fact]
	public void ReceivingGifts()
	{
		using (var game = Open())
		{
			AcceptAriaAndBoris(game);
			// The first click on the gift button sends a gift. Aria's gift is waiting too, so the
			// second click tries to receive it.
			Click(game, "Aria", "m_GiftBtn");
			game.CloseTip();
			Click(game, "Aria", "m_GiftBtn");
			// The guest's AP is still full, so receiving is refused and Aria's gift stays.
			Assert.Equal("You do not need AP now.", game.CloseTip());

			game.SpendAP(5);
			Click(game, "Aria", "m_GiftBtn");
			Assert.Equal("Received 1 AP from Aria.", game.CloseTip());
			// Five AP spent and one received leaves MaxAP - 4.
			Assert.Equal(GData.g_PlayerData.MaxAP - 4, GData.g_PlayerData.GetAP());
			Assert.False(Flag("Aria").IsFlag((int)FRIEND_FLAG.GIFT_GET));
			Click(game, "Boris", "m_GiftBtn");
			game.CloseTip();
			Click(game, "Boris", "m_GiftBtn");
			Assert.Equal("Received 1 AP from Boris.", game.CloseTip());
			// Both waiting gifts have been received, so none is left to receive.
			Assert.Equal(0, GData.g_PlayerData.Get_GetFriendGiftNum());
			Assert.DoesNotContain("m_GiftBtn sprite=", game.Show());   // both buttons are spent for today
		}
	}

	[Fact]
	public void SendingAndReceivingAllGifts()
	{
		using (var game = Open())
		{
			AcceptAriaAndBoris(game);
			game.Do("click m_AutoGiftBtn");
			// Both gifts are sent, but none is received while AP is full. That leaves both of the
			// friends' gifts waiting, as the next line checks.
			Assert.Equal("Gifts exchanged. You got 0 AP.", game.CloseTip());
			Assert.Equal(2, GData.g_PlayerData.Get_GetFriendGiftNum());
			game.Do("click m_AutoGiftBtn");
			// Nothing is left to send, and with full AP the waiting gifts are refused again.
			Assert.Equal("Your AP is full, gifts were not received.", game.CloseTip());

			game.SpendAP(5);
			game.Do("click m_AutoGiftBtn");
			Assert.Equal("Gifts exchanged. You got 2 AP.", game.CloseTip());
			// Five AP spent and both gifts received leaves MaxAP - 3.
			Assert.Equal(GData.g_PlayerData.MaxAP - 3, GData.g_PlayerData.GetAP());
			game.Do("click m_AutoGiftBtn");
			Assert.Equal("No gifts to send or receive.", game.CloseTip());
		}
	}

	[Fact]
	public void FriendBattleIsNotAvailable()
	{
		using (var game = Open())
		{
			AcceptAriaAndBoris(game);
			Click(game, "Aria", "m_BattleBtn");
			Assert.Equal("Friend battles are not available yet.", game.CloseTip());
			Click(game, "Boris", "m_BattleBtn");
			Assert.Equal("Friend battles are not available yet.", game.CloseTip());
		}
	}

	// Another guest logged in on its own connection: its pushes are kept in pushes, pumped by Pump.
	static CommunicationBase Guest(GameSession game, string pName, List<object> pushes)
	{
		var received = new ProtocolReceived();
		// The private m_nPort field of the game's Server is read by reflection, so the second
		// guest connects to the same port.
		var c = new CommunicationBase(new TcpClient("127.0.0.1", (int)typeof(Server).GetField("m_nPort", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.Server)), received);
		// Login runs as a chain of handlers. C2M_Login is answered with a key, the key is sent in
		// C2B_Login, the client-login reply leads to C2B_CreateRole under pName, and the created
		// role lands in pushes. Later Friend_Update pushes follow it there.
		received.OnM2C_LoginReceived += (e, p) => c.Send(new C2B_Login() { lKey = p.lKey });
		received.OnB2C_ClientLoginReceived += (e, p) => c.Send(new C2B_CreateRole() { pName = pName });
		received.OnB2C_CreateRoleReceived += (e, p) => pushes.Add(p);
		received.OnFriend_UpdateReceived += (e, p) => pushes.Add(p);
		c.Send(new C2M_Login() { nLoginType = 1 });
		// The guest is ready once one push, its created role, has arrived.
		Pump(c, pushes, 1);
		return c;
	}

	static void Pump(CommunicationBase c, List<object> pushes, int nCount)
	{
		// Pump makes at most 2000 receive attempts and sleeps 1 ms only when no message came. If
		// the count is not reached by then, it returns without an error, and the caller's
		// assertions or pushes index meet the shortfall.
		for (int i = 0; i < 2000 && pushes.Count < nCount; i++)
		{
			if (c.ReceiveMsg() == null)
				Thread.Sleep(1);
		}
	}

	[Fact]
	public void TwoLoggedInGuestsSeeAndBefriendEachOther()
	{
		using (var game = Open())
		{
			var pushes = new List<object>();
			CommunicationBase other = Guest(game, "Zed01", pushes);
			OpenSuggestions(game);
			// The logged-in guest is offered as a suggestion next to the server's own players.
			Assert.Contains("m_RandomName \"Zed01\"", game.Show());

			Assert.Equal("Invitation sent to Zed01.", Search(game, "Zed01"));
			// Index 0 holds Zed01's created role, and index 1 holds the invitation from Abc01.
			Pump(other, pushes, 2);
			DB_FRIEND_DATA invite = ((Friend_Update)pushes[1]).updateFriend;
			Assert.Equal("Abc01", invite.pName);
			Assert.Equal((int)FRIEND_FLAG.INVITE, invite.nFlag);
			Assert.Equal("An invitation was already sent to Zed01.", Search(game, "Zed01"));

			// Zed01 does not answer by itself. The test accepts for it with the invitation's
			// lFriendAID.
			other.Send(new C2B_FriendInviteAllow() { lFriendAid = invite.lFriendAID });
			game.WaitUntil(() => Flag("Zed01") == (int)FRIEND_FLAG.FRIEND, 300);
			// The flags are FRIEND alone. Unlike the server's own players, Zed01 sends no gift.
			Assert.Equal((int)FRIEND_FLAG.FRIEND, Flag("Zed01"));
			other.DisConnect();
		}
	}

	static PlayerDataCache Cache(params DB_FRIEND_DATA[] friends)
	{
		// The account is AID 1, named "Me". That makes the checks below count "Me" and lFriendAid
		// 1 as the player's own self.
		var cache = new PlayerDataCache() { m_AccountData = new DB_ACCOUNT_DATA() { lAID = 1, pName = "Me" } };
		cache.LoadData(friends);
		return cache;
	}

	static DB_FRIEND_DATA Data(long lAID, string pName, FRIEND_FLAG eFlag)
	{
		return new DB_FRIEND_DATA() { lFriendAID = lAID, pName = pName, nFlag = (int)eFlag };
	}

	[Fact]
	public void InvitationChecksRefuseSelfFriendsMissingInvitationsAndFullLists()
	{
		PlayerDataCache cache = Cache(Data(2, "Ann", FRIEND_FLAG.FRIEND), Data(3, "Cid", FRIEND_FLAG.INVITE), Data(4, "Dot", FRIEND_FLAG.FRIEND | FRIEND_FLAG.INVITE));
		cache.UpdateData(new FRIEND_RANDOM_DATA() { lFriendAID = 5, pName = "Eve" }, new FRIEND_RANDOM_DATA() { lFriendAID = 2, pName = "Ann" });
		Func<string, RESULT> search = n => CheckActionTask.Check(cache, new C2B_FriendNameSearch() { pName = n });
		Assert.Equal(RESULT.FAIL_NULL_WORD, search(""));
		Assert.Equal(RESULT.FAIL_FRIEND_SEARCH_SELF, search("Me"));
		Assert.Equal(RESULT.FAIL_FRIEND_ALREADY_IS_MY_FRIEND, search("Ann"));
		// Cid's record has only INVITE, with no FRIEND, so searching for Cid is allowed.
		Assert.Equal(RESULT.SUCCESS, search("Cid"));
		Assert.Equal(RESULT.FAIL_MAX_CHAR_NAME, search("Abcdefghijklmnopq"));

		// Only an AID in the current random list passes: Eve (5) is found, while 6 is not.
		Assert.Equal(RESULT.PASSED, CheckActionTask.Check(cache, new C2B_FriendRandomInvite() { lFriendAid = 5, pName = "Eve" }));
		Assert.Equal(RESULT.FAIL_FRIEND_ALREADY_IS_MY_FRIEND, CheckActionTask.Check(cache, new C2B_FriendRandomInvite() { lFriendAid = 2, pName = "Ann" }));
		Assert.Equal(RESULT.FAIL_FRIEND_CANT_FIND, CheckActionTask.Check(cache, new C2B_FriendRandomInvite() { lFriendAid = 6 }));
		Assert.Equal(RESULT.FAIL_FRIEND_SEARCH_SELF, CheckActionTask.Check(cache, new C2B_FriendRandomInvite() { lFriendAid = 1 }));

		Assert.Equal(RESULT.PASSED, CheckActionTask.Check(cache, new C2B_FriendInviteAllow() { lFriendAid = 3 }));
		// Accepting needs INVITE without FRIEND. Dot has both flags and Ann has no INVITE, so both
		// are refused.
		Assert.Equal(RESULT.FAIL_FRIEND_ALREADY_IS_MY_FRIEND, CheckActionTask.Check(cache, new C2B_FriendInviteAllow() { lFriendAid = 4 }));
		Assert.Equal(RESULT.FAIL_FRIEND_CANT_FIND, CheckActionTask.Check(cache, new C2B_FriendInviteAllow() { lFriendAid = 2 }));
		Assert.Equal(RESULT.PASSED, CheckActionTask.Check(cache, new C2B_FriendInviteDelete() { lFriendAid = 4 }));
		Assert.Equal(RESULT.FAIL_FRIEND_CANT_FIND, CheckActionTask.Check(cache, new C2B_FriendInviteDelete() { lFriendAid = 2 }));
		Assert.Equal(RESULT.PASSED, CheckActionTask.Check(cache, new C2B_FriendDelete() { lFriendAid = 4 }));
		Assert.Equal(RESULT.FAIL_FRIEND_NOT_MY_FRIEND, CheckActionTask.Check(cache, new C2B_FriendDelete() { lFriendAid = 3 }));

		// 50 friends stop the search, the acceptance and the suggestions; one fewer passes.
		cache.UpdateData(Enumerable.Range(10, 47).Select(r => Data(r, "F" + r, FRIEND_FLAG.FRIEND)).ToArray());
		// Ann and Dot already have FRIEND, and the 47 new records (AIDs 10 to 56) make 49. F70
		// below brings the count to 50.
		Assert.Equal(RESULT.SUCCESS, search("Cid"));
		Assert.Equal(RESULT.PASSED, CheckActionTask.Check(cache, new C2B_FriendInviteAllow() { lFriendAid = 3 }));
		cache.UpdateData(Data(70, "F70", FRIEND_FLAG.FRIEND));
		Assert.Equal(RESULT.FAIL_FRIEND_INVITE_MAX_COUNT, search("Cid"));
		Assert.Equal(RESULT.FAIL_FRIEND_INVITE_MAX_COUNT, CheckActionTask.Check(cache, new C2B_FriendInviteAllow() { lFriendAid = 3 }));
		Assert.Equal(RESULT.FAIL_FRIEND_REFRESH_MAX_COUNT, CheckActionTask.Check(cache, new C2B_FriendRandomRefresh()));
	}

	[Fact]
	public void RefreshChecksWaitAnHourAfterTheLastRefresh()
	{
		PlayerDataCache cache = Cache();
		// With no friends, a friend-list refresh is refused.
		Assert.Equal(RESULT.FAIL_FRIEND_NULL_IN_FRIENDS, CheckActionTask.Check(cache, new C2B_FriendRefresh()));
		cache.UpdateData(Data(2, "Ann", FRIEND_FLAG.FRIEND));
		// The times are set one second on each side of an hour ago. The second of margin keeps the
		// result from depending on the time that passes between these lines and the checks.
		long lHourAgo = DateTime.Now.Ticks - TimeSpan.TicksPerHour;
		cache.UpdateRefreshLoginTime(lHourAgo - TimeSpan.TicksPerSecond);
		cache.UpdateRefreshFriendRandomTime(lHourAgo - TimeSpan.TicksPerSecond);
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(cache, new C2B_FriendRefresh()));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(cache, new C2B_FriendRandomRefresh()));
		cache.UpdateRefreshLoginTime(lHourAgo + TimeSpan.TicksPerSecond);
		cache.UpdateRefreshFriendRandomTime(lHourAgo + TimeSpan.TicksPerSecond);
		// Within the hour, the friend refresh returns the same code as having no friends, and the
		// suggestion refresh returns REFRESH_MAX_COUNT.
		Assert.Equal(RESULT.FAIL_FRIEND_NULL_IN_FRIENDS, CheckActionTask.Check(cache, new C2B_FriendRefresh()));
		Assert.Equal(RESULT.FAIL_FRIEND_REFRESH_MAX_COUNT, CheckActionTask.Check(cache, new C2B_FriendRandomRefresh()));
	}

	[Fact]
	public void GiftChecksNeedAFriendAGiftAndRoomForAP()
	{
		PlayerDataCache cache = Cache(Data(2, "Ann", FRIEND_FLAG.FRIEND | FRIEND_FLAG.GIFT_GET), Data(3, "Bo", FRIEND_FLAG.FRIEND | FRIEND_FLAG.GIFT_SEND),
			Data(4, "Cid", FRIEND_FLAG.INVITE | FRIEND_FLAG.GIFT_GET));
		Assert.Equal(RESULT.PASSED, CheckActionTask.Check(cache, new C2B_FriendGiftSend() { lFriendAid = 2 }));
		Assert.Equal(RESULT.FAIL_FRIEND_ALREADY_SENT_GIFT, CheckActionTask.Check(cache, new C2B_FriendGiftSend() { lFriendAid = 3 }));
		Assert.Equal(RESULT.FAIL_FRIEND_NOT_MY_FRIEND, CheckActionTask.Check(cache, new C2B_FriendGiftSend() { lFriendAid = 4 }));
		// Each count is 1. Ann is the only friend with GIFT_GET, and Ann is also the only friend
		// without GIFT_SEND. Cid's GIFT_GET does not count, as Cid is not a friend.
		Assert.Equal(1, cache.Get_GetFriendGiftNum());
		Assert.Equal(1, cache.Get_SendFriendGiftNum());

		// With lFullAPTime left at its default, the check treats AP as full.
		Assert.Equal(RESULT.FAIL_FRIEND_MAX_AP, CheckActionTask.Check(cache, new C2B_FriendGiftGet() { lFriendAid = 2 }));
		cache.m_AccountData.lFullAPTime = DateTime.Now.Ticks + TimeSpan.TicksPerMinute;   // one point short
		Assert.Equal(RESULT.PASSED, CheckActionTask.Check(cache, new C2B_FriendGiftGet() { lFriendAid = 2 }));
		Assert.Equal(RESULT.FAIL_FRIEND_NO_GIFT_WAIT_RECEIVE, CheckActionTask.Check(cache, new C2B_FriendGiftGet() { lFriendAid = 3 }));
		Assert.Equal(RESULT.FAIL_FRIEND_NOT_MY_FRIEND, CheckActionTask.Check(cache, new C2B_FriendGiftGet() { lFriendAid = 4 }));

		var auto = new C2B_FriendGiftAuto();
		// Only these four argument sets are checked. Their tip texts in
		// SendingAndReceivingAllGifts are the in-game side of the two failure codes.
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(0, 0, 1, auto));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(1, 1, 0, auto));
		Assert.Equal(RESULT.FAIL_FRIEND_AUTO_MAX_AP, CheckActionTask.Check(0, 1, 0, auto));
		Assert.Equal(RESULT.FAIL_FRIEND_AUTO_NO_GIFT, CheckActionTask.Check(1, 0, 0, auto));
	}

	[Fact]
	public void FriendInvitationsRandomPlayersAndRemovalsUpdateTheRecords()
	{
		PlayerDataCache cache = Cache(Data(2, "Ann", FRIEND_FLAG.FRIEND | FRIEND_FLAG.GIFT_SEND), Data(3, "Cid", FRIEND_FLAG.INVITE), Data(4, "Dot", FRIEND_FLAG.GIFT_SEND));
		// The invite list holds only Cid, the one record with INVITE.
		Assert.Equal(new[] { "Cid" }, cache.GetFriendInviteList().Select(r => r.pName));
		cache.UpdateData(new FRIEND_RANDOM_DATA() { lFriendAID = 5 }, new FRIEND_RANDOM_DATA() { lFriendAID = 6 });
		cache.UpdateData(new FRIEND_RANDOM_DATA() { lFriendAID = 7 });
		// Each random UpdateData replaces the whole list, so 5 and 6 are gone once 7 is loaded.
		Assert.Equal(new long[] { 7 }, cache.GetFriendRandomDatas().Select(r => r.lFriendAID));
		cache.RemoveFriendRandom(7);
		Assert.Empty(cache.GetFriendRandomDatas());

		cache.RemoveFriend(cache.GetFriend(2));
		// Removing Ann leaves 0 friends. Dot has GIFT_SEND but no FRIEND, so Dot is not counted.
		Assert.Equal(0, cache.GetFriendNum);
	}
}
