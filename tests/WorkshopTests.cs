/*
 * Tests the workshop features two ways: end to end through a scripted GameSession (composing gear
 * from blueprints, running production machines, learning techs, exchanging currencies), and
 * directly against the RESULT codes that CheckActionTask returns for each request. Session tests
 * start from Start, which logs a guest in and writes the same quest logs, tech points and items
 * into both the server player's records and the client cache Me. Teach must run before anything
 * else in a window's test, because the flag it earns gates the later actions. The check tests skip
 * the session: Player and Item build a bare ClientPlayerDataCache from the real tables, probed at
 * boundary values.
 */
using System;
using System.Linq;
using DEFINE;
using SYRIVO.Network.Protocols;
using Xunit;

public class WorkshopTests
{
	/// <summary>
	/// Read from the global on every use, so it always shows the cache of the session that logged
	/// in last, including replies the session has already applied.
	/// </summary>
	static PlayerDataCache Me { get { return GData.g_PlayerData; } }

	/// <summary>
	/// A new guest on the main screen (tutorial skipped) whose quests 1001-1003 are done, which opens the
	/// blueprint bay, research lab and workshop, holding what quests and battles (other areas) would give:
	/// items and tech points, put on the server's records and the client's alike.
	/// </summary>
	static GameSession Start(int nTechPoint, params (uint uXID, int nNum)[] items)
	{
		var game = new GameSession();
		// Login has to come first, because ServerPlayer and Me are only written to after it.
		game.LoginAsGuest("Maker01");

		GameServerStandIn.Player player = game.ServerPlayer;
		// Each quest record is written to both sides so the client's view and the server's records
		// agree before any request is sent.
		foreach (uint uQuest in new uint[] { 1001, 1002, 1003 })
		{
			player.m_LogQuests.Add(new DB_LOG_QUEST() { uXID = uQuest });
			Me.UpdateData(new DB_LOG_QUEST() { uXID = uQuest });
		}
		player.m_Account.nTechPoint += nTechPoint;
		Me.m_AccountData.nTechPoint += nTechPoint;
		foreach (var item in items)
		{
			// The unique id is 900000 plus the XID, so 300001 becomes 1200001; two entries with
			// the same XID would share one id.
			player.m_Items.Add(new DB_ITEM_DATA() { lUID = 900000 + item.uXID, lAID = player.lAID, uXID = item.uXID, nNum = item.nNum });
			Me.UpdateData(new DB_ITEM_DATA() { lUID = 900000 + item.uXID, lAID = player.lAID, uXID = item.uXID, nNum = item.nNum });
		}
		return game;
	}

	// Clicks through a window's two teaching pages: the unlock request, its flag pushed back, the pages closed.
	static void Teach(GameSession game, string pButton, ACCOUNT_FLAG eFlag)
	{
		// The wait lets the teaching window open before g_Self is checked.
		game.Do("click " + pButton, "wait 1");
		Assert.NotNull(TeachWnd.g_Self);
		// One click per teaching page; a third click would fall on whatever lies under the closed
		// window.
		game.Do("click m_TeachPic", "click m_TeachPic");
		// The close is awaited rather than asserted at once, and the flag is only read after a
		// further wait for the server's reply.
		game.AssertBecomesTrue(() => TeachWnd.g_Self == null);
		game.Do("wait 1");
		Assert.True(TalvoviaTool.IsFlag(Me.GetAccountData.lFlag, (long)eFlag));
	}

	// Wins a map stage (its button, then Next or Again on the last report) and waits for the report's rewards.
	static void Win(GameSession game, string pStart)
	{
		// pStart is a full command string, either a stage button from ClickStage or a report
		// button.
		game.Do(pStart);
		BattleTests.EnterBattle(game);
		BattleTests.FightToReport(game);
		Assert.True(Report.g_Self.m_IsWin);
	}

