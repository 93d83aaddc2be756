// Stand-in for the game server's player records (the server is not here): one account and its player,
// kept in memory for the run, in the record classes the client reads (001_DEFINE Protocol.cs).
using System.Collections.Generic;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public class Player
	{
		// Login: a guest has only m_pAccount/m_pPassword made by the server (lFlag QUICK_PLAY).
		public string m_pAccount = string.Empty;
		public string m_pPassword = string.Empty;
		public string m_pFBToken = string.Empty;
		public string m_pReconnectToken = string.Empty;
		public long m_lLastLoginTime;

		public DB_ACCOUNT_DATA m_Account = new DB_ACCOUNT_DATA();
		public List<DB_DRAWRECORD_DATA> m_DrawRecords = new List<DB_DRAWRECORD_DATA>();
		public List<DB_TEAM_DATA> m_Teams = new List<DB_TEAM_DATA>();
		public List<DB_ITEM_DATA> m_Items = new List<DB_ITEM_DATA>();
		public List<DB_MECH_DATA> m_Mechs = new List<DB_MECH_DATA>();
		public List<DB_STAGE_DATA> m_Stages = new List<DB_STAGE_DATA>();
		public List<DB_SHOP_DATA> m_Shops = new List<DB_SHOP_DATA>();
		public List<DB_QUEST_DATA> m_Quests = new List<DB_QUEST_DATA>();
		public List<DB_ACTIVITY_DATA> m_Activities = new List<DB_ACTIVITY_DATA>();
		public List<DB_MACHINE_DATA> m_Machines = new List<DB_MACHINE_DATA>();
		public List<DB_SOLDIER_DATA> m_Soldiers = new List<DB_SOLDIER_DATA>();
		public List<DB_LOG_QUEST> m_LogQuests = new List<DB_LOG_QUEST>();
		public List<DB_EXCHANGE_DATA> m_Exchanges = new List<DB_EXCHANGE_DATA>();
		public List<DB_EQUIP_DATA> m_Equips = new List<DB_EQUIP_DATA>();
		public List<DB_GIFTBOX_DATA> m_GiftBoxes = new List<DB_GIFTBOX_DATA>();
		public List<DB_TECH_DATA> m_Techs = new List<DB_TECH_DATA>();
		public List<DB_INVITE_RECORD> m_InviteRecords = new List<DB_INVITE_RECORD>();
		public List<DB_FRIEND_DATA> m_Friends = new List<DB_FRIEND_DATA>();
		public List<DB_ANNOUNCE_DATA> m_Announces = new List<DB_ANNOUNCE_DATA>();

		public long lAID
		{
			get { return m_Account.lAID; }
		}

		public DB_TEAM_DATA GetTeam(byte cTeamID)
		{
			return m_Teams.Find(r => r.cTeamID == cTeamID);
		}

		/// <summary>
		/// Everything the client loads after logging in (ByPassProtocolEvent: Update_AllGame_DATA).
		/// </summary>
		public Update_AllGame_DATA GetAllData()
		{
			return new Update_AllGame_DATA()
			{
				lAid = lAID,
				updateData2 = m_DrawRecords.ToArray(),
				updateData3 = m_Teams.ToArray(),
				updateData5 = m_Items.ToArray(),
				updateData6 = m_Mechs.ToArray(),
				updateData7 = m_Stages.ToArray(),
				updateData8 = m_Shops.ToArray(),
				updateData9 = m_Quests.ToArray(),
				updateData10 = m_Activities.ToArray(),
				updateData11 = m_Machines.ToArray(),
				updateData12 = m_Soldiers.ToArray(),
				updateData13 = m_LogQuests.ToArray(),
				updateData14 = m_Exchanges.ToArray(),
				updateData15 = m_Equips.ToArray(),
				updateData16 = m_GiftBoxes.ToArray(),
				updateData17 = m_Announces.ToArray(),
				updateData18 = m_Techs.ToArray(),
				updateData19 = m_InviteRecords.ToArray(),
				updateData20 = m_Friends.ToArray(),
				updateData22 = new DB_EQUIP_RANK_DATA() { lAid = lAID, pPlayerName = m_Account.pName, pHeadPic = m_Account.HeadPic },
				updateData23 = new DB_STAGE_RANK_DATA() { lAid = lAID, pPlayerName = m_Account.pName, pHeadPic = m_Account.HeadPic },
				lNewLoginTime = m_lLastLoginTime,
			};
		}
	}
}
