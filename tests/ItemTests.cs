/*
 * Plays the item window for new guests through GameSession commands. After each server reply it
 * checks tips, screen text and the cached items, equipment, AP and steel. It then runs the use,
 * sell, lock and seen checks directly on a ClientPlayerDataCache. Each window test starts from
 * OpenItems with its own guest name, addresses list rows by index with Grid, and reads sort order
 * from the first icon's sprite name with FirstIcon. The check tests load the tables with
 * GameSession.ReadTables and build records by hand.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DEFINE;
using SYRIVO.Network.Protocols;
using UnityEngine;
using Xunit;

public class ItemTests
{
	// A new player (items: rations, combat rations, 12 ration fragments, two kinds of bag, 2 attack orders, a
	// blueprint, 2 rank badges, refit kits, then the 4 first rows; equipment: spares 2105, 2104, 2103, 2102,
	// 2101 x2 newest first, then team 0's) with ItemWnd open on its items tab.
	static GameSession OpenItems(string pName)
	{
		var game = new GameSession();
		game.LoginAsGuest(pName);
		// The item button must be clickable before the click. 14/100 confirms the starting item
		// rows.
		game.AssertShows("MainWnd(Clone)/m_ItemBtn/m_EventBtn [click]");
		game.Do("click MainWnd(Clone)/m_ItemBtn/m_EventBtn");
		game.AssertShows("ItemWnd(Clone)/m_ItemNum \"14/100\"");
		return game;
	}

	static string Grid(int n)
	{
		// #n picks the nth of the rows sharing this path, counting from 1 in the order listed
		// above.
		return "m_Grid/Obj(Clone)/m_EventBtn#" + n;
	}

	static string FirstIcon(string screen)
	{
		// Takes the word after the colon in the first grid icon's sprite.
		return Regex.Match(screen, @"ItemWnd\(Clone\)/m_Grid/Obj\(Clone\)/m_Icon sprite=\S+:(\w+)").Groups[1].Value;
	}

	static DB_EQUIP_DATA Equip(uint uXID)
	{
		// First throws when no piece has that uXID, so a wrong expectation fails the test at once.
		return GData.g_PlayerData.m_EquipDatas.Values.First(r => r.uXID == uXID);
	}

	[Fact]
	public void SellingItemsPaysTheirSteel()
	{
		using (var game = OpenItems("Sell01"))
		{
			// Holding the add button for 1.2 raises the count before the sale, and the reward tip
			// shows 100 steel.
			game.Do("click " + Grid(11), "click m_SellItemBtn", "wait 1", "press m_AddBtn 1.2", "click m_OKBtn", "wait 1");
			game.AssertShows("GetTipObj(Clone)/m_GetCount \"x100\"");
			game.Do("click GetTipWnd(Clone)/m_OKBtn", "click " + Grid(11), "click m_SellItemBtn", "wait 1", "click m_OKBtn", "wait 1");
			// The second sale empties item 10's stack, so the row count falls to 13 and steel
			// reaches 5150.
			Assert.Contains("ItemWnd(Clone)/m_ItemNum \"13/100\"", game.AssertShows("ResourcesWnd(Clone)/m_Steel \"5150\""));
			Assert.Equal(0, GData.g_PlayerData.GetItemNum(10));
			Assert.Equal(4, GData.g_PlayerData.GetItemNum(100001));
		}
	}

	[Fact]
	public void ItemsOfEachUsableKindAreUsed()
	{
		using (var game = OpenItems("Use01"))
		{
			// A ration at full AP is refused, so 20 AP are spent first. The 10 AP ration then
			// leaves 50, so the guest began at 60.
			game.Do("click " + Grid(1), "click m_UseItemBtn", "wait 1", "click m_OKBtn", "wait 1");
			game.AssertShows("TipWnd(Clone)/m_Comment \"Your AP would exceed the limit.\"");
			game.SpendAP(20);
			game.Do("click TipWnd(Clone)/m_OKEvent", "click m_UseItemBtn", "wait 1", "click m_OKBtn", "wait 1");
			game.AssertShows("TipWnd(Clone)/m_Comment \"Used 1 Field Ration: got 10AP.\"");
			Assert.Equal(50, GData.g_PlayerData.GetAP());

			// 12 ration fragments, 5 a use
			game.Do("click TipWnd(Clone)/m_OKEvent", "click " + Grid(3), "click m_UseItemBtn", "wait 1", "press m_AddBtn 1", "click m_OKBtn", "wait 1");
			// A 1-second hold asks for more uses than 12 fragments allow. The 0.1 hold ends at two
			// uses: 10 fragments go, 2 stay, and combat rations reach 4.
			game.AssertShows("TipWnd(Clone)/m_Comment \"Not enough items.\"");
			game.Do("click TipWnd(Clone)/m_OKEvent", "click m_UseItemBtn", "wait 1", "press m_AddBtn 0.1", "click m_OKBtn", "wait 1");
			game.AssertShows("GetTipObj(Clone)/m_ObjName \"[2f9637]Combat Ration\"");
			Assert.Equal(4, GData.g_PlayerData.GetItemNum(110002));
			Assert.Equal(2, GData.g_PlayerData.GetItemNum(130002));

			// Using this item opens a rewards tip.
			game.Do("click GetTipWnd(Clone)/m_OKBtn", "click " + Grid(4), "click m_UseItemBtn", "wait 1", "click m_OKBtn", "wait 1");
			game.AssertShows("GetTipWnd(Clone)/m_Title \"Rewards");
			Assert.Equal(1, GData.g_PlayerData.GetItemNum(150001));

			// This item yields a mech. The mech tip's event leads to the reward tip, whose long
			// press opens the mech's details, and a fifth mech is added.
			game.Do("click GetTipWnd(Clone)/m_OKBtn", "click " + Grid(6), "click m_UseItemBtn", "wait 1", "click m_OKBtn", "wait 1");
			game.AssertShows("MechTipWnd(Clone)/m_MechName \"Walker\"");
			game.Do("click MechTipWnd(Clone)/m_Event", "wait 1", "press GetTipObj(Clone)/m_ObjPos/Obj(Clone)/m_EventBtn 0.5");
			game.AssertShows("DetailedItemTipWnd(Clone)/m_NameLabel \"Walker\"");
			Assert.Equal(5, GData.g_PlayerData.m_MechDatas.Count);
			Assert.Equal((int)MECH_FLAG.NEW, GData.g_PlayerData.m_MechDatas.Values.OrderBy(r => r.lUID).Last().nFlag);    // marked new: the mech button's red dot
			Assert.Equal(1, GData.g_PlayerData.GetItemNum(180001));
		}
	}

	[Fact]
	public void EquipmentIsSoldOneByOneUnlessEquippedOrLocked()
	{
		using (var game = OpenItems("Equip01"))
		{
			// On the equipment tab, Grid(11) lies past the six spares, among team 0's pieces, so
			// its sale is refused.
			game.Do("click WndTypeObj(Clone)/m_EventBtn#2", "wait 1", "click " + Grid(11), "click m_SellEquipBtn", "wait 1");
			game.AssertShows("TipWnd(Clone)/m_Comment \"This equipment is in use.\"");
			// Grid(5) is a spare and sells alone for 100, leaving 20 pieces and 5100 steel.
			game.Do("click TipWnd(Clone)/m_OKEvent", "click " + Grid(5), "click m_SellEquipBtn", "wait 1");
			game.AssertShows("GetTipObj(Clone)/m_GetCount \"x100\"");
			Assert.Equal(20, GData.g_PlayerData.m_EquipDatas.Count);
			Assert.Equal(5100, GData.g_PlayerData.GetSteel());

			// Grid(3) is 2103. Once it is locked its sale is refused, and the lock button turns
			// into the unlock button.
			game.Do("click GetTipWnd(Clone)/m_OKBtn", "click " + Grid(3), "click m_LockEquipBtn", "wait 1", "click m_SellEquipBtn", "wait 1");
			Assert.Contains("ItemWnd(Clone)/m_unLockEquipBtn [click]", game.AssertShows("TipWnd(Clone)/m_Comment \"This equipment is locked.\""));
			Assert.Equal((int)EQUIP_FLAG.LOCK, Equip(2103).nFlag & (int)EQUIP_FLAG.LOCK);
			game.Do("click TipWnd(Clone)/m_OKEvent", "click m_unLockEquipBtn", "wait 1");
			game.AssertShows("ItemWnd(Clone)/m_LockEquipBtn [click]");
			Assert.Equal(0, Equip(2103).nFlag & (int)EQUIP_FLAG.LOCK);
		}
	}

	[Fact]
	public void BulkSellingTakesTheChosenRaritiesButNotLockedOrEquippedPieces()
	{
		using (var game = OpenItems("Bulk01"))
		{
			// 2103 is locked before all three chosen rarities are bulk sold. The prompt asks again
			// because rare pieces are included.
			game.Do("click WndTypeObj(Clone)/m_EventBtn#2", "wait 1", "click " + Grid(3), "click m_LockEquipBtn", "wait 1", "click m_PluralSellBtn", "wait 1",
				"click m_BtnObjList0", "click m_BtnObjList1", "click m_BtnObjList2", "click PluralSellWnd(Clone)/m_OKBtn", "wait 1");
			game.AssertShows("YesNoWnd(Clone)/m_Comment \"Sell all selected equipment, rare pieces included?\"");
			game.Do("click YesNoWnd(Clone)/m_OKEvent", "wait 1");
			game.AssertShows("GetTipObj(Clone)/m_GetCount \"x500\"");
			// Three pieces go for 500 steel, from 21 to 18: 2102 is gone, one 2101 remains and the
			// locked 2103 stays.
			Assert.Equal(18, GData.g_PlayerData.m_EquipDatas.Count);
			Assert.Single(GData.g_PlayerData.m_EquipDatas.Values, r => r.uXID == 2101);
			Assert.DoesNotContain(GData.g_PlayerData.m_EquipDatas.Values, r => r.uXID == 2102);
			Assert.NotNull(Equip(2103));
		}
	}

	[Fact]
	public void LeavingTheWindowMarksNewItemsAndEquipmentSeen()
	{
		using (var game = OpenItems("Seen01"))
		{
			// the first return only ends the main screen's first check; the window's next visit is reported
			game.Do("click ReturnBtn(Clone)", "wait 2", "click TipWnd(Clone)/m_OKEvent", "click MainWnd(Clone)/m_ItemBtn/m_EventBtn", "wait 2");
			// Seven items are still NEW on the second visit. Opening the equipment tab and leaving
			// clears every item and equipment flag.
			Assert.Equal(7, GData.g_PlayerData.m_ItemDatas.Values.Count(r => r.nFlag == (int)ITEM_FLAG.NEW));
			game.Do("click WndTypeObj(Clone)/m_EventBtn#2", "wait 1", "click ReturnBtn(Clone)", "wait 2");
			// The flags clear only after the return is handled, so they are polled.
			Assert.True(game.WaitUntil(() => GData.g_PlayerData.m_ItemDatas.Values.All(r => r.nFlag == 0)));
			Assert.DoesNotContain(GData.g_PlayerData.m_EquipDatas.Values, r => r.nFlag != 0);
			Assert.DoesNotContain("m_ItemBtn/m_RedPoint", game.Show());
		}
	}

	[Fact]
	public void ItemsAndEquipmentAreBrowsedSortedAndExplainedOnALongPress()
	{
		using (var game = OpenItems("Browse01"))
		{
			// A long press opens a tip by kind: an item tip for the ration, a design tip for the
			// blueprint, and an equipment tip after sorting.
			game.Do("press " + Grid(1) + " 0.5");
			game.AssertShows("ItemTipWnd(Clone)/m_NameLabel \"Field Ration\"");
			game.Do("click ItemTipWnd(Clone)/m_Event", "press " + Grid(7) + " 0.5");
			game.AssertShows("DesignTipWnd(Clone)/m_EquipName \"Advanced Rifle\"");

			game.Do("click DesignTipWnd(Clone)/m_CloseBtn", "click WndTypeObj(Clone)/m_EventBtn#2", "wait 1", "click m_RightPage");
			string screen = game.Show();
			Assert.Contains("ItemWnd(Clone)/m_PageNum \"2/2\"", screen);
			// Equipment spans two pages. Sorting by seat puts e2501 first and stores the choice in
			// PlayerPrefs under a key holding the server id.
			Assert.Equal("e2106", FirstIcon(screen));
			game.Do("click m_LeftPage", "click m_ArrangeBtn", "wait 1", "click ArrangeWnd(Clone)/m_SeatBtn", "wait 1");
			Assert.Equal("e2501", FirstIcon(game.Show()));
			Assert.Equal((int)EQ_ITEM_ARRANGE.SEAT, PlayerPrefs.GetInt("eq_arrange" + PlayerPrefs.GetInt("server_id", 0)));
			game.Do("press " + Grid(1) + " 0.5");
			game.AssertShows("EquipTipWnd(Clone)/m_NameLabel");
		}
	}

	[Fact]
	public void UseCheckKeepsToTheFragmentSetsAndTheUsableKinds()
	{
		GameSession.ReadTables();
		var player = new ClientPlayerDataCache();
		player.UpdateData(new DB_ACCOUNT_DATA());
		player.LoadData(new DB_ITEM_DATA() { uXID = 130002, nNum = 12 }, new DB_ITEM_DATA() { uXID = 100011, nNum = 1 }, new DB_ITEM_DATA() { uXID = 180001, nNum = 60 });

		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(player, new C2B_UseItem() { uXid = 130002, nNum = 2 }));      // 10 of 12 pieces
		Assert.Equal(RESULT.FAIL_ITEM_NOT_ENOUGH, CheckActionTask.Check(player, new C2B_UseItem() { uXid = 130002, nNum = 3 }));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(player, new C2B_UseItem() { uXid = 100011, nNum = 1 }));  // a badge is not used here
		// 60 are held but one use takes at most 50, so 51 is refused even though the stack covers
		// it.
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(player, new C2B_UseItem() { uXid = 180001, nNum = 50 }));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(player, new C2B_UseItem() { uXid = 180001, nNum = 51 }));
	}

	[Fact]
	public void SellLockAndSeenChecksRefuseWhatThePlayerCannotDo()
	{
		GameSession.ReadTables();
		var player = new ClientPlayerDataCache();
		// This team record is what makes lUID 1 count as in use below.
		player.LoadData(new DB_TEAM_DATA() { lSystemID = new long[] { 1, 0, 0 } });
		player.LoadData(new DB_EQUIP_DATA() { lUID = 1, uXID = 2101 }, new DB_EQUIP_DATA() { lUID = 2, uXID = 2102, nFlag = (int)EQUIP_FLAG.LOCK },
			new DB_EQUIP_DATA() { lUID = 3, uXID = 2103 }, new DB_EQUIP_DATA() { lUID = 4, uXID = 2301 });
		player.LoadData(new DB_ITEM_DATA() { uXID = 10, nNum = 2 });

		// One piece in use refuses the whole list, even when a sellable piece comes first.
		Assert.Equal(RESULT.FAIL_INPUT_NOT_SELL, CheckActionTask.Check(player, new C2B_SellEquip() { lUIDs = new long[0] }));
		Assert.Equal(RESULT.FAIL_IN_USE, CheckActionTask.Check(player, new C2B_SellEquip() { lUIDs = new long[] { 3, 1 } }));
		Assert.Equal(RESULT.FAIL_TEAM_LOCK_EQUIP, CheckActionTask.Check(player, new C2B_SellEquip() { lUIDs = new long[] { 2 } }));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(player, new C2B_SellEquip() { lUIDs = new long[] { 4 } }));  // no sale box
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(player, new C2B_SellEquip() { lUIDs = new long[] { 3 } }));
		// Piece 2 is already locked, so locking it again is refused while unlocking passes.
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(player, new C2B_LockEquip() { lUID = 2, isLock = true }));
		Assert.Equal(RESULT.SUCCESS, CheckActionTask.Check(player, new C2B_LockEquip() { lUID = 2, isLock = false }));
		// Selling more than is held and marking an unheld item as seen are both refused with
		// FAIL_PERMIT.
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(player, new C2B_SellItem() { uXid = 10, nNum = 3 }));
		Assert.Equal(RESULT.FAIL_PERMIT, CheckActionTask.Check(player, new C2B_UpdateItemWndNewFlag() { Item_uXIDs = new uint[] { 11 } }));
	}
}
