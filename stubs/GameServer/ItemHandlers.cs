// Stand-in for the game server's answers to the item and equipment requests (sell, use, lock, new flags) (the server is not here).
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
		private void AddItemHandlers()
		{
			m_Received.OnC2B_SellItemReceived += OnC2B_SellItem;
			m_Received.OnC2B_UseItemReceived += OnC2B_UseItem;
			m_Received.OnC2B_SellEquipReceived += OnC2B_SellEquip;
			m_Received.OnC2B_LockEquipReceived += OnC2B_LockEquip;
			m_Received.OnC2B_UpdateItemWndNewFlagReceived += OnC2B_UpdateItemWndNewFlag;
		}

		// A new player's items to use and spare equipment of each rarity, all marked new.
		private void AddItemKit(Player player)
		{
			foreach (uint[] kit in new[] { new uint[] { 110001, 3 }, new uint[] { 110002, 2 }, new uint[] { 130002, 12 }, new uint[] { 150001, 2 }, new uint[] { 150002, 2 }, new uint[] { 180001, 2 }, new uint[] { 140001, 1 } })
				AddItem(player, kit[0], (int)kit[1]).nFlag = (int)ITEM_FLAG.NEW;
			foreach (uint uXID in new uint[] { 2101, 2101, 2102, 2103, 2104, 2105 })
				AddEquip(player, uXID).nFlag = (int)EQUIP_FLAG.NEW;
		}

		private static bool IsEquipInTeam(Player player, long lUID)
		{
			return player.m_Teams.Any(t => new[] { t.lAFSID, t.lSystemID, t.lEngineID, t.lWeaponID, t.lArmorID }.Any(a => a.Contains(lUID)));
		}

		// Opens an openbox row once: the gains go to the lists, currencies are pushed and added to gained[BOX_TYPE].
		private void OpenItemBox(Connection c, Player player, uint uBoxID, int[] gained, List<DB_ITEM_DATA> items, List<DB_EQUIP_DATA> equips, List<DB_MECH_DATA> mechs)
		{
			foreach (BoxData prize in OpenBox(uBoxID))
			{
				Give(c, player, prize.m_ItemType, prize.m_uXID, prize.m_nNum, items, equips, mechs);
				gained[(int)prize.m_ItemType] += prize.m_nNum;
			}
		}

		private void OnC2B_SellItem(object e, C2B_SellItem p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			XElement row = Row("item", p.uXid);
			B2C_SellItem reply = new B2C_SellItem();
			if (row == null || p.nNum <= 0 || ItemNum(player, p.uXid) < p.nNum)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else
			{
				AddCurrency(c, player, BOX_TYPE.STEEL, Int(row, "sell_price") * p.nNum);
				reply.item = AddItem(player, p.uXid, -p.nNum);
			}
			c.Send(reply);
		}

		// Fragments make nValue2 pieces into one value1 item, AP rations give value1 AP, gift bags open
		// openbox value1, attack orders call up the value1 mech; each once a use.
		private void OnC2B_UseItem(object e, C2B_UseItem p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			XElement row = Row("item", p.uXid);
			ITEM_TYPE eType = row == null ? ITEM_TYPE.NONE : (ITEM_TYPE)Int(row, "type");
			int nCost = eType == ITEM_TYPE.TOKEN ? Int(row, "value2") * p.nNum : p.nNum;
			B2C_UseItem reply = new B2C_UseItem();
			if (p.nNum <= 0 || p.nNum > 50 || !new[] { ITEM_TYPE.TOKEN, ITEM_TYPE.GIVE_AP, ITEM_TYPE.GIFT_BAG, ITEM_TYPE.ITEM_TYPE_ATTACK }.Contains(eType))
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (ItemNum(player, p.uXid) < nCost)
				reply.uResult = (uint)RESULT.FAIL_ITEM_NOT_ENOUGH;
			else if (eType == ITEM_TYPE.GIVE_AP && Int(row, "value1") * p.nNum > MaxAP(player) - GetAP(player))
				reply.uResult = (uint)RESULT.FAIL_AP_OVER_MAX;
			if (reply.uResult != 0)
			{
				c.Send(reply);
				return;
			}

			List<DB_ITEM_DATA> items = new List<DB_ITEM_DATA>();
			List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();
			List<DB_MECH_DATA> mechs = new List<DB_MECH_DATA>();
			int[] gained = new int[8];
			uint uValue1 = (uint)Int(row, "value1");
			switch (eType)
			{
				case ITEM_TYPE.GIVE_AP:
					reply.Ap = (int)uValue1 * p.nNum;
					AddAP(c, player, reply.Ap);
					break;
				case ITEM_TYPE.TOKEN:
					Give(c, player, BOX_TYPE.ITEM, uValue1, p.nNum, items, equips, mechs);
					break;
				case ITEM_TYPE.GIFT_BAG:
					for (int i = 0; i < p.nNum; i++)
						OpenItemBox(c, player, uValue1, gained, items, equips, mechs);
					break;
				default:
					Give(c, player, BOX_TYPE.MECH, uValue1, p.nNum, items, equips, mechs);
					break;
			}
			items.ForEach(r => r.nFlag |= (int)ITEM_FLAG.NEW);
			equips.ForEach(r => r.nFlag |= (int)EQUIP_FLAG.NEW);
			// The used item goes last: the client reads the last entry as the one used.
			items.RemoveAll(r => r.uXID == p.uXid);
			items.Add(AddItem(player, p.uXid, -nCost));
			reply.items = items.ToArray();
			reply.equips = equips.ToArray();
			reply.mechs = mechs.ToArray();
			reply.Point = gained[(int)BOX_TYPE.POINT];
			reply.Steel = gained[(int)BOX_TYPE.STEEL];
			reply.Medal = gained[(int)BOX_TYPE.MEDALS];
			reply.TechPoint = gained[(int)BOX_TYPE.TECH_POINT];
			c.Send(reply);
			// The tutorial's item part: the medic box used once the team step is done and before this one.
			if (p.uXid == ALL_DEFINE.NEW_HAND_ITEM[0] && HasFlag(player, ACCOUNT_FLAG.BEGINER_TEAM_SET) && !HasFlag(player, ACCOUNT_FLAG.BEGINER_MEDICAL_BOX))
				SetFlag(c, player, ACCOUNT_FLAG.BEGINER_MEDICAL_BOX);
		}

		// Each piece sold opens its equip row's box_id; locked pieces and pieces in a team are refused.
		private void OnC2B_SellEquip(object e, C2B_SellEquip p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			B2C_SellEquip reply = new B2C_SellEquip();
			List<DB_EQUIP_DATA> sold = new List<DB_EQUIP_DATA>();
			foreach (long lUID in p.lUIDs)
			{
				DB_EQUIP_DATA equip = player.m_Equips.Find(r => r.lUID == lUID);
				XElement row = equip == null ? null : Row("equip", equip.uXID);
				if (row == null || Row("openbox", (uint)Int(row, "box_id")) == null)
					reply.uResult = (uint)RESULT.FAIL_PERMIT;
				else if ((equip.nFlag & (int)EQUIP_FLAG.LOCK) != 0)
					reply.uResult = (uint)RESULT.FAIL_TEAM_LOCK_EQUIP;
				else if (IsEquipInTeam(player, lUID))
					reply.uResult = (uint)RESULT.FAIL_IN_USE;
				sold.Add(equip);
			}
			if (p.lUIDs.Length == 0)
				reply.uResult = (uint)RESULT.FAIL_INPUT_NOT_SELL;
			if (reply.uResult != 0)
			{
				c.Send(reply);
				return;
			}

			List<DB_ITEM_DATA> items = new List<DB_ITEM_DATA>();
			List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();
			List<DB_MECH_DATA> mechs = new List<DB_MECH_DATA>();
			int[] gained = new int[8];
			foreach (DB_EQUIP_DATA equip in sold)
			{
				player.m_Equips.Remove(equip);
				equip.bRemove = true;
				OpenItemBox(c, player, (uint)Int(Row("equip", equip.uXID), "box_id"), gained, items, equips, mechs);
			}
			reply.equips = sold.Concat(equips).ToArray();
			reply.items = items.ToArray();
			reply.mechs = mechs.ToArray();
			reply.Point = gained[(int)BOX_TYPE.POINT];
			reply.Steel = gained[(int)BOX_TYPE.STEEL];
			reply.Medal = gained[(int)BOX_TYPE.MEDALS];
			reply.TechPoint = gained[(int)BOX_TYPE.TECH_POINT];
			c.Send(reply);
		}

		private void OnC2B_LockEquip(object e, C2B_LockEquip p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			DB_EQUIP_DATA equip = player.m_Equips.Find(r => r.lUID == p.lUID);
			B2C_LockEquip reply = new B2C_LockEquip();
			if (equip == null || p.isLock == ((equip.nFlag & (int)EQUIP_FLAG.LOCK) != 0))
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else
			{
				equip.nFlag ^= (int)EQUIP_FLAG.LOCK;
				reply.equip = equip;
			}
			((Connection)e).Send(reply);
		}

		private void OnC2B_UpdateItemWndNewFlag(object e, C2B_UpdateItemWndNewFlag p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_UpdateItemWndNewFlag reply = new B2C_UpdateItemWndNewFlag();
			List<DB_ITEM_DATA> items = p.Item_uXIDs.Select(u => player.m_Items.Find(r => r.uXID == u)).ToList();
			List<DB_EQUIP_DATA> equips = p.Equip_lUIDs.Select(l => player.m_Equips.Find(r => r.lUID == l)).ToList();
			if (items.Contains(null) || equips.Contains(null))
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else
			{
				items.ForEach(r => r.nFlag &= ~(int)ITEM_FLAG.NEW);
				equips.ForEach(r => r.nFlag &= ~(int)EQUIP_FLAG.NEW);
				reply.items = items.ToArray();
				reply.equips = equips.ToArray();
			}
			((Connection)e).Send(reply);
		}
	}
}
