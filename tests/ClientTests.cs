/*
 * Exercises ClientPlayerDataCache and SoldierCalculate directly, with no connection. Records are
 * loaded, updated and reset through the cache. A soldier's sheet is built from cached records
 * after GameSession.ReadTables has loaded the game tables.
 */
using System;
using System.Collections.Generic;
using DEFINE;
using SYRIVO.Network.Protocols;
using Xunit;

public class ClientTests
{
	[Fact]
	public void PlayerDataFollowsUpdatesDayResetsAndTheServerClock()
	{
		var player = new ClientPlayerDataCache();
		player.UpdateData(new DB_ACCOUNT_DATA() { onlineGiftNum = 3 });
		player.LoadData(new DB_ITEM_DATA() { uXID = 10, nNum = 5 }, new DB_ITEM_DATA() { uXID = 11, nNum = 1 });
		// An update replaces records by uXID rather than adding to them: item 10 takes the new
		// count 2, not 5 + 2.
		player.UpdateData(new DB_ITEM_DATA() { uXID = 10, nNum = 2 }, new DB_ITEM_DATA() { uXID = 11, nNum = 0 });
		Assert.Equal(2, player.GetItem(10).nNum);
		Assert.Null(player.GetItem(11));                                     // a count of 0 deletes the stack

		player.LoadData(new DB_EQUIP_DATA() { lUID = 7, uXID = 2101 });
		player.UpdateData(new DB_EQUIP_DATA() { lUID = 7, uXID = 2101, bRemove = true });
		Assert.Null(player.GetEquip(7));

		player.LoadData(new DB_MECH_DATA() { lUID = 1, cSet = 1 }, new DB_MECH_DATA() { lUID = 2 });
		player.UpdateData(new DB_MECH_DATA() { lUID = 2, cSet = 1 });          // takes slot 1 from mech 1
		Assert.Equal(2, player.m_UseingMechs[1]);
		// m_UseingMechs is empty after mech 2 gives up slot 1, so mech 1 lost the slot when mech 2
		// took it.
		player.UpdateData(new DB_MECH_DATA() { lUID = 2, cSet = 0 });
		Assert.Empty(player.m_UseingMechs);

		player.UpdateData(new DB_STAGE_DATA() { uXID = 10001, nAttackTimes = 4 });
		player.LoadData(new DB_FRIEND_DATA() { lFriendAID = 5, nFlag = (byte)(FRIEND_FLAG.FRIEND | FRIEND_FLAG.GIFT_SEND) },
			new DB_FRIEND_DATA() { lFriendAID = 6, nFlag = (byte)FRIEND_FLAG.GIFT_GET }, new DB_FRIEND_DATA() { lFriendAID = 7, nFlag = (byte)FRIEND_FLAG.INVITE });
		long lMidnight = DateTime.Today.Ticks;
		// The reset clears stage attack counts and online gifts and stamps the given midnight as
		// the gift time. It also clears GIFT_SEND bits and drops records left with neither FRIEND
		// nor INVITE.
		player.DayReset0000(lMidnight);
		Assert.Equal(0, player.GetStage(10001).nAttackTimes);
		Assert.Equal(0, player.GetAccountData.onlineGiftNum);
		Assert.Equal(lMidnight, player.GetAccountData.onlineGiftTime);
		Assert.Equal((byte)FRIEND_FLAG.FRIEND, player.m_FriendDatas[5].nFlag);    // the day's gift may be sent again
		Assert.False(player.m_FriendDatas.ContainsKey(6));                    // neither friend nor invitation
		Assert.True(player.m_FriendDatas.ContainsKey(7));

		// GetTime keeps the offset between the given server ticks and the local clock, so a server
		// a day ahead reads about 24 hours ahead.
		player.SetServerTimeTicks(DateTime.Now.AddDays(1).Ticks);
		Assert.InRange((player.GetTime() - DateTime.Now).TotalHours, 23.9, 24.1);
	}

	[Fact]
	public void SoldierSheetAddsItsEquipmentTechAndOwnStats()
	{
		GameSession.ReadTables();
		var player = new ClientPlayerDataCache();
		player.LoadData(new DB_SOLDIER_DATA() { lUID = 1, uXID = 101, cRank = 1, nPower = 30, nSpeed = 40, nJudgement = 30 });
		player.LoadData(new DB_EQUIP_DATA() { lUID = 2, uXID = 2501, nLv = 1 }, new DB_EQUIP_DATA() { lUID = 3, uXID = 2301, nLv = 3 });

		// Soldier 1 is given equipment lUIDs 2 and 3 and a 10 bonus for ADD_HERO_ATK. The sum 166
		// × 1.1 = 182.6 is truncated by the int cast to 182.
		var sheet = new SoldierCalculate(player, 1, 2, 0, 0, 3, 0, new Dictionary<TECH_TYPE, float>() { { TECH_TYPE.ADD_HERO_ATK, 10 } });
		// core 100 + rifle 30 at two levels above its base (+20 %) + power 30, then +10 % tech
		Assert.Equal((int)((100 + 36 + 30) * 1.1f), sheet.m_nAtk);
		Assert.Equal(1500 + 30, sheet.m_nHP);
		Assert.Equal(ARMS.DETECT, sheet.m_Arms);
		Assert.Equal(5002u, sheet.m_NormalSkillID);
		Assert.Equal(5101u, sheet.m_SoldierSkillID);                          // the base skill plus the rank
	}
}
