// Stand-in for the game server's answers to the compose, manufacture, tech and exchange requests (the server is not here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DEFINE;
using GameDataReader;
using SYRIVO.Network.ProBase;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		// The production time a rush order makes up: a minute, as the client's CheckActionTask.CanAddSpeed counts.
		private const long RUSH_ORDER_TICKS = TimeSpan.TicksPerMinute;
		private const uint RUSH_ORDER_ITEM = 10;
		private const uint RUSH_ORDER_SHOP = 1;

		private void AddWorkshopHandlers()
		{
			m_Received.OnC2B_ComposeUnlockReceived += (e, p) => Unlock(e, ACCOUNT_FLAG.COMPOSE_TEACH, r => new B2C_ComposeUnlock() { uResult = r });
			m_Received.OnC2B_TechUnlockReceived += (e, p) => Unlock(e, ACCOUNT_FLAG.TECH_TEACH, r => new B2C_TechUnlock() { uResult = r });
			m_Received.OnC2B_MakeUnlockReceived += (e, p) => Unlock(e, ACCOUNT_FLAG.MAKE_TEACH, r => new B2C_MakeUnlock() { uResult = r });
			m_Received.OnC2B_ComposeReceived += OnC2B_Compose;
			m_Received.OnC2B_ManufactureItemReceived += OnC2B_ManufactureItem;
			m_Received.OnC2B_CancelManufactureReceived += OnC2B_CancelManufacture;
			m_Received.OnC2B_GetManufactureItemReceived += OnC2B_GetManufactureItem;
			m_Received.OnC2B_MakeItemSpeedUpReceived += OnC2B_MakeItemSpeedUp;
			m_Received.OnC2B_UpgradeTechReceived += OnC2B_UpgradeTech;
			m_Received.OnC2B_ExchangeItemReceived += OnC2B_ExchangeItem;
		}

		private static int Points(Player player)
		{
			return player.m_Account.nPoint + player.m_Account.nFreePoint;
		}

		// Finishing a teaching page unlocks its window once.
		private void Unlock(object e, ACCOUNT_FLAG eFlag, Func<uint, ProtocolBase> reply)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			RESULT result = RESULT.OK;
			if (HasFlag(player, eFlag))
				result = RESULT.FAIL_PERMIT;
			else
				SetFlag(c, player, eFlag);
			c.Send(reply((uint)result));
		}

		// A compose row's materials (item1..4 / num1..4, up to the first empty one).
		private static Dictionary<uint, int> Materials(XElement row)
		{
			Dictionary<uint, int> costs = new Dictionary<uint, int>();
			for (int i = 1; i <= 4 && Int(row, "item" + i) != 0; i++)
				costs[(uint)Int(row, "item" + i)] = Int(row, "num" + i);
			return costs;
		}

		// Composing spends steel, the materials and the blueprint, and gives the row's equipment.
		private void OnC2B_Compose(object e, C2B_Compose p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			B2C_Compose reply = new B2C_Compose();
			XElement row = Row("compose", p.uXid);
			uint uPaper = row == null ? 0 : (uint)Int(row, "design_paper_id");
			if (row == null || Row("equip", (uint)Int(row, "give_item")) == null)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (player.m_Account.nSteel < Int(row, "cost_steel"))
				reply.uResult = (uint)RESULT.FAIL_STEEL_NOT_ENOUGH;
			else if (!HasFlag(player, ACCOUNT_FLAG.COMPOSE_UNLOCK))
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (Materials(row).Any(r => ItemNum(player, r.Key) < r.Value))
				reply.uResult = (uint)RESULT.FAIL_ITEM_NOT_ENOUGH;
			else if (ItemNum(player, uPaper) < 1)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else
			{
				AddCurrency(c, player, BOX_TYPE.STEEL, -Int(row, "cost_steel"));
				Dictionary<uint, int> costs = Materials(row);
				costs[uPaper] = costs.ContainsKey(uPaper) ? costs[uPaper] + 1 : 1;
				reply.updateItems = costs.Select(r => AddItem(player, r.Key, -r.Value)).ToArray();
				reply.uItemID = (uint)Int(row, "give_item");
				reply.updateEquips = new[] { AddEquip(player, reply.uItemID) };
			}
			c.Send(reply);
		}

		// The effect (percent) of the player's tech of that type at its level, as the client's m_TechEff.
		private static float TechEff(Player player, TECH_TYPE eType)
		{
			foreach (DB_TECH_DATA tech in player.m_Techs)
			{
				XElement row = TechRow(tech.uXID, tech.cLevel);
				if (row != null && Int(row, "tech_type") == (int)eType)
					return Float(row, "value");
			}
			return 0f;
		}

		private static XElement TechRow(uint uXID, int nLevel)
		{
			return Table("tech").FirstOrDefault(r => (uint)Int(r, "id") == uXID && Int(r, "level") == nLevel);
		}

		private static void ClearMachine(DB_MACHINE_DATA machine)
		{
			machine.uXID = 0;
			machine.cType = 0;
			machine.nNum = 0;
			machine.lFinishTime = 0;
		}

		// An idle machine makes nNum items of a row with cost_steel and cost_time; techs lower both.
		private void OnC2B_ManufactureItem(object e, C2B_ManufactureItem p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			B2C_ManufactureItem reply = new B2C_ManufactureItem();
			DB_MACHINE_DATA machine = player.m_Machines.Find(r => r.uXID == 0 && r.nNum == 0);
			XElement row = Row("item", p.uXID);
			int nSteel = row == null ? 0 : (int)(Int(row, "cost_steel") * p.nNum * ((100f - TechEff(player, TECH_TYPE.MACHINE_MAKE_STEEL_COST)) / 100f));
			if (p.nNum <= 0)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (machine == null)
				reply.uResult = (uint)RESULT.FAIL_MACHINE_NOT_ENOUGH;
			else if (row == null || Int(row, "cost_steel") == 0 || Int(row, "cost_time") == 0)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (player.m_Account.nSteel < nSteel)
				reply.uResult = (uint)RESULT.FAIL_STEEL_NOT_ENOUGH;
			else if (!HasFlag(player, ACCOUNT_FLAG.MAKE_UNLOCK))
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else
			{
				AddCurrency(c, player, BOX_TYPE.STEEL, -nSteel);
				long lTime = p.nNum * Int(row, "cost_time") * TimeSpan.TicksPerSecond;
				machine.uXID = p.uXID;
				machine.cType = (byte)BOX_TYPE.ITEM;
				machine.nNum = p.nNum;
				machine.lFinishTime = DateTime.Now.Ticks + (long)(lTime * ((100f - TechEff(player, TECH_TYPE.MACHINE_MAKE_TIME_COST)) / 100f));
				reply.aMachine = machine;
			}
			c.Send(reply);
		}

		// Cancelling empties the machine; what it cost is not given back.
		private void OnC2B_CancelManufacture(object e, C2B_CancelManufacture p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_CancelManufacture reply = new B2C_CancelManufacture();
			DB_MACHINE_DATA machine = player.m_Machines.Find(r => r.lUID == p.lUID);
			if (machine == null || machine.uXID == 0)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else
			{
				ClearMachine(machine);
				reply.aMachine = machine;
			}
			((Connection)e).Send(reply);
		}

		// Collecting gives the finished machines' items and empties them.
		private void OnC2B_GetManufactureItem(object e, C2B_GetManufactureItem p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			B2C_GetManufactureItem reply = new B2C_GetManufactureItem() { lTargets = p.lTargets };
			List<DB_MACHINE_DATA> machines = p.lTargets.Distinct().Select(l => player.m_Machines.Find(r => r.lUID == l)).ToList();
			if (machines.Count == 0 || machines.Any(r => r == null || r.uXID == 0))
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (machines.Any(r => r.lFinishTime > DateTime.Now.Ticks))
				reply.uResult = (uint)RESULT.FAIL_MAKE_NOT_FINISH;
			else
			{
				List<DB_ITEM_DATA> items = new List<DB_ITEM_DATA>();
				List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();
				foreach (DB_MACHINE_DATA machine in machines)
				{
					Give(c, player, (BOX_TYPE)machine.cType, machine.uXID, machine.nNum, items, equips, new List<DB_MECH_DATA>());
					ClearMachine(machine);
				}
				reply.aItems = items.ToArray();
				reply.aEquips = equips.ToArray();
				reply.aMachines = machines.ToArray();
			}
			c.Send(reply);
		}

		// Speeding up finishes the production: each started minute left costs a rush order, or the rush order's
		// shop price in coins once they run out.
		private void OnC2B_MakeItemSpeedUp(object e, C2B_MakeItemSpeedUp p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			B2C_MakeItemSpeedUp reply = new B2C_MakeItemSpeedUp();
			DB_MACHINE_DATA machine = player.m_Machines.Find(r => r.lUID == p.lUID);
			long lLeft = machine == null ? 0 : machine.lFinishTime - DateTime.Now.Ticks;
			int nUnits = (int)((lLeft + RUSH_ORDER_TICKS - 1) / RUSH_ORDER_TICKS);
			int nItems = Math.Min(ItemNum(player, RUSH_ORDER_ITEM), nUnits);
			int nCoins = (int)(Float(Row("shop", RUSH_ORDER_SHOP), "price") * (nUnits - nItems));
			if (machine == null || machine.uXID == 0 || lLeft <= 0)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (Points(player) < nCoins)
				reply.uResult = (uint)RESULT.FAIL_POINT_NOT_ENOUGH;
			else if (!HasFlag(player, ACCOUNT_FLAG.MAKE_UNLOCK))
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else
			{
				// The reply carries only the machine: the rush orders' stack comes by the SaveItem push.
				if (nItems > 0)
					c.Send(new SaveItem() { SaveDatas = new[] { AddItem(player, RUSH_ORDER_ITEM, -nItems) } });
				if (nCoins > 0)
					SpendPoint(c, player, nCoins);
				machine.lFinishTime = DateTime.Now.Ticks;
				reply.aMachine = machine;
			}
			c.Send(reply);
		}

		// A tech's next level costs its tech points; it needs the level of each of its condition techs (condition1/2).
		private void OnC2B_UpgradeTech(object e, C2B_UpgradeTech p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			B2C_UpgradeTech reply = new B2C_UpgradeTech();
			DB_TECH_DATA tech = player.m_Techs.Find(r => r.uXID == p.uXID);
			int nLevel = tech == null ? 0 : tech.cLevel;
			XElement next = TechRow(p.uXID, nLevel + 1);
			if (TechRow(p.uXID, nLevel) == null)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (next == null)
				reply.uResult = (uint)RESULT.FAIL_TECH_LV_MAX;
			else if (player.m_Account.nTechPoint < Int(next, "tech_point"))
				reply.uResult = (uint)RESULT.FAIL_TECH_POINT_NOT_ENOUGH;
			else if (!TechConditionMet(player, Str(next, "condition1")) || !TechConditionMet(player, Str(next, "condition2")))
				reply.uResult = (uint)RESULT.FAIL_TECH_LOCK;
			else if (!HasFlag(player, ACCOUNT_FLAG.TECH_UNLOCK))
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else
			{
				AddCurrency(c, player, BOX_TYPE.TECH_POINT, -Int(next, "tech_point"));
				if (tech == null)
				{
					tech = new DB_TECH_DATA() { lUID = NewUID(), lAID = player.lAID, uXID = p.uXID };
					player.m_Techs.Add(tech);
				}
				tech.cLevel++;
				reply.aData = tech;
				// The client stores the reply's machine as it is: an unchanged real one, never an empty record.
				reply.aMachine = player.m_Machines[0];
			}
			c.Send(reply);
		}

		// "techID,level", met when the player's level of that tech reaches it (an empty condition is met).
		private static bool TechConditionMet(Player player, string pCondition)
		{
			if (pCondition == string.Empty)
				return true;
			string[] values = pCondition.Split(',');
			DB_TECH_DATA tech = player.m_Techs.Find(r => r.uXID == uint.Parse(values[0]));
			return (tech == null ? 0 : tech.cLevel) >= int.Parse(values[1]);
		}

		// An exchange row gives get_type/get_value for exchange_type/exchange_value (coins: the price of shop row
		// exchange_id; items: of table id exchange_id), at most `limit` times; the beginner's exchange is a tutorial step.
		private void OnC2B_ExchangeItem(object e, C2B_ExchangeItem p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			B2C_ExchangeItem reply = new B2C_ExchangeItem();
			XElement row = Row("exchange", p.uXid);
			reply.uResult = (uint)(row == null ? RESULT.FAIL_PERMIT : CanExchange(player, row, p.bBeginer));
			if (reply.uResult == 0)
			{
				List<DB_ITEM_DATA> items = new List<DB_ITEM_DATA>();
				List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();
				List<DB_MECH_DATA> mechs = new List<DB_MECH_DATA>();
				BOX_TYPE eNeed = (BOX_TYPE)Int(row, "exchange_type");
				if (eNeed == BOX_TYPE.ITEM)
					items.Add(AddItem(player, (uint)Int(row, "exchange_id"), -ExchangePrice(row)));
				else if (eNeed == BOX_TYPE.POINT)
					SpendPoint(c, player, ExchangePrice(row));
				else
					AddCurrency(c, player, eNeed, -ExchangePrice(row));
				BoxData reward = Reward((BOX_TYPE)Int(row, "get_type"), Int(row, "get_value"));
				Give(c, player, reward.m_ItemType, reward.m_uXID, reward.m_nNum, items, equips, mechs);
				DB_EXCHANGE_DATA exchange = player.m_Exchanges.Find(r => r.uXid == p.uXid);
				if (exchange == null)
				{
					exchange = new DB_EXCHANGE_DATA() { lUid = NewUID(), lAid = player.lAID, uXid = p.uXid };
					player.m_Exchanges.Add(exchange);
				}
				exchange.nTimes++;
				if (p.bBeginer)
					SetFlag(c, player, ACCOUNT_FLAG.BEGINER_MENTOR_BOX);
				reply.refreshItems = items.ToArray();
				reply.refreshEquips = equips.ToArray();
				reply.refreshMechs = mechs.ToArray();
				reply.exchange = exchange;
			}
			c.Send(reply);
		}

		private static int ExchangePrice(XElement row)
		{
			if ((BOX_TYPE)Int(row, "exchange_type") != BOX_TYPE.POINT)
				return Int(row, "exchange_value");
			XElement shop = Row("shop", (uint)Int(row, "exchange_id"));
			return shop == null ? 0 : (int)Float(shop, "price");
		}

		// The client's CheckActionTask.Check(C2B_ExchangeItem) on the server's records.
		private static RESULT CanExchange(Player player, XElement row, bool bBeginer)
		{
			long lFlag = player.m_Account.lFlag, lStep = (long)ACCOUNT_FLAG.BEGINER_MENTOR_BOX;
			if (bBeginer && ((lFlag & lStep) != 0 || (lFlag & lStep / 2) == 0))
				return RESULT.FAIL_PERMIT;
			DB_EXCHANGE_DATA exchange = player.m_Exchanges.Find(r => r.uXid == (uint)Int(row, "id"));
			if (Int(row, "limit") > 0 && exchange != null && exchange.nTimes >= Int(row, "limit"))
				return RESULT.FAIL_EXCEED_PUBLIC_EXCANGE_DEFAULT_TIME;
			switch ((BOX_TYPE)Int(row, "get_type"))
			{
				case BOX_TYPE.MECH:
					if (player.m_Mechs.Any(r => r.uXid / 100 == (uint)Int(row, "get_value") / 100))
						return RESULT.FAIL_PERMIT;
					break;
				case BOX_TYPE.ITEM:
				case BOX_TYPE.EQUIP:
				case BOX_TYPE.STEEL:
				case BOX_TYPE.TECH_POINT:
				case BOX_TYPE.MEDALS:
				case BOX_TYPE.POINT:
					break;
				default:
					return RESULT.FAIL_PERMIT;
			}
			int nNeed = ExchangePrice(row);
			DB_ACCOUNT_DATA a = player.m_Account;
			switch ((BOX_TYPE)Int(row, "exchange_type"))
			{
				case BOX_TYPE.ITEM:
					return ItemNum(player, (uint)Int(row, "exchange_id")) < nNeed ? RESULT.FAIL_ITEM_NOT_ENOUGH : RESULT.OK;
				case BOX_TYPE.MEDALS:
					return a.nMedal < nNeed ? RESULT.FAIL_MEDAL_NOT_ENOUGH : RESULT.OK;
				case BOX_TYPE.POINT:
					return Row("shop", (uint)Int(row, "exchange_id")) == null ? RESULT.FAIL_PERMIT : Points(player) < nNeed ? RESULT.FAIL_POINT_NOT_ENOUGH : RESULT.OK;
				case BOX_TYPE.STEEL:
					return a.nSteel < nNeed ? RESULT.FAIL_STEEL_NOT_ENOUGH : RESULT.OK;
				case BOX_TYPE.TECH_POINT:
					return a.nTechPoint < nNeed ? RESULT.FAIL_TECH_POINT_NOT_ENOUGH : RESULT.OK;
				default:
					return RESULT.FAIL_PERMIT;
			}
		}
	}
}