	[Fact]
	public void ComposeMadeFromWhatStagesQuestsAndTheExchangeGiveUntilMaterialsRunOut()
	{
		using (var game = new GameSession())
		{
			game.LoginAsGuest("Maker01");
			// The Frontier's three stages, then the Snowfields they open: Frozen Pass and Ice Quarry twice.
			game.Do("click m_BattleBtn/m_EventBtn", "wait 2", "click MapWnd(Clone)/m_PrefabsSubWndBtn(Clone)/m_EventBtn", "wait 1");
			// Stage 202 is the Frontier's first stage; the two Next clicks win its second and
			// third.
			Win(game, BattleTests.ClickStage(game, 202));
			Win(game, "click m_NextBtnSprite");
			Win(game, "click m_NextBtnSprite");
			Assert.Equal(1, Me.GetItemNum(300003));                 // Broken Bridge's Circuit Board, as its info window shows
			game.Do("click Report(Clone)/ReturnBtn(Clone)", "wait 2", "click MapWnd(Clone)/m_PrefabsSubWndBtn(Clone)#2/m_EventBtn", "wait 1");
			Win(game, BattleTests.ClickStage(game, 302));
			Win(game, "click m_NextBtnSprite");
			// Again replays Ice Quarry, so it is won twice and gives two Engine Parts.
			Win(game, "click m_AgainBtnSprite");
			Assert.Equal(2, Me.GetItemNum(300005));                 // an Engine Part each Ice Quarry win
			Assert.Equal(1, Me.GetItemNum(300004));
			game.Do("click Report(Clone)/ReturnBtn(Clone)", "wait 2", "click MapWnd(Clone)/ReturnBtn(Clone)");

			// Blueprint Bay (a second Rifle Blueprint, 1000 steel) and Research Lab (300 research points) claimed,
			// each talk ending in the window its quest opens, whose teaching pages are clicked through.
			int nSteel = Me.GetSteel();
			// The order matters: the Blueprint Bay quest comes first, and each talk ends in that
			// window's teaching pages.
			foreach (string pWnd in new[] { "ComposeWnd", "TechWnd" })
			{
				game.WaitFor("m_QuestBtn/m_EventBtn [click]");
				game.Do("click m_QuestBtn/m_EventBtn", "wait 2", "click QuestObj(Clone)/m_Button#1");
				// Allows up to 20 for the talk text to appear, since the quest reply comes from
				// the server.
				game.WaitFor("TalkWnd(Clone)/m_Comment \"", 20);
				game.Do("click TalkWnd(Clone)/m_Bg", "wait 1", "click TalkWnd(Clone)/m_Bg", "wait 2", "click m_TeachPic", "click m_TeachPic", "wait 1");
				game.Do("click " + pWnd + "(Clone)/ReturnBtn(Clone)");
			}
			Assert.True(TalvoviaTool.IsFlag(Me.GetAccountData.lFlag, (long)ACCOUNT_FLAG.COMPOSE_TEACH));
			Assert.Equal(2, Me.GetItemNum(140001));

			// Four more Circuit Boards from the steel exchange's materials and a Radar Blueprint for research points.
			game.WaitFor("m_ExchangeBtn/m_EventBtn [click]");
			// The #3 indices pick the steel currency and the materials tab.
			game.Do("click m_ExchangeBtn/m_EventBtn", "wait 1", "click WndNeedTypeObj(Clone)#3/m_EventBtn", "wait 1", "click WndTypeObj(Clone)#3/m_EventBtn", "wait 1");
			for (int i = 0; i < 4; i++)
			{
				game.Do("click ExchangeObj(Clone)/m_Button");
				Assert.Equal("Exchanged: Circuit Board", game.CloseTip());
			}
			game.Do("click ReturnBtn(Clone)", "wait 1", "click WndNeedTypeObj(Clone)#4/m_EventBtn", "wait 1", "click WndTypeObj(Clone)#2/m_EventBtn", "wait 1", "click ExchangeObj(Clone)#2/m_Button");
			Assert.Equal("Exchanged: Radar Blueprint", game.CloseTip());
			Assert.Equal(5, Me.GetItemNum(300003));
			// Worked: +1000 claimed from the quest, −1200 spent on four boards and the Radar
			// Blueprint, a net −200.
			Assert.Equal(nSteel - 200, Me.GetSteel());                  // 1000 claimed, 1200 exchanged

			game.Do("click ReturnBtn(Clone)", "wait 1", "click ReturnBtn(Clone)");
			game.WaitFor("m_ComposeBtn/m_EventBtn [click]");
			game.Do("click m_ComposeBtn/m_EventBtn", "wait 1");
			ComposeWnd wnd = ComposeWnd.g_Self;
			Assert.Equal("Advanced Rifle", wnd.m_CenterName.text);
			// Dragging left shows a different blueprint, and dragging right returns to the rifle,
			// so the test does not depend on which other blueprints a box gave.
			game.Do("drag DragBtn -100 0", "press DragBtn");        // the next blueprint held (a box may have given a Plating Blueprint)
			Assert.NotEqual("Advanced Rifle", wnd.m_CenterName.text);
			game.Do("drag DragBtn 100 0", "press DragBtn");
			Assert.Equal("Advanced Rifle", wnd.m_CenterName.text);
			Assert.Equal(1, Me.GetItemNum(140004));
			string screen = game.Show();
			// Both material counts are full: 5 of 5 Circuit Boards and 2 of 2 Engine Parts.
			Assert.Contains("m_Label \"5/5\"", screen);
			Assert.Contains("m_Label \"2/2\"", screen);

			game.Do("click m_IconTransform/Obj(Clone)/m_EventBtn");
			// Compose succeeds once an equipment record with XID 2303 turns up in the cache.
			game.AssertBecomesTrue(() => Me.m_EquipDatas.Values.Any(r => r.uXID == 2303));
			Assert.Contains("m_ObjName \"[41cadd]Advanced Rifle\"", game.Show());
			// Worked: −200 before, −1200 now, so the compose itself cost 1000 steel.
			Assert.Equal(nSteel - 1200, Me.GetSteel());
			Assert.Equal(0, Me.GetItemNum(300003));
			Assert.Equal(0, Me.GetItemNum(300005));
			Assert.Equal(1, Me.GetItemNum(140001));                 // one blueprint used up
			game.Do("click GetTipWnd(Clone)/m_OKBtn", "click m_IconTransform/Obj(Clone)/m_EventBtn", "wait 1");
			// With every board and part used up, the second attempt is refused on the client.
			Assert.Equal("Not enough items.", game.CloseTip());

			// The item window's equipment lists the new rifle first.
			game.Do("click ComposeWnd(Clone)/ReturnBtn(Clone)", "wait 2", "click m_ItemBtn/m_EventBtn", "wait 1", "click WndTypeObj(Clone)#2/m_EventBtn", "wait 1");
			screen = game.Show();
			// The equipment icon name carries the new XID, 2303.
			Assert.Contains("ItemWnd(Clone)/m_Grid/Obj(Clone)/m_Icon sprite=ResDATA/ICON/icon:e2303", screen);
			Assert.Contains("m_ItemName \"Advanced Rifle\"", screen);
		}
	}

