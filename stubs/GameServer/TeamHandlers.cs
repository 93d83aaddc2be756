// Stand-in for the game server's answers to the mech, soldier and team requests (the server is not here).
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
		private void AddTeamHandlers()
		{
			m_Received.OnC2B_SetMechReceived += OnC2B_SetMech;
			m_Received.OnC2B_LvUpMechReceived += OnC2B_LvUpMech;
			m_Received.OnC2B_UpdateMechWndNewFlagReceived += OnC2B_UpdateMechWndNewFlag;
			m_Received.OnC2B_BuySoldierReceived += OnC2B_BuySoldier;
			m_Received.OnC2B_SoldierRankLvUpReceived += OnC2B_SoldierRankLvUp;
			m_Received.OnC2B_TrainReceived += OnC2B_Train;
			m_Received.OnC2B_BodyTransformReceived += OnC2B_BodyTransform;
			m_Received.OnC2B_SetTeamReceived += OnC2B_SetTeam;
		}

		// Sets an unplaced mech into the lowest free slot of 5, or takes a placed one out.
		private void OnC2B_SetMech(object e, C2B_SetMech p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_SetMech reply = new B2C_SetMech();
			DB_MECH_DATA mech = player.m_Mechs.Find(r => r.lUID == p.lUID);
			byte cFree = 1;
			while (cFree <= 5 && player.m_Mechs.Exists(r => r.cSet == cFree))
				cFree++;
			if (mech == null)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (mech.cSet == 0 && cFree > 5)
				reply.uResult = (uint)RESULT.FAIL_MECH_SET_MAX;
			else
			{
				mech.cSet = mech.cSet > 0 ? (byte)0 : cFree;
				reply.mech = mech;
			}
			((Connection)e).Send(reply);
			if (reply.uResult == 0 && p.bBeginer)
				SetFlag((Connection)e, player, HasFlag(player, ACCOUNT_FLAG.SET_MECH_1) ? ACCOUNT_FLAG.SET_MECH_2 : ACCOUNT_FLAG.SET_MECH_1);
		}

		// The next level is the enemy row uXid + uLv + 1; its lvup_cost is paid in steel.
		private void OnC2B_LvUpMech(object e, C2B_LvUpMech p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_LvUpMech reply = new B2C_LvUpMech();
			DB_MECH_DATA mech = player.m_Mechs.Find(r => r.lUID == p.lUID);
			XElement next = mech == null ? null : Row("enemy", mech.uXid + mech.uLv + 1);
			if (mech == null)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (next == null)
				reply.uResult = (uint)RESULT.FAIL_MECH_LV_MAX;
			else if (player.m_Account.nSteel < Int(next, "lvup_cost"))
				reply.uResult = (uint)RESULT.FAIL_STEEL_NOT_ENOUGH;
			else
			{
				AddCurrency((Connection)e, player, BOX_TYPE.STEEL, -Int(next, "lvup_cost"));
				mech.uLv++;
				reply.mech = mech;
			}
			((Connection)e).Send(reply);
			if (reply.uResult == 0 && p.beginer)
				SetFlag((Connection)e, player, ACCOUNT_FLAG.BEGINER_TEAM_LVUP);
		}

		private void OnC2B_UpdateMechWndNewFlag(object e, C2B_UpdateMechWndNewFlag p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_UpdateMechWndNewFlag reply = new B2C_UpdateMechWndNewFlag();
			List<DB_MECH_DATA> mechs = player.m_Mechs.FindAll(r => p.Mech_lUIDs.Contains(r.lUID));
			if (mechs.Count != p.Mech_lUIDs.Distinct().Count())
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else
			{
				foreach (DB_MECH_DATA mech in mechs)
					mech.nFlag &= ~(int)MECH_FLAG.NEW;
				reply.Mechs = mechs.ToArray();
			}
			((Connection)e).Send(reply);
		}

		// A shop-bought soldier (getType SHOP) costs the points of its shop row getID.
		private void OnC2B_BuySoldier(object e, C2B_BuySoldier p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_BuySoldier reply = new B2C_BuySoldier();
			XElement row = Row("soldierdata", p.uXid);
			XElement shop = row == null ? null : Row("shop", (uint)Int(row, "getID"));
			if (row == null || Int(row, "getType") != (int)GET_TYPE.SOLDIER_BUY || shop == null || player.m_Soldiers.Exists(r => r.uXID == p.uXid))
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (!SpendPoint((Connection)e, player, (int)Float(shop, "price")))
				reply.uResult = (uint)RESULT.FAIL_POINT_NOT_ENOUGH;
			else
			{
				reply.soldierData = new DB_SOLDIER_DATA()
				{
					lUID = NewUID(), lAID = player.lAID, uXID = p.uXid, cRank = (byte)Int(row, "default_cRank"),
					nPower = Int(row, "power"), nSpeed = Int(row, "speed"), nJudgement = Int(row, "judgement"),
				};
				player.m_Soldiers.Add(reply.soldierData);
			}
			((Connection)e).Send(reply);
		}

		// Takes the items of ALL_DEFINE.g_SoldierRankTable for the present rank and adds the next rank's
		// power_rank / speed_rank / hp_rank (judgement) steps of the soldier's row.
		private void OnC2B_SoldierRankLvUp(object e, C2B_SoldierRankLvUp p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_SoldierRankLvUp reply = new B2C_SoldierRankLvUp();
			DB_SOLDIER_DATA soldier = player.m_Soldiers.Find(r => r.lUID == p.lUID);
			int[][] aNeeds = soldier == null || soldier.cRank >= 4 ? null : ALL_DEFINE.g_SoldierRankTable[soldier.cRank];
			if (soldier == null)
				reply.uResult = (uint)RESULT.FAIL_SOLDIER_NOT_EXIST;
			else if (aNeeds == null)
				reply.uResult = (uint)RESULT.FAIL_SOLDIER_RANKUP_MAX;
			else if (aNeeds[0].Where((nXID, i) => ItemNum(player, (uint)nXID) < aNeeds[1][i]).Any())
				reply.uResult = (uint)RESULT.FAIL_ITEM_NOT_ENOUGH;
			else
			{
				reply.itemData = aNeeds[0].Select((nXID, i) => AddItem(player, (uint)nXID, -aNeeds[1][i])).ToArray();
				XElement row = Row("soldierdata", soldier.uXID);
				soldier.cRank++;
				soldier.nPower += Int(row, "power_rank" + soldier.cRank);
				soldier.nSpeed += Int(row, "speed_rank" + soldier.cRank);
				soldier.nJudgement += Int(row, "hp_rank" + soldier.cRank);
				reply.soldierData = soldier;
			}
			((Connection)e).Send(reply);
		}

		// nNum[i] points on power, speed, judgement; each point costs (stat / 30)^2 + 1 of trainer 100001 + i.
		private void OnC2B_Train(object e, C2B_Train p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_Train reply = new B2C_Train();
			DB_SOLDIER_DATA soldier = player.m_Soldiers.Find(r => r.lUID == p.lUID);
			if (soldier == null || p.nNum.Length != 3 || p.nNum.Any(n => n < 0))
			{
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
				((Connection)e).Send(reply);
				return;
			}
			int[] nStats = { soldier.nPower, soldier.nSpeed, soldier.nJudgement };
			int[] nCosts = new int[3];
			for (int i = 0; i < 3; i++)
			{
				for (int n = 1; n <= p.nNum[i]; n++)
					nCosts[i] += (int)(Math.Pow((nStats[i] + n) / 30f, 2) + 1);
			}
			if (Enumerable.Range(0, 3).Any(i => nStats[i] + p.nNum[i] > ALL_DEFINE.g_RankMaxStatusTable[soldier.cRank]))
				reply.uResult = (uint)RESULT.FAIL_TRAIN_POWER_ENHANCE_LIMIT;
			else if (Enumerable.Range(0, 3).Any(i => ItemNum(player, (uint)(100001 + i)) < nCosts[i]))
				reply.uResult = (uint)RESULT.FAIL_ITEM_NOT_ENOUGH;
			else
			{
				reply.item = Enumerable.Range(0, 3).Where(i => nCosts[i] > 0).Select(i => AddItem(player, (uint)(100001 + i), -nCosts[i])).ToArray();
				soldier.nPower += p.nNum[0];
				soldier.nSpeed += p.nNum[1];
				soldier.nJudgement += p.nNum[2];
				reply.soldier = soldier;
			}
			((Connection)e).Send(reply);
			if (reply.uResult == 0 && p.bBeginer)
				SetFlag((Connection)e, player, ACCOUNT_FLAG.BEGINER_TRAIN);
		}

		// DRAW spends the refit kit whose value1..value2 holds the stat total and rolls each added stat on the
		// body_transform NORMAL row; POINT_DRAW also pays the kit's shop row (value4) and rolls on the POINT row.
		// SAVE adds the rolled stats to the soldier, unless that leaves it short of its team gear's limits.
		private void OnC2B_BodyTransform(object e, C2B_BodyTransform p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Connection c = (Connection)e;
			B2C_BodyTransform reply = new B2C_BodyTransform();
			DB_SOLDIER_DATA soldier = player.m_Soldiers.Find(r => r.lUID == p.lUID);
			int nTotal = soldier == null ? 0 : soldier.nPower + soldier.nSpeed + soldier.nJudgement;
			XElement kit = Table("item").FirstOrDefault(r => Int(r, "type") == (int)ITEM_TYPE.BODY_TRANSFORM && Int(r, "value1") <= nTotal && nTotal <= Int(r, "value2"));
			XElement shop = kit == null ? null : Row("shop", (uint)Int(kit, "value4"));
			if (soldier == null || p.cType > (byte)C2B_BodyTransform.ActionType.POINT_DRAW)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			else if (p.actionType == C2B_BodyTransform.ActionType.SAVE)
			{
				if (soldier.nAddPower == 0 && soldier.nAddSpeed == 0 && soldier.nAddJudgement == 0)
					reply.uResult = (uint)RESULT.FAIL_BODY_TRANSFORM_NOT_ADJUST;
				else if (TeamGear(player, soldier).Any(r => soldier.nPower + soldier.nAddPower < Int(r, "power_limit") || soldier.nSpeed + soldier.nAddSpeed < Int(r, "speed_limit") || soldier.nJudgement + soldier.nAddJudgement < Int(r, "judgement_limit")))
					reply.uResult = (uint)RESULT.BODY_TRANSFORM_EQUIP_LIMIT;
				else
				{
					soldier.nPower += soldier.nAddPower;
					soldier.nSpeed += soldier.nAddSpeed;
					soldier.nJudgement += soldier.nAddJudgement;
					soldier.nAddPower = soldier.nAddSpeed = soldier.nAddJudgement = 0;
				}
			}
			else if (kit == null || ItemNum(player, (uint)Int(kit, "id")) < 1)
				reply.uResult = (uint)RESULT.FAIL_BODY_TRANSFORM_ITEM_NOTENOUGH;
			else if (p.actionType == C2B_BodyTransform.ActionType.POINT_DRAW && (shop == null || !SpendPoint(c, player, (int)Float(shop, "price"))))
				reply.uResult = (uint)RESULT.FAIL_POINT_NOT_ENOUGH;
			else
			{
				reply.item = AddItem(player, (uint)Int(kit, "id"), -1);
				BODY_TRANSFORM_TYPE eType = p.actionType == C2B_BodyTransform.ActionType.DRAW ? BODY_TRANSFORM_TYPE.NORMAL : BODY_TRANSFORM_TYPE.POINT;
				soldier.nAddPower = RollBodyTransform(eType);
				soldier.nAddSpeed = RollBodyTransform(eType);
				soldier.nAddJudgement = RollBodyTransform(eType);
			}
			reply.soldier = soldier ?? reply.soldier;
			c.Send(reply);
		}

		// One value of the body_transform row of that type, drawn by its prob1.. weights.
		private int RollBodyTransform(BODY_TRANSFORM_TYPE eType)
		{
			XElement row = Table("body_transform").First(r => Int(r, "type") == (int)eType);
			List<int> weights = new List<int>();
			while (Int(row, "prob" + (weights.Count + 1)) > 0)
				weights.Add(Int(row, "prob" + (weights.Count + 1)));
			return Int(row, "value" + (BT.Utility.GetRandomIndex(m_Random, weights, true, 1)[0] + 1));
		}

		// The equip rows of the gear in the soldier's column of team 0, if the soldier leads it.
		private static IEnumerable<XElement> TeamGear(Player player, DB_SOLDIER_DATA soldier)
		{
			DB_TEAM_DATA team = player.GetTeam(0);
			int nCol = Array.IndexOf(team.lSoldierID, soldier.lUID);
			if (nCol < 0)
				return Enumerable.Empty<XElement>();
			long[] lUIDs = { team.lAFSID[nCol], team.lSystemID[nCol], team.lEngineID[nCol], team.lWeaponID[nCol], team.lArmorID[nCol] };
			return player.m_Equips.Where(r => lUIDs.Contains(r.lUID)).Select(r => Row("equip", r.uXID));
		}

		// Each column holds a soldier of arms column + 1, a core (AFS) and optional parts of that arms for
		// their seats, all owned, none twice, within the soldier's stats.
		private void OnC2B_SetTeam(object e, C2B_SetTeam p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_SetTeam reply = new B2C_SetTeam();
			DB_TEAM_DATA team = player.GetTeam(p.team.cTeamID);
			long[][] seats = { null, p.team.lSystemID, p.team.lEngineID, p.team.lWeaponID, p.team.lArmorID, p.team.lAFSID };
			List<long> used = new List<long>();
			for (int nCol = 0; nCol < 3 && team != null && reply.uResult == 0; nCol++)
			{
				DB_SOLDIER_DATA soldier = player.m_Soldiers.Find(r => r.lUID == p.team.lSoldierID[nCol]);
				if (soldier == null || Int(Row("soldierdata", soldier.uXID), "arms") != nCol + 1 || p.team.lAFSID[nCol] == 0)
					reply.uResult = (uint)RESULT.FAIL_PERMIT;
				for (int nSeat = (int)SEAT_TYPE.SYSTEM; nSeat <= (int)SEAT_TYPE.AFS && reply.uResult == 0; nSeat++)
				{
					long lUID = seats[nSeat][nCol];
					if (lUID == 0)
						continue;
					DB_EQUIP_DATA equip = player.m_Equips.Find(r => r.lUID == lUID);
					XElement row = equip == null ? null : Row("equip", equip.uXID);
					if (row == null || used.Contains(lUID) || Int(row, "seat") != nSeat || Int(row, "arms_type") != nCol + 1)
						reply.uResult = (uint)RESULT.FAIL_PERMIT;
					else if (soldier.nPower < Int(row, "power_limit") || soldier.nSpeed < Int(row, "speed_limit") || soldier.nJudgement < Int(row, "judgement_limit"))
						reply.uResult = (uint)RESULT.FAIL_EQUIP_STATUS;
					used.Add(lUID);
				}
			}
			if (team == null)
				reply.uResult = (uint)RESULT.FAIL_PERMIT;
			if (reply.uResult == 0)
			{
				p.team.lUID = team.lUID;
				p.team.lAid = player.lAID;
				player.m_Teams[player.m_Teams.IndexOf(team)] = p.team;
				reply.team = p.team;
				reply.account = player.m_Account;
			}
			((Connection)e).Send(reply);
			if (reply.uResult == 0 && p.bBeginer)
			{
				// The tutorial's item lesson comes next: it hands over the new player's item to use.
				((Connection)e).Send(new SaveItem() { SaveDatas = new[] { AddItem(player, ALL_DEFINE.NEW_HAND_ITEM[0], 1) } });
				SetFlag((Connection)e, player, ACCOUNT_FLAG.BEGINER_TEAM_SET);
			}
		}
	}
}
