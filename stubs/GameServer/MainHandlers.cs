// Stand-in for the game server's answers to the main screen's rewards and profile requests (gifts, sign-in, gift box, serial codes, head picture, ranking) (the server is not here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DEFINE;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		private const long DAY_TICKS = TimeSpan.TicksPerDay;

		// The serial codes this server accepts, once an account: the item each puts in the gift box and its count.
		private static readonly (string pCode, uint uXID, int nNum)[] g_SerialCodes = { ("WELCOME", 110002, 3), ("FRONTIER", 130001, 5) };

		// Commanders of other servers shown on the ranking with this server's players: name, head picture, armament and campaign score.
		private static readonly (string pName, string pHeadPic, int nEquipScore, int nStageScore)[] g_OtherRanks = { ("Falcon", "s104", 900, 300), ("Nomad", "s105", 250, 100) };

		private readonly HashSet<string> m_UsedSerials = new HashSet<string>();

		/// <summary>How far this server's clock runs ahead of the machine's (the rewards' timers and dates read it).</summary>
		public TimeSpan m_TimeAhead;

		private DateTime Now
		{
			get { return DateTime.Now + m_TimeAhead; }
		}

		private void AddMainHandlers()
		{
			m_Received.OnC2B_OnlineGiftReceived += OnC2B_OnlineGift;
			m_Received.OnC2B_DailyGiftReceived += (e, p) => OnDailyGift(e, false);
			m_Received.OnC2B_BuyDailyGiftReceived += (e, p) => OnDailyGift(e, true);
			m_Received.OnC2B_GetGiftReceived += OnC2B_GetGift;
			m_Received.OnC2B_SerialNumberReceived += OnC2B_SerialNumber;
			m_Received.OnC2B_ChangeHeadPicReceived += OnC2B_ChangeHeadPic;
			m_Received.OnC2B2M_AskRankReceived += OnC2B2M_AskRank;
		}

		/// <summary>
		/// A new player's gift box (two gifts for a month, one for three days), the serial code exchange (SettingWnd shows
		/// it with this flag) and the notice on the main screen's ticker.
		/// </summary>
		private void AddWelcomeRecords(Player player)
		{
			DateTime now = Now;
			long lNow = now.Ticks;
			player.m_Account.lFlag |= (long)ACCOUNT_FLAG.EXCHANGE;
			player.m_GiftBoxes.Add(NewGift(player, GIFT_TYPE.ITEM, 110002, 3, lNow, 30, "Welcome supplies"));
			player.m_GiftBoxes.Add(NewGift(player, GIFT_TYPE.EQUIP, 2504, 1, lNow, 30, "Welcome mech core"));
			player.m_GiftBoxes.Add(NewGift(player, GIFT_TYPE.ITEM, 300001, 5, lNow, 3, "Launch bonus"));
			// Shown from a minute after the account is made, again every 3 minutes, for a month.
			player.m_Announces.Add(new DB_ANNOUNCE_DATA()
			{
				id = 1, announce_type = (byte)BACKSTAGE_ANNOUNCE_TYPE.RANGE, announce_kind = (byte)BACKSTAGE_ANNOUNCE_KIND.TIME_REPEAT, auto_announce = (byte)BACKSTAGE_AUTO_ANNOUNCE.PERIOD_3M, announce_times = 1,
				announce_startday = now.Date.Ticks, start_time = lNow + TimeSpan.TicksPerMinute - now.Date.Ticks,
				announce_endday = now.Date.Ticks + 30 * DAY_TICKS, note = "Welcome to the frontier, Commander!",
			});
		}

		private DB_GIFTBOX_DATA NewGift(Player player, GIFT_TYPE eType, uint uXID, int nNum, long lNow, int nDays, string pContent)
		{
			return new DB_GIFTBOX_DATA()
			{
				lUID = NewUID(), lAID = player.lAID, cType = (byte)eType, uXID = uXID, nNum = nNum,
				lSendTime = lNow, lStartTime = lNow, lEndTime = lNow + nDays * DAY_TICKS, pContent = pContent,
			};
		}

		// The next online_gift row once its wait since onlineGiftTime is over: one of its item; the timer starts again.
		private void OnC2B_OnlineGift(object e, C2B_OnlineGift p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			DB_ACCOUNT_DATA a = player.m_Account;
			B2C_OnlineGift reply = new B2C_OnlineGift();
			XElement row = Row("online_gift", (uint)(a.onlineGiftNum + 1));
			if (row == null)
				reply.uResult = (uint)RESULT.FAIL_ONLINE_GIFT_ALL_ACCEPT;
			else if (Now.Ticks - a.onlineGiftTime < Int(row, "time") * TimeSpan.TicksPerSecond)
				reply.uResult = (uint)RESULT.FAIL_ONLINE_GIFT_TIME;
			else
			{
				a.onlineGiftNum++;
				a.onlineGiftTime = Now.Ticks;
				reply.item = AddItem(player, (uint)Int(row, "gift"), 1);
			}
			reply.onlineGiftData = new OnlineGiftData() { onlineGiftNum = a.onlineGiftNum, onlineGiftTime = a.onlineGiftTime };
			((Connection)e).Send(reply);
		}

		// Today's sign-in, or (bBuy) a missed one bought with points at shop row 2's price once today's is claimed:
		// the next day's gift of this month's daily_gift row.
		private void OnDailyGift(object e, bool bBuy)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			DB_ACCOUNT_DATA a = player.m_Account;
			long lToday = Now.Date.Ticks;
			B2C_DailyGift reply = new B2C_DailyGift();
			if (a.nDailyGiftNum >= 28)
				reply.uResult = (uint)RESULT.FAIL_DAILY_GIFT_30;
			else if (!bBuy && a.lDailyGiftDate >= lToday)
				reply.uResult = (uint)RESULT.FAIL_DAILY_GIFT_TIME;
			else if (bBuy && a.lDailyGiftDate != lToday)
				reply.uResult = (uint)RESULT.FAIL_DAILY_GIFT_BUY_TIME;
			else if (bBuy && a.nDailyGiftNum >= Now.Day)
				reply.uResult = (uint)RESULT.FAIL_DAILY_GIFT_BUY_PREMATURE;
			else if (bBuy && !SpendPoint(c, player, (int)Float(Row("shop", 2), "price")))
				reply.uResult = (uint)RESULT.FAIL_POINT_NOT_ENOUGH;
			else
			{
				XElement row = Row("daily_gift", (uint)Now.Month);
				a.nDailyGiftNum++;
				a.lDailyGiftDate = lToday;
				reply.item = AddItem(player, (uint)Int(row, "day" + a.nDailyGiftNum), Int(row, "count" + a.nDailyGiftNum));
			}
			reply.dailyGiftData = new DailyGiftData() { nDailyGiftNum = a.nDailyGiftNum, lDailyGiftDate = a.lDailyGiftDate };
			c.Send(reply);
		}

		// Claims gifts while they are in date: their items or equipment; the claimed records come back with no count (removed).
		private void OnC2B_GetGift(object e, C2B_GetGift p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			long lNow = Now.Ticks;
			List<DB_GIFTBOX_DATA> gifts = player.m_GiftBoxes.Where(r => p.lUIDs.Contains(r.lUID)).ToList();
			B2C_GetGift reply = new B2C_GetGift();
			if (gifts.Count != p.lUIDs.Distinct().Count() || gifts.Any(r => lNow < r.lStartTime || lNow > r.lEndTime
				|| (r.cType != (byte)GIFT_TYPE.ITEM && r.cType != (byte)GIFT_TYPE.EQUIP)))
			{
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
				c.Send(reply);
				return;
			}
			List<DB_ITEM_DATA> items = new List<DB_ITEM_DATA>();
			List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();
			foreach (DB_GIFTBOX_DATA gift in gifts)
			{
				Give(c, player, gift.cType == (byte)GIFT_TYPE.ITEM ? BOX_TYPE.ITEM : BOX_TYPE.EQUIP, gift.uXID, gift.nNum, items, equips, null);
				player.m_GiftBoxes.Remove(gift);
				gift.nNum = 0;
			}
			reply.AllData = gifts.ToArray();
			reply.Items = items.ToArray();
			reply.Equips = equips.ToArray();
			c.Send(reply);
		}

		// A known code not yet used by this account puts its item in the gift box for a month.
		private void OnC2B_SerialNumber(object e, C2B_SerialNumber p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			SerialNumber_Update reply = new SerialNumber_Update() { lAID = player.lAID };
			int nCode = Array.FindIndex(g_SerialCodes, r => string.Equals(r.pCode, p.SerialNumber, StringComparison.OrdinalIgnoreCase));
			if (nCode < 0)
				reply.uResult = (uint)RESULT.SERIAL_NUMBER_NOT_EXIST;
			else if (!m_UsedSerials.Add(player.lAID + ":" + g_SerialCodes[nCode].pCode))
				reply.uResult = (uint)RESULT.SERIAL_NUMBER_USED;
			else
			{
				reply.GiftBoxData = NewGift(player, GIFT_TYPE.ITEM, g_SerialCodes[nCode].uXID, g_SerialCodes[nCode].nNum, Now.Ticks, 30, "Serial code " + g_SerialCodes[nCode].pCode);
				player.m_GiftBoxes.Add(reply.GiftBoxData);
			}
			((Connection)e).Send(reply);
		}

		// The head picture may be the picture of any soldier the player owns, other than the current one.
		private void OnC2B_ChangeHeadPic(object e, C2B_ChangeHeadPic p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_ChangeHeadPic reply = new B2C_ChangeHeadPic() { pHeadPic = p.pHeadPic };
			if (p.pHeadPic == player.m_Account.HeadPic)
				reply.uResult = (uint)RESULT.SAME_HEAD_PIC;
			else if (p.pHeadPic == string.Empty || !player.m_Soldiers.Any(r => Str(Row("soldierdata", r.uXID), "pic") == p.pHeadPic))
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else
				player.m_Account.HeadPic = p.pHeadPic;
			((Connection)e).Send(reply);
		}

		// Both rankings of this server's players (scored now) and the other servers' commanders; the asker's own
		// records are pushed first, as the ranking window reads its score from them.
		private void OnC2B2M_AskRank(object e, C2B2M_AskRank p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			List<DB_EQUIP_RANK_DATA> equipRanks = g_OtherRanks.Select(r => new DB_EQUIP_RANK_DATA() { pPlayerName = r.pName, pHeadPic = r.pHeadPic, nScore = r.nEquipScore }).ToList();
			List<DB_STAGE_RANK_DATA> stageRanks = g_OtherRanks.Select(r => new DB_STAGE_RANK_DATA() { pPlayerName = r.pName, pHeadPic = r.pHeadPic, nScore = r.nStageScore }).ToList();
			foreach (Player other in m_Players.Values.Where(r => r.m_Account.pName != string.Empty || r == player))
			{
				DB_ACCOUNT_DATA a = other.m_Account;
				equipRanks.Add(new DB_EQUIP_RANK_DATA() { lAid = a.lAID, pPlayerName = a.pName, pHeadPic = a.HeadPic, nScore = EquipRankScore(other) });
				stageRanks.Add(new DB_STAGE_RANK_DATA() { lAid = a.lAID, pPlayerName = a.pName, pHeadPic = a.HeadPic, nScore = other.m_Stages.Sum(r => Int(Row("stage", r.uXID), "stage_score")) });
			}
			equipRanks = equipRanks.OrderByDescending(r => r.nScore).ToList();
			stageRanks = stageRanks.OrderByDescending(r => r.nScore).ToList();
			int nEquip = equipRanks.FindIndex(r => r.lAid == player.lAID);
			int nStage = stageRanks.FindIndex(r => r.lAid == player.lAID);
			c.Send(new UPDATE_EQUIP_RANK() { equipRank = equipRanks[nEquip] });
			c.Send(new UPDATE_STAGE_RANK() { stageRank = stageRanks[nStage] });
			c.Send(new PlayerRank()
			{
				lAid = player.lAID, equipRank = equipRanks.ToArray(), stageRank = stageRanks.ToArray(), myEquipRank = nEquip + 1, myStageRank = nStage + 1,
			});
		}

		// Team 0's armament score, as the client's PlayerDataCache.GetEquipRankScore counts it.
		private static int EquipRankScore(Player player)
		{
			DB_TEAM_DATA team = player.GetTeam(0);
			int nScore = 0;
			for (int i = 0; i < 3; i++)
			{
				nScore += EquipLv(player, team.lAFSID[i]) * 10 + EquipLv(player, team.lWeaponID[i]) * 5
					+ (EquipLv(player, team.lEngineID[i]) + EquipLv(player, team.lArmorID[i]) + EquipLv(player, team.lSystemID[i])) * 3;
				DB_SOLDIER_DATA soldier = player.m_Soldiers.Find(r => r.lUID == team.lSoldierID[i]);
				if (soldier != null)
					nScore += ALL_DEFINE.EQUIP_RANK_SOCRE_OF_SOILDER_RANK_LV[soldier.cRank] + (soldier.nPower + soldier.nSpeed + soldier.nJudgement) * 2;
			}
			return nScore;
		}

		private static int EquipLv(Player player, long lUID)
		{
			DB_EQUIP_DATA equip = player.m_Equips.Find(r => r.lUID == lUID);
			return equip == null ? 0 : equip.nLv;
		}
	}
}
