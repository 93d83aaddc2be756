/*
 * Logs in a guest through GameSession and works the mech, soldier, training, refit and team
 * screens by clicked paths. Results are read back from the shared GData.g_PlayerData cache, and
 * refusals from the tip text. Note builds the expected tip line from the string table, so expected
 * refusals follow the loaded text. The last test builds a ClientPlayerDataCache by hand and moves
 * each CheckActionTask.Check across its bound, one changed value at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DEFINE;
using SYRIVO.Network.Protocols;
using Xunit;

public class TeamTests
{
	/// <summary>
	/// Every read goes to the global cache that the current session fills, so it is only meaningful
	/// inside a using block.
	/// </summary>
	static PlayerDataCache Data { get { return GData.g_PlayerData; } }

	static GameSession Login()
	{
		var game = new GameSession();
		game.LoginAsGuest();
		return game;
	}

	// The tip a refusal shows (TalvoviaTool.SendNote: the string of that id).
	static string Note(RESULT result)
	{
		// The RESULT value cast to uint is the string id looked up.
		return "TipWnd(Clone)/m_Comment \"" + GameDataReader._STRINGDATA_.GetString((uint)result) + "\"";
	}

	static DB_SOLDIER_DATA Soldier(uint uXID)
	{
		// First throws when the soldier is not owned, so callers only pass owned ids.
		return Data.GetSoldierDatas().First(r => r.uXID == uXID);
	}

	// The soldier screen at its first soldier (Rex); the next page is Mira.
	static void OpenRex(GameSession game)
	{
		game.Do("click m_SoldierBtn/m_EventBtn", "wait 2", "click SoldierChoiceObj(Clone)", "wait 1");
	}

	[Fact]
	public void MechsGoIntoTeamSlotsAndOut()
	{
		using (var game = Login())
		{
			// the new player's four mechs stand in slots 1..4
			game.Do("click m_MechBtn/m_EventBtn", "wait 1", "click SetMechObj(Clone)/m_EventBtn", "wait 0.2");
			Assert.Contains("m_ActionLabel \"Withdraw\"", game.Show());
			game.Do("click m_ActionBtn");
			game.AssertBecomesTrue(() => Data.m_UseingMechs.Count == 3, 20);
			game.Do("click SetMechObj(Clone)#2/m_EventBtn", "wait 0.2", "click m_ActionBtn");
			game.AssertBecomesTrue(() => Data.m_UseingMechs.Count == 2, 20);
			// m_UseingMechs is keyed by slot: after withdrawing from slots 1 and 2, only 3 and 4
			// remain.
			Assert.Equal(new byte[] { 3, 4 }, Data.m_UseingMechs.Keys);

			// The first unused mech goes back into the lowest free slot, 1.
			game.Do("click MechObj(Clone)/m_EventBtn", "wait 0.2");
			Assert.Contains("m_ActionLabel \"Deploy\"", game.Show());
			game.Do("click m_ActionBtn");
			game.AssertBecomesTrue(() => Data.m_UseingMechs.Count == 3, 20);
			Assert.Equal(new byte[] { 1, 3, 4 }, Data.m_UseingMechs.Keys);
			Assert.Contains("MechObj(Clone)/m_CostValue \"SELECT\"", game.Show());
		}
	}

	[Fact]
	public void MechsLevelUpUntilTheSteelRunsOut()
	{
		using (var game = Login())
		{
			// The key order is taken before any change so that mechs[i] matches the i-th MechObj
			// row.
			long[] mechs = Data.m_MechDatas.Keys.ToArray();
			game.Do("click m_MechBtn/m_EventBtn", "wait 1");
			for (int i = 0; i < 2; i++)
			{
				// The first row has no suffix; later rows are "#2", "#3" and so on.
				game.Do("click MechObj(Clone)" + (i == 0 ? "" : "#" + (i + 1)) + "/m_EventBtn", "wait 0.2", "click m_StatusBtn", "wait 0.2", "click m_LvUpBtn");
				game.AssertBecomesTrue(() => Data.GetMech(mechs[i]).uLv == 2, 20);
				game.Do("click m_LvUpBtn");
				game.AssertBecomesTrue(() => Data.GetMech(mechs[i]).uLv == 3, 20);
				// Level 3 is the cap, so the third click is refused and the cost text shows N/A.
				game.Do("click m_LvUpBtn", "wait 0.2");
				Assert.Contains("MechStatusWnd(Clone)/m_UpdateText \"N/A\"", game.Show());
				Assert.Contains(Note(RESULT.FAIL_MECH_LV_MAX), game.Show());
				game.Do("click TipWnd(Clone)/m_OKEvent", "click MechStatusWnd(Clone)/m_Bg", "wait 0.2");
			}
			// Two mechs raised twice each use up all the steel.
			Assert.Equal(0, Data.GetSteel());

			game.Do("click MechObj(Clone)#3/m_EventBtn", "wait 0.2", "click m_StatusBtn", "wait 0.2", "click m_LvUpBtn", "wait 0.5");
			Assert.Contains(Note(RESULT.FAIL_STEEL_NOT_ENOUGH), game.Show());
			Assert.Contains("MechStatusWnd(Clone)/m_LvText \"1\"", game.Show());
			// The refused level-up leaves the third mech at level 1.
			Assert.Equal(1u, Data.GetMech(mechs[2]).uLv);
		}
	}

	[Fact]
	public void BrowsingMechsAndLeavingMarksTheNewOnesSeen()
	{
		using (var game = Login())
		{
			// New mechs light the red point on the main menu button.
			Assert.Contains("m_MechBtn/m_RedPoint", game.Show());
			string screen = game.Do("click m_MechBtn/m_EventBtn", "wait 1", "click m_RightBtn", "show");
			Assert.Contains("MechWnd(Clone)/m_PageLabel \"1/1\"", screen);
			// Counts the dump lines that show a MechObj red point; all four mechs start as new.
			Assert.Equal(4, screen.Split('\n').Count(r => r.Contains("/MechObj(Clone)") && r.EndsWith("/m_RedPoint")));
			screen = game.Do("click MechObj(Clone)#3/m_EventBtn", "wait 0.2", "click m_StatusBtn", "wait 0.2", "show");
			Assert.Contains("MechStatusWnd(Clone)/m_NameText \"Howitzer\"", screen);
			// A level 1 mech costs 1000 steel to level up, matching the 999/1000 bound in the
			// check test.
			Assert.Contains("MechStatusWnd(Clone)/m_UpdateText \"1000\"", screen);

			game.Do("click MechStatusWnd(Clone)/m_Bg", "click ReturnBtn(Clone)");
			// Leaving the screen clears the new flag on every mech, which then turns off the main
			// menu red point.
			game.AssertBecomesTrue(() => Data.GetMechDatas().All(r => r.nFlag == (int)MECH_FLAG.NONE), 20);
			game.Do("wait 1");
			Assert.DoesNotContain("m_MechBtn/m_RedPoint", game.Show());
		}
	}

	[Fact]
	public void ShopSoldiersAreBoughtWhileThePointsLast()
	{
		using (var game = Login())
		{
			// Choice 4 is the quest soldier and only shows a tip.
			game.Do("click m_SoldierBtn/m_EventBtn", "wait 1", "click SoldierChoiceObj(Clone)#4", "wait 0.2");
			Assert.Contains("m_Comment \"Vega joins after the quest Sharpshooter is complete.\"", game.Show());
			game.Do("click TipWnd(Clone)/m_OKEvent", "click SoldierChoiceObj(Clone)#5", "wait 0.2");
			Assert.Contains("BuySoldierWnd(Clone)/m_Comment2 \"Recruit this soldier for 40 coins？\"", game.Show());
			game.Do("click BuySoldierWnd(Clone)/m_OKEvent");
			game.AssertBecomesTrue(() => Data.GetSoldierDatas().Length == 4, 20);
			Assert.Contains("m_Comment \"Orin has joined your squad!\"", game.Show());
			// Spending 40 coins leaves 60, so the guest starts with 100.
			Assert.Equal(60, Data.GetPoint());

			// Choice 6 costs more than the 60 coins left, so it is refused and nothing changes.
			game.Do("click TipWnd(Clone)/m_OKEvent", "click SoldierChoiceObj(Clone)#6", "wait 0.2", "click BuySoldierWnd(Clone)/m_OKEvent", "wait 0.5");
			Assert.Contains(Note(RESULT.FAIL_POINT_NOT_ENOUGH), game.Show());
			Assert.Equal(4, Data.GetSoldierDatas().Length);
			Assert.Equal(60, Data.GetPoint());
		}
	}

	[Fact]
	public void SoldiersRankUpWhileTheBadgesLast()
	{
		using (var game = Login())
		{
			OpenRex(game);
			game.Do("click m_RankBtn", "wait 0.2");
			Assert.Contains("SoldierRankWnd(Clone)/m_PowerAfterRank \"35\"", game.Show());
			game.Do("click m_RankUpBtn");
			game.AssertBecomesTrue(() => Soldier(101).cRank == 1, 20);
			Assert.Contains("m_Comment \"Rex has been promoted!\"", game.Show());
			game.Do("click TipWnd(Clone)/m_OKEvent", "click m_RankUpBtn");
			game.AssertBecomesTrue(() => Soldier(101).cRank == 2, 20);
			game.Do("click TipWnd(Clone)/m_OKEvent", "wait 0.2");
			Assert.Contains("SoldierChoiceWnd(Clone)/m_SoldierRankLabel \"Sergeant\"", game.Show());
			// After two promotions Rex has power 45, speed 49 and judgement 45, and both badge
			// items are used up.
			Assert.Equal(new[] { 45, 49, 45 }, new[] { Soldier(101).nPower, Soldier(101).nSpeed, Soldier(101).nJudgement });
			Assert.Equal(0, Data.GetItemNum(100011) + Data.GetItemNum(100012));

			// Mira, on the next page, has no badges for her promotion.
			game.Do("click SoldierRankWnd(Clone)/m_CloseBtn", "click m_RightBtn", "wait 0.2", "click m_RankBtn", "wait 0.2", "click m_RankUpBtn", "wait 0.5");
			Assert.Contains("SoldierChoiceWnd(Clone)/m_SoldierNameLabel \"Mira\"", game.Show());
			Assert.Contains(Note(RESULT.FAIL_ITEM_NOT_ENOUGH), game.Show());
			Assert.Equal(0, Soldier(102).cRank);
		}
	}

	[Fact]
	public void SoldiersTrainWithTheTrainersAfterAYes()
	{
		using (var game = Login())
		{
			OpenRex(game);
			// Two power clicks, one speed click and one judgement click take Rex from 30/40/30 to
			// 32/41/31.
			game.Do("click m_PointBtn", "wait 0.2", "click m_UpBtn0", "click m_UpBtn0", "click m_UpBtn1", "click m_UpBtn2", "click m_TrainBtn", "wait 0.2");
			Assert.Contains("SoldierPointWnd(Clone)/m_AddPointLabel0 \"+2\"", game.Show());
			Assert.Contains("YesNoWnd(Clone)/m_Comment \"Use the items to train this soldier?\"", game.Show());
			game.Do("click YesNoWnd(Clone)/m_OKEvent");
			game.AssertBecomesTrue(() => Soldier(101).nPower == 32, 20);
			Assert.Equal(new[] { 41, 31 }, new[] { Soldier(101).nSpeed, Soldier(101).nJudgement });
			Assert.Equal(new[] { 1, 3, 3 }, new[] { Data.GetItemNum(100001), Data.GetItemNum(100002), Data.GetItemNum(100003) });
			// Another power click is refused at once with the item note, and the label stays at
			// 32.
			game.Do("wait 1", "click m_UpBtn0", "wait 0.2");
			Assert.Contains(Note(RESULT.FAIL_ITEM_NOT_ENOUGH), game.Show());
			Assert.Contains("SoldierPointWnd(Clone)/m_PointLabel0 \"32\"", game.Show());

			game.Do("click TipWnd(Clone)/m_OKEvent", "click SoldierPointWnd(Clone)/m_CloseBtn", "click m_RightBtn", "wait 0.2",
				"click m_PointBtn", "wait 0.2", "click m_UpBtn1", "click m_TrainBtn", "wait 0.2", "click YesNoWnd(Clone)/m_OKEvent");
			game.AssertBecomesTrue(() => Soldier(102).nSpeed == 31, 20);
			Assert.Equal(1, Data.GetItemNum(100002));
		}
	}

	[Fact]
	public void SoldierStatsAreRerolledWithTheKitOrPointsAndKept()
	{
		using (var game = Login())
		{
			OpenRex(game);
			// Saving before any roll has nothing to apply.
			game.Do("click m_BodyTransformBtn", "wait 0.2", "click m_SaveBtn", "wait 0.2");
			Assert.Contains(Note(RESULT.FAIL_BODY_TRANSFORM_NOT_ADJUST), game.Show());
			game.Do("click TipWnd(Clone)/m_OKEvent", "click m_DrawBtn", "wait 0.2");
			Assert.Contains("YesNoWnd(Clone)/m_Comment \"Refit this soldier?\"", game.Show());
			game.Do("click YesNoWnd(Clone)/m_OKEvent");
			// The kit roll uses one 120001, leaving 1.
			game.AssertBecomesTrue(() => Data.GetItemNum(120001) == 1, 20);
			int[] adds = { Soldier(101).nAddPower, Soldier(101).nAddSpeed, Soldier(101).nAddJudgement };
			// Each stat's roll is one of -5, 0, 5 or 10.
			Assert.All(adds, n => Assert.Contains(n, new[] { -5, 0, 5, 10 }));
			game.Do("wait 3");
			Assert.Contains("SoldierBodyTransformWnd(Clone)/m_AddPointLabel0 \"" + adds[0] + "\"", game.Show());

			game.Do("click m_SaveBtn", "wait 0.5");
			// A nonzero roll is applied on save: for example, adds[0] of 5 makes power 35 and
			// resets nAddPower to 0. An all-zero roll has nothing to save and is refused.
			if (adds.Any(n => n != 0))
				game.AssertBecomesTrue(() => Soldier(101).nPower == 30 + adds[0] && Soldier(101).nAddPower == 0 && Soldier(101).nJudgement == 30 + adds[2], 20);
			else
				Assert.Contains(Note(RESULT.FAIL_BODY_TRANSFORM_NOT_ADJUST), game.Show());

			game.Do("click TipWnd(Clone)/m_OKEvent", "click m_PointDrawBtn", "wait 0.2", "click YesNoWnd(Clone)/m_OKEvent");
			game.AssertBecomesTrue(() => Data.GetItemNum(120001) == 0, 20);
			// The points roll leaves 90 coins, 10 below the starting 100.
			Assert.Equal(90, Data.GetPoint());
			game.Do("wait 3", "click m_DrawBtn", "wait 0.2");
			// With no kit left, the kit roll is refused.
			Assert.Contains(Note(RESULT.FAIL_BODY_TRANSFORM_ITEM_NOTENOUGH), game.Show());
		}
	}

	[Fact]
	public void TheTeamIsSavedOnLeavingTheEquipmentScreenWhenItChanged()
	{
		using (var game = Login())
		{
			// Snapshot of team 0, compared against after each return.
			DB_TEAM_DATA before = Data.GetTeam(0);
			game.Do("click m_EquipBtn/m_EventBtn", "wait 1", "click ReturnBtn(Clone)", "wait 1");
			// Leaving without changes sends nothing, so no FAIL_BEYOND_CURRENT_TEAM note appears.
			Assert.Equal(before.lSoldierID, Data.GetTeam(0).lSoldierID);        // no change: nothing sent, no note
			Assert.DoesNotContain(Note(RESULT.FAIL_BEYOND_CURRENT_TEAM), game.Show());

			game.Do("click m_SoldierBtn/m_EventBtn", "wait 2", "click SoldierChoiceObj(Clone)#5", "wait 0.2", "click BuySoldierWnd(Clone)/m_OKEvent");
			game.AssertBecomesTrue(() => Data.GetSoldierDatas().Length == 4, 20);
			// Walks the equipment screen to put Orin into the team and confirm the change.
			game.Do("click TipWnd(Clone)/m_OKEvent", "click SoldierChoiceObj(Clone)#4", "wait 1", "click m_ToEQBtn", "wait 2",
				"click m_Weapon", "wait 0.2", "click m_SelectBtn", "wait 0.2",
				"click TeamUnit(Clone)#2/m_IconParent/SoldierObj(Clone)/m_EventBtn", "wait 0.2", "click m_Grid/SoldierObj(Clone)#2/m_EventBtn",
				"click m_SelectBtn", "wait 0.2", "click YesNoWnd(Clone)/m_OKEvent", "wait 0.2");
			Assert.Contains("SetEquipWnd(Clone)/m_SoldierNameText \"Orin\"", game.Show());
			game.Do("click ReturnBtn(Clone)", "wait 1", "click ReturnBtn(Clone)");
			// The change is saved on leaving: Orin now leads team 0.
			game.AssertBecomesTrue(() => Data.GetTeam(0).lSoldierID[0] == Soldier(105).lUID, 20);
			// His weapon slot is empty, and the armor stays as before.
			Assert.Equal(0, Data.GetTeam(0).lWeaponID[0]);
			Assert.Equal(before.lArmorID, Data.GetTeam(0).lArmorID);
		}
	}

	[Fact]
	public void MechSoldierAndTeamChecksRefuseAtTheirBounds()
	{
		GameSession.ReadTables();
		var p = new ClientPlayerDataCache();
		// 999 steel and 39 coins are each one below a bound checked below.
		p.UpdateData(new DB_ACCOUNT_DATA() { nSteel = 999, nFreePoint = 39 });

		// Mechs 1 to 5 sit in slots 1 to 5, and mech 6 is in no slot.
		p.LoadData(Enumerable.Range(1, 6).Select(n => new DB_MECH_DATA() { lUID = n, uXid = 300100, uLv = 1, cSet = (byte)(n < 6 ? n : 0) }).ToArray());
		// With all five slots used, deploying mech 6 is refused.
		Assert.Equal(RESULT.FAIL_MECH_SET_MAX, CheckActionTask.Check(p, new C2B_SetMech() { lUID = 6 }));
		Assert.Equal(RESULT.OK, CheckActionTask.Check(p, new C2B_SetMech() { lUID = 5 }));           // taking out needs no free slot
		Assert.Equal(RESULT.FAIL_STEEL_NOT_ENOUGH, CheckActionTask.Check(p, new C2B_LvUpMech() { lUID = 1 }));
		p.UpdateData(new DB_ACCOUNT_DATA() { nSteel = 1000, nFreePoint = 39 });
		// 1000 steel is enough for a level 1 mech; 999 is not.
		Assert.Equal(RESULT.OK, CheckActionTask.Check(p, new C2B_LvUpMech() { lUID = 1 }));
		p.UpdateData(new DB_MECH_DATA() { lUID = 1, uXid = 300100, uLv = 3, cSet = 1 });
		Assert.Equal(RESULT.FAIL_MECH_LV_MAX, CheckActionTask.Check(p, new C2B_LvUpMech() { lUID = 1 }));

		// Rex has power 99, and Mira is at rank 4, the highest.
		p.LoadData(new DB_SOLDIER_DATA() { lUID = 11, uXID = 101, nPower = 99, nSpeed = 40, nJudgement = 30 }, new DB_SOLDIER_DATA() { lUID = 12, uXID = 102, cRank = 4 });
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(p, new C2B_BuySoldier() { uXid = 104 }));    // a quest soldier
		// Orin costs 40: 39 coins are refused and 40 are accepted.
		Assert.Equal(RESULT.FAIL_POINT_NOT_ENOUGH, CheckActionTask.Check(p, new C2B_BuySoldier() { uXid = 105 }));
		p.UpdateData(new DB_ACCOUNT_DATA() { nFreePoint = 40 });
		Assert.Equal(RESULT.OK, CheckActionTask.Check(p, new C2B_BuySoldier() { uXid = 105 }));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(p, new C2B_BuySoldier() { uXid = 101 })); // owned
		Assert.Equal(RESULT.FAIL_SOLDIER_RANKUP_MAX, CheckActionTask.Check(p, new C2B_SoldierRankLvUp() { lUID = 12 }));
		// Rex has no badge item, so his promotion is refused.
		Assert.Equal(RESULT.FAIL_ITEM_NOT_ENOUGH, CheckActionTask.Check(p, new C2B_SoldierRankLvUp() { lUID = 11 }));

		// Adds 12 power trainers (100001) and one badge (100011).
		p.LoadData(new DB_ITEM_DATA() { uXID = 100001, nNum = 12 }, new DB_ITEM_DATA() { uXID = 100011, nNum = 1 });
		Assert.Equal(RESULT.OK, CheckActionTask.Check(p, new C2B_SoldierRankLvUp() { lUID = 11 }));
		Assert.Equal(RESULT.OK, CheckActionTask.Check(p, new C2B_Train() { lUID = 11, nNum = new[] { 1, 0, 0 } }));   // 100 of 100, 12 trainers
		// Two power points would make 101, past the limit.
		Assert.Equal(RESULT.FAIL_TRAIN_POWER_ENHANCE_LIMIT, CheckActionTask.Check(p, new C2B_Train() { lUID = 11, nNum = new[] { 2, 0, 0 } }));
		// No 100002 is held.
		Assert.Equal(RESULT.FAIL_ITEM_NOT_ENOUGH, CheckActionTask.Check(p, new C2B_Train() { lUID = 11, nNum = new[] { 0, 1, 0 } }));

		// Rex leads team 0 with the elite system (power 30 and more); the rerolled power would fall below it.
		p.LoadData(new DB_EQUIP_DATA() { lUID = 21, uXID = 2501 }, new DB_EQUIP_DATA() { lUID = 22, uXID = 2104 }, new DB_EQUIP_DATA() { lUID = 23, uXID = 2306 });
		// Rex's pending nAddPower of -5 would take his 30 power to 25.
		p.LoadData(new DB_SOLDIER_DATA() { lUID = 11, uXID = 101, nPower = 30, nSpeed = 40, nJudgement = 30, nAddPower = -5 },
			new DB_SOLDIER_DATA() { lUID = 13, uXID = 102, nPower = 40, nSpeed = 30, nJudgement = 30 }, new DB_SOLDIER_DATA() { lUID = 14, uXID = 103, nPower = 30, nSpeed = 30, nJudgement = 40 });
		var team = new DB_TEAM_DATA() { lSoldierID = new long[] { 11, 13, 14 }, lAFSID = new long[] { 21, 31, 32 }, lSystemID = new long[] { 22, 0, 0 } };
		p.LoadData(team);
		Assert.Equal(RESULT.BODY_TRANSFORM_EQUIP_LIMIT, CheckActionTask.Check(p, new C2B_BodyTransform() { lUID = 11 }));
		// Soldier 13 has no pending roll, so there is nothing to save.
		Assert.Equal(RESULT.FAIL_BODY_TRANSFORM_NOT_ADJUST, CheckActionTask.Check(p, new C2B_BodyTransform() { lUID = 13 }));
		// With cType 1 and no 120001 held yet, the roll is refused for the missing kit.
		Assert.Equal(RESULT.FAIL_BODY_TRANSFORM_ITEM_NOTENOUGH, CheckActionTask.Check(p, new C2B_BodyTransform() { lUID = 13, cType = 1 }));
		p.LoadData(new DB_ITEM_DATA() { uXID = 120001, nNum = 1 });
		// A kit is now held, so only the coins decide: 9 are refused for cType 2, while the screen
		// test spent 10.
		p.UpdateData(new DB_ACCOUNT_DATA() { nFreePoint = 9 });
		Assert.Equal(RESULT.FAIL_POINT_NOT_ENOUGH, CheckActionTask.Check(p, new C2B_BodyTransform() { lUID = 13, cType = 2 }));

		// Adds AFS items 31 and 32 so that the copied team refers to held equipment.
		p.LoadData(new DB_EQUIP_DATA() { lUID = 31, uXID = 2502 }, new DB_EQUIP_DATA() { lUID = 32, uXID = 2503 }, new DB_EQUIP_DATA() { lUID = 22, uXID = 2104 }, new DB_EQUIP_DATA() { lUID = 23, uXID = 2306 }, new DB_EQUIP_DATA() { lUID = 21, uXID = 2501 });
		// Each call clones the loaded team's arrays, so one edit never leaks into the next call or
		// into team.
		Func<Action<DB_TEAM_DATA>, RESULT> set = edit =>
		{
			DB_TEAM_DATA t = new DB_TEAM_DATA() { lSoldierID = (long[])team.lSoldierID.Clone(), lAFSID = (long[])team.lAFSID.Clone(), lSystemID = (long[])team.lSystemID.Clone() };
			edit(t);
			return CheckActionTask.Check(p, new C2B_SetTeam() { team = t });
		};
		// Sending the unchanged team is refused.
		Assert.Equal(RESULT.FAIL_BEYOND_CURRENT_TEAM, set(t => { }));
		// Emptying the system slot is accepted.
		Assert.Equal(RESULT.OK, set(t => t.lSystemID[0] = 0));
		Assert.Equal(RESULT.FAIL_PERMIT, set(t => t.lWeaponID[0] = 23));                 // a weapon of the second arms
		// Swapping Rex and Mira between the first two places is refused.
		Assert.Equal(RESULT.FAIL_PERMIT, set(t => { t.lSoldierID[0] = 13; t.lSoldierID[1] = 11; }));
		// Rex drops to 29 power, below the elite system's 30.
		p.UpdateData(new DB_SOLDIER_DATA() { lUID = 11, uXID = 101, nPower = 29, nSpeed = 40, nJudgement = 30 });
		Assert.Equal(RESULT.FAIL_EQUIP_STATUS, set(t => { }));                          // before the no-change refusal
	}
}
