using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DEFINE;
using SYRIVO.Network.Protocols;
using Xunit;

public class TutorialTests
{
	static PlayerDataCache Data { get { return GData.g_PlayerData; } }

	// The account's tutorial steps (ACCOUNT_FLAG STEP1_BATTLE1 .. STEP7_SKIP).
	static long Steps { get { return Data.GetAccountData.lFlag & 511; } }

	// Quick login and a new role, up to the question "Start the training course?".
	static GameSession Start()
	{
		var game = new GameSession();
		game.Do("click m_QuickLoginBtn");
		game.WaitFor("CreateRoleWnd(Clone)/m_DecideBtn");
		game.Do("type m_InputName Trainee01", "click m_DecideBtn", "wait 1", "click m_OKEvent");
		game.WaitFor("YesNoWnd(Clone)/m_OKEvent");
		return game;
	}

	static bool Pointing()
	{
		BeginerWnd w = GeneralWnd<BeginerWnd>.g_Self;
		return w != null && (w.m_Focus.gameObject.activeSelf || w.m_DragTip.gameObject.activeSelf || w.m_TouchTip.gameObject.activeSelf);
	}

	// Plays on as the player would until the tutorial points at the next thing to do: skips the story, taps through
	// talks, tips and prize tips; records each new set of tutorial steps.
	static void Next(GameSession game, List<long> steps)
	{
		for (int i = 0; i < 3000 && (!Pointing() || TalkWnd.g_Self != null || TipWnd.g_Self != null || MechTipWnd.g_Self != null); i++)
		{
			if (StoryWnd.g_Self != null)
				game.Do("click SkipBtn");
			else if (TalkWnd.g_Self != null)
				game.Do("click TalkWnd(Clone)/m_Bg");
			else if (TipWnd.g_Self != null)
				game.Do("click TipWnd(Clone)/m_OKEvent");
			else if (MechTipWnd.g_Self != null && Pointing())
				game.Do("click MechTipWnd(Clone)/m_Event");
			game.Do("wait 0.1");
			if (Steps != steps.Last())
				steps.Add(Steps);
		}
		Assert.True(Pointing(), game.Show());
	}

	// What the tutorial points at in turn: the commands of each action (the medic box is the item window's entry with icon i603).
	static readonly string[] g_Actions =
	{
		// 1. story and first battle: the map's training ground, mech cards 2, 1 and 4, a drag, Mira's skill, back
		"click m_BattleBtn/m_EventBtn", "click m_PrefabsSubWndBtn(Clone)/m_EventBtn", "click m_PrefabsStageObj(Clone)/m_EventBtn",
		"click m_StartBattleBtn", "click UnitObj(Clone)#2/m_EventBtn", "drag BeginerWnd(Clone)/m_Collider -50 0", "click UnitObj(Clone)/m_EventBtn",
		"click UnitObj(Clone)#4/m_EventBtn", "click SoldierUnit(Clone)#2/m_EventBtn", "click ReturnBtn(Clone)", "click ReturnBtn(Clone)",
		// 2. mech exchange: medals, mechs, the first offer
		"click m_ExchangeBtn/m_EventBtn", "click WndNeedTypeObj(Clone)#2/m_EventBtn", "click WndTypeObj(Clone)#3/m_EventBtn",
		"click ExchangeObj(Clone)/m_Button", "click ReturnBtn(Clone)", "click ReturnBtn(Clone)",
		// 3. mech screen: level up slot 1, withdraw slot 2, deploy the new mech
		"click m_MechBtn/m_EventBtn", "click SetMechObj(Clone)/m_EventBtn", "click m_StatusBtn", "click m_LvUpBtn", "click MechStatusWnd(Clone)/m_Bg",
		"click SetMechObj(Clone)#2/m_EventBtn", "click m_ActionBtn", "click MechObj(Clone)#5/m_EventBtn", "click m_ActionBtn", "click ReturnBtn(Clone)",
		// 4. soldiers: train Rex's power
		"drag BeginerWnd(Clone)/m_Collider -50 0", "click m_SoldierBtn/m_EventBtn", "click SoldierChoiceObj(Clone)", "click m_PointBtn",
		"click m_UpBtn0", "click m_TrainBtn", "click YesNoWnd(Clone)/m_OKEvent", "click SoldierPointWnd(Clone)/m_CloseBtn",
		"click ReturnBtn(Clone)", "click ReturnBtn(Clone)",
		// 5. armament: Rex's second armour (the battle's prize), saved on leaving
		"drag BeginerWnd(Clone)/m_Collider -50 0", "click m_EquipBtn/m_EventBtn", "click TeamUnit(Clone)#2/m_EventBtn", "click SetEquipWnd(Clone)/m_Armor",
		"click m_Grid/Obj(Clone)#2/m_EventBtn;click m_Grid/Obj(Clone)#2", "click m_SelectBtn", "click EquipWnd(Clone)/ReturnBtn(Clone)",
		"click EquipWnd(Clone)/ReturnBtn(Clone)",
		// 6. gashapon: ten draws
		"click m_GashaponBtn/m_EventBtn", "click m_Grid/GashaponObj(Clone);click m_Grid/GashaponObj(Clone)/m_EventBtn", "click TenCostBtn",
		"click YesNoWnd(Clone)/m_OKEvent", "click DoGashaponWnd(Clone)/OKBtn", "click ReturnBtn(Clone)", "click ReturnBtn(Clone)",
		// 7. item use: the medic box
		"click m_ItemBtn/m_EventBtn", "MEDIC;click m_UseItemBtn", "click GetTipWnd(Clone)/m_OKBtn", "click ItemWnd(Clone)/ReturnBtn(Clone)",
	};