	[Fact]
	public void WorkshopBuysAMachineMakesCancelsSpeedsUpAndCollects()
	{
		// No tech points or extra items, so only the guest's own steel and coins pay for machines
		// and production.
		using (var game = Start(0))
		{
			Teach(game, "m_MachineBtn/m_EventBtn", ACCOUNT_FLAG.MAKE_TEACH);
			MakeItemWnd wnd = MakeItemWnd.g_Self;
			// Reads as busy machines / machines owned.
			Assert.Equal("0/1", wnd.m_MachineNum.text);

			game.Do("click m_BuyMachineBtn", "wait 1");
			Assert.Equal("Buy an extra machine for 100 coins?", YesNoWnd.g_Self.m_Comment.text);
			game.Do("click YesNoWnd(Clone)/m_OKEvent");
			game.AssertBecomesTrue(() => TipWnd.g_Self != null);
			Assert.Equal("Purchase complete.", game.CloseTip());
			Assert.Equal("0/2", wnd.m_MachineNum.text);
			Assert.Equal(2, Me.GetMachineDatas().Length);
			// The purchase takes every coin the guest had, which is why the next buy is refused.
			Assert.Equal(0, Me.GetPoint());
			game.Do("click m_BuyMachineBtn", "wait 1", "click YesNoWnd(Clone)/m_OKEvent");
			Assert.Equal("Not enough coins.", game.CloseTip());

			// Holding the add button raises the count from 1 to 2; the cost label then shows 200
			// steel.
			game.Do("click m_Grid/Obj(Clone)/m_EventBtn#4", "wait 1", "press m_AddBtn 0.1");
			Assert.Equal("2", SelectNumWnd.g_Self.m_NumLabel.text);
			Assert.Equal("[ffffff]200[-]", SelectNumWnd.g_Self.m_MakeNum.text);
			game.Do("click m_OKBtn");
			game.AssertBecomesTrue(() => wnd.m_MachineNum.text == "1/2");
			game.Do("click m_Grid/Obj(Clone)/m_EventBtn#1", "wait 1", "click m_OKBtn");
			game.AssertBecomesTrue(() => wnd.m_MachineNum.text == "2/2");
			// Steel after both orders are accepted and both machines are busy.
			Assert.Equal(4600, Me.GetSteel());
			game.Do("click m_Grid/Obj(Clone)/m_EventBtn#2", "wait 1", "click m_OKBtn", "wait 1");
			Assert.Equal("No idle machine.", game.CloseTip());

			game.Do("click MachineObj(Clone)/m_CancelBtn#1", "wait 1", "click YesNoWnd(Clone)/m_OKEvent");
			game.AssertBecomesTrue(() => wnd.m_MachineNum.text == "1/2");
			Assert.Equal(4600, Me.GetSteel());                      // nothing given back
			// The cancelled machine was the one making 110001; its record no longer carries that
			// item.
			Assert.DoesNotContain(Me.GetMachineDatas(), r => r.uXID == 110001);

			game.Do("click MachineObj(Clone)/m_EventBtn", "wait 1");
			Assert.Equal("Finish this production now for 5 Rush Orders and 0 coins?", YesNoWnd.g_Self.m_Comment.text);
			game.Do("click YesNoWnd(Clone)/m_OKEvent");
			// Item 10 holds the rush orders; all 5 are spent, and the machine shows Done.
			game.AssertBecomesTrue(() => Me.GetItemNum(10) == 0 && wnd.GetMachineList[0].m_TimeCountDown.text == "Done");
			game.Do("click MachineObj(Clone)/m_EventBtn");
			// Collecting adds the finished items to the cache, bringing 100001 to 6.
			game.AssertBecomesTrue(() => Me.GetItemNum(100001) == 6);
			Assert.Contains("m_ObjName \"[2f9637]Power Trainer\"", game.Show());
			game.AssertBecomesTrue(() => wnd.m_MachineNum.text == "0/2");

			// A new order on the now idle machine, used for the failed rush below.
			game.Do("click GetTipWnd(Clone)/m_OKBtn", "click m_Grid/Obj(Clone)/m_EventBtn#4", "wait 1", "click m_OKBtn");
			game.AssertBecomesTrue(() => wnd.m_MachineNum.text == "1/2");
			game.Do("click MachineObj(Clone)/m_EventBtn", "wait 1");
			Assert.Equal("Not enough coins.", game.CloseTip());            // 10 minutes left, no rush orders or coins
		}
	}

