// Stand-in for the game server's record keeping (the server is not here): table lookups and the changes
// that many requests share — currencies (pushed to the client as the Update* / DB_POINT_DATA messages
// its handlers read), items stacked by table id, equipment and mechs as new records, AP, box openings and account flags.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using DEFINE;
using GameDataReader;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		private static readonly Dictionary<string, List<XElement>> g_Tables = new Dictionary<string, List<XElement>>();

		// The rows of Resources/setting/<table>.xml, read once.
		private static List<XElement> Table(string pTable)
		{
			List<XElement> rows;
			lock (g_Tables)
			{
				if (!g_Tables.TryGetValue(pTable, out rows))
					g_Tables[pTable] = rows = Rows(pTable);
			}
			return rows;
		}

		// The first row of a table with that id, or null.
		private static XElement Row(string pTable, uint uID)
		{
			return Table(pTable).FirstOrDefault(r => (uint)Int(r, "id") == uID);
		}

		private static string Str(XElement row, string pName)
		{
			return (string)row.Attribute(pName) ?? string.Empty;
		}

		private static float Float(XElement row, string pName)
		{
			return (float?)row.Attribute(pName) ?? 0f;
		}

		// A "yyyy-MM-dd HH:mm:ss" time of the row, in ticks.
		private static long Time(XElement row, string pName)
		{
			return DateTime.ParseExact(Str(row, pName), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).Ticks;
		}

		/// <summary>Adds steel, medals, tech points or free points and pushes the new total to the client.</summary>
		private void AddCurrency(Connection c, Player player, BOX_TYPE eType, int nNum)
		{
			DB_ACCOUNT_DATA a = player.m_Account;
			switch (eType)
			{
				case BOX_TYPE.STEEL:
					a.nSteel += nNum;
					c.Send(new UpdateSteel() { nUpdateNum = a.nSteel });
					break;
				case BOX_TYPE.MEDALS:
					a.nMedal += nNum;
					c.Send(new UpdateMedal() { nUpdateNum = a.nMedal });
					break;
				case BOX_TYPE.TECH_POINT:
					a.nTechPoint += nNum;
					c.Send(new UpdateTechPoint() { nUpdateNum = a.nTechPoint });
					break;
				case BOX_TYPE.POINT:
					a.nFreePoint += nNum;
					if (nNum > 0)
						a.nTotalFreePoint += nNum;
					SendPoint(c, player);
					break;
			}
		}

		/// <summary>Spends points, free points first; false when the player has too few.</summary>
		private bool SpendPoint(Connection c, Player player, int nNum)
		{
			DB_ACCOUNT_DATA a = player.m_Account;
			if (a.nPoint + a.nFreePoint < nNum)
				return false;
			int nFree = Math.Min(a.nFreePoint, nNum);
			a.nFreePoint -= nFree;
			a.nCostFreePoint += nFree;
			a.nPoint -= nNum - nFree;
			a.nCostPoint += nNum - nFree;
			SendPoint(c, player);
			return true;
		}

		private static void SendPoint(Connection c, Player player)
		{
			c.Send(PointData(player));
		}

		private static DB_POINT_DATA PointData(Player player)
		{
			DB_ACCOUNT_DATA a = player.m_Account;
			return new DB_POINT_DATA()
			{
				lAID = a.lAID, nPoint = a.nPoint, nFreePoint = a.nFreePoint, nCostPoint = a.nCostPoint,
				nCostFreePoint = a.nCostFreePoint, nTotalPoint = a.nTotalPoint, nTotalFreePoint = a.nTotalFreePoint,
			};
		}

		/// <summary>Adds (or, with a negative count, takes) items of one table id; the changed stack.</summary>
		private DB_ITEM_DATA AddItem(Player player, uint uXID, int nNum)
		{
			DB_ITEM_DATA item = player.m_Items.Find(r => r.uXID == uXID);
			if (item == null)
			{
				item = new DB_ITEM_DATA() { lUID = NewUID(), lAID = player.lAID, uXID = uXID };
				player.m_Items.Add(item);
			}
			item.nNum += nNum;
			if (item.nNum <= 0)
				player.m_Items.Remove(item);
			return item;
		}

		private static int ItemNum(Player player, uint uXID)
		{
			DB_ITEM_DATA item = player.m_Items.Find(r => r.uXID == uXID);
			return item == null ? 0 : item.nNum;
		}

		/// <summary>A new piece of equipment at its table's base level.</summary>
		private DB_EQUIP_DATA AddEquip(Player player, uint uXID)
		{
			XElement row = Row("equip", uXID);
			DB_EQUIP_DATA equip = new DB_EQUIP_DATA() { lUID = NewUID(), lAID = player.lAID, uXID = uXID, nLv = row == null ? 1 : Math.Max(1, Int(row, "base_lv")) };
			player.m_Equips.Add(equip);
			return equip;
		}

		/// <summary>A new mech of that enemy-table id (its level 1 row is id + 1), marked new as a new player's are.</summary>
		private DB_MECH_DATA AddMech(Player player, uint uXID)
		{
			DB_MECH_DATA mech = new DB_MECH_DATA() { lUID = NewUID(), lAid = player.lAID, uXid = uXID, uLv = 1, nFlag = (int)MECH_FLAG.NEW };
			player.m_Mechs.Add(mech);
			return mech;
		}

		/// <summary>
		/// Gives one reward of a BOX_TYPE kind (for a currency nNum is the amount): currencies are pushed at once;
		/// the item, equipment or mech records made are added to the lists the reply carries.
		/// </summary>
		private void Give(Connection c, Player player, BOX_TYPE eType, uint uID, int nNum, List<DB_ITEM_DATA> items, List<DB_EQUIP_DATA> equips, List<DB_MECH_DATA> mechs)
		{
			switch (eType)
			{
				case BOX_TYPE.ITEM:
					DB_ITEM_DATA item = AddItem(player, uID, nNum);
					items.RemoveAll(r => r.uXID == uID);
					items.Add(item);
					break;
				case BOX_TYPE.EQUIP:
					for (int i = 0; i < nNum; i++)
						equips.Add(AddEquip(player, uID));
					break;
				case BOX_TYPE.MECH:
					for (int i = 0; i < nNum; i++)
						mechs.Add(AddMech(player, uID));
					break;
				default:
					AddCurrency(c, player, eType, nNum);
					break;
			}
		}

		// A table's reward pair (typeN / valueN): one item, piece of equipment or mech of that id, or that amount of a currency.
		private static BoxData Reward(BOX_TYPE eType, int nValue)
		{
			bool bThing = eType == BOX_TYPE.ITEM || eType == BOX_TYPE.EQUIP || eType == BOX_TYPE.MECH;
			return new BoxData(eType, bThing ? (uint)nValue : 0, bThing ? 1 : nValue, 0);
		}

		private static bool HasFlag(Player player, ACCOUNT_FLAG eFlag)
		{
			return (player.m_Account.lFlag & (long)eFlag) != 0;
		}

		// Sets an account flag and pushes the new flags (B2C_SaveAccountFlag, read by the client's flag checks); the
		// tutorial's form of a request marks its step done so, and after the reply the tutorial waits for this push.
		private static void SetFlag(Connection c, Player player, ACCOUNT_FLAG eFlag)
		{
			player.m_Account.lFlag |= (long)eFlag;
			c.Send(new B2C_SaveAccountFlag() { lFlag = player.m_Account.lFlag });
		}

		// One AP point comes back every 3 minutes; lFullAPTime is when AP is full again (PlayerDataCache.GetAP).
		private const long AP_TICKS = 1800000000L;

		// 60 plus what the AP_LIMIT shop rows bought add.
		private static int MaxAP(Player player)
		{
			int nMax = 60;
			foreach (DB_SHOP_DATA shop in player.m_Shops)
			{
				XElement row = Row("shop", shop.uXID);
				if (row != null && Int(row, "type") == (int)SHOP_TYPE.AP_LIMIT)
					nMax += Int(row, "type_value") * shop.nNum;
			}
			return nMax;
		}

		private static int GetAP(Player player)
		{
			long lRest = player.m_Account.lFullAPTime - DateTime.Now.Ticks;
			return MaxAP(player) - (lRest > 0 ? (int)((lRest + AP_TICKS - 1) / AP_TICKS) : 0);
		}

		private static void AddAP(Connection c, Player player, int nAP)
		{
			DB_ACCOUNT_DATA a = player.m_Account;
			a.lFullAPTime = Math.Max(DateTime.Now.Ticks, a.lFullAPTime - nAP * AP_TICKS);
			c.Send(new SaveAP() { lFullApTime = a.lFullAPTime });
		}

		// One opening of a box: open_num_min..open_num_max entries picked by weight (box_type 1 may repeat one).
		private List<BoxData> OpenBox(uint uBoxID)
		{
			XElement box = Row("openbox", uBoxID);
			List<BoxData> entries = new List<BoxData>();
			if (box == null)
				return entries;
			for (int i = 1; Int(box, "type" + i) != 0; i++)
				entries.Add(new BoxData((BOX_TYPE)Int(box, "type" + i), (uint)Int(box, "id" + i), (int?)box.Attribute("num" + i) ?? 1, Int(box, "prob" + i)));
			int nNum = m_Random.Next(Int(box, "open_num_min"), Int(box, "open_num_max") + 1);
			return BT.Utility.GetRandomIndex(m_Random, entries.ConvertAll(r => r.m_nProb), Int(box, "box_type") == 1, nNum).ConvertAll(r => entries[r]);
		}
	}
}
