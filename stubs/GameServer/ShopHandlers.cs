// Stand-in for the game server's answers to the shop, coin, AP and activity requests (billing always answers unpaid) (the server is not here).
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
		// Test-only switch: the store's receipt for a coin pack checks out; nothing but a test sets it.
		public bool m_bTestPaid;

		private void AddShopHandlers()
		{
			m_Received.OnC2B_BuyShopReceived += OnC2B_BuyShop;
			m_Received.OnC2B_BuyPointReceived += OnC2B_BuyPoint;
			m_Received.OnC2B_MyCardAskAuthReceived += OnC2B_MyCardAskAuth;
			m_Received.OnC2B_MyCardTradeQueryReceived += OnC2B_MyCardTradeQuery;
			m_Received.OnC2B_UpdateAllActivityReceived += OnC2B_UpdateAllActivity;
			m_Received.OnC2B_UpdateDayLoginActivityReceived += OnC2B_UpdateDayLoginActivity;
			m_Received.OnC2B_ReceiveActivityReceived += OnC2B_ReceiveActivity;
		}

		// Buys nNum of a shop row with points: the purchase count is kept (the limits grow with it); GIVE_AP refills AP,
		// MACHINE adds idle machines (pushed by SaveMachine).
		private void OnC2B_BuyShop(object e, C2B_BuyShop p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			XElement row = Row("shop", p.uXid);
			DB_SHOP_DATA shop = player.m_Shops.Find(r => r.uXID == p.uXid);
			int nAP = row == null ? 0 : Int(row, "type_value") * p.nNum;
			B2C_BuyShop reply = new B2C_BuyShop();
			if (row == null || p.nNum <= 0 || Str(row, "is_sell") != string.Empty)
				reply.uResult = (uint)RESULT.DATA_ERROR;
			else if (Int(row, "max_num") > 0 && (shop == null ? 0 : shop.nNum) + p.nNum > Int(row, "max_num"))
				reply.uResult = (uint)RESULT.BUY_LIMIT;
			else if (Int(row, "type") == (int)SHOP_TYPE.GIVE_AP && nAP > MaxAP(player) - GetAP(player))
				reply.uResult = (uint)RESULT.AP_WILL_FULL;
			else if (!SpendPoint(c, player, (int)Float(row, "price") * p.nNum))
				reply.uResult = (uint)RESULT.NO_POINT;
			else
			{
				if (shop == null)
				{
					shop = new DB_SHOP_DATA() { lUID = NewUID(), lAID = player.lAID, uXID = p.uXid };
					player.m_Shops.Add(shop);
				}
				shop.nNum += p.nNum;
				shop.lTime = DateTime.Now.Ticks;
				if (Int(row, "type") == (int)SHOP_TYPE.GIVE_AP)
					AddAP(c, player, nAP);
				if (Int(row, "type") == (int)SHOP_TYPE.MACHINE)
				{
					DB_MACHINE_DATA[] machines = Enumerable.Range(0, p.nNum).Select(i => new DB_MACHINE_DATA() { lUID = NewUID(), lAID = player.lAID }).ToArray();
					player.m_Machines.AddRange(machines);
					c.Send(new SaveMachine() { SaveDatas = machines });
				}
				reply.shops = new[] { shop };
			}
			c.Send(reply);
		}

		// A coin pack (shop type BUY_POINT): paid only when the store's receipt checks out, which it never does
		// here unless a test set m_bTestPaid. Paid coins and the pack's bonus (free) are added; only the paid coins count on top-up activities.
		private void OnC2B_BuyPoint(object e, C2B_BuyPoint p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			XElement row = Row("shop", p.uPointID);
			B2C_BuyPoint reply = new B2C_BuyPoint() { pToken = p.pToken, uXID = p.uPointID };
			if (row == null || Int(row, "type") != (int)SHOP_TYPE.BUY_POINT || !m_bTestPaid)
				reply.uResult = (uint)RESULT.DATA_ERROR;
			else
			{
				DB_ACCOUNT_DATA a = player.m_Account;
				a.nPoint += Int(row, "type_value");
				a.nTotalPoint += Int(row, "type_value");
				a.nFreePoint += Int(row, "type_value1");
				a.nTotalFreePoint += Int(row, "type_value1");
				reply.aPointData = PointData(player);
				reply.activityData = TopUp(player, Int(row, "type_value"));
			}
			((Connection)e).Send(reply);
		}

		private void OnC2B_MyCardAskAuth(object e, C2B_MyCardAskAuth p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			XElement row = Row("shop", p.xid);
			Return_MyCardAskAuth reply = new Return_MyCardAskAuth() { aid = player.lAID };
			if (row == null || Int(row, "type") != (int)SHOP_TYPE.MYCARD_POINT)
				reply.result = (uint)RESULT.DATA_ERROR;
			else
				reply.MyCardData.AuthCode = Guid.NewGuid().ToString("N");
			((Connection)e).Send(reply);
		}

		// MyCard is not here: every trade comes back unpaid.
		private void OnC2B_MyCardTradeQuery(object e, C2B_MyCardTradeQuery p)
		{
			Player player = GetPlayer(e);
			if (player != null)
				((Connection)e).Send(new Return_MyCardTradeQuery() { aid = player.lAID, result = (uint)RESULT.DATA_ERROR, ReturnCode = "0", ReturnMsg = "not paid" });
		}

		// The activity.xml rows (steps) of an activity running now; empty when it is not.
		private static List<XElement> ActivitySteps(uint uXID)
		{
			List<XElement> rows = Table("activity").Where(r => (uint)Int(r, "id") == uXID).ToList();
			long lNow = DateTime.Now.Ticks;
			if (rows.Count == 0 || lNow <= Time(rows[0], "start_time") || lNow >= Time(rows[0], "finish_time"))
				rows.Clear();
			return rows;
		}

		// nStep - 1 steps are reached (fTarNum1 at their finish_value); with all reached the status is DELETE.
		private static void SetStep(DB_ACTIVITY_DATA activity)
		{
			List<XElement> steps = ActivitySteps(activity.uXID);
			activity.nStep = 1 + steps.Count(r => activity.fTarNum1 >= Float(r, "finish_value"));
			if (activity.nStep > steps.Count)
				activity.cStatus = (byte)DB_ACTIVITY_DATA.STATUS.DELETE;
		}

		// Counts bought coins on the running top-up (StOREDVALUE) activities; the changed records.
		private static DB_ACTIVITY_DATA[] TopUp(Player player, int nPoint)
		{
			DB_ACTIVITY_DATA[] changed = player.m_Activities.Where(r => r.nType == (int)ACTIVITY_TYPE.StOREDVALUE
				&& r.cStatus == (byte)DB_ACTIVITY_DATA.STATUS.CATCH && ActivitySteps(r.uXID).Count > 0).ToArray();
			foreach (DB_ACTIVITY_DATA activity in changed)
			{
				activity.fTarNum1 += nPoint;
				SetStep(activity);
			}
			return changed;
		}

		// New records for the activities running now, and FINISH (the client drops it) for those no longer running.
		private void OnC2B_UpdateAllActivity(object e, C2B_UpdateAllActivity p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			List<DB_ACTIVITY_DATA> changed = new List<DB_ACTIVITY_DATA>();
			foreach (DB_ACTIVITY_DATA activity in player.m_Activities.Where(r => ActivitySteps(r.uXID).Count == 0).ToList())
			{
				activity.cStatus = (byte)DB_ACTIVITY_DATA.STATUS.FINISH;
				player.m_Activities.Remove(activity);
				changed.Add(activity);
			}
			foreach (IGrouping<int, XElement> steps in Table("activity").GroupBy(r => Int(r, "id")))
			{
				uint uXID = (uint)steps.Key;
				if (ActivitySteps(uXID).Count == 0 || player.m_Activities.Exists(r => r.uXID == uXID))
					continue;
				DB_ACTIVITY_DATA activity = new DB_ACTIVITY_DATA() { lUID = NewUID(), lAID = player.lAID, uXID = uXID, nType = Int(steps.First(), "activity_type") };
				SetStep(activity);
				player.m_Activities.Add(activity);
				changed.Add(activity);
			}
			((Connection)e).Send(new B2C_UpdateActivity() { aActivity = changed.ToArray() });
		}

		// Counts today's login once a day on running day-login activities.
		private void OnC2B_UpdateDayLoginActivity(object e, C2B_UpdateDayLoginActivity p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			long lToday = DateTime.Now.Date.Ticks;
			List<DB_ACTIVITY_DATA> activities = (p.uXIDs ?? new uint[0]).Select(r => player.m_Activities.Find(a => a.uXID == r)).ToList();
			B2C_UpdateActivity reply = new B2C_UpdateActivity();
			if (activities.Count == 0 || activities.Exists(r => r == null || r.nType != (int)ACTIVITY_TYPE.DAY_LOGIN || r.date_value1 == lToday
				|| r.cStatus != (byte)DB_ACTIVITY_DATA.STATUS.CATCH || ActivitySteps(r.uXID).Count == 0))
				reply.uResult = (uint)RESULT.DATA_ERROR;
			else
			{
				foreach (DB_ACTIVITY_DATA activity in activities)
				{
					activity.fTarNum1 += 1;
					activity.date_value1 = lToday;
					SetStep(activity);
				}
				reply.aActivity = activities.ToArray();
			}
			((Connection)e).Send(reply);
		}

		// Gives a reached step's rewards once. The client reads no uResult here: a refusal names no step and carries
		// the record as it is.
		private void OnC2B_ReceiveActivity(object e, C2B_ReceiveActivity p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			DB_ACTIVITY_DATA activity = player.m_Activities.Find(r => r.uXID == p.uXid);
			List<XElement> steps = ActivitySteps(p.uXid);
			long lBit = 1L << Math.Clamp(p.nIndexStep, 0, 62);
			B2C_ReceiveActivity reply = new B2C_ReceiveActivity() { nStepIndex = -1 };
			if (activity == null || steps.Count == 0)
			{
				reply.uResult = (uint)RESULT.ACTIVITY_OUTOF_DATE;
				reply.activity = activity ?? new DB_ACTIVITY_DATA() { uXID = p.uXid, bSave = false };
			}
			else if (p.nIndexStep < 0 || p.nIndexStep >= activity.nStep - 1 || (activity.lReceive & lBit) != 0)
			{
				reply.uResult = (uint)RESULT.DATA_ERROR;
				reply.activity = activity;
			}
			else
			{
				activity.lReceive |= lBit;
				List<DB_ITEM_DATA> items = new List<DB_ITEM_DATA>();
				List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();
				List<DB_MECH_DATA> mechs = new List<DB_MECH_DATA>();
				XElement step = steps[p.nIndexStep];
				for (int i = 1; i <= 6 && Int(step, "type" + i) != 0; i++)
					Give(c, player, (BOX_TYPE)Int(step, "type" + i), (uint)Int(step, "id" + i), step.Attribute("num" + i) == null ? 1 : Int(step, "num" + i), items, equips, mechs);
				reply.uActivityXid = p.uXid;
				reply.nStepIndex = p.nIndexStep;
				reply.items = items.ToArray();
				reply.equips = equips.ToArray();
				reply.mechs = mechs.ToArray();
				reply.activity = activity;
			}
			c.Send(reply);
		}
	}
}