	[Fact]
	public void TechUnlocksThenLearnsAndUpgradesTechsOnItsPagesUntilPointsRunOut()
	{
		// 300 points pay exactly for tech 1 levels 1 and 2 plus tech 2 level 1, leaving 0.
		using (var game = Start(300))
		{
			Teach(game, "m_TechBtn/m_EventBtn", ACCOUNT_FLAG.TECH_TEACH);
			Assert.Contains("m_Label \"Heavy Ordnance\"", game.Show());
			game.Do("drag m_DragBtn -20 0", "wait 1");
			string page = game.Show();
			Assert.Contains("m_Label \"Combat Drills\"", page);
			Assert.DoesNotContain("m_Label \"Assembly Line\"", page);
			// Paging past the last page wraps to the first, so TechObj indices below refer to the
			// first page.
			game.Do("drag m_DragBtn -20 0", "wait 1");              // past the last page: the first again

			// Tech 6 has an unmet prerequisite, so the request is refused and its level stays 0.
			game.Do("click TechObj(Clone)#6", "wait 1", "click m_UpgradeBtn", "wait 1");
			Assert.Equal("Learn the required technologies first.", game.CloseTip());   // Composite Armor needs Reinforced Frames
			Assert.Equal(0, Me.GetTechLv(6));
			// Mask closes the tech detail window before the next tech is opened.
			game.Do("click Mask");
			game.Do("click TechObj(Clone)#1", "wait 1");
			TechSubWnd sub = TechSubWnd.g_Self;
			Assert.Equal("Assembly Line: not learned", sub.m_Comment.text);
			Assert.Equal("Learn", sub.m_UpgradeBtnLabel.text);
			game.Do("click m_UpgradeBtn");
			game.AssertBecomesTrue(() => Me.GetTechLv(1) == 1);
			Assert.Equal("Upgrade", sub.m_UpgradeBtnLabel.text);
			Assert.Equal("200", sub.m_RequestTechPoint.text);
			// Each level of tech 1 adds 5 to the make-time effect: level 1 gives 5, level 2 gives
			// 10 (the comment's 10%), level 3 gives 15.
			Assert.Equal(5f, Me.m_TechEff[TECH_TYPE.MACHINE_MAKE_TIME_COST]);
			game.Do("click m_UpgradeBtn");
			game.AssertBecomesTrue(() => Me.GetTechLv(1) == 2);
			Assert.Equal("Assembly Line: level 2, effect 10%", sub.m_Comment.text);

			game.Do("click Mask", "click TechObj(Clone)#2", "wait 1", "click m_UpgradeBtn");
			game.AssertBecomesTrue(() => Me.GetTechLv(2) == 1);
			Assert.Equal(0, Me.GetTechPoint());
			// Tech 1's tile now shows level 2.
			Assert.Contains("LevelText \"2\"", game.Show());
			game.Do("click Mask", "click TechObj(Clone)#3", "wait 1", "click m_UpgradeBtn", "wait 1");
			Assert.Equal("Not enough research points.", game.CloseTip());
			Assert.Equal(0, Me.GetTechLv(3));
		}
	}

