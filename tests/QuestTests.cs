/*
 * Plays quest, ration board and gashapon flows end to end through a GameSession, then checks the
 * same rules on a bare ClientPlayerDataCache through CheckActionTask.Check. Login creates a new
 * guest and can mark stages as cleared. Replies arrive over time, so the UI steps send commands
 * and then WaitFor a screen text or a predicate. Several tests change game.ServerPlayer and
 * GData.g_PlayerData together so the two records agree. OpenRationBoard and Draw wrap the longer
 * sequences the tests repeat.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DEFINE;
using GameServerStandIn;
using SYRIVO.Network;
using SYRIVO.Network.ProBase;
using SYRIVO.Network.Protocols;
using Xunit;

public class QuestTests
{
	// A stage cleared in both records, as a won battle (another area's job) leaves it.
	static void ClearStage(GameSession game, uint uStage)
	{
		var stage = new DB_STAGE_DATA { lAid = GData.g_PlayerData.GetAccountData.lAID, uXID = uStage, nTotalTimes = 1 };
		// Both records get the same stage, so the client's checks and the server agree it is
		// cleared.
		game.ServerPlayer.m_Stages.Add(stage);
		GData.g_PlayerData.UpdateData(stage);
	}

	// A new guest on the main screen, tutorial skipped (GameSession.LoginAsGuest's steps, each waited for), with those stages cleared.
	static GameSession Login(params uint[] stages)
	{
		var game = new GameSession();
		game.Do("click m_QuickLoginBtn");
		game.WaitFor("CreateRoleWnd(Clone)/m_InputName", 20);
		game.Do("type m_InputName Tester01", "click m_DecideBtn");
		game.WaitFor("TipWnd(Clone)/m_OKEvent", 20);
		game.Do("click m_OKEvent");
		game.WaitFor("YesNoWnd(Clone)/m_CancelEvent", 20);
		game.Do("click m_CancelEvent");
		// The tutorial counts as skipped only once lFlag has every bit of the mask 511 set and the
		// main window's quest button is on screen.
		game.WaitFor(s => (GData.g_PlayerData.GetAccountData.lFlag & 511) == 511 && s.Contains("MainWnd(Clone)/m_QuestBtn"), 20);
		foreach (uint uStage in stages)
			ClearStage(game, uStage);
		return game;
	}

	static string OpenRationBoard(GameSession game)
	{
		// The second quest row's button opens the ration board; its title appears once the board's
		// data has loaded.
		game.Do("click m_QuestBtn/m_EventBtn", "wait 2", "click QuestObj(Clone)/m_Button#2");
		return game.WaitFor("RationArea(Clone)/m_Title", 20);
	}

	[Fact]
	public void AFinishedQuestIsClaimedForItsRewardsAndTheNextQuestAndAnUnfinishedOneGoesToItsWindow()
	{
		using (var game = Login(10001))
		{
			string screen = game.Do("click m_QuestBtn/m_EventBtn", "wait 2", "show");
			Assert.Contains("QuestObj(Clone)/m_QuestName \"Blueprint Bay\"", screen);
			Assert.Contains("QuestObj(Clone)/m_BtnName \"Claim\"", screen);
			Assert.Contains("QuestObj(Clone)#2/m_QuestName \"Ration Run\"", screen);

			// A full armoury refuses the claim before anything is sent.
			GData.g_PlayerData.UpdateData(Enumerable.Range(1, 100).Select(i => new DB_EQUIP_DATA { lUID = 900000 + i, uXID = 2101 }).ToArray());
			Assert.Contains("m_Comment \"Your armory is full.\"", game.Do("click QuestObj(Clone)/m_Button#1", "wait 1", "show"));
			GData.g_PlayerData.UpdateData(Enumerable.Range(1, 100).Select(i => new DB_EQUIP_DATA { lUID = 900000 + i, bRemove = true }).ToArray());
			game.Do("click m_OKEvent");

			int nSteel = GData.g_PlayerData.GetSteel(), nBlueprints = GData.g_PlayerData.GetItemNum(140001);
			game.Do("click QuestObj(Clone)/m_Button#1");
			screen = game.WaitFor("TalkWnd(Clone)/m_Comment \"", 20);
			// Quest 1001 pays 1000 steel and one of item 140001, and it moves from the open quests
			// into the quest log.
			Assert.Equal(nSteel + 1000, GData.g_PlayerData.GetSteel());
			Assert.Equal(nBlueprints + 1, GData.g_PlayerData.GetItemNum(140001));
			Assert.NotNull(GData.g_PlayerData.GetLogQuest(1001));
			Assert.Null(GData.g_PlayerData.GetQuest(1001));
			Assert.Contains("QuestObj(Clone)/m_QuestName \"Research Lab\"", screen);
			Assert.Contains("TalkWnd(Clone)/m_Comment \"We found blueprints in the raider camp.\"", screen);

			// The quest talk ends in the window the quest opened; the next quest's stage is not cleared: its button goes to the map.
			Assert.Contains("ComposeWnd(Clone)", game.Do("click TalkWnd(Clone)/m_Bg", "wait 1", "click TalkWnd(Clone)/m_Bg", "wait 2", "show"));
			// Back in the quest list, the first row is now the next quest. Its stage is not
			// cleared, so its button opens the map and the quest window closes.
			screen = game.Do("click ComposeWnd(Clone)/ReturnBtn(Clone)", "wait 2", "click m_QuestBtn/m_EventBtn", "wait 2", "click QuestObj(Clone)/m_Button#1", "wait 2", "show");
			Assert.Contains("MapWnd(Clone)", screen);
			Assert.DoesNotContain("QuestWnd(Clone)", screen);
		}
	}

	[Fact]
	public void TheRationBoardDealsTheDueGroupsTurnsPagesIsResetForCoinsAndDealsAnExpiredGroupAgain()
	{
		using (var game = Login(10001))
		{
			string screen = OpenRationBoard(game);
			Assert.Contains("RationArea(Clone)/m_Title \"Field Rations\"", screen);
			Assert.Contains("RationArea(Clone)/m_RemainingNum \"3\"", screen);
			// Group 1 is dealt 14 cards in uRecords. Group 2 has a record too, though the board
			// shows group 1.
			Assert.Equal(14, GData.g_PlayerData.GetDrawRecord(1).uRecords.Length);
			Assert.NotNull(GData.g_PlayerData.GetDrawRecord(2));

			screen = game.Do("drag m_ChangePageBtn -20 0", "wait 1", "show");
			Assert.Contains("RationArea(Clone)/m_Title \"Officer Rations\"", screen);
			// Page 2 is reset with coins: 20 points, so 100 − 20 = 80.
			Assert.Contains("m_Comment \"Reset the ration board for 20 coins?\"", game.Do("click m_ResetBtn", "wait 1", "show"));
			// The old record is kept so the wait can tell when the reply has replaced it.
			DB_DRAWRECORD_DATA dealt = GData.g_PlayerData.m_DrawCardRecordDatas[2];
			game.Do("click YesNoWnd(Clone)/m_OKEvent");
			game.WaitFor(s => GData.g_PlayerData.m_DrawCardRecordDatas[2] != dealt, 20);
			Assert.Equal(80, GData.g_PlayerData.GetPoint());

			// Group 1's time runs out while page 2 shows: turning back to it deals it anew.
			GData.g_PlayerData.m_DrawCardRecordDatas[1].lUpdateTime = game.ServerPlayer.m_DrawRecords.Find(r => r.cType == 1).lUpdateTime = DateTime.Now.Ticks;
			game.Do("drag m_ChangePageBtn 20 0");
			// A newly dealt group has an update time in the future; the wait needs both that and
			// the page title back.
			screen = game.WaitFor(s => GData.g_PlayerData.GetDrawRecord(1).lUpdateTime > DateTime.Now.Ticks && s.Contains("RationArea(Clone)/m_Title \"Field Rations\""), 20);
			Assert.True(GData.g_PlayerData.GetDrawRecord(1).lUpdateTime > DateTime.Now.Ticks);
			Assert.Contains("RationArea(Clone)/m_Title \"Field Rations\"", screen);
		}
	}

	[Fact]
	public void RationCardsAreDrawnBySwipingDownUntilNoneAreLeftAndTheBoardIsResetForSteel()
	{
		using (var game = Login())
		{
			OpenRationBoard(game);
			int nSteel = GData.g_PlayerData.GetSteel(), nItems = GData.g_PlayerData.GetItemDatas().Sum(r => r.nNum), nEquips = GData.g_PlayerData.GetEquipDatas().Length;
			string screen = "";
			for (int n = 1; n <= 3; n++)
			{
				game.Do("drag m_DrawBtn 0 -20");
				// Each swipe waits until the draw count reaches n and the card animation's last
				// tween is on screen.
				screen = game.WaitFor(s => GData.g_PlayerData.GetDrawRecord(1).nDrawIndexs.Length == n && s.Contains("RationWnd(Clone)/m_TweenPos3"), 20);
			}
			DB_DRAWRECORD_DATA record = GData.g_PlayerData.GetDrawRecord(1);
			Assert.Equal(3, record.nDrawIndexs.Distinct().Count());
			Assert.Contains("RationArea(Clone)/m_RemainingNum \"0\"", screen);
			// Each drawn card's prize is looked up by group, card index and the value dealt there.
			// Steel is added by amount, and items and equipment count one each.
			var prizes = record.nDrawIndexs.Select(i => GameDataReader._DRAW_.GetBoxData(1, i, record.uRecords[i])).ToList();
			Assert.Equal(nSteel + prizes.Where(r => r.m_ItemType == BOX_TYPE.STEEL).Sum(r => r.m_nNum), GData.g_PlayerData.GetSteel());
			Assert.Equal(nItems + prizes.Count(r => r.m_ItemType == BOX_TYPE.ITEM), GData.g_PlayerData.GetItemDatas().Sum(r => r.nNum));
			Assert.Equal(nEquips + prizes.Count(r => r.m_ItemType == BOX_TYPE.EQUIP), GData.g_PlayerData.GetEquipDatas().Length);

			// A fourth swipe after three draws is refused.
			Assert.Contains("m_Comment \"No draws left.\"", game.Do("drag m_DrawBtn 0 -20", "wait 1", "show"));
			nSteel = GData.g_PlayerData.GetSteel();
			screen = game.Do("click TipWnd(Clone)/m_OKEvent", "wait 1", "click m_ResetBtn", "wait 1", "show");
			// Group 1 resets for 500 steel, while page 2 reset for coins.
			Assert.Contains("m_Comment \"Reset the ration board for 500 steel?\"", screen);
			game.Do("click YesNoWnd(Clone)/m_OKEvent");
			screen = game.WaitFor("RationArea(Clone)/m_RemainingNum \"3\"", 20);
			Assert.Equal(nSteel - 500, GData.g_PlayerData.GetSteel());
			Assert.Empty(GData.g_PlayerData.GetDrawRecord(1).nDrawIndexs);
			Assert.Contains("RationArea(Clone)/m_RemainingNum \"3\"", screen);
		}
	}

	// Draws on the open gashapon panel and waits out the egg and each prize's reveal (closing weapons' tips):
	// the number of prizes shown.
	static int Draw(GameSession game, string pButton)
	{
		// The cost is confirmed, then the screen is polled. A weapon tip that pops up during the
		// reveal is closed inside the predicate so the reveal can go on, and polling ends when
		// DoGashaponWnd reports m_Done.
		game.Do("click " + pButton, "wait 1", "click YesNoWnd(Clone)/m_OKEvent", "wait 2");
		string screen = game.WaitFor(s =>
		{
			if (s.Contains("MechTipWnd(Clone)/m_Event"))
				game.Do("click MechTipWnd(Clone)/m_Event");
			return s.Contains("DoGashaponWnd(Clone)") && GeneralWnd<DoGashaponWnd>.g_Self.m_Done;
		}, 20);
		// The first prize clone has no suffix and later ones carry #n, so the optional group
		// counts both.
		return Regex.Matches(screen, "DoGashaponWnd\\(Clone\\)/m_Grid/Obj\\(Clone\\)(#[0-9]+)?/ObjText\\(Clone\\) \"").Count;
	}

	[Fact]
	public void GashaponsDrawOnceFreeAndPaidAndTenTimesAndShowThePrizes()
	{
		using (var game = Login())
		{
			string screen = game.Do("click m_GashaponBtn/m_EventBtn", "wait 4", "show");
			Assert.Contains("GashaponObj(Clone)/Title \"Coin Gashapon\"", screen);
			Assert.Contains("GashaponObj(Clone)#2/Title \"Steel Gashapon\"", screen);
			// The steel gashapon's first draw is free.
			Assert.Contains("GashaponInfo(Clone)/OneCostBtnText \"Free\"", game.Do("click GashaponObj(Clone)/m_EventBtn#2", "wait 2", "show"));

			int nThings = GData.g_PlayerData.GetEquipDatas().Length + GData.g_PlayerData.GetItemDatas().Sum(r => r.nNum);
			Assert.Equal(1, Draw(game, "OneCostBtn"));
			Assert.Equal(5000, GData.g_PlayerData.GetSteel());
			Assert.True(GData.g_PlayerData.GetEquipDatas().Length + GData.g_PlayerData.GetItemDatas().Sum(r => r.nNum) > nThings);
			// The free draw leaves steel at 5000 and pushes the next free time about a day ahead.
			Assert.True(GData.g_PlayerData.GetAccountData.lSteelGashapon > DateTime.Now.AddHours(23).Ticks);

			Assert.Contains("GashaponInfo(Clone)/OneCostBtnText \"Draw x1\"", game.Do("click OKBtn", "wait 2", "show"));
			Assert.Equal(1, Draw(game, "OneCostBtn"));
			// A paid single draw costs 1000 steel.
			Assert.Equal(4000, GData.g_PlayerData.GetSteel());

			Assert.Contains("m_Comment \"Not enough steel.\"", game.Do("click OKBtn", "wait 2", "click TenCostBtn", "wait 1", "click YesNoWnd(Clone)/m_OKEvent", "wait 1", "show"));
			// The steel is set on both sides so the client's check and the server agree; ten draws
			// then cost 9000, leaving 1000.
			game.ServerPlayer.m_Account.nSteel = GData.g_PlayerData.m_AccountData.nSteel = 10000;  // steel from play elsewhere
			game.Do("click TipWnd(Clone)/m_OKEvent", "wait 1");
			Assert.Equal(10, Draw(game, "TenCostBtn"));
			Assert.Equal(1000, GData.g_PlayerData.GetSteel());
		}
	}

	[Fact]
	public void TheCoinGashaponShowsItsPrizesAndDetailsAndDrawsForCoins()
	{
		using (var game = Login())
		{
			game.Do("click m_GashaponBtn/m_EventBtn", "wait 4", "click GashaponObj(Clone)/m_EventBtn#1", "wait 2");
			// This runs the given commands, waits a second and returns the name in the info panel.
			Func<string[], string> shown = commands => Regex.Match(game.Do(commands.Concat(new[] { "wait 1", "show" }).ToArray()), "GashaponInfo\\(Clone\\)/Name \"([^\"]*)\"").Groups[1].Value;
			var names = Enumerable.Range(0, 3).Select(i => shown(new[] { "click RightBtn" })).ToList();
			// The names are sorted, so the carousel's order does not matter, only that three
			// different cores appear.
			Assert.Equal(new[] { "Advanced Striker Core", "Elite Marksman Core", "Legendary Scout Core" }, names.OrderBy(r => r));
			// From names[2], left gives names[1], left gives names[0], and right gives names[1]
			// again.
			Assert.Equal(names[1], shown(new[] { "click LeftBtn", "click LeftBtn", "click RightBtn" }));

			string screen = game.Do("click DetailsInfoBtn", "wait 1", "show");
			Assert.Equal(10, Regex.Matches(screen, "GashaponDetailObj\\(Clone\\)(#[0-9]+)?/Prob").Count);
			Assert.Contains("GashaponDetailObj(Clone)/Name \"Advanced Targeting System\"", screen);
			Assert.Contains("GashaponDetailObj(Clone)/Prob \"18.18%\"", screen);
			game.Do("click GashaponDetailsWnd(Clone)/m_CloseBtn", "wait 1");
			Assert.DoesNotContain("GashaponDetailsWnd(Clone)", game.Show());

			Assert.Equal(1, Draw(game, "OneCostBtn"));
			// The first coin draw leaves points at 100, the second costs 30, and ten draws need
			// more than the 70 left.
			Assert.Equal(100, GData.g_PlayerData.GetPoint());
			game.Do("click OKBtn", "wait 2");
			Assert.Equal(1, Draw(game, "OneCostBtn"));
			Assert.Equal(70, GData.g_PlayerData.GetPoint());
			Assert.Contains("m_Comment \"Not enough coins.\"", game.Do("click OKBtn", "wait 2", "click TenCostBtn", "wait 1", "click YesNoWnd(Clone)/m_OKEvent", "wait 1", "show"));
		}
	}

	// A player's records as the checks read them, with the game's tables.
	static ClientPlayerDataCache Cache(int nSteel, int nPoint)
	{
		GameSession.ReadTables();
		// Only steel and points are set; every other record starts empty.
		return new ClientPlayerDataCache { m_AccountData = new DB_ACCOUNT_DATA { nSteel = nSteel, nFreePoint = nPoint } };
	}

	[Fact]
	public void QuestRationAndGashaponChecksRefuseWhatCannotBeDoneAndPassAtTheLimit()
	{
		// Each amount is one short of a cost: 499 steel against the 500-steel reset and 19 points
		// against the 20-point one.
		var p = Cache(499, 19);
		p.UpdateData(new DB_QUEST_DATA { uXID = 1001, cType = 1 });
		// Quest 1002 is not held. Quest 1001 is held, but it cannot finish until stage 10001 is
		// cleared.
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(p, new C2B_FinishQuest { uXID = 1002 }));
		Assert.Equal(RESULT.FAIL_MAKE_NOT_FINISH, CheckActionTask.Check(p, new C2B_FinishQuest { uXID = 1001 }));
		// Refresh is refused with no types and also with types 1 and 2, until stage 10001 is
		// cleared.
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(p, new C2B_RefreshDrawRecord()));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(p, new C2B_RefreshDrawRecord { cTypes = new byte[] { 1, 2 } }));
		p.UpdateData(new DB_STAGE_DATA { uXID = 10001 });
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(p, new C2B_FinishQuest { uXID = 1001 }));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(p, new C2B_RefreshDrawRecord { cTypes = new byte[] { 1, 2 } }));

		long lNow = DateTime.Now.Ticks;
		// Group 1 has two cards drawn and an hour left, so its refresh is refused. Group 2 has no
		// record, so drawing from it is refused.
		p.UpdateData(new DB_DRAWRECORD_DATA { cType = 1, uRecords = new uint[14], nDrawIndexs = new[] { 0, 1 }, lUpdateTime = lNow + TimeSpan.TicksPerHour });
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(p, new C2B_RefreshDrawRecord { cTypes = new byte[] { 1 } }));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(p, new C2B_Draw { cDrawType = 2 }));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(p, new C2B_Draw { cDrawType = 1 }));
		// A third card uses up the draws. Moving the update time to now expires the record, which
		// refuses the draw as FAIL_DRAW_REFRESH_FAIL and lets the refresh pass.
		p.m_DrawCardRecordDatas[1].nDrawIndexs = new[] { 0, 1, 2 };
		Assert.Equal(RESULT.FAIL_DRAW_NOT_ENOUGH, CheckActionTask.Check(p, new C2B_Draw { cDrawType = 1 }));
		p.m_DrawCardRecordDatas[1].lUpdateTime = lNow;
		Assert.Equal(RESULT.FAIL_DRAW_REFRESH_FAIL, CheckActionTask.Check(p, new C2B_Draw { cDrawType = 1 }));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(p, new C2B_RefreshDrawRecord { cTypes = new byte[] { 1 } }));

		// Group 1 resets for steel and group 2 for points, and box 11 also fails on steel; with
		// 1000 steel and 20 points all three pass.
		Assert.Equal(RESULT.FAIL_STEEL_NOT_ENOUGH, CheckActionTask.Check(p, new C2B_PointRefreshDrawRecord { cType = 1 }));
		Assert.Equal(RESULT.FAIL_POINT_NOT_ENOUGH, CheckActionTask.Check(p, new C2B_PointRefreshDrawRecord { cType = 2 }));
		Assert.Equal(RESULT.FAIL_STEEL_NOT_ENOUGH, CheckActionTask.Check(p, new C2B_Gashapon { uXID = 1, uBoxID = 11 }));
		p.m_AccountData.nSteel = 1000;
		p.m_AccountData.nFreePoint = 20;
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(p, new C2B_PointRefreshDrawRecord { cType = 1 }));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(p, new C2B_PointRefreshDrawRecord { cType = 2 }));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(p, new C2B_Gashapon { uXID = 1, uBoxID = 11 }));
		Assert.Equal(RESULT.FAIL_POINT_NOT_ENOUGH, CheckActionTask.Check(p, new C2B_Gashapon { uXID = 2, uBoxID = 22 }));

		// With the next free steel time an hour off, free draws on boxes 11 and 22 are refused,
		// while box 21 still passes.
		p.m_AccountData.lSteelGashapon = lNow + TimeSpan.TicksPerHour;
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(p, new C2B_Gashapon { uXID = 1, uBoxID = 11, isFree = true }));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(p, new C2B_Gashapon { uXID = 2, uBoxID = 22, isFree = true }));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(p, new C2B_Gashapon { uXID = 2, uBoxID = 21, isFree = true }));
	}

	[Fact]
	public void AFinishedQuestLeavesTheCacheAndFreeDrawTimesAreKeptByCostType()
	{
		var p = Cache(0, 0);
		p.UpdateData(new DB_QUEST_DATA { uXID = 1001 }, new DB_QUEST_DATA { uXID = 1005 });
		// After 1001 is re-sent as FINISH along with 1002, the finished quest is dropped and the
		// others stay.
		p.UpdateData(new DB_QUEST_DATA { uXID = 1001, cStatus = (byte)DB_QUEST_DATA.STATUS.FINISH }, new DB_QUEST_DATA { uXID = 1002 });
		Assert.Equal(new uint[] { 1002, 1005 }, p.m_QuestDatas.Keys.OrderBy(r => r));
		// A GOLD free time is written only to lGoldGashapon and leaves the steel one at 0.
		p.UpdateFreeGashaponTime(GASHAPON_TYPE.GOLD, 9);
		Assert.Equal(9, p.GetAccountData.lGoldGashapon);
		Assert.Equal(0, p.GetAccountData.lSteelGashapon);
	}
}
