/*
 * End-to-end battle tests: a guest logs in, walks the world map to a stage, starts a battle, and
 * plays it through the UI to the report window. Each test then checks the UI text and the player
 * data in GData. The helpers chain in order: OpenFrontier reaches the stage buttons, ClickStage
 * starts a stage by map object id, EnterBattle waits for the battle window and clears the opening
 * talk, and FightUntil or FightToReport advance time while tapping talks away. Some tests set
 * lFullAPTime directly to force the low-AP path. The last test checks battle creation on a bare
 * PlayerDataCache.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DEFINE;
using SYRIVO.Network.Protocols;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// The label text `show` prints for the first active object whose path ends with pPath.
	static string Text(GameSession game, string pPath)
	{
		// The line must hold the path followed by a space and a quote. The text after the first
		// space-quote in that line is returned, without the trailing quote or carriage return; for
		// example `Report(Clone)/StageName "Raider Camp"` gives Raider Camp. It returns null when
		// no line matches.
		string line = game.Show().Split('\n').FirstOrDefault(l => l.Contains(pPath + " \""));
		return line == null ? null : line.Substring(line.IndexOf(" \"") + 2).TrimEnd('\r', '"');
	}

	// A new guest with the tutorial skipped, on the map's Frontier group (then the map's only sub-map button).
	static GameSession OpenFrontier()
	{
		var game = new GameSession();
		game.LoginAsGuest();
		game.Do("click m_BattleBtn/m_EventBtn", "wait 2", "click MapWnd(Clone)/m_PrefabsSubWndBtn(Clone)/m_EventBtn", "wait 1");
		return game;
	}

	// Clicks the stage button of that map object id (stage buttons share one path), then its start button.
	internal static string ClickStage(GameSession game, uint uMapID)
	{
		// The rename lasts for the rest of the session. m_AllStageObjCol is keyed by map object
		// id, 202 to 205 on Frontier.
		StageObj.m_AllStageObjCol[uMapID].name = "Stage" + uMapID;
		return game.Do("click Stage" + uMapID + "/m_EventBtn", "wait 1", "click m_StartBattleBtn", "wait 0.2");
	}

	// Waits out the door effect and taps through the opening talk.
	internal static void EnterBattle(GameSession game)
	{
		// Either a talk is open or the battle has already started, because a stage without an
		// opening talk goes straight to the fight.
		game.WaitUntil(() => BattleWnd.g_Self != null && (TalkWnd.g_Self != null || BattleWnd.g_Self.m_bStartBattle));
		TapTalks(game);
	}

	static void TapTalks(GameSession game)
	{
		// The loop is capped at 20 taps, so a talk that never closes cannot hang the test; it
		// stops as soon as no talk window remains.
		for (int i = 0; i < 20 && TalkWnd.g_Self != null; i++)
			game.Do("click TalkWnd(Clone)/m_Bg", "wait 0.1");
	}

	// Lets the battle run, tapping through its talks, until done; no talk (which pauses the battle) is left open.
	static void FightUntil(GameSession game, Func<bool> done)
	{
		// The loop runs at most 400 rounds of half-second waits, checking done before each round.
		// The TapTalks after the loop clears a talk that opened in the last wait.
		for (int i = 0; i < 400 && !done(); i++)
		{
			TapTalks(game);
			game.Do("wait 0.5");
		}
		TapTalks(game);
	}

	internal static void FightToReport(GameSession game)
	{
		FightUntil(game, () => Report.g_Self != null);
		// The extra wait gives the report window time to fill in after it appears.
		game.Do("wait 2");
	}

	static void WinRaiderCamp(GameSession game)
	{
		ClickStage(game, 202);
		EnterBattle(game);
		FightToReport(game);
	}

	[Fact]
	public void MapShowsGroupsSubMapsAndStageInfo()
	{
		using (var game = OpenFrontier())
		{
			// The Frontier group holds four stages.
			Assert.Equal(new uint[] { 202, 203, 204, 205 }, StageObj.m_AllStageObjCol.Keys.OrderBy(k => k));
			StageObj.m_AllStageObjCol[205].name = "Fortress";
			game.Do("click Fortress/m_EventBtn", "wait 1");
			Assert.Equal("Iron Fortress", Text(game, "m_StageName"));
			Assert.Equal("AP 8", Text(game, "m_APCost"));
			Assert.Equal("Attempts today: 3/3", Text(game, "m_Times"));
			Assert.Equal(1, StageInfoWnd.g_Self.m_RewardGrid.transform.childCount);
			game.Do("click m_PrefabStageInfoWnd(Clone)/m_CloseBtn", "wait 1", "click MapWnd(Clone)/ReturnBtn(Clone)", "wait 1");
			Assert.True(StageInfoWnd.g_Self == null);
			Assert.Equal("Frontier", Text(game, "m_PrefabsSubWndBtn(Clone)/m_Text"));
			// The last region button is renamed so it can be clicked; the second region lists
			// stages 602 and 603.
			MapWnd.g_Self.GetComponentsInChildren<ChangeMapBtn>().Last().name = "Region2";
			game.Do("click Region2/m_EventBtn", "wait 1", "click MapWnd(Clone)/m_PrefabsSubWndBtn(Clone)/m_EventBtn", "wait 1");
			Assert.Equal(new uint[] { 602, 603 }, StageObj.m_AllStageObjCol.Keys.OrderBy(k => k));
			Assert.Equal("Desert", Text(game, "m_WndName"));
		}
	}

	[Fact]
	public void StartingAStageOpensTheBattleAndRefusesLockedStagesAndLowAP()
	{
		using (var game = OpenFrontier())
		{
			// Stage 203 stays locked until 202 has been cleared.
			ClickStage(game, 203);
			Assert.Equal("Clear the previous stage first.", Text(game, "TipWnd(Clone)/m_Comment"));
			// At one AP per 3 minutes, a full time 3 hours ahead means 60 AP are missing. That is
			// all of it, since a full 60 less stage 10001's 5 gives the 55 seen later. The AP
			// window opens instead of a battle.
			GData.g_PlayerData.m_AccountData.lFullAPTime = DateTime.Now.AddHours(3).Ticks;
			ClickStage(game, 202);
			Assert.NotNull(ApWnd.g_Self);
			Assert.True(BattleWnd.g_Self == null);
			// Zero means the AP is full again.
			GData.g_PlayerData.m_AccountData.lFullAPTime = 0;
			game.Do("click ApWnd(Clone)/m_CloseBtn", "wait 1");
			ClickStage(game, 202);
			EnterBattle(game);
			// Map object 202 starts stage 10001; m_uKey keeps the map id, and m_lKey is the
			// battle's key.
			Assert.Equal(10001u, BattleWnd.g_Self.m_uStageID);
			Assert.Equal(202u, BattleWnd.g_Self.m_uKey);
			Assert.NotEqual(0L, BattleWnd.g_Self.m_lKey);
			Assert.True(BattleWnd.g_Self.m_bStartBattle);
			Assert.True(MapWnd.g_Self == null);
		}
	}

	[Fact]
	public void FightDeploysUnitsLevelsGoPausesCastsSkillsAndRunsToTheWin()
	{
		using (var game = OpenFrontier())
		{
			byte cSet = 0;
			// The loop walks a snapshot list and gives each mech the next team slot, 1, 2, 3 and
			// so on, so the team has units to deploy.
			foreach (DB_MECH_DATA mech in GData.g_PlayerData.m_MechDatas.Values.ToList())
			{
				mech.cSet = ++cSet;    // as B2C_SetMech puts them into the team's slots (the mech screen's job)
				GData.g_PlayerData.UpdateData(mech);
			}
			ClickStage(game, 202);
			EnterBattle(game);
			int nMechs = BattleWnd.g_Self.m_UnitTransform.childCount;
			// Clicking a unit button deploys one unit: its label turns to WAIT and the unit layer
			// gains one child.
			game.Do("wait 3", "click UnitObj(Clone)/m_EventBtn", "wait 1");
			Assert.Equal("WAIT", Text(game, "UnitObj(Clone)/m_Label"));
			Assert.Equal(nMechs + 1, BattleWnd.g_Self.m_UnitTransform.childCount);
			// the minimap moves the view until the boss's bar takes its place
			game.Do("drag m_DragCollider -300 0", "wait 0.2");
			// Dragging moves the background by exactly the drag distance; a minimap click then
			// moves the view elsewhere.
			Assert.Equal(-300f, BattleWnd.g_Self.m_BgTransform.localPosition.x);
			game.Do("click m_MapEventBtn");
			Assert.NotEqual(-300f, BattleWnd.g_Self.m_BgTransform.localPosition.x);
			// m_GO prints the current value followed by '/', which is trimmed before parsing; 960
			// is the point where the test clicks Go.
			FightUntil(game, () => float.Parse(BattleWnd.g_Self.m_GO.text.TrimEnd('/')) >= 960);
			game.Do("click m_GoEventBtn");
			// After Go, m_MaxGo leaves 1200 and reads 2400.
			FightUntil(game, () => BattleWnd.g_Self.m_MaxGo.text != "1200");
			Assert.Equal("2400", Text(game, "m_MaxGo"));
			game.Do("click m_PauseBtn", "wait 0.2");
			string pTime = Text(game, "m_BattleTimeLable");
			game.Do("wait 2");
			// While paused, the button shows sprite 107, the pause window is active, and the timer
			// text does not change over 2 seconds.
			Assert.Equal("107", BattleWnd.g_Self.m_PauseBtn.spriteName);
			Assert.True(BattleWnd.g_Self.m_PauseWnd.activeSelf);
			Assert.Equal(pTime, Text(game, "m_BattleTimeLable"));
			game.Do("click m_PauseBtn3");
			// A full cooldown bar means the skill can be cast; the cut-in effect appears only
			// after the click.
			FightUntil(game, () => BattleWnd.g_Self.GetComponentInChildren<SoldierUnit>().m_CDBar.fillAmount == 1f);
			Assert.Null(BattleWnd.g_Self.m_CutInTrasform.GetComponentInChildren<CutInEff>());
			game.Do("click SoldierUnit(Clone)/m_EventBtn");
			game.WaitUntil(() => BattleWnd.g_Self.m_CutInTrasform.GetComponentInChildren<CutInEff>() != null);
			Assert.NotNull(BattleWnd.g_Self.m_CutInTrasform.GetComponentInChildren<CutInEff>());
			game.Do("click m_AutoBtn", "wait 0.2");
			// Auto mode switches the button sprite to 208.
			Assert.Equal("208", BattleWnd.g_Self.m_AutoBtn.spriteName);
			FightToReport(game);
			Assert.True(Report.g_Self.m_IsWin);
		}
	}

	// Items held (by count) and pieces of equipment: a stage's box adds to one or the other.
	static int Goods()
	{
		return GData.g_PlayerData.m_ItemDatas.Values.Sum(r => r.nNum) + GData.g_PlayerData.m_EquipDatas.Count;
	}

	[Fact]
	public void TheReportShowsTheWinOrLossAndItsActionsLeadOn()
	{
		using (var game = OpenFrontier())
		{
			DB_ACCOUNT_DATA account = GData.g_PlayerData.GetAccountData;
			// These values are recorded before the battle so the report's gains can be checked
			// against the changes.
			int nSteel = account.nSteel, nTech = account.nTechPoint, nMedal = account.nMedal, nGoods = Goods();
			ClickStage(game, 202);
			EnterBattle(game);
			FightUntil(game, () => Report.g_Self != null && Report.g_Self.m_SteelLabel.text != string.Empty);
			game.Do("click Report(Clone)/Npc(Clone)", "wait 0.2");    // skips the tallies: all three are final at once
			Assert.True(Report.g_Self.m_IsWin);
			Assert.Equal("Raider Camp", Text(game, "Report(Clone)/StageName"));
			int nGot = int.Parse(Text(game, "m_SteelLabel"));
			// A win on this stage pays between 100 and 200 steel, and the account total rises by
			// the amount shown.
			Assert.InRange(nGot, 100, 200);
			Assert.Equal(nSteel + nGot, account.nSteel);
			Assert.Equal(nTech + int.Parse(Text(game, "m_TechPointLabel")), account.nTechPoint);
			Assert.Equal(nMedal + int.Parse(Text(game, "m_MedelLabel")), account.nMedal);
			game.WaitUntil(() => Report.g_Self.m_WinGrid.transform.childCount > 0);    // filled 0.5 s after the report opens
			Assert.InRange(Report.g_Self.m_WinGrid.transform.childCount, 3, 4);    // the stage's Scrap Token and rifle, and its box's 1-2
			Assert.True(Goods() > nGoods);
			// One attempt is recorded on stage 10001, and AP drops from 60 to 55.
			Assert.Equal(1, GData.g_PlayerData.GetStage(10001).nAttackTimes);
			Assert.Equal(55, GData.g_PlayerData.GetAP());

			game.Do("click Report(Clone)/ReturnBtn(Clone)", "wait 2");
			Assert.Equal(4, StageObj.m_AllStageObjCol.Count);
			ClickStage(game, 205);
			EnterBattle(game);
			FightToReport(game);
			Assert.False(Report.g_Self.m_IsWin);
			Assert.Equal("Defeat. Strengthen your squad and try again.", Text(game, "m_LoseLabel"));
			Assert.Equal("0", Text(game, "m_SteelLabel"));
			Assert.Null(GData.g_PlayerData.GetStage(10004));
			// A loss still spends the stage's 8 AP, 55 - 8 = 47, but leaves no stage record for
			// 10004.
			Assert.Equal(47, GData.g_PlayerData.GetAP());
			game.Do("click Report(Clone)/m_SoldierEvent", "wait 2");
			Assert.NotNull(SoldierChoiceWnd.g_Self);
			Assert.True(Report.g_Self == null);
		}
	}

	[Fact]
	public void TheReportReplaysTheStageOrPlaysTheNextOne()
	{
		using (var game = OpenFrontier())
		{
			WinRaiderCamp(game);
			// Next starts the following stage, map object 203, which is stage 10002.
			game.Do("click m_NextBtnSprite", "wait 0.2");
			EnterBattle(game);
			Assert.Equal(10002u, BattleWnd.g_Self.m_uStageID);
			Assert.Equal(203u, BattleWnd.g_Self.m_uKey);
			FightToReport(game);
			// A replay with no AP opens the AP window; once AP is restored, the same stage starts
			// again.
			GData.g_PlayerData.m_AccountData.lFullAPTime = DateTime.Now.AddHours(3).Ticks;
			game.Do("click m_AgainBtnSprite", "wait 0.5");
			Assert.NotNull(ApWnd.g_Self);
			GData.g_PlayerData.m_AccountData.lFullAPTime = 0;
			game.Do("click ApWnd(Clone)/m_CloseBtn", "wait 0.5", "click m_AgainBtnSprite", "wait 0.2");
			EnterBattle(game);
			Assert.Equal(10002u, BattleWnd.g_Self.m_uStageID);
		}
	}

	[Fact]
	public void QuittingABattleGoesBackToTheMapAndSpendsItsAP()
	{
		using (var game = OpenFrontier())
		{
			ClickStage(game, 202);
			EnterBattle(game);
			// The quit request is built while the battle is live so it keeps that battle's key for
			// the resend below.
			var quit = new C2B_FinishBattle() { lKey = BattleWnd.g_Self.m_lKey, bIsQuit = true };
			game.Do("click m_QuitBattleBtn", "wait 0.5");
			// The prompt text is entry 210 of the string table.
			Assert.Equal(GameDataReader._STRINGDATA_.GetString(210), Text(game, "YesNoWnd(Clone)/m_Comment"));
			game.Do("click YesNoWnd(Clone)/m_OKEvent", "wait 3");
			game.WaitUntil(() => GData.g_PlayerData.GetAP() < 60);
			TalvoviaTool.Send(quit);    // a battle already finished takes no more AP
			game.Do("wait 1");
			Assert.True(BattleWnd.g_Self == null);
			Assert.True(Report.g_Self == null);
			Assert.Equal(4, StageObj.m_AllStageObjCol.Count);
			Assert.Equal("Frontier", Text(game, "m_WndName"));
			// Only the first quit is charged: 60 - 5 = 55, and the battle leaves no stage record.
			Assert.Equal(55, GData.g_PlayerData.GetAP());
			Assert.Null(GData.g_PlayerData.GetStage(10001));
		}
	}

	[Fact]
	public void TheTestBattleOpensTheStageWithoutLoggingIn()
	{
		// These are static flags; the finally restores g_IsTestBattle so later sessions log in
		// normally.
		Launcher.g_IsTestBattle = true;
		Launcher.g_StageID = 10003;
		try
		{
			using (var game = new GameSession())
			{
				game.Do("wait 2");
				Assert.Equal(10003u, BattleWnd.g_Self.m_uStageID);
				Assert.True(BattleWnd.g_Self.m_bStartBattle);
				Assert.True(LoginWnd.g_Self == null);
				// Stage 10003 shows background bg205.
				Assert.Contains("bg205:bg", game.Show());
			}
		}
		finally
		{
			Launcher.g_IsTestBattle = false;
		}
	}

	[Fact]
	public void WithEffectsOffNoEffectIsShownAndTheBattleStillRunsToItsReport()
	{
		// The pattern matches any object whose name is five digits followed by (Clone).
		var effect = new Regex(@"/\d{5}\(Clone\)");    // an effect object: Partical/<id>/<id>
		using (var game = new GameSession())
		{
			game.LoginAsGuest();
			Assert.Matches(effect, game.Show());
			// The switch of SettingObj(Clone)#3 is toggled; returning to the main screen then
			// shows no effect objects.
			game.Do("click m_SettingBtn", "wait 1", "click SettingObj(Clone)#3/m_Switch", "click SettingWnd(Clone)/m_CloseBtn", "wait 1",
				"click m_BattleBtn/m_EventBtn", "wait 2", "click MapWnd(Clone)/ReturnBtn(Clone)", "wait 2");
			Assert.NotNull(MainWnd.g_Self);
			Assert.DoesNotMatch(effect, game.Show());
			game.Do("click m_BattleBtn/m_EventBtn", "wait 2", "click MapWnd(Clone)/m_PrefabsSubWndBtn(Clone)/m_EventBtn", "wait 1");
			ClickStage(game, 202);
			EnterBattle(game);
			bool bShown = false;
			// bShown keeps any match seen at any poll, so a single effect shown during the fight
			// fails the test, even if it is gone by the end.
			FightUntil(game, () => (bShown |= effect.IsMatch(game.Show())) || Report.g_Self != null);
			game.Do("wait 2");
			Assert.False(bShown || effect.IsMatch(game.Show()));
			Assert.True(Report.g_Self.m_IsWin);
		}
	}

	static RESULT CheckBattle(PlayerDataCache player, C2B_CreateBattle.SOURCE_TYPE eSource, uint uKey)
	{
		return CheckActionTask.Check(player, new C2B_CreateBattle() { GetSetSourceType = eSource, uKey = uKey });
	}

	[Fact]
	public void CreateBattleCheckRefusesUnknownLockedSpentAndLowAPStagesAtTheirBoundaries()
	{
		using (new GameSession())
		{
			// A fresh cache with default account data has no stages cleared and full AP.
			var player = new PlayerDataCache();
			player.UpdateData(new DB_ACCOUNT_DATA());
			Assert.Equal(RESULT.SUCCESS, CheckBattle(player, C2B_CreateBattle.SOURCE_TYPE.MAP, 202));
			Assert.Equal(RESULT.SUCCESS, CheckBattle(player, C2B_CreateBattle.SOURCE_TYPE.REPORT, 202));
			// Stage 104 is not a Frontier stage, and a MAP_QUEST source is refused even for stage
			// 202.
			Assert.Equal(RESULT.FAIL_PERMIT, CheckBattle(player, C2B_CreateBattle.SOURCE_TYPE.MAP, 104));
			Assert.Equal(RESULT.FAIL_PERMIT, CheckBattle(player, C2B_CreateBattle.SOURCE_TYPE.MAP_QUEST, 202));
			Assert.Equal(RESULT.FAIL_NOT_ACCESSIBLE, CheckBattle(player, C2B_CreateBattle.SOURCE_TYPE.MAP, 203));

			// Four attempts on 10001 unlock 203 and still allow 202; a fifth attempt reaches the
			// limit.
			player.UpdateData(new DB_STAGE_DATA() { uXID = 10001, nAttackTimes = 4 });
			Assert.Equal(RESULT.SUCCESS, CheckBattle(player, C2B_CreateBattle.SOURCE_TYPE.MAP, 203));
			Assert.Equal(RESULT.SUCCESS, CheckBattle(player, C2B_CreateBattle.SOURCE_TYPE.MAP, 202));
			player.UpdateData(new DB_STAGE_DATA() { uXID = 10001, nAttackTimes = 5 });
			Assert.Equal(RESULT.FAIL_ATTACK_TIMES_OVER, CheckBattle(player, C2B_CreateBattle.SOURCE_TYPE.MAP, 202));

			// One AP comes back every 3 minutes: full at now + 55 x 3 min leaves 5 AP, the cost of stage 10002.
			player.m_AccountData.lFullAPTime = DateTime.Now.AddMinutes(55 * 3).Ticks;
			Assert.Equal(5, player.GetAP());
			Assert.Equal(RESULT.SUCCESS, CheckBattle(player, C2B_CreateBattle.SOURCE_TYPE.MAP, 203));
			// 56 x 3 minutes leaves 4 AP, one short of stage 10002's 5.
			player.m_AccountData.lFullAPTime = DateTime.Now.AddMinutes(56 * 3).Ticks;
			Assert.Equal(RESULT.FAIL_AP_NOT_ENOUGH, CheckBattle(player, C2B_CreateBattle.SOURCE_TYPE.MAP, 203));
		}
	}
}