	[Fact]
	public void ExchangeListsOffersByCurrencyAndTabAndExchangesUntilTheCurrencyRunsOut()
	{
		// Three of item 300001, which the steel exchange below consumes.
		using (var game = Start(0, (300001, 3)))
		{
			game.Do("click m_ExchangeBtn/m_EventBtn", "wait 1");
			string currencies = game.Show();
			foreach (string pName in new[] { "Coins", "Medals", "Steel", "Research Points", "Tokens" })
				Assert.Contains("m_TitleName \"" + pName + " Exchange\"", currencies);

			game.Do("click WndNeedTypeObj(Clone)/m_EventBtn#2", "wait 1");
			ExchangeWnd wnd = ExchangeWnd.g_Self;
			Assert.Equal(new[] { "Mech Cores", "Equipment", "Mechs", "Items" }, wnd.m_WndTypeTransform.GetComponentsInChildren<WndTypeObj>().Select(r => r.m_Text.text));
			Assert.Contains("m_Text \"Improved Scout Core\"", game.Show());
			Assert.Equal("1/1", wnd.m_PageLabel.text);
			// The mech is added only to the server's record, so the client check lets the request
			// through and only the server refuses it.
			game.ServerPlayer.m_Mechs.Add(new DB_MECH_DATA() { lUID = 900001, uXid = 300500, uLv = 1 });   // a Titan, as the tutorial's exchange gives
			game.Do("click WndTypeObj(Clone)/m_EventBtn#3", "wait 1", "click ExchangeObj(Clone)/m_Button");
			game.AssertBecomesTrue(() => TipWnd.g_Self != null);
			Assert.Equal("Data error. Please try again.", game.CloseTip());  // that mech line is owned already

			int nRations = Me.GetItemNum(110002);
			game.Do("click WndTypeObj(Clone)/m_EventBtn#4", "wait 1", "click ExchangeObj(Clone)/m_Button");
			game.AssertBecomesTrue(() => Me.GetItemNum(110002) == nRations + 1);
			Assert.Equal("Exchanged: Combat Ration", game.CloseTip());
			game.Do("click ExchangeObj(Clone)/m_Button");
			game.AssertBecomesTrue(() => Me.GetItemNum(110002) == nRations + 2);
			// Two exchanges of offer 3 spend every medal; the count is kept per offer id.
			Assert.Equal(0, Me.GetMedal());
			Assert.Equal(2, Me.GetExchangeData(3).nTimes);
			game.CloseTip();
			// With no medals left, the offer's button is disabled.
			Assert.Contains("m_Button (disabled)", game.Show());

			game.Do("click ReturnBtn(Clone)", "wait 1", "click WndNeedTypeObj(Clone)/m_EventBtn#5", "wait 1");
			Assert.Equal(new[] { "Mech Cores", "Equipment", "Items", "Materials" }, wnd.m_WndTypeTransform.GetComponentsInChildren<WndTypeObj>().Select(r => r.m_Text.text));
			game.Do("click WndTypeObj(Clone)/m_EventBtn#4", "wait 1", "click ExchangeObj(Clone)/m_Button#1");
			// All three 300001 are consumed and steel lands at 6000.
			game.AssertBecomesTrue(() => Me.GetSteel() == 6000);
			Assert.Equal("Exchanged: Steel1000", game.CloseTip());
			Assert.Equal(0, Me.GetItemNum(300001));
		}
	}

