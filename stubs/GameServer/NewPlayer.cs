// Stand-in for the game server's new-player records (the server is not here): a starting kit taken
// from the same XML tables the client reads (Resources/setting/<table>.xml beside the exe).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DEFINE;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		private long m_lLastAID;
		private long m_lLastUID;

		private long NewUID()
		{
			return ++m_lLastUID;
		}

		private static List<XElement> Rows(string pTable)
		{
			string pPath = Path.Combine(AppContext.BaseDirectory, "Resources", "setting", pTable + ".xml");
			return XDocument.Load(pPath).Descendants(pTable).ToList();
		}

		private static int Int(XElement row, string pName)
		{
			return (int?)row.Attribute(pName) ?? 0;
		}

		/// <summary>
		/// A new player: no role name yet (the client opens CreateRoleWnd), currencies, full AP, the
		/// soldiers got no other way (getType NONE) with the first of each arms in team 0 and a piece of
		/// equipment for each seat of that slot, four mechs, a few items and an idle machine.
		/// </summary>
		private Player NewPlayer()
		{
			Player player = new Player();
			long lAID = ++m_lLastAID;
			long lNow = DateTime.Now.Ticks;
			player.m_Account = new DB_ACCOUNT_DATA()
			{
				lAID = lAID,
				nSteel = 5000,
				nMedal = 100,
				nTechPoint = 100,
				nFreePoint = 100,
				nTotalFreePoint = 100,
				onlineGiftTime = lNow,
				lLoginTime = lNow,
			};

			DB_TEAM_DATA team = new DB_TEAM_DATA() { lUID = NewUID(), lAid = lAID, cTeamID = 0 };
			player.m_Teams.Add(team);
			// Indexed by SEAT_TYPE: SYSTEM, ENGINE, WEAPON, ARMOR, AFS.
			long[][] seats = { null, team.lSystemID, team.lEngineID, team.lWeaponID, team.lArmorID, team.lAFSID };
			List<XElement> soldiers = Rows("soldierdata");
			List<XElement> equips = Rows("equip");
			for (int nArms = (int)ARMS.DETECT; nArms <= (int)ARMS.SNIPE; nArms++)
			{
				foreach (XElement row in soldiers.Where(r => Int(r, "arms") == nArms && Int(r, "getType") == (int)GET_TYPE.NONE))
				{
					player.m_Soldiers.Add(new DB_SOLDIER_DATA()
					{
						lUID = NewUID(),
						lAID = lAID,
						uXID = (uint)Int(row, "id"),
						cRank = (byte)Int(row, "default_cRank"),
						nPower = Int(row, "power"),
						nSpeed = Int(row, "speed"),
						nJudgement = Int(row, "judgement"),
					});
					if (team.lSoldierID[nArms - 1] == 0)
						team.lSoldierID[nArms - 1] = player.m_Soldiers[player.m_Soldiers.Count - 1].lUID;
				}
				for (int nSeat = (int)SEAT_TYPE.SYSTEM; nSeat <= (int)SEAT_TYPE.AFS; nSeat++)
				{
					XElement row = equips.FirstOrDefault(r => Int(r, "seat") == nSeat
						&& (Int(r, "arms_type") == nArms || Int(r, "arms_type") == (int)ARMS.NONE)
						&& (nSeat != (int)SEAT_TYPE.AFS || Int(r, "spine") != 0));
					if (row == null)
						continue;
					DB_EQUIP_DATA equip = new DB_EQUIP_DATA() { lUID = NewUID(), lAID = lAID, uXID = (uint)Int(row, "id"), nLv = Int(row, "base_lv") };
					player.m_Equips.Add(equip);
					seats[nSeat][nArms - 1] = equip.lUID;
				}
			}
			AddItemKit(player);

			// A mech is enemy row uXid + uLv; a mech line has rows for levels 1, 2, ... (lone rows are foes).
			List<int> enemyIDs = Rows("enemy").Select(r => Int(r, "id")).ToList();
			// Four mechs in team slots 1..4: the tutorial's first battle taps three of them.
			foreach (int nID in enemyIDs.Where(r => !enemyIDs.Contains(r - 1) && enemyIDs.Contains(r + 1)).Take(4))
				AddMech(player, (uint)(nID - 1)).cSet = (byte)player.m_Mechs.Count;
			// The badges of the first two soldier ranks and two refit kits.
			AddItem(player, 100011, 1);
			AddItem(player, 100012, 1);
			AddItem(player, 120001, 2);

			foreach (XElement row in Rows("item").Take(4))
				player.m_Items.Add(new DB_ITEM_DATA() { lUID = NewUID(), lAID = lAID, uXID = (uint)Int(row, "id"), nNum = 5 });
			AddWelcomeRecords(player);

			// One idle machine: the client's machine cap is 1 plus the extra machines bought (PlayerDataCache.MaxMachine).
			player.m_Machines.Add(new DB_MACHINE_DATA() { lUID = NewUID(), lAID = lAID });

			GiveFirstQuests(player);
			return player;
		}
	}
}