	[Fact]
	public void TheTutorialWalksThroughItsSevenPartsEachStepPushedByTheServer()
	{
		using (var game = Start())
		{
			var steps = new List<long>() { Steps };
			game.Do("click m_OKEvent");
			foreach (string action in g_Actions)
			{
				Next(game, steps);
				foreach (string command in action.Split(';'))
				{
					if (command != "MEDIC")
						game.Do(command);
					else
						game.Do("click " + Regex.Match(game.Show(), @"ItemWnd\(Clone\)/(m_Grid/Obj\(Clone\)(#\d+)?)/m_Icon sprite=\S+:i603").Groups[1].Value + "/m_EventBtn");
				}
				game.WaitUntil(() => !Pointing(), 2);
			}
			Assert.True(game.WaitUntil(() => GeneralWnd<BeginerWnd>.g_Self == null));
			steps.Add(Steps);

			Assert.Equal(new long[] { 0, 1, 3, 7, 15, 31, 63, 127, 255, 511 }, steps.Distinct());
			Assert.NotNull(MainWnd.g_Self);
			Assert.NotNull(Data.GetStage((uint)STAGE.BATTLE_TEST));
			DB_MECH_DATA titan = Data.m_MechDatas.Values.Single(r => r.uXid == 300500);
			Assert.Equal(new[] { 2, 1, 1, 1 }, Data.m_MechDatas.Values.Where(r => r != titan).Select(r => (int)r.uLv));
			Assert.Equal(titan.lUID, Data.m_UseingMechs[2]);
			DB_SOLDIER_DATA rex = Data.GetSoldierDatas().First(r => r.uXID == 101);
			Assert.Equal(31, rex.nPower);
			Assert.Equal(2404u, Data.GetEquip(Data.GetTeam(0).lArmorID[0]).uXID);
			Assert.Equal(0, Data.GetItemNum(ALL_DEFINE.NEW_HAND_ITEM[0]));
		}
	}

	[Fact]
	public void SkippingTheTutorialMarksEveryStepDoneAndTheTrainingGroundCleared()
	{
		using (var game = Start())
		{
			game.Do("click m_CancelEvent");
			Assert.True(game.WaitUntil(() => GeneralWnd<BeginerWnd>.g_Self == null));
			Assert.Equal(511, Steps);
			Assert.NotNull(Data.GetStage((uint)STAGE.BATTLE_TEST));
			string screen = game.Do("wait 3", "click m_BattleBtn/m_EventBtn", "wait 2", "show");
			Assert.Contains("m_PrefabsSubWndBtn(Clone)/m_Text \"Frontier\"", screen);
			Assert.DoesNotContain("Training Ground", screen);
		}
	}

	[Fact]
	public void TheStoryIsSkippedTalkGoesOnALineATapAndTeachingPagesTurnOnATap()
	{
		using (var game = Start())
		{
			game.Do("click m_OKEvent");
			Assert.Contains("StoryWnd(Clone)/Story sprite=ResDATA/BG/story001", game.WaitFor("StoryWnd(Clone)/SkipBtn"));
			string screen = game.Do("click SkipBtn", "wait 3", "show");
			Assert.DoesNotContain("StoryWnd", screen);
			screen = game.WaitFor("TalkWnd(Clone)/m_Comment");
			Assert.Contains("TalkWnd(Clone)/m_Comment \"Welcome to the base, Commander Trainee01.\"", screen);
			Assert.Contains("TalkWnd(Clone)/m_TalkerName \"Rex\"", screen);
			screen = game.Do("click TalkWnd(Clone)/m_Bg", "wait 0.1", "show");
			Assert.Contains("TalkWnd(Clone)/m_Comment \"Raiders are closing in. We need you ready fast.\"", screen);
			Assert.Contains("TalkWnd(Clone)/m_TalkerName \"Mira\"", screen);
			Assert.DoesNotContain("TalkWnd(Clone)/m_Comment", game.Do("click TalkWnd(Clone)/m_Bg", "wait 0.1", "show"));
		}
		using (var game = new GameSession())
		{
			game.LoginAsGuest();
			Data.UpdateData(new DB_LOG_QUEST() { uXID = 1002 });       // the lab opens once quest 1002 is done
			Assert.Contains("TeachWnd(Clone)/m_TeachPic sprite=ResDATA/BG/teach_tech_1", game.Do("click m_TechBtn/m_EventBtn", "wait 1", "show"));
			Assert.Contains("TeachWnd(Clone)/m_TeachPic sprite=ResDATA/BG/teach_tech_2", game.Do("click m_TeachPic", "show"));
			game.Do("click m_TeachPic");
			Assert.True(game.WaitUntil(() => TeachWnd.g_Self == null));
			Assert.True(TalvoviaTool.IsFlag(Data.GetAccountData.lFlag, (long)ACCOUNT_FLAG.TECH_TEACH));
		}
	}

