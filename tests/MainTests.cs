/*
 * Drives a whole game client through GameSession to check the main screen and its features, then
 * checks the same rules directly on a ClientPlayerDataCache. The screen is reached through the
 * ticker, the online gift, sign-in, the gift box, serial codes, the portrait, ranking and
 * settings. The UI tests log in as a guest and send text commands such as click, drag, type, wait
 * and show through Do. AssertShows takes the text expected on screen first and its commands after
 * it, and returns the screen dump. Time moves only through Ahead, which keeps the server's offset
 * and the client's server time in step. The last two tests build their own cache with NewPlayer
 * and need no connection.
 */
using System;
using System.Linq;
using DEFINE;
using SYRIVO.Network.ProBase;
using SYRIVO.Network.Protocols;
using UnityEngine;
using Xunit;

public class MainTests
{
	// Moves the server's and the client's clocks on together (the frames a test steps do not move the clock).
	static void Ahead(GameSession game, TimeSpan time)
	{
		game.Server.m_TimeAhead += time;
		// The client time is rebuilt from DateTime.Now plus the whole accumulated offset instead
		// of being added to, so calls stay cumulative and both sides agree: after Ahead(60 s) and
		// then Ahead(30 s), m_TimeAhead is 90 s and the client reads now + 90 s.
		GData.g_PlayerData.SetServerTimeTicks(DateTime.Now.Ticks + game.Server.m_TimeAhead.Ticks);
	}

	static DB_ACCOUNT_DATA Account
	{
		// Each access goes through GData.g_PlayerData again, so assertions read whatever account
		// record the cache holds at that moment.
		get { return GData.g_PlayerData.GetAccountData; }
	}

	[Fact]
	public void MainScreenShowsTheResourcesAndTheTickerSlidesAndOpensItsWindows()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest();
			string screen = game.Show();
			// These are the starting amounts of a fresh guest account as the main window prints
			// them.
			Assert.Contains("m_MainSteel \"5000\"", screen);
			Assert.Contains("m_MainMedal \"100\"", screen);
			Assert.Contains("m_MainPoint \"100\"", screen);
			Assert.Contains("m_MainAP \"60/60\"", screen);

			// The ticker plays the server's notice at its time; the entry and exit points are where the art puts them.
			AnnounceWnd ticker = GeneralWnd<AnnounceWnd>.g_Self;
			ticker.m_EnterPoint.position = new Vector3(400, 0, 0);
			ticker.m_ExitPoint.position = new Vector3(-400, 0, 0);
			DB_ANNOUNCE_DATA notice = GData.g_PlayerData.GetAnnounceDatas().Single();
			// The offset is the notice's start (announce_startday + start_time) minus the current
			// client time. For example, if the notice falls 2 hours from now, the clock moves
			// exactly 2 hours on, and one waited second lets the ticker pick it up.
			Ahead(game, TimeSpan.FromTicks(notice.announce_startday + notice.start_time - GData.g_PlayerData.GetTime().Ticks));
			game.Do("wait 1");
			Assert.StartsWith("Welcome to the", ticker.m_AnnounceLabel.text);

			Transform panel = GeneralWnd<MainWnd>.g_Self.m_DragObj;
			game.Do("drag m_DragBtn -100 0");
			// The panel follows a drag one to one, but a 1000-unit drag stops it at -512.
			Assert.Equal(-100, panel.localPosition.x);
			game.Do("drag m_QuestBtn/m_EventBtn -1000 0");
			Assert.Equal(-512, panel.localPosition.x);
			// Each click on the menu button toggles the menu. After the first click the menu is
			// hidden and the button shows sprite 214, and a second click shows the menu again.
			Assert.Contains("m_BtnMenuBtn sprite=214", game.Do("click m_BtnMenuBtn", "show"));
			Assert.False(GeneralWnd<MainWnd>.g_Self.m_BtnMenu.activeSelf);
			game.Do("click m_BtnMenuBtn");
			Assert.True(GeneralWnd<MainWnd>.g_Self.m_BtnMenu.activeSelf);

