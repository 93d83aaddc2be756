/*
 * Drives a logged-in guest GameSession through the coin store, the MyCard store, the AP window and
 * the activity board by clicking named UI paths. After each step it compares the text dump of the
 * screen and the shared GData.g_PlayerData cache with expected values. Some steps send protocol
 * packets straight through TalvoviaTool.Send to reach server refusals that the UI would not offer.
 * The last three tests skip the session: they call CheckActionTask.Check on a hand-built
 * PlayerDataCache after GameSession.ReadTables. Payment tests flip the static
 * AndroidJavaObject.TestPaid flag and the cash mode, and restore them in finally blocks so later
 * tests see the defaults.
 */
using System;
using System.Linq;
using DEFINE;
using SYRIVO.Network.Protocols;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// DateTime ticks are 100 ns each, so this span is 180 seconds. ReadTablesAndPlayer sets
	/// lFullAPTime 60 of these spans ahead of now, and at that distance the checks accept a 60 AP
	/// refill. At 59 spans ahead they refuse it as over the AP cap.
	/// </summary>
	const long AP_TICKS = 1800000000L;

	// Back on the main screen (from the item window) today's login counts; its first step gives 2 Field Rations
	// (returns those now held). The board opens the activity its rotating banner shows: the day login is picked.
	static int ClaimDayLoginStep(GameSession game)
	{
		// The count is read before anything happens so the claim can be confirmed as a rise of
		// exactly 2.
		int nRations = GData.g_PlayerData.GetItemNum(110001);
		// Activity records arrive after login, and the waits below dereference GetActivity(1), so
		// the record must be present first.
		game.WaitUntil(() => GData.g_PlayerData.GetActivity(1) != null);
		game.Do("click m_ItemBtn/m_EventBtn", "wait 2", "click ReturnBtn(Clone)");
		// Step 2 shows the server has counted today's login; only then is the first task
		// claimable.
		game.WaitUntil(() => GData.g_PlayerData.GetActivity(1).nStep == 2);
		// The first ActivityTaskObj button claims step 0 of the day login.
		game.Do("wait 1", "click m_BoardBtn/m_EventBtn", "wait 1", "click ActivityObj(Clone)/m_EventBtn", "wait 1", "click ActivityTaskObj(Clone)/m_EventBtn");
		game.WaitUntil(() => GData.g_PlayerData.GetItemNum(110001) == nRations + 2);
		game.Do("click ActivityWnd(Clone)/m_CloseBtn", "wait 1");
		// Returns the computed count instead of reading it again, so callers get the value the
		// wait confirmed.
		return nRations + 2;
	}

	[Fact]
	public void StoreCoinPacksEndUnpaidAndOnlyATestPaidPackAddsItsCoinsAndTopUp()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest();
			// This is the baseline; every unpaid attempt below must leave it unchanged.
			int nCoins = GData.g_PlayerData.GetPoint();
			string screen = game.Do("click m_BuyCoinBtn", "wait 1", "show");
			// The trailing space shows an empty bonus part for the first pack, while the fourth
			// pack adds 200.
			Assert.Contains("BuyCoinObj(Clone)/m_Value \"60 coins \"", screen);
			Assert.Contains("BuyCoinObj(Clone)#4/m_Value \"1450 coins +200\"", screen);
			Transform grid = BuyCoinWnd.g_Self.m_Grid.transform;
			game.Do("click BuyCoinObj(Clone)/m_Button");
			// The plain path form names only the first clone, so the fourth pack is clicked
			// through grid child 3.
			game.Click(grid.GetChild(3).GetComponent<BuyCoinObj>().m_Button);
			// Sends a purchase packet past the UI with a receipt token the server cannot verify;
			// the next lines check its refusal tip.
			TalvoviaTool.Send(new C2B_BuyPoint() { uPointID = 12, pToken = "no-receipt" });
			screen = game.WaitFor("TipWnd(Clone)");
			Assert.Contains("TipWnd(Clone)/m_Comment \"Data error. Please try again.\"", screen);
			// No GetTipWnd means no reward was shown for any of the three attempts.
			Assert.DoesNotContain("GetTipWnd", screen);
			Assert.Equal(nCoins, GData.g_PlayerData.GetPoint());

			// Switches test payment on at both client and server; the finally clears the static
			// client flag even when the wait times out.
			AndroidJavaObject.TestPaid = game.Server.m_bTestPaid = true;
			try
			{
				// Grid child 1 is the second pack; its grant of 360 is checked below.
				game.Click(grid.GetChild(1).GetComponent<BuyCoinObj>().m_Button);
				screen = game.WaitFor("GetTipObj");
			}
			finally
			{
				AndroidJavaObject.TestPaid = false;
			}
			Assert.Contains("GetTipObj(Clone)/m_GetCount \"x360\"", screen);
			Assert.Contains("m_MainPoint \"" + (nCoins + 360) + "\"", screen);
			Assert.DoesNotContain("LoadingWnd", screen);
			// The top-up activity counts 330, not the 360 granted, and moves to step 2.
			Assert.Equal(330f, GData.g_PlayerData.GetActivity(2).fTarNum1);
			Assert.Equal(2, GData.g_PlayerData.GetActivity(2).nStep);
		}
	}

	[Fact]
	public void MyCardPacksGetAnAuthCodeButEveryPaymentEndsUnpaid()
	{
		// The cash mode is static, so the finally below resets it to NORMAL for the tests that
		// follow.
		Launcher.g_CashMode = GameMainObj.CASH_MODE.MYCARD;
		try
		{
			using (var game = new GameSession())
			{
				game.LoginAsGuest();
				int nCoins = GData.g_PlayerData.GetPoint();
				string screen = game.Do("click m_MyCardBtn", "wait 1", "show");
				Assert.Contains("BuyCoinObj(Clone)#2/m_Value \"500 coins +50\"", screen);
				// Without the test flag, the first pack ends with the not-available tip and no
				// loading overlay left open.
				game.Do("click BuyCoinObj(Clone)/m_Button");
				screen = game.WaitFor("TipWnd(Clone)");
				Assert.Contains("TipWnd(Clone)/m_Comment \"MyCard payment is not available.\"", screen);
				Assert.DoesNotContain("LoadingWnd", screen);

				// Only the client flag is set here, not game.Server.m_bTestPaid, and the payment
				// still ends unpaid.
				AndroidJavaObject.TestPaid = true;
				try
				{
					// The third pack is reached through the grid because the path form only hits
					// the first clone.
					game.Click(MyCardCoinWnd.g_Self.m_Grid.GetChild(2).GetComponent<BuyCoinObj>().m_Button);
					screen = game.WaitFor("Payment failed");
				}
				finally
				{
					AndroidJavaObject.TestPaid = false;
				}
				Assert.Contains("TipWnd(Clone)/m_Comment \"Payment failed: 0 not paid\"", screen);
				Assert.DoesNotContain("LoadingWnd", screen);
				// Coins still match the baseline after both attempts.
				Assert.Equal(nCoins, GData.g_PlayerData.GetPoint());
			}
		}
		finally
		{
			Launcher.g_CashMode = GameMainObj.CASH_MODE.NORMAL;
		}
	}

	[Fact]
	public void ApWindowRefillsWithRationsAndWithCoinsUpToTheCap()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest();
			// Claiming the day login first gives the ration row a count to spend.
			int nRations = ClaimDayLoginStep(game);
			int nCoins = GData.g_PlayerData.GetPoint();
			string screen = game.Do("click m_BuyApBtn0", "wait 1", "show");
			Assert.Contains("ApWnd(Clone)/m_Title \"Restore AP\"", screen);
			// Takes the first four grid rows in display order: row 2 is the ration row whose count
			// label is checked, and row 3 is the 60 AP coin refill.
			ApItem[] rows = Enumerable.Range(0, 4).Select(i => ApWnd.g_Self.m_GridTransfrom.GetChild(i).GetComponent<ApItem>()).ToArray();
			Assert.Equal(new[] { "60 AP", "30 AP", "10 AP", "60 AP" }, rows.Select(r => r.AmountOfAp.text));
			Assert.Equal(nRations.ToString(), rows[2].ItemCount.text);

			// AP is full: both refills are refused by their checks.
			game.Click(rows[2].Btn);
			// SelectNumWnd confirms with its preset count, and the refusal comes back as a tip.
			screen = game.Do("wait 1", "click SelectNumWnd(Clone)/m_OKBtn", "wait 1", "show");
			Assert.Contains("TipWnd(Clone)/m_Comment \"Your AP would exceed the limit.\"", screen);
			game.Click(rows[3].Btn);
			Assert.Contains("m_Comment \"Spend 30 coins to restore 60 AP?\"", game.Do("wait 1", "show"));
			game.Click(YesNoWnd.g_Self.m_OKEvent);
			Assert.Contains("TipWnd(Clone)/m_Comment \"Your AP would exceed the limit.\"", game.Do("wait 1", "show"));

			// AP was full. After this spend, the 60 AP refill fits and brings AP back to 60, so
			// full is 60 here and this spend empties it.
			game.SpendAP(60);
			game.Click(rows[3].Btn);
			game.Do("wait 1");
			game.Click(YesNoWnd.g_Self.m_OKEvent);
			screen = game.WaitFor("Purchase complete.");
			Assert.Contains("TipWnd(Clone)/m_Comment \"Purchase complete.\"", screen);
			// A completed purchase closes the AP window.
			Assert.DoesNotContain("ApWnd(Clone)", screen);
			// The purchase cost 30 coins, as the confirmation text stated.
			Assert.Equal(nCoins - 30, GData.g_PlayerData.GetPoint());
			Assert.Equal(60, GData.g_PlayerData.GetAP());

			// Takes AP from 60 to 35, leaving room for two 10 AP rations: 35 + 10 + 10 = 55.
			game.SpendAP(25);
			game.Do("click m_BuyApBtn0", "wait 1");
			// The purchase closed the window, so the row is fetched again from the reopened grid.
			ApItem ration = ApWnd.g_Self.m_GridTransfrom.GetChild(2).GetComponent<ApItem>();
			for (int i = 1; i <= 2; i++)
			{
				game.Click(ration.Btn);
				game.Do("wait 1", "click SelectNumWnd(Clone)/m_OKBtn");
				// Waits for the count to fall by i, so the second click starts only after the
				// first use is applied.
				game.WaitUntil(() => GData.g_PlayerData.GetItemNum(110001) == nRations - i);
			}
			Assert.Equal(55, GData.g_PlayerData.GetAP());
			Assert.Equal(nRations - 2, GData.g_PlayerData.GetItemNum(110001));
			Assert.Equal((nRations - 2).ToString(), ration.ItemCount.text);
		}
	}

	[Fact]
	public void ActivitiesRefreshCountTodaysLoginAndPayAReachedStepOnce()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest();
			// Waiting on activity 2 ensures the whole list has arrived before it is read.
			game.WaitUntil(() => GData.g_PlayerData.GetActivity(2) != null);
			Assert.Equal(new uint[] { 1, 2 }, GData.g_PlayerData.GetActivityDatas().Select(r => r.uXID).OrderBy(r => r));
			// Today's login has not been counted yet at this point.
			Assert.Equal(0f, GData.g_PlayerData.GetActivity(1).fTarNum1);

			int nRations = ClaimDayLoginStep(game);
			DB_ACTIVITY_DATA login = GData.g_PlayerData.GetActivity(1);
			Assert.Equal(1f, login.fTarNum1);
			Assert.Equal(2, login.nStep);
			// lReceive 1 together with step 2 marks the first step as claimed.
			Assert.Equal(1L, login.lReceive);

			// The server refuses an unreached step and a second count today (the refused coin pack after them shows
			// when their replies are in); the records stay.
			TalvoviaTool.Send(new C2B_ReceiveActivity() { uXid = 1, nIndexStep = 1 });
			TalvoviaTool.Send(new C2B_UpdateDayLoginActivity() { uXIDs = new uint[] { 1 } });
			TalvoviaTool.Send(new C2B_BuyPoint() { uPointID = 11 });
			game.WaitFor("Data error");
			// Dismisses the tip, then reopens the board on the day-login activity for the asserts
			// below.
			string screen = game.Do("click TipWnd(Clone)/m_OKEvent", "click m_BoardBtn/m_EventBtn", "wait 1", "click ActivityObj(Clone)/m_EventBtn", "wait 1", "show");
			Assert.Equal(1f, GData.g_PlayerData.GetActivity(1).fTarNum1);
			Assert.Equal(1L, GData.g_PlayerData.GetActivity(1).lReceive);
			Assert.Equal(nRations, GData.g_PlayerData.GetItemNum(110001));
			Assert.Contains("ActivityObj(Clone)#2/Title \"Top-up Bonus\"", screen);
			Assert.Contains("ActivityTaskObj(Clone)#3/StepText \"Log in on 7 days\"", screen);

			// Claiming the claimed step again is refused by the check.
			screen = game.Do("click ActivityTaskObj(Clone)/m_EventBtn", "wait 1", "show");
			Assert.Contains("TipWnd(Clone)/m_Comment \"Data error. Please try again.\"", screen);
			Assert.Equal(nRations, GData.g_PlayerData.GetItemNum(110001));

			// Opens the second activity through its component, because the path form would hit the
			// first one.
			game.Click(ActivityWnd.g_Self.m_Grid_ActivityObj.GetChild(1).GetComponent<ActivityObj>().m_EventBtn);
			screen = game.Do("wait 1", "show");
			Assert.Contains("ActivityTaskObj(Clone)#2/StepText \"Buy 500 coins\"", screen);
			// The banner sprite follows the selected activity.
			Assert.Contains("m_Banner sprite=ResDATA/BANNER/banner:event_topup2", screen);

			screen = game.Do("click ActivityWnd(Clone)/m_CloseBtn", "click m_DailyGiftBtn", "wait 1", "show");
			// The title reads the current month from the clock, so the expected text is built the
			// same way.
			Assert.Contains("DailyGiftWnd(Clone)/m_Title \"Month " + DateTime.Now.Month + " sign-in rewards\"", screen);
		}
	}

	/// <summary>
	/// Every check test starts from this account: 30 coins, exactly the price of the 60 AP coin
	/// refill, and lFullAPTime 60 AP_TICKS ahead, exactly room for 60 AP. Each test then moves one
	/// value across its bound.
	/// </summary>
	static PlayerDataCache ReadTablesAndPlayer()
	{
		GameSession.ReadTables();
		return new PlayerDataCache() { m_AccountData = new DB_ACCOUNT_DATA() { nFreePoint = 30, lFullAPTime = DateTime.Now.Ticks + 60 * AP_TICKS } };
	}

	[Fact]
	public void RefillAndMyCardChecksRefuseOverTheApCapShortCoinsAndUnknownPacks()
	{
		PlayerDataCache player = ReadTablesAndPlayer();
		// Adds one ration of item 110003 for the ration check. No 110002 is held, so using it is
		// refused as FAIL_PERMIT.
		player.UpdateData(new DB_ITEM_DATA() { uXID = 110003, nNum = 1 });
		C2B_BuyShop coins = new C2B_BuyShop() { uXid = 3, nNum = 1 };
		C2B_UseItem ration = new C2B_UseItem() { uXid = 110003, nNum = 1 };
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(player, coins));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(player, ration));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(player, new C2B_UseItem() { uXid = 110002, nNum = 1 }));

		// With one span less, there is room for only 59 AP, so both refills would pass the cap.
		player.m_AccountData.lFullAPTime = DateTime.Now.Ticks + 59 * AP_TICKS;
		Assert.Equal(RESULT.FAIL_AP_OVER_MAX, CheckActionTask.Check(player, coins));
		Assert.Equal(RESULT.FAIL_AP_OVER_MAX, CheckActionTask.Check(player, ration));

		// Room goes back to 60 so that only the coin shortfall, 29 against 30, decides the next
		// result.
		player.m_AccountData.lFullAPTime = DateTime.Now.Ticks + 60 * AP_TICKS;
		player.m_AccountData.nFreePoint = 29;
		Assert.Equal(RESULT.FAIL_POINT_NOT_ENOUGH, CheckActionTask.Check(player, coins));

		// Pack 15 is known to the tables; pack 99 is not.
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(player, new C2B_MyCardAskAuth() { xid = 15 }));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(player, new C2B_MyCardAskAuth() { xid = 99 }));
	}

	[Fact]
	public void ActivityChecksAndCacheUpdatesFollowTheRecords()
	{
		PlayerDataCache player = ReadTablesAndPlayer();
		// With no activity records, every claim is refused.
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(player, new C2B_ReceiveActivity() { uXid = 1 }));
		// Record 1 has step 0 claimed (lReceive 1) and step 1 open; record 3 has no claims.
		player.UpdateData(new DB_ACTIVITY_DATA() { uXID = 1, nType = 1, nStep = 2, lReceive = 1 }, new DB_ACTIVITY_DATA() { uXID = 3, nType = 1, nStep = 2 });
		// Index 0 is the claimed step, so it is refused; index 1 passes.
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(player, new C2B_ReceiveActivity() { uXid = 1, nIndexStep = 0 }));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(player, new C2B_ReceiveActivity() { uXid = 1, nIndexStep = 1 }));
		// Record 3 is cached but still refused as having no activity.
		Assert.Equal(RESULT.ERROR_NoActivity, CheckActionTask.Check(player, new C2B_ReceiveActivity() { uXid = 3 }));

		// The login update needs at least one id, and a list that contains 3 fails as a whole.
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(player, new C2B_UpdateDayLoginActivity() { uXIDs = new uint[0] }));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(player, new C2B_UpdateDayLoginActivity() { uXIDs = new uint[] { 1, 3 } }));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(player, new C2B_UpdateDayLoginActivity() { uXIDs = new uint[] { 1 } }));
		// Once date_value1 holds the start of today, the login counts as already done today and
		// the same request fails.
		player.m_ActivityDatas[1].date_value1 = DateTime.Now.Date.Ticks;
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(player, new C2B_UpdateDayLoginActivity() { uXIDs = new uint[] { 1 } }));

		// Update entries with FINISH status or with bSave false remove the cached record.
		player.UpdateData(new DB_ACTIVITY_DATA() { uXID = 3, cStatus = (byte)DB_ACTIVITY_DATA.STATUS.FINISH },
			new DB_ACTIVITY_DATA() { uXID = 1, bSave = false }, new DB_ACTIVITY_DATA() { uXID = 2, cStatus = (byte)DB_ACTIVITY_DATA.STATUS.DELETE });
		// Afterwards only uXID 2 is listed: 3 and 1 are gone, and the DELETE-status entry for 2 is
		// what remains.
		Assert.Equal(new uint[] { 2 }, player.GetActivityDatas().Select(r => r.uXID));
	}
}