	// Each step's tutorial request is refused until the step before it is done, and once the step itself is done.
	[Fact]
	public void EachTutorialStepWaitsForTheOneBeforeIt()
	{
		GameSession.ReadTables();
		var p = new ClientPlayerDataCache();
		p.LoadData(new DB_MECH_DATA() { lUID = 1, uXid = 300100, uLv = 1, cSet = 1 }, new DB_MECH_DATA() { lUID = 2, uXid = 300200, uLv = 1 });
		p.LoadData(new DB_SOLDIER_DATA() { lUID = 11, uXID = 101, nPower = 30 }, new DB_SOLDIER_DATA() { lUID = 12, uXID = 102 }, new DB_SOLDIER_DATA() { lUID = 13, uXID = 103 });
		p.LoadData(new DB_ITEM_DATA() { uXID = 100001, nNum = 5 }, new DB_ITEM_DATA() { uXID = ALL_DEFINE.NEW_HAND_ITEM[0], nNum = 1 });
		p.LoadData(new DB_EQUIP_DATA() { lUID = 21, uXID = 2501 }, new DB_EQUIP_DATA() { lUID = 22, uXID = 2502 }, new DB_EQUIP_DATA() { lUID = 23, uXID = 2503 }, new DB_EQUIP_DATA() { lUID = 24, uXID = 2401 });
		p.LoadData(new DB_TEAM_DATA() { lSoldierID = new long[] { 11, 12, 13 }, lAFSID = new long[] { 21, 22, 23 } });
		p.UpdateData(new DB_ACCOUNT_DATA() { nSteel = 5000 });
		// a request in its tutorial form; the steps done (lFlag) with which it is refused, and with which it is let through
		var cases = new (Func<RESULT> check, long[] refused, long[] allowed)[]
		{
			(() => CheckActionTask.Check(p, new C2B_ExchangeItem() { uXid = 2, bBeginer = true }), new long[] { 0, 3 }, new long[] { 1 }),
			(() => CheckActionTask.Check(p, new C2B_LvUpMech() { lUID = 1, beginer = true }), new long[] { 1, 7 }, new long[] { 3 }),
			(() => CheckActionTask.Check(p, new C2B_SetMech() { lUID = 2, bBeginer = true }), new long[] { 3, 31 }, new long[] { 7, 15 }),
			(() => CheckActionTask.Check(p, new C2B_Train() { lUID = 11, nNum = new[] { 1, 0, 0 }, bBeginer = true }), new long[] { 15, 63 }, new long[] { 31 }),
			(() => CheckActionTask.Check(p, new C2B_SetTeam() { team = new DB_TEAM_DATA() { lSoldierID = new long[] { 11, 12, 13 }, lAFSID = new long[] { 21, 22, 23 }, lArmorID = new long[] { 24, 0, 0 } }, bBeginer = true }), new long[] { 31, 127 }, new long[] { 63 }),
			(() => CheckActionTask.Check(p, new C2B_Gashapon() { uXID = 2, uBoxID = 22, bBeginer = true }), new long[] { 63, 255 }, new long[] { 127 }),
			// the medic box follows the team step: the gashapon may be left out
			(() => CheckActionTask.Check(p, new C2B_UseItem() { uXid = ALL_DEFINE.NEW_HAND_ITEM[0], nNum = 1, bBeginer = true }), new long[] { 63, 511 }, new long[] { 64, 127 }),
		};
		foreach (var c in cases)
			foreach (long lFlag in c.refused.Concat(c.allowed))
			{
				p.UpdateAccountFlag(lFlag);
				Assert.True((c.check() == RESULT.FAIL_PERMIT) == c.refused.Contains(lFlag), "steps done " + lFlag);
			}

		// the first battle and the skip only come first
		var battle = new C2B_CreateBattle() { uKey = (uint)STAGE.BATTLE_TEST, GetSetSourceType = C2B_CreateBattle.SOURCE_TYPE.STAGE };
		p.UpdateAccountFlag(0);
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(p, battle));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(p, new C2B_BeginerSkip()));
		p.UpdateData(new DB_STAGE_DATA() { uXID = (uint)STAGE.BATTLE_TEST });
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(p, new C2B_BeginerSkip()));
		p.UpdateAccountFlag(1);
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(p, battle));
	}
}