			// Back on the main screen for the first time today, the sign-in window opens by itself (tip 316).
			game.Do("click m_QuestBtn/m_EventBtn");
			game.AssertShows("m_MainPanel/QuestWnd(Clone)");
			game.Do("click ReturnBtn(Clone)");
			game.AssertShows("m_Comment \"Today's sign-in reward is ready!\"");
			Assert.NotNull(GeneralWnd<DailyGiftWnd>.g_Self);
			// This closes the tip and then the sign-in window, so the main buttons below can be
			// reached.
			game.Do("click m_OKEvent", "click DailyGiftWnd(Clone)/m_CloseBtn");
			// Each pair names a main-screen button and the window it opens under m_MainPanel.
			// Every window must be left through its ReturnBtn before the next button is clicked.
			foreach (var button in new[] { ("Exchange", "ExchangeWnd"), ("Mech", "MechWnd"), ("Battle", "MapWnd"), ("Item", "ItemWnd"),
				("Soldier", "SoldierChoiceWnd"), ("Equip", "EquipWnd"), ("Gashapon", "GashaponWnd") })
			{
				game.Do("click m_" + button.Item1 + "Btn/m_EventBtn");
				game.AssertShows("m_MainPanel/" + button.Item2 + "(Clone)");
				game.Do("click ReturnBtn(Clone)");
				game.AssertShows("MainWnd(Clone)/m_QuestBtn");
			}
			// The tech button stays locked behind a quest, so it raises a tip instead of opening a
			// window.
			game.AssertShows("m_Comment \"Finish the quest Research Lab first.\"", "click m_TechBtn/m_EventBtn");
			game.Do("click m_OKEvent");
			// These buttons are clicked one after another with nothing closed in between, and each
			// assertion looks only for its own window's clone.
			foreach (var button in new[] { ("m_GifttBoxBtn", "GiftBoxWnd"), ("m_SettingBtn", "SettingWnd"), ("m_FriendBtn", "FriendWnd"),
				("m_DailyGiftBtn", "DailyGiftWnd"), ("m_BuyApBtn0", "ApWnd"), ("m_BuyCoinBtn", "BuyCoinWnd"), ("m_HeadBtn", "HeadChoiceWnd") })
				game.AssertShows("m_MainPanel/" + button.Item2 + "(Clone)", "click " + button.Item1);
		}
	}

	[Fact]
	public void ATickerNoticeMissedWhileTheGameWasAwayPlaysAtItsNextTime()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest();
			AnnounceWnd ticker = GeneralWnd<AnnounceWnd>.g_Self;
			ticker.m_EnterPoint.position = new Vector3(400, 0, 0);
			ticker.m_ExitPoint.position = new Vector3(-400, 0, 0);
			DB_ANNOUNCE_DATA notice = GData.g_PlayerData.GetAnnounceDatas().Single();
			// Back 5 seconds after the notice's time: it is skipped, and plays again 3 minutes on.
			Ahead(game, TimeSpan.FromTicks(notice.announce_startday + notice.start_time - GData.g_PlayerData.GetTime().Ticks) + TimeSpan.FromSeconds(5));
			game.Do("wait 1");
			Assert.Equal(string.Empty, ticker.m_AnnounceLabel.text);
			// The first Ahead left the clock at start + 5 s, and 3 min − 4 s more puts it at start
			// + 3 min + 1 s, just past the next playing time; the waited second then lets the
			// ticker act.
			Ahead(game, TimeSpan.FromMinutes(3) - TimeSpan.FromSeconds(4));
			game.Do("wait 1");
			Assert.StartsWith("Welcome to the", ticker.m_AnnounceLabel.text);
		}
	}

	[Fact]
	public void OnlineGiftIsClaimedWhenItsTimeIsUp()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest();
			game.AssertShows("m_Comment \"The online gift is not ready yet.\"", "click m_OnlineGiftBtn");
			game.Do("click m_OKEvent");
			// The fresh account's timer needs 60 s for the first gift, so moving exactly that far
			// makes the next click claim it.
			Ahead(game, TimeSpan.FromSeconds(60));
			int nRations = GData.g_PlayerData.GetItemNum(110001);

			game.AssertShows("m_ObjName \"Field Ration\"", "click m_OnlineGiftBtn");
			Assert.Contains("m_Icon sprite=ResDATA/ICON/icon:i901", game.AssertShows("m_OnlineGiftLabel \"00:04:5"));   // the second gift waits 300 s
			Assert.Equal(1, Account.onlineGiftNum);
			Assert.Equal(nRations + 1, GData.g_PlayerData.GetItemNum(110001));
			// The next gift's countdown has just restarted, so a second click is refused.
			game.AssertShows("not ready yet", "click m_OKBtn", "click m_OnlineGiftBtn");
		}
	}

	[Fact]
	public void SignInIsClaimedAndAMissedDayBoughtWithPoints()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest();
			if (DateTime.Now.Day == 1)
				Ahead(game, TimeSpan.FromDays(1));                                          // a missed day needs a day before today
			// The month's row is looked up by the server time's month, which Ahead may have moved.
			// The reward at g_DayGift[1] is the one the first sign-in is expected to pay.
			var month = GameDataReader._DAILY_GIFT_.GetData((uint)GData.g_PlayerData.GetTime().Month);
			int nHeld = GData.g_PlayerData.GetItemNum(month.g_DayGift[1].Key);
			game.Do("click m_DailyGiftBtn", "wait 1");
			// A missed day cannot be bought before today's free sign-in.
			game.AssertShows("m_Comment \"Claim today's sign-in reward first.\"", "click m_BuyDailyGiftBtn", "click m_OKEvent");

			string screen = game.AssertShows("m_Comment \"You got " + GameDataReader._ITEM_.GetData(month.g_DayGift[1].Key).pName + ".\"",
				"click m_OKEvent", "click DailyGiftWnd(Clone)/m_Grid/Obj(Clone)/m_EventBtn");
			Assert.Contains("m_DailyGiftNum \"Signed in 1 days this month\"", screen);
			Assert.Equal(nHeld + month.g_DayGift[1].Value, GData.g_PlayerData.GetItemNum(month.g_DayGift[1].Key));
			// The sign-in date is stored as the server time's midnight in ticks.
			Assert.Equal(GData.g_PlayerData.GetTime().Date.Ticks, Account.lDailyGiftDate);

			game.AssertShows("m_Comment \"Buy a missed sign-in for 20 coins?\"", "click m_OKEvent", "click m_BuyDailyGiftBtn");
			screen = game.AssertShows("m_DailyGiftNum \"Signed in 2 days this month\"", "click m_OKEvent");
			// Buying the missed day costs 20 points: 100 − 20 = 80, and the month count goes from
			// 1 to 2.
			Assert.Contains("m_MainPoint \"80\"", screen);
			Assert.Equal(2, Account.nDailyGiftNum);
			Assert.Equal(80, GData.g_PlayerData.GetPoint());
		}
	}

	[Fact]
	public void GiftBoxGiftsAreClaimedOneAndAllWhileInDate()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest();
			int nEquips = GData.g_PlayerData.GetEquipDatas().Length, nRations = GData.g_PlayerData.GetItemNum(110002);
			game.Do("click m_GifttBoxBtn", "wait 1");
			// A fresh account holds three gifts; claiming the first adds 3 of item 110002 and
			// leaves two.
			Assert.Equal(3, GeneralWnd<GiftBoxWnd>.g_Self.m_GiftList.Count);
			string screen = game.AssertShows("m_ObjName \"[2f9637]Combat Ration\"", "click m_GetBtn");
			Assert.Contains("m_GetCount \"x3\"", screen);
			Assert.Equal(nRations + 3, GData.g_PlayerData.GetItemNum(110002));
			Assert.Equal(2, GData.g_PlayerData.GetGiftBoxDatas().Length);

			// The launch bonus lasts three days: claiming all after that is refused until the box is opened again.
			Ahead(game, TimeSpan.FromDays(4));
			// Claim-all is refused while the loaded list still holds the expired gift. Closing and
			// reopening the box reloads it with only the one gift still in date.
			game.AssertShows("m_Comment \"Data error. Please try again.\"", "click m_OKBtn", "click m_GetAllItemBtn");
			game.Do("click m_OKEvent", "click GiftBoxWnd(Clone)/m_CloseBtn", "click m_GifttBoxBtn", "wait 1");
			Assert.Single(GeneralWnd<GiftBoxWnd>.g_Self.m_GiftList);
			// The remaining gift is equipment. Claiming it shows its name, a confirm adds one
			// piece, and the list ends empty.
			game.AssertShows("m_MechName \"Improved Scout Core\"", "click m_GetAllItemBtn");
			game.AssertShows("m_ObjName \"[2f9637]Improved Scout Core\"", "click m_Event");
			Assert.Equal(nEquips + 1, GData.g_PlayerData.GetEquipDatas().Length);
			Assert.Empty(GeneralWnd<GiftBoxWnd>.g_Self.m_GiftList);
		}
	}

	[Fact]
	public void SerialCodePutsItsGiftInTheGiftBoxOnce()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest();
			game.Do("click m_SettingBtn", "wait 1", "click SettingWnd(Clone)/m_ExchangeBtn");
			// Each attempt types a code, sends it, asserts the tip and dismisses it, so every
			// attempt starts from the same window.
			Action<string, string> redeem = (code, tip) =>
			{
				game.AssertShows("m_Comment \"" + tip + "\"", "type m_SerialNumber " + code, "click SettingWnd(Clone)/m_OKBtn");
				game.Do("click m_OKEvent");
			};
			redeem("WELCOME-1", "Serial numbers use letters and numbers only.");
			// Lowercase "welcome" is accepted and "WELCOME" then counts as used, so codes are
			// matched without regard to case; an unknown code is refused.
			redeem("welcome", "You received 3 x Combat Ration.");
			redeem("WELCOME", "That serial number was already used.");
			redeem("FRONTIER", "You received 5 x Trainer Fragment.");
			redeem("NOSUCHCODE", "That serial number does not exist.");
			// Only the two accepted codes put a gift in the box, each labelled with the code in
			// upper case.
			Assert.Equal(new[] { "Serial code FRONTIER", "Serial code WELCOME" },
				GData.g_PlayerData.GetGiftBoxDatas().Select(r => r.pContent).Where(r => r.StartsWith("Serial")).OrderBy(r => r));
			game.AssertShows("m_Content \"Serial code FRONTIER\"", "click SettingWnd(Clone)/m_CloseBtn", "click m_GifttBoxBtn");
		}
	}

	[Fact]
	public void HeadPortraitBecomesAnOwnedSoldiersPicture()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest();
			// Picking the first soldier in the list makes s101 the portrait; picking it again is
			// refused with a tip.
			game.AssertShows("m_HeadIcon sprite=ResDATA/SOLDIER/s101:head", "click m_HeadBtn", "wait 1", "click HeadChoiceWnd(Clone)/m_Grid/SoldierObj(Clone)");
			Assert.Equal("s101", Account.HeadPic);
			game.AssertShows("m_Comment \"That is already your portrait.\"", "click m_HeadBtn", "wait 1", "click HeadChoiceWnd(Clone)/m_Grid/SoldierObj(Clone)");
			game.Do("click m_OKEvent");
			// The second soldier is clicked through its component. Its portrait name is "2", and
			// the choice closes the window.
			game.Click(GeneralWnd<HeadChoiceWnd>.g_Self.m_Grid.GetComponentsInChildren<SoldierObj>()[1].gameObject);
			game.AssertShows("m_HeadIcon sprite=ResDATA/SOLDIER/2:head");
			Assert.Equal("2", Account.HeadPic);
			Assert.True(GeneralWnd<HeadChoiceWnd>.g_Self == null);
		}
	}

	[Fact]
	public void RankingShowsBothTabsAndTheirRules()
	{
		using (var game = new GameSession())
		{
			// A fixed name lets the test find this player among the server's ranked names.
			game.LoginAsGuest("Rex01");
			DB_TEAM_DATA team = GData.g_PlayerData.GetTeam(0);
			// The expected armament score is team 0's six parts run through GetEquipRankScore,
			// which the window's score must match.
			int nScore = GData.g_PlayerData.GetEquipRankScore(team.lAFSID, team.lWeaponID, team.lEngineID, team.lArmorID, team.lSystemID, team.lSoldierID);
			string screen = game.AssertShows("m_Name1st \"Falcon\"", "click m_RankingBtn/m_EventBtn");
			Assert.Contains("m_Name2snd \"Rex01\"", screen);
			Assert.Contains("m_Name3trd \"Nomad\"", screen);
			Assert.Contains("m_MyRank \"2\"", screen);
			Assert.Contains("m_MyScore \"" + nScore + "\"", screen);
			game.AssertShows("m_Comment \"Armament ranking:", "click m_RuleBtn");

			game.Do("click RankRuleWnd(Clone)/m_CloseBtn");
			// The second tab ranks the campaign: Falcon leads with 300, and this player is third
			// with 0.
			game.Click(GeneralWnd<RankingWnd>.g_Self.m_WndTypeTransform.GetComponentsInChildren<WndTypeObj>()[1].m_EventBtn);
			screen = game.AssertShows("m_Score \"Score 300\"");
			Assert.Contains("m_Name1st \"Falcon\"", screen);
			Assert.Contains("m_MyRank \"3\"", screen);
			Assert.Contains("m_MyScore \"0\"", screen);
			game.AssertShows("m_Comment \"Campaign ranking:", "click m_RuleBtn");
			game.AssertShows("MainWnd(Clone)", "click RankRuleWnd(Clone)/m_CloseBtn", "click ReturnBtn(Clone)");
		}
	}

	[Fact]
	public void SettingsSwitchesAndNotices()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest();
			game.Do("click m_SettingBtn", "wait 1");
			SettingObj[] switches = GeneralWnd<SettingWnd>.g_Self.m_Grid.GetComponentsInChildren<SettingObj>();
			foreach (SettingObj row in switches)
				game.Click(row.m_Switch);
			Assert.Equal(new[] { "OFF", "OFF", "OFF" }, switches.Select(r => r.m_SwitchLabel.text));
			// The stored value is 1 while a label reads OFF and 0 once it reads ON, and a missing
			// key also reads as 0.
			Assert.Equal(new[] { 1, 1, 1 }, new[] { "bOpenBGM", "bOpenSound", "bOpenParticle" }.Select(r => PlayerPrefs.GetInt(r, 0)));
			game.Click(switches[0].m_Switch);
			Assert.Equal("091 ON", switches[0].m_Icon.spriteName + " " + switches[0].m_SwitchLabel.text);
			Assert.Equal(0, PlayerPrefs.GetInt("bOpenBGM", 0));

			game.AssertShows("m_ContentTitle \"Welcome, Commander\"", "click m_AnnouncementBtn");
			// The notice window opens on its first entry; clicking the second AnnObj replaces the
			// shown content.
			game.Click(GeneralWnd<AnnouncementWnd>.g_Self.m_Grid_AnnObj.GetComponentsInChildren<AnnObj>()[1].m_EventBtn);
			Assert.Contains("m_ContentTitle \"Login event\"", game.Show());
		}
	}

	// A player on the 15th of a month at noon with 20 points, one soldier and the online gift's timer 59 s old.
	static ClientPlayerDataCache NewPlayer()
	{
		// The tables are read first, since the checks and the cache look up the game's rows.
		GameSession.ReadTables();
		var player = new ClientPlayerDataCache();
		player.SetServerTimeTicks(new DateTime(2026, 3, 15, 12, 0, 0).Ticks);
		// The timer is 59 s old, one second short of the 60 s the first online gift needs.
		player.UpdateData(new DB_ACCOUNT_DATA() { nFreePoint = 20, onlineGiftTime = player.GetTime().AddSeconds(-59).Ticks });
		// Owning soldier 101 is what lets "s101" pass the portrait checks.
		player.LoadData(new DB_SOLDIER_DATA() { lUID = 1, uXID = 101 });
		return player;
	}

	[Fact]
	public void OnlineAndDailyGiftChecks()
	{
		ClientPlayerDataCache player = NewPlayer();
		DateTime today = player.GetTime().Date;
		// At 59 s the gift is refused as too early.
		Assert.Equal(RESULT.FAIL_ONLINE_GIFT_TIME, CheckActionTask.Check(player, new C2B_OnlineGift()));
		// At 61 s with no gift taken it is accepted.
		player.UpdateData(new OnlineGiftData() { onlineGiftNum = 0, onlineGiftTime = player.GetTime().AddSeconds(-61).Ticks });
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(player, new C2B_OnlineGift()));
		// With six gifts taken the refusal is about the count, whatever the time.
		player.UpdateData(new OnlineGiftData() { onlineGiftNum = 6 });
		Assert.Equal(RESULT.FAIL_ONLINE_GIFT_ALL_ACCEPT, CheckActionTask.Check(player, new C2B_OnlineGift()));

		// With no sign-in recorded today, the free one passes, but buying fails because today's
		// free sign-in must come first.
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(player, new C2B_DailyGift()));
		Assert.Equal(RESULT.FAIL_DAILY_GIFT_BUY_TIME, CheckActionTask.Check(player, new C2B_BuyDailyGift()));   // today's first
		// Signed in today with 14 days: the free sign-in is refused, and buying passes at 20
		// points but fails at 19.
		player.UpdateData(new DailyGiftData() { nDailyGiftNum = 14, lDailyGiftDate = today.Ticks });
		Assert.Equal(RESULT.FAIL_DAILY_GIFT_TIME, CheckActionTask.Check(player, new C2B_DailyGift()));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(player, new C2B_BuyDailyGift()));
		player.GetAccountData.nFreePoint = 19;
		Assert.Equal(RESULT.FAIL_POINT_NOT_ENOUGH, CheckActionTask.Check(player, new C2B_BuyDailyGift()));
		// On the 15th, 15 days signed leaves no missed day to buy.
		player.UpdateData(new DailyGiftData() { nDailyGiftNum = 15, lDailyGiftDate = today.Ticks });
		Assert.Equal(RESULT.FAIL_DAILY_GIFT_BUY_PREMATURE, CheckActionTask.Check(player, new C2B_BuyDailyGift()));
		// With 28 days signed and the last sign-in yesterday, today's free sign-in is still
		// refused, so the date is not what blocks it.
		player.UpdateData(new DailyGiftData() { nDailyGiftNum = 28, lDailyGiftDate = today.AddDays(-1).Ticks });
		Assert.Equal(RESULT.FAIL_DAILY_GIFT_30, CheckActionTask.Check(player, new C2B_DailyGift()));
	}

	[Fact]
	public void GiftSerialAndHeadPictureChecks()
	{
		ClientPlayerDataCache player = NewPlayer();
		long lNow = player.GetTime().Ticks;
		// Gift 1 is an item in date, gift 2 expired five ticks ago, and gift 3 is in date but has
		// type NONE.
		player.LoadData(new DB_GIFTBOX_DATA() { lUID = 1, cType = (byte)GIFT_TYPE.ITEM, nNum = 1, lStartTime = lNow - 10, lEndTime = lNow + TimeSpan.TicksPerHour },
			new DB_GIFTBOX_DATA() { lUID = 2, cType = (byte)GIFT_TYPE.EQUIP, nNum = 1, lStartTime = lNow - 10, lEndTime = lNow - 5 },
			new DB_GIFTBOX_DATA() { lUID = 3, cType = (byte)GIFT_TYPE.NONE, nNum = 1, lStartTime = lNow - 10, lEndTime = lNow + TimeSpan.TicksPerHour });
		Assert.Equal(RESULT.SUCCESS, player.Check(new C2B_GetGift() { lUIDs = new long[] { 1 } }));
		Assert.Equal(RESULT.FAIL_PERMIT, player.Check(new C2B_GetGift() { lUIDs = new long[] { 1, 2 } }));   // out of date
		Assert.Equal(RESULT.FAIL_PERMIT, player.Check(new C2B_GetGift() { lUIDs = new long[] { 3 } }));      // neither item nor equipment
		// A UID the box does not hold is refused too.
		Assert.Equal(RESULT.FAIL_PERMIT, player.Check(new C2B_GetGift() { lUIDs = new long[] { 4 } }));
		player.UpdateData(new DB_GIFTBOX_DATA() { lUID = 1, nNum = 0 });                                        // a claimed gift leaves the box
		Assert.Equal(new long[] { 2, 3 }, player.GetGiftBoxDatas().Select(r => r.lUID).OrderBy(r => r));

		Assert.Equal(RESULT.FAIL_SERIALCODE_EMPTY, CheckActionTask.Check(player, new C2B_SerialNumber()));
		Assert.Equal(RESULT.FAIL_SERIALCODE_FORMATINVALID, CheckActionTask.Check(player, new C2B_SerialNumber() { SerialNumber = "AB-12" }));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(player, new C2B_SerialNumber() { SerialNumber = "AB12" }));

		Assert.Equal(RESULT.FAIL_PERMIT, player.Check(new C2B_ChangeHeadPic() { pHeadPic = "s102" }));       // no such soldier owned
		Assert.Equal(RESULT.SUCCESS, player.Check(new C2B_ChangeHeadPic() { pHeadPic = "s101" }));
		// The cache is updated by hand, as a server reply would do it, so the same request is now
		// refused.
		player.UpdateHeadPic("s101");
		Assert.Equal(RESULT.CAN_NOT_CHANGE_TO_SAMEITEM, player.Check(new C2B_ChangeHeadPic() { pHeadPic = "s101" }));
	}
}
