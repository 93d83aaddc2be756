using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameServerStandIn;
using SYRIVO.Network.Protocols;
using Xunit;

public class QuestTests
{
	// The player's records kept by the server stand-in.
	static Player Me(GameSession game)
	{
		var players = (Dictionary<long, Player>)typeof(Server).GetField("m_Players", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.Server);
		return players[GData.g_PlayerData.GetAccountData.lAID];
	}

	// A stage cleared in both records, as a won battle (another area's job) leaves it.
	static void ClearStage(GameSession game, uint uStage)
	{
		var stage = new DB_STAGE_DATA { lAid = GData.g_PlayerData.GetAccountData.lAID, uXID = uStage, nTotalTimes = 1 };
		Me(game).m_Stages.Add(stage);
		GData.g_PlayerData.UpdateData(stage);
	}

	static GameSession Login(params uint[] stages)
	{
		var game = new GameSession();
		game.LoginAsGuest();
		foreach (uint uStage in stages)
			ClearStage(game, uStage);
		return game;
	}

	static string OpenRationBoard(GameSession game)
	{
		return game.Do("click m_QuestBtn/m_EventBtn", "wait 2", "click QuestObj(Clone)/m_Button#2", "wait 3", "show");
	}

	[Fact]
	public void AFinishedQuestIsClaimedForItsRewardsAndTheNextQuestAndAnUnfinishedOneGoesToItsWindow()
	{
		using (var game = Login(10001))
		{
			string screen = game.Do("click m_QuestBtn/m_EventBtn", "wait 2", "show");
			Assert.Contains("QuestObj(Clone)/m_QuestName \"Blueprint Bay\"", screen);
			Assert.Contains("QuestObj(Clone)/m_BtnName \"Claim\"", screen);
			Assert.Contains("QuestObj(Clone)/m_QuestName \"Ration Run\"", screen);

			// A full armoury refuses the claim before anything is sent.
			GData.g_PlayerData.UpdateData(Enumerable.Range(1, 100).Select(i => new DB_EQUIP_DATA { lUID = 900000 + i, uXID = 2101 }).ToArray());
			Assert.Contains("m_Comment \"Your armory is full.\"", game.Do("click QuestObj(Clone)/m_Button#1", "wait 1", "show"));
			GData.g_PlayerData.UpdateData(Enumerable.Range(1, 100).Select(i => new DB_EQUIP_DATA { lUID = 900000 + i, bRemove = true }).ToArray());
			game.Do("click m_OKEvent");

			int nSteel = GData.g_PlayerData.GetSteel();
			screen = game.Do("click QuestObj(Clone)/m_Button#1", "wait 2", "show");
			Assert.Equal(nSteel + 1000, GData.g_PlayerData.GetSteel());
			Assert.Equal(1, GData.g_PlayerData.GetItemNum(140001));
			Assert.NotNull(GData.g_PlayerData.GetLogQuest(1001));
			Assert.Null(GData.g_PlayerData.GetQuest(1001));
			Assert.Contains("QuestObj(Clone)/m_QuestName \"Research Lab\"", screen);
			Assert.Contains("TalkWnd(Clone)/m_Comment \"We found blueprints in the raider camp.\"", screen);

			// The quest talk ends in the window the quest opened; the next quest's stage is not cleared: its button goes to the map.
			Assert.Contains("ComposeWnd(Clone)", game.Do("click TalkWnd(Clone)/m_Bg", "wait 1", "click TalkWnd(Clone)/m_Bg", "wait 2", "show"));
			screen = game.Do("click ComposeWnd(Clone)/ReturnBtn(Clone)", "wait 2", "click m_QuestBtn/m_EventBtn", "wait 2", "click QuestObj(Clone)/m_Button#1", "wait 2", "show");
			Assert.Contains("MapWnd(Clone)", screen);
			Assert.DoesNotContain("QuestWnd(Clone)", screen);
		}
	}
}
