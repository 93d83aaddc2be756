using System;
using System.Linq;
using SYRIVO.Network.Protocols;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// The label text `show` prints for the first active object whose path ends with pPath.
	static string Text(GameSession game, string pPath)
	{
		string line = game.Show().Split('\n').FirstOrDefault(l => l.Contains(pPath + " \""));
		return line == null ? null : line.Substring(line.IndexOf(" \"") + 2).TrimEnd('\r', '"');
	}

	// Opens the map's Frontier group (the tutorial skipped, it is the map's only sub-map button).
	static void OpenFrontier(GameSession game)
	{
		game.LoginAsGuest();
		game.Do("click m_BattleBtn/m_EventBtn", "wait 2", "click MapWnd(Clone)/m_PrefabsSubWndBtn(Clone)/m_EventBtn", "wait 1");
	}

	// Clicks the map's stage button of that map object id (stage buttons share one path) and starts its battle.
	static string StartStage(GameSession game, uint uMapID)
	{
		StageObj.m_AllStageObjCol[uMapID].name = "Stage" + uMapID;
		return game.Do("click Stage" + uMapID + "/m_EventBtn", "wait 1", "click m_StartBattleBtn", "wait 3");
	}

	// Taps through the talks until the battle ends and its report is shown.
	static void FightToReport(GameSession game)
	{
		for (int i = 0; i < 120 && Report.g_Self == null; i++)
			game.Do(TalkWnd.g_Self != null ? "click TalkWnd(Clone)/m_Bg" : "wait 0.9", "wait 0.1");
		game.Do("wait 3");
	}

	[Fact]
	public void WinningAStageShowsItsReportAndUpdatesTheRecords()
	{
		using (var game = new GameSession())
		{
			OpenFrontier(game);
			int nSteel = GData.g_PlayerData.GetAccountData.nSteel;
			StartStage(game, 202);
			Assert.Equal(10001u, BattleWnd.g_Self.m_uStageID);
			FightToReport(game);
			Assert.True(Report.g_Self.m_IsWin);
			Assert.Equal("Raider Camp", Text(game, "Report(Clone)/StageName"));
			int nGot = int.Parse(Text(game, "Report(Clone)/m_SteelLabel"));
			Assert.InRange(nGot, 100, 200);
			Assert.Equal(nSteel + nGot, GData.g_PlayerData.GetAccountData.nSteel);
			Assert.Equal(1, GData.g_PlayerData.GetStage(10001).nAttackTimes);
			Assert.Equal(55, GData.g_PlayerData.GetAP());
		}
	}
}