	// A player of the real tables: the flags, steel, coins and records given.
	static ClientPlayerDataCache Player(ACCOUNT_FLAG eFlags, int nSteel, int nPoint, params object[] records)
	{
		// Tables are read before the cache is built, so checks use the real costs and limits.
		GameSession.ReadTables();
		var player = new ClientPlayerDataCache();
		// Flags, steel and coins come from one account record; everything else is sorted by record
		// type from records.
		player.UpdateData(new DB_ACCOUNT_DATA() { lFlag = (long)eFlags, nSteel = nSteel, nPoint = nPoint });
		player.LoadData(records.OfType<DB_ITEM_DATA>().ToArray());
		player.LoadData(records.OfType<DB_MACHINE_DATA>().ToArray());
		player.UpdateData(records.OfType<DB_TECH_DATA>().ToArray());
		player.UpdateData(records.OfType<DB_SHOP_DATA>().ToArray());
		player.UpdateData(records.OfType<DB_EXCHANGE_DATA>().ToArray());
		return player;
	}

	static DB_ITEM_DATA Item(uint uXID, int nNum)
	{
		// The unique id equals the XID, so each XID may appear only once per player.
		return new DB_ITEM_DATA() { lUID = uXID, uXID = uXID, nNum = nNum };
	}

	[Fact]
	public void ChecksRefuseUnlockedAgainAndComposeShortOfAnything()
	{
		var done = Player(ACCOUNT_FLAG.COMPOSE_TEACH | ACCOUNT_FLAG.TECH_TEACH | ACCOUNT_FLAG.MAKE_TEACH, 0, 0);
		// An unlock whose flag is already set is refused with FAIL_PERMIT.
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(done, new C2B_ComposeUnlock()));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(done, new C2B_TechUnlock()));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(done, new C2B_MakeUnlock()));
		// The same unlock passes for a player with no flags.
		Assert.Equal(RESULT.OK, CheckActionTask.Check(Player(ACCOUNT_FLAG.NONE, 0, 0), new C2B_ComposeUnlock()));

		var compose = new C2B_Compose() { uXid = 4 };                  // blueprint 140004, 8 circuit boards, 2000 steel
		Assert.Equal(RESULT.OK, CheckActionTask.Check(Player(ACCOUNT_FLAG.COMPOSE_TEACH, 2000, 0, Item(140004, 1), Item(300003, 8)), compose));
		// Each line drops one requirement at its boundary: 7 boards, 1999 steel, no blueprint, no
		// compose flag.
		Assert.Equal(RESULT.FAIL_ITEM_NOT_ENOUGH, CheckActionTask.Check(Player(ACCOUNT_FLAG.COMPOSE_TEACH, 2000, 0, Item(140004, 1), Item(300003, 7)), compose));
		Assert.Equal(RESULT.FAIL_STEEL_NOT_ENOUGH, CheckActionTask.Check(Player(ACCOUNT_FLAG.COMPOSE_TEACH, 1999, 0, Item(140004, 1), Item(300003, 8)), compose));
		// A missing blueprint fails with FAIL_PERMIT, not FAIL_ITEM_NOT_ENOUGH.
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(Player(ACCOUNT_FLAG.COMPOSE_TEACH, 2000, 0, Item(300003, 8)), compose));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(Player(ACCOUNT_FLAG.NONE, 2000, 0, Item(140004, 1), Item(300003, 8)), compose));
	}

	[Fact]
	public void WorkshopChecksCountIdleMachinesTechCutSteelFinishTimesAndSpeedUpCosts()
	{
		// In .NET, 10,000,000 ticks make a second, so the 610000000 below is 61 seconds.
		long lNow = DateTime.Now.Ticks;
		var idle = new DB_MACHINE_DATA() { lUID = 1 };
		var steelTech = new DB_TECH_DATA() { uXID = 2, cLevel = 2 };        // steel cost -10 %
		var make = new C2B_ManufactureItem() { uXID = 110001, nNum = 10 };  // 100 steel each
		// Worked: 10 × 100 = 1000 steel, cut by 10% to 900, so 900 passes and 899 fails.
		Assert.Equal(RESULT.OK, CheckActionTask.Check(Player(ACCOUNT_FLAG.MAKE_TEACH, 900, 0, idle, steelTech), make));
		Assert.Equal(RESULT.FAIL_STEEL_NOT_ENOUGH, CheckActionTask.Check(Player(ACCOUNT_FLAG.MAKE_TEACH, 899, 0, idle, steelTech), make));
		var busy = new DB_MACHINE_DATA() { lUID = 2, uXID = 110001, cType = (byte)BOX_TYPE.ITEM, nNum = 1, lFinishTime = lNow + 610000000L };
		// The player's only machine is busy, so no idle machine is left.
		Assert.Equal(RESULT.FAIL_MACHINE_NOT_ENOUGH, CheckActionTask.Check(Player(ACCOUNT_FLAG.MAKE_TEACH, 900, 0, busy), make));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(Player(ACCOUNT_FLAG.MAKE_TEACH, 900, 0, idle), new C2B_ManufactureItem() { uXID = 110002, nNum = 1 }));

		var collect = new C2B_GetManufactureItem() { lTargets = new long[] { 2 } };
		// A machine whose finish time has not passed cannot be collected; one finishing at lNow
		// can.
		Assert.Equal(RESULT.FAIL_MAKE_NOT_FINISH, CheckActionTask.Check(Player(ACCOUNT_FLAG.MAKE_TEACH, 0, 0, busy), collect));
		var done = new DB_MACHINE_DATA() { lUID = 2, uXID = 110001, cType = (byte)BOX_TYPE.ITEM, nNum = 1, lFinishTime = lNow };
		Assert.Equal(RESULT.OK, CheckActionTask.Check(Player(ACCOUNT_FLAG.MAKE_TEACH, 0, 0, done), collect));

		// 61 seconds left: two started minutes, a rush order and then a rush order's price (10 coins)
		int nItems, nCoins;
		var speedUp = new C2B_MakeItemSpeedUp() { lUID = 2 };
		// Worked: 61 seconds count as two started minutes; one rush order covers the first and 10
		// coins pay for the second, reported as (1, 1).
		Assert.Equal(RESULT.OK, CheckActionTask.Check(Player(ACCOUNT_FLAG.MAKE_TEACH, 0, 10, busy, Item(10, 1)), speedUp, out nItems, out nCoins));
		Assert.Equal((1, 1), (nItems, nCoins));
		// At 9 coins the second minute cannot be paid.
		Assert.Equal(RESULT.FAIL_POINT_NOT_ENOUGH, CheckActionTask.Check(Player(ACCOUNT_FLAG.MAKE_TEACH, 0, 9, busy, Item(10, 1)), speedUp, out nItems, out nCoins));

		var buyMachine = new C2B_BuyShop() { uXid = 4, nNum = 1 };      // 100 coins, at most 3
		// With 3 machines already bought, the shop limit is reached and the buy is refused.
		Assert.Equal(RESULT.FAIL_TIME_NOT_ENOUGH, CheckActionTask.Check(Player(ACCOUNT_FLAG.NONE, 0, 100, new DB_SHOP_DATA() { uXID = 4, nNum = 3 }), buyMachine));
		var bought = Player(ACCOUNT_FLAG.NONE, 0, 100, new DB_SHOP_DATA() { uXID = 4, nNum = 2 }, new DB_SHOP_DATA() { uXID = 5, nNum = 4 });
		Assert.Equal(RESULT.OK, CheckActionTask.Check(bought, buyMachine));
		// MaxMachine counts only shop item 4's purchases, 1 + 2; the record for item 5 does not
		// add to it.
		Assert.Equal(3, bought.MaxMachine);                            // 1 and the machines bought
	}

	[Fact]
	public void TechAndExchangeChecksStopAtTheTopLevelAndTheExchangeLimit()
	{
		var maxed = Player(ACCOUNT_FLAG.TECH_TEACH, 0, 0, new DB_TECH_DATA() { uXID = 1, cLevel = 3 });
		// Tech 1 at level 3 is refused further upgrades.
		Assert.Equal(RESULT.FAIL_TECH_LV_MAX, CheckActionTask.Check(maxed, new C2B_UpgradeTech() { uXID = 1 }));
		// The effect at level 3 is 15, five per level.
		Assert.Equal(15f, maxed.m_TechEff[TECH_TYPE.MACHINE_MAKE_TIME_COST]);

		var exchange = new C2B_ExchangeItem() { uXid = 11 };             // a supply crate for 30 coins, 5 times
		// The fifth exchange is allowed at 4 done; at 5 it is refused, and with 29 coins the price
		// cannot be met.
		Assert.Equal(RESULT.OK, CheckActionTask.Check(Player(ACCOUNT_FLAG.NONE, 0, 30, new DB_EXCHANGE_DATA() { uXid = 11, nTimes = 4 }), exchange));
		Assert.Equal(RESULT.FAIL_EXCEED_PUBLIC_EXCANGE_DEFAULT_TIME, CheckActionTask.Check(Player(ACCOUNT_FLAG.NONE, 0, 30, new DB_EXCHANGE_DATA() { uXid = 11, nTimes = 5 }), exchange));
		Assert.Equal(RESULT.FAIL_POINT_NOT_ENOUGH, CheckActionTask.Check(Player(ACCOUNT_FLAG.NONE, 0, 29), exchange));
	}
}
