// Stand-in for the game server's answers to the quest, ration draw and gashapon requests (the server is not here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DEFINE;
using GameDataReader;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		// A ration board's slots in order (the client's _DRAW_.GetBoxData index ranges): the draw-row attribute and its count.
		private static readonly string[] g_DrawKinds = { "steel", "item", "system", "engine", "weapon", "armor" };
		private static readonly int[] g_DrawKindNums = { 4, 2, 2, 2, 2, 2 };

		private void AddQuestHandlers()
		{
			m_Received.OnC2B_FinishQuestReceived += OnC2B_FinishQuest;
			m_Received.OnC2B_RefreshDrawRecordReceived += OnC2B_RefreshDrawRecord;
			m_Received.OnC2B_DrawReceived += OnC2B_Draw;
			m_Received.OnC2B_PointRefreshDrawRecordReceived += OnC2B_PointRefreshDrawRecord;
			m_Received.OnC2B_GashaponReceived += OnC2B_Gashapon;
		}

		/// <summary>A new player's first quests: the open ones no quest leads to (organization quests are caught instead).</summary>
		private static void GiveFirstQuests(Player player)
		{
			foreach (XElement row in Table("quest").Where(r => Int(r, "pre_quest") == 0 && Int(r, "close") == 0 && Int(r, "type") != (int)QUEST_TYPE.ORGANIZATION))
				player.m_Quests.Add(new DB_QUEST_DATA() { lAID = player.lAID, uXID = (uint)Int(row, "id"), cType = (byte)Int(row, "type") });
		}

		// The server's side of CheckActionTask.CheckQuestFinish for the kinds the quest table uses.
		private static bool IsQuestDone(Player player, XElement row)
		{
			uint uCondition = (uint)Int(row, "accomplish_condition");
			int nValue = Int(row, "accomplish_value1");
			switch ((ACCOMPLISH_TYPE)Int(row, "accomplish_type"))
			{
				case ACCOMPLISH_TYPE.STAGE:
					return player.m_Stages.Exists(r => r.uXID == uCondition);
				case ACCOMPLISH_TYPE.GOT_ITEM:
					return ItemNum(player, uCondition) >= nValue;
				case ACCOMPLISH_TYPE.GOT_SOLDIER:
					return player.m_Soldiers.Exists(r => r.uXID == uCondition);
				case ACCOMPLISH_TYPE.SOLDIER_RANK:
					return player.m_Soldiers.Exists(r => r.cRank >= nValue);
				default:
					return true;
			}
		}

		// Gives the quest's rewards (type1..5 / value1..5: an id for things, an amount for currencies), logs it
		// and opens the quests that follow it.
		private void OnC2B_FinishQuest(object e, C2B_FinishQuest p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			DB_QUEST_DATA quest = player.m_Quests.Find(r => r.uXID == p.uXID);
			XElement row = Row("quest", p.uXID);
			B2C_FinishQuest reply = new B2C_FinishQuest();
			if (quest == null || row == null)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (!IsQuestDone(player, row))
				reply.uResult = (uint)RESULT.FAIL_MAKE_NOT_FINISH;
			if (reply.uResult != 0)
			{
				c.Send(reply);
				return;
			}

			List<DB_ITEM_DATA> items = new List<DB_ITEM_DATA>();
			List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();
			List<DB_MECH_DATA> mechs = new List<DB_MECH_DATA>();
			for (int i = 1; i <= 5; i++)
			{
				BoxData reward = Reward((BOX_TYPE)Int(row, "type" + i), Int(row, "value" + i));
				if (reward.m_ItemType != BOX_TYPE.NONE)
					Give(c, player, reward.m_ItemType, reward.m_uXID, reward.m_nNum, items, equips, mechs);
			}

			long lNow = DateTime.Now.Ticks;
			player.m_Quests.Remove(quest);
			quest.cStatus = (byte)DB_QUEST_DATA.STATUS.FINISH;
			quest.lFinishTime = lNow;
			DB_LOG_QUEST log = player.m_LogQuests.Find(r => r.uXID == p.uXID);
			if (log == null)
				player.m_LogQuests.Add(log = new DB_LOG_QUEST() { lAID = player.lAID, uXID = p.uXID });
			log.nTimes++;
			log.lFinishTime = lNow;

			List<DB_QUEST_DATA> quests = new List<DB_QUEST_DATA>() { quest };
			foreach (XElement next in Table("quest").Where(r => Int(r, "pre_quest") == p.uXID && Int(r, "close") == 0))
			{
				DB_QUEST_DATA newQuest = new DB_QUEST_DATA() { lAID = player.lAID, uXID = (uint)Int(next, "id"), cType = (byte)Int(next, "type") };
				player.m_Quests.Add(newQuest);
				quests.Add(newQuest);
			}
			reply.aRefreshQuests = quests.ToArray();
			reply.aLogQuests = new[] { log };
			reply.aRefreshItem = items.ToArray();
			reply.aRefreshEquip = equips.ToArray();
			reply.aRefreshMech = mechs.ToArray();
			c.Send(reply);
		}

		private static XElement DrawGroup(byte cType)
		{
			return Table("draw").FirstOrDefault(r => Int(r, "groupID") == cType);
		}

		// The draw rows of one slot kind that a group's board is dealt from.
		private static List<XElement> DrawRows(byte cType, string pKind)
		{
			return Table("draw").Where(r => Int(r, pKind) != 0 && Str(r, "group").Split('-').Contains(cType.ToString())).ToList();
		}

		/// <summary>A freshly dealt board: each slot a draw-row id picked by weight, nothing drawn, due again at midnight.</summary>
		private DB_DRAWRECORD_DATA NewDrawRecord(Player player, byte cType)
		{
			DB_DRAWRECORD_DATA record = player.m_DrawRecords.Find(r => r.cType == cType);
			if (record == null)
				player.m_DrawRecords.Add(record = new DB_DRAWRECORD_DATA() { lUID = NewUID(), lAID = player.lAID, cType = cType });
			List<uint> ids = new List<uint>();
			for (int i = 0; i < g_DrawKinds.Length; i++)
			{
				List<XElement> rows = DrawRows(cType, g_DrawKinds[i]);
				foreach (int n in BT.Utility.GetRandomIndex(m_Random, rows.ConvertAll(r => Int(r, g_DrawKinds[i] + "prob")), false, g_DrawKindNums[i]))
					ids.Add((uint)Int(rows[n], "id"));
			}
			record.uRecords = ids.ToArray();
			record.nDrawIndexs = new int[0];
			record.lUpdateTime = DateTime.Today.AddDays(1).Ticks;
			return record;
		}

		// Deals new boards for the groups that are due: never dealt and open to the player (cd 0, or cd 1 with stage cdv
		// cleared), or past their update time.
		private void OnC2B_RefreshDrawRecord(object e, C2B_RefreshDrawRecord p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_RefreshDrawRecord reply = new B2C_RefreshDrawRecord();
			foreach (byte cType in p.cTypes)
			{
				XElement group = DrawGroup(cType);
				DB_DRAWRECORD_DATA record = player.m_DrawRecords.Find(r => r.cType == cType);
				if (group == null || (record == null
					? !(Int(group, "cd") == 0 || (Int(group, "cd") == 1 && player.m_Stages.Exists(r => r.uXID == (uint)Int(group, "cdv"))))
					: record.lUpdateTime > DateTime.Now.Ticks))
					reply.uResult = (uint)RESULT.FAIL_PERMIT;
			}
			if (p.cTypes.Length == 0)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			if (reply.uResult == 0)
				reply.aDatas = p.cTypes.Select(r => NewDrawRecord(player, r)).ToArray();
			((Connection)e).Send(reply);
		}

		// Draws one of the board's undrawn slots by weight and gives it (the request's cost type 0: no cost);
		// the item or equipment made is pushed as SaveItem / SaveEquip, steel as UpdateSteel.
		private void OnC2B_Draw(object e, C2B_Draw p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			DB_DRAWRECORD_DATA record = player.m_DrawRecords.Find(r => r.cType == p.cDrawType);
			B2C_Draw reply = new B2C_Draw();
			if (DrawGroup(p.cDrawType) == null || record == null)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (record.lUpdateTime <= DateTime.Now.Ticks)
				reply.uResult = (uint)RESULT.FAIL_DRAW_REFRESH_FAIL;
			else if (record.nDrawIndexs.Length >= 3)
				reply.uResult = (uint)RESULT.FAIL_DRAW_NOT_ENOUGH;
			if (reply.uResult != 0)
			{
				c.Send(reply);
				return;
			}

			List<XElement> rows = new List<XElement>();
			List<string> kinds = new List<string>();
			for (int i = 0; i < g_DrawKinds.Length; i++)
			{
				for (int n = 0; n < g_DrawKindNums[i]; n++)
					kinds.Add(g_DrawKinds[i]);
			}
			for (int i = 0; i < record.uRecords.Length; i++)
				rows.Add(Row("draw", record.uRecords[i]));
			List<int> probs = rows.Select((r, i) => record.nDrawIndexs.Contains(i) ? 0 : Int(r, kinds[i] + "prob")).ToList();
			int nIndex = BT.Utility.GetRandomIndex(m_Random, probs, false, 1)[0];
			record.nDrawIndexs = record.nDrawIndexs.Concat(new[] { nIndex }).ToArray();

			List<DB_ITEM_DATA> items = new List<DB_ITEM_DATA>();
			List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();
			string pKind = kinds[nIndex];
			int nValue = Int(rows[nIndex], pKind);
			if (pKind == "steel")
				AddCurrency(c, player, BOX_TYPE.STEEL, nValue);
			else
				Give(c, player, pKind == "item" ? BOX_TYPE.ITEM : BOX_TYPE.EQUIP, (uint)nValue, 1, items, equips, null);
			if (items.Count > 0)
				c.Send(new SaveItem() { SaveDatas = items.ToArray() });
			if (equips.Count > 0)
				c.Send(new SaveEquip() { SaveDatas = equips.ToArray() });
			reply.aData = record;
			reply.nIndex = nIndex;
			c.Send(reply);
		}

		// Deals the group a new board for its reset price: reset_value steel (reset_cost_type 1) or the points of
		// shop row reset_value (2).
		private void OnC2B_PointRefreshDrawRecord(object e, C2B_PointRefreshDrawRecord p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			XElement group = DrawGroup(p.cType);
			COST_TYPE eCost = group == null ? COST_TYPE.NONE : (COST_TYPE)Int(group, "reset_cost_type");
			int nPrice = group == null ? 0 : Int(group, "reset_value");
			B2C_PointRefreshDrawRecord reply = new B2C_PointRefreshDrawRecord();
			if (eCost == COST_TYPE.STEEL && player.m_Account.nSteel >= nPrice)
				AddCurrency(c, player, BOX_TYPE.STEEL, -nPrice);
			else if (eCost == COST_TYPE.STEEL)
				reply.uResult = (uint)RESULT.FAIL_STEEL_NOT_ENOUGH;
			else if (eCost == COST_TYPE.POINT && Row("shop", (uint)nPrice) != null)
			{
				if (!SpendPoint(c, player, (int)Math.Ceiling(Float(Row("shop", (uint)nPrice), "price"))))
					reply.uResult = (uint)RESULT.FAIL_POINT_NOT_ENOUGH;
			}
			else
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			if (reply.uResult == 0)
				reply.aData = NewDrawRecord(player, p.cType);
			c.Send(reply);
		}

		private static bool IsGashaponOn(XElement row, long lNow)
		{
			return Time(row, "start_time") < lNow && lNow < Time(row, "end_time");
		}

		// One draw opens box_id; ten open box_id_ten and bestbox_id. Paid in steel (cost_type 1) or in the points of
		// a shop row (2); a free one draw sets the next free time cost_free minutes on and pushes it.
		private void OnC2B_Gashapon(object e, C2B_Gashapon p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			DB_ACCOUNT_DATA a = player.m_Account;
			long lNow = DateTime.Now.Ticks;
			XElement row = Row("gashapon", p.uXID);
			bool bOne = row != null && (uint)Int(row, "box_id") == p.uBoxID;
			bool bTen = row != null && (uint)Int(row, "box_id_ten") == p.uBoxID;
			GASHAPON_TYPE eCost = row == null ? GASHAPON_TYPE.NONE : (GASHAPON_TYPE)Int(row, "cost_type");
			int nPrice = row == null ? 0 : Int(row, bOne ? "cost_one" : "cost_ten");
			XElement shop = Row("shop", (uint)nPrice);
			long lFreeTime = eCost == GASHAPON_TYPE.STEEL ? a.lSteelGashapon : a.lGoldGashapon;
			B2C_Gashapon reply = new B2C_Gashapon();
			if (row == null || !IsGashaponOn(row, lNow) || !(bOne || bTen) || (p.isFree && (!bOne || lFreeTime > lNow))
				|| (eCost != GASHAPON_TYPE.STEEL && (eCost != GASHAPON_TYPE.GOLD || shop == null)))
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (!p.isFree && eCost == GASHAPON_TYPE.STEEL)
			{
				if (a.nSteel < nPrice)
					reply.uResult = (uint)RESULT.FAIL_STEEL_NOT_ENOUGH;
				else
					AddCurrency(c, player, BOX_TYPE.STEEL, -nPrice);
			}
			else if (!p.isFree && !p.bBeginer && !SpendPoint(c, player, (int)Math.Ceiling(Float(shop, "price"))))
				reply.uResult = (uint)RESULT.FAIL_POINT_NOT_ENOUGH;
			if (reply.uResult != 0)
			{
				c.Send(reply);
				return;
			}
			if (p.isFree)
			{
				long lNext = lNow + Int(row, "cost_free") * TimeSpan.TicksPerMinute;
				if (eCost == GASHAPON_TYPE.STEEL)
					a.lSteelGashapon = lNext;
				else
					a.lGoldGashapon = lNext;
				c.Send(new B2C_FreeGashaponTime() { CostType = (int)eCost, lNextFreeTime = lNext });
			}

			List<BoxData> prizes = OpenBox(p.uBoxID);
			if (bTen)
				prizes.AddRange(OpenBox((uint)Int(row, "bestbox_id")));
			List<DB_ITEM_DATA> items = new List<DB_ITEM_DATA>();
			List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();
			List<DB_MECH_DATA> mechs = new List<DB_MECH_DATA>();
			List<DB_ITEM_DATA> itemPrizes = new List<DB_ITEM_DATA>();
			List<int> points = new List<int>(), steels = new List<int>(), medals = new List<int>(), techPoints = new List<int>();
			foreach (BoxData prize in prizes)
			{
				Give(c, player, prize.m_ItemType, prize.m_uXID, prize.m_nNum, items, equips, mechs);
				switch (prize.m_ItemType)
				{
					case BOX_TYPE.ITEM:
						itemPrizes.Add(new DB_ITEM_DATA() { lAID = player.lAID, uXID = prize.m_uXID, nNum = prize.m_nNum });
						break;
					case BOX_TYPE.POINT:
						points.Add(prize.m_nNum);
						break;
					case BOX_TYPE.STEEL:
						steels.Add(prize.m_nNum);
						break;
					case BOX_TYPE.MEDALS:
						medals.Add(prize.m_nNum);
						break;
					case BOX_TYPE.TECH_POINT:
						techPoints.Add(prize.m_nNum);
						break;
				}
			}
			if (mechs.Count > 0)
				c.Send(new SaveMech() { SaveDatas = mechs.ToArray() });
			reply.items = items.ToArray();
			reply.equips = equips.ToArray();
			reply.items_No_Stack = itemPrizes.ToArray();
			reply.PointArray = points.ToArray();
			reply.SteelArray = steels.ToArray();
			reply.MedalArray = medals.ToArray();
			reply.TechPointArray = techPoints.ToArray();
			c.Send(reply);
			if (p.bBeginer)
				SetFlag(c, player, ACCOUNT_FLAG.GASHAPON);
		}
	}
}
