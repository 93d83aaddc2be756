// Stand-in for the game server's answers to the friend requests and the other players it keeps (the server is not here).
// Each player holds one DB_FRIEND_DATA a known player (FRIEND_FLAG: FRIEND, INVITE = that player invited them,
// GIFT_SEND = sent them today's gift, GIFT_GET = their gift waits); changes reach the other side at once when it is online.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DEFINE;
using SYRIVO.Network.ProBase;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		// The other players kept here (apart from m_Players: they hold friend records only): name and minutes
		// since their last login. The first INVITING_OTHERS have invited every new player; each accepts an invitation
		// at once and sends a new friend a gift.
		private static readonly string[] g_pOtherNames = { "Aria", "Boris", "Chen", "Dana", "Elio", "Fumi" };
		private static readonly int[] g_nOtherMinutes = { 5, 190, 2900, 530000, 25, 1500 };
		private const int INVITING_OTHERS = 4;

		private readonly List<Player> m_OtherPlayers = new List<Player>();
		private readonly HashSet<long> m_InvitedAIDs = new HashSet<long>();

		private void AddFriendHandlers()
		{
			List<XElement> soldiers = Table("soldierdata");
			for (int i = 0; i < g_pOtherNames.Length; i++)
			{
				Player other = new Player();
				other.m_Account = new DB_ACCOUNT_DATA()
				{
					lAID = ++m_lLastAID,
					pName = g_pOtherNames[i],
					lLoginTime = DateTime.Now.AddMinutes(-g_nOtherMinutes[i]).Ticks,
					HeadPic = Str(soldiers[i % soldiers.Count], "pic"),
				};
				m_OtherPlayers.Add(other);
			}

			m_Received.OnC2B_LoginReceived += OnC2B_LoginInvites;
			m_Received.OnC2B_FriendRefreshReceived += OnC2B_FriendRefresh;
			m_Received.OnC2B_FriendRandomRefreshReceived += OnC2B_FriendRandomRefresh;
			m_Received.OnC2B_FriendNameSearchReceived += OnC2B_FriendNameSearch;
			m_Received.OnC2B_FriendRandomInviteReceived += OnC2B_FriendRandomInvite;
			m_Received.OnC2B_FriendInviteAllowReceived += OnC2B_FriendInviteAllow;
			m_Received.OnC2B_FriendInviteDeleteReceived += OnC2B_FriendInviteDelete;
			m_Received.OnC2B_FriendDeleteReceived += OnC2B_FriendDelete;
			m_Received.OnC2B_FriendGiftSendReceived += OnC2B_FriendGiftSend;
			m_Received.OnC2B_FriendGiftGetReceived += OnC2B_FriendGiftGet;
			m_Received.OnC2B_FriendGiftAutoReceived += OnC2B_FriendGiftAuto;
		}

		// Runs after the login reply, before the client loads its data: the first others' invitations to a new player.
		private void OnC2B_LoginInvites(object e, C2B_Login p)
		{
			Player player = ((Connection)e).m_Player;
			if (player == null || !m_InvitedAIDs.Add(player.lAID))
				return;
			foreach (Player other in m_OtherPlayers.Take(INVITING_OTHERS))
				FriendOf(player, other).nFlag |= (int)FRIEND_FLAG.INVITE;
		}

		// The owner's record of a known player, or null.
		private static DB_FRIEND_DATA FindFriend(Player owner, long lFriendAID)
		{
			return owner.m_Friends.Find(r => r.lFriendAID == lFriendAID);
		}

		// The owner's record of the other (made when missing), with the other's name, login time and head picture now.
		private DB_FRIEND_DATA FriendOf(Player owner, Player other)
		{
			DB_FRIEND_DATA data = FindFriend(owner, other.lAID);
			if (data == null)
			{
				data = new DB_FRIEND_DATA() { lUID = NewUID(), lAID = owner.lAID, lFriendAID = other.lAID };
				owner.m_Friends.Add(data);
			}
			data.pName = other.m_Account.pName;
			data.lLoginTime = other.m_Account.lLoginTime;
			data.pHeadPic = other.m_Account.HeadPic;
			return data;
		}

		private static bool HasFriendFlag(DB_FRIEND_DATA data, FRIEND_FLAG eFlag)
		{
			return data != null && (data.nFlag & (int)eFlag) != 0;
		}

		// Sends a message to the player's connection when they are online.
		private void SendIfOnline(Player player, ProtocolBase p)
		{
			foreach (Connection c in m_Connections)
			{
				if (c.m_Player == player)
					c.Send(p);
			}
		}

		private void PushFriend(Player owner, DB_FRIEND_DATA data)
		{
			SendIfOnline(owner, new Friend_Update() { lAID = owner.lAID, updateFriend = data });
		}

		private IEnumerable<Player> FriendCandidates
		{
			get { return m_Players.Values.Concat(m_OtherPlayers); }
		}

		private Player PlayerOf(long lAID)
		{
			return FriendCandidates.FirstOrDefault(r => r.lAID == lAID);
		}

		// An invitation from the player to the target; one of the others accepts it at once.
		private RESULT InviteFriend(Player player, Player target)
		{
			if (target == null || target.m_Account.pName == string.Empty)
				return RESULT.NAME_NOT_EXIST;
			if (target == player)
				return RESULT.TAR_IS_ME;
			if (HasFriendFlag(FindFriend(player, target.lAID), FRIEND_FLAG.FRIEND))
				return RESULT.TAR_IS_FRIEND;
			if (HasFriendFlag(FindFriend(target, player.lAID), FRIEND_FLAG.INVITE))
				return RESULT.ALREADY_SEND_INVITE;
			DB_FRIEND_DATA data = FriendOf(target, player);
			data.nFlag |= (int)FRIEND_FLAG.INVITE;
			if (m_OtherPlayers.Contains(target))
				AcceptFriend(target, player);
			else
				PushFriend(target, data);
			return RESULT.OK;
		}

		// The player accepts the inviter's invitation: friends on both sides; an inviter's own invitation stays
		// until declined. One of the others sends the new friend a gift.
		private DB_FRIEND_DATA AcceptFriend(Player player, Player inviter)
		{
			DB_FRIEND_DATA mine = FriendOf(player, inviter);
			mine.nFlag = (mine.nFlag | (int)FRIEND_FLAG.FRIEND) & ~(int)FRIEND_FLAG.INVITE;
			DB_FRIEND_DATA theirs = FriendOf(inviter, player);
			theirs.nFlag |= (int)FRIEND_FLAG.FRIEND;
			if (m_OtherPlayers.Contains(player))
				theirs.nFlag |= (int)FRIEND_FLAG.GIFT_GET;
			if (m_OtherPlayers.Contains(inviter))
				mine.nFlag |= (int)FRIEND_FLAG.GIFT_GET;
			PushFriend(inviter, theirs);
			return mine;
		}

		private void OnC2B_FriendRefresh(object e, C2B_FriendRefresh p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			player.m_Account.lRefreshLoginTime = DateTime.Now.Ticks;
			DB_FRIEND_DATA[] friends = player.m_Friends.Select(r => FriendOf(player, PlayerOf(r.lFriendAID))).ToArray();
			((Connection)e).Send(new Friend_Refresh() { lAid = player.lAID, lRefreshLoginTime = player.m_Account.lRefreshLoginTime, updateFriend = friends });
		}

		// Up to 10 named players the player has no record of and has not invited, in random order.
		private void OnC2B_FriendRandomRefresh(object e, C2B_FriendRandomRefresh p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			player.m_Account.lRefreshFriendRandomTime = DateTime.Now.Ticks;
			FRIEND_RANDOM_DATA[] randoms = FriendCandidates
				.Where(r => r != player && r.m_Account.pName != string.Empty && FindFriend(player, r.lAID) == null && FindFriend(r, player.lAID) == null)
				.OrderBy(r => m_Random.Next()).Take(10)
				.Select(r => new FRIEND_RANDOM_DATA() { lFriendAID = r.lAID, pName = r.m_Account.pName, pHeadPic = r.m_Account.HeadPic })
				.ToArray();
			((Connection)e).Send(new FriendRandomData_Refresh() { lAID = player.lAID, lRefreshFriendRandomTime = player.m_Account.lRefreshFriendRandomTime, updateData = randoms });
		}

		private void OnC2B_FriendNameSearch(object e, C2B_FriendNameSearch p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			Player target = FriendCandidates.FirstOrDefault(r => r.m_Account.pName == p.pName);
			((Connection)e).Send(new FriendNameSearch() { lAID = player.lAID, uResult = (uint)InviteFriend(player, target), pName = p.pName });
		}

		private void OnC2B_FriendRandomInvite(object e, C2B_FriendRandomInvite p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			RESULT result = InviteFriend(player, PlayerOf(p.lFriendAid));
			((Connection)e).Send(new FriendRandomInvite() { lAid = player.lAID, lFriendAid = p.lFriendAid, pName = p.pName, uResult = (uint)result });
		}

		private void OnC2B_FriendInviteAllow(object e, C2B_FriendInviteAllow p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			DB_FRIEND_DATA data = FindFriend(player, p.lFriendAid);
			FriendInviteAllow reply = new FriendInviteAllow() { lAid = player.lAID, updateFriend = new DB_FRIEND_DATA() { lFriendAID = p.lFriendAid, pName = p.pName } };
			if (!HasFriendFlag(data, FRIEND_FLAG.INVITE))
				reply.uResult = (uint)RESULT.NOT_IN_FRIEND_INVITE;
			else if (HasFriendFlag(data, FRIEND_FLAG.FRIEND))
				reply.uResult = (uint)RESULT.TAR_IS_FRIEND;
			else
				reply.updateFriend = AcceptFriend(player, PlayerOf(p.lFriendAid));
			((Connection)e).Send(reply);
		}

		// Declining clears the invitation; the record goes (cType 2) unless the two are friends (cType 1).
		private void OnC2B_FriendInviteDelete(object e, C2B_FriendInviteDelete p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			DB_FRIEND_DATA data = FindFriend(player, p.lFriendAid);
			B2C_FriendInviteDelete reply = new B2C_FriendInviteDelete() { updateFriend = data };
			if (!HasFriendFlag(data, FRIEND_FLAG.INVITE))
			{
				reply.uResult = (uint)RESULT.NOT_IN_FRIEND_INVITE;
				reply.updateFriend = new DB_FRIEND_DATA();
			}
			else
			{
				data.nFlag &= ~(int)FRIEND_FLAG.INVITE;
				reply.cType = (byte)(HasFriendFlag(data, FRIEND_FLAG.FRIEND) ? 1 : 2);
				if (reply.cType == 2)
					player.m_Friends.Remove(data);
			}
			((Connection)e).Send(reply);
		}

		// Both sides lose the friendship (cType 2); with no friend of that id nothing changes (cType 0).
		private void OnC2B_FriendDelete(object e, C2B_FriendDelete p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			DB_FRIEND_DATA data = FindFriend(player, p.lFriendAid);
			B2C_FriendDelete reply = new B2C_FriendDelete();
			if (HasFriendFlag(data, FRIEND_FLAG.FRIEND))
			{
				player.m_Friends.Remove(data);
				reply.cType = 2;
				reply.updateFriend = data;
				Player friend = PlayerOf(p.lFriendAid);
				DB_FRIEND_DATA theirs = FindFriend(friend, player.lAID);
				if (theirs != null)
				{
					friend.m_Friends.Remove(theirs);
					SendIfOnline(friend, new FriendDelete() { lAid = friend.lAID, cType = 2, updateFriend = theirs });
				}
			}
			((Connection)e).Send(reply);
		}

		// Today's gift to a friend: waits on the friend's side.
		private RESULT SendFriendGift(Player player, DB_FRIEND_DATA data)
		{
			if (!HasFriendFlag(data, FRIEND_FLAG.FRIEND))
				return RESULT.NOT_IN_FRIEND;
			if (HasFriendFlag(data, FRIEND_FLAG.GIFT_SEND))
				return RESULT.FRIEND_GIFT_SEND_TRUE;
			data.nFlag |= (int)FRIEND_FLAG.GIFT_SEND;
			Player friend = PlayerOf(data.lFriendAID);
			DB_FRIEND_DATA theirs = FriendOf(friend, player);
			theirs.nFlag |= (int)FRIEND_FLAG.GIFT_GET;
			PushFriend(friend, theirs);
			return RESULT.OK;
		}

		// A friend's waiting gift is one action point, taken only while the points are not full.
		private RESULT GetFriendGift(Player player, DB_FRIEND_DATA data)
		{
			if (!HasFriendFlag(data, FRIEND_FLAG.FRIEND))
				return RESULT.NOT_IN_FRIEND;
			if (!HasFriendFlag(data, FRIEND_FLAG.GIFT_GET))
				return RESULT.FRIEND_GIFT_GET_FALSE;
			if (player.m_Account.lFullAPTime <= DateTime.Now.Ticks)
				return RESULT.FRIEND_GIFT_GET_DONT_NEED;
			data.nFlag &= ~(int)FRIEND_FLAG.GIFT_GET;
			player.m_Account.lFullAPTime -= AP_TICKS;
			return RESULT.OK;
		}

		private void OnC2B_FriendGiftSend(object e, C2B_FriendGiftSend p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			DB_FRIEND_DATA data = FindFriend(player, p.lFriendAid);
			RESULT result = SendFriendGift(player, data);
			((Connection)e).Send(new B2C_FriendGiftSend() { uResult = (uint)result, updateFriend = data ?? new DB_FRIEND_DATA() });
		}

		private void OnC2B_FriendGiftGet(object e, C2B_FriendGiftGet p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			DB_FRIEND_DATA data = FindFriend(player, p.lFriendAid);
			RESULT result = GetFriendGift(player, data);
			if (result == RESULT.OK)
				((Connection)e).Send(new SaveAP() { lFullApTime = player.m_Account.lFullAPTime });
			((Connection)e).Send(new B2C_FriendGiftGet() { uResult = (uint)result, updateFriend = data ?? new DB_FRIEND_DATA() });
		}

		// Sends every gift not yet sent today and takes waiting gifts while the action points are not full.
		private void OnC2B_FriendGiftAuto(object e, C2B_FriendGiftAuto p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_FriendGiftAuto reply = new B2C_FriendGiftAuto();
			List<DB_FRIEND_DATA> changed = new List<DB_FRIEND_DATA>();
			bool bGiftWaits = false;
			foreach (DB_FRIEND_DATA data in player.m_Friends.ToArray())
			{
				bool bSent = SendFriendGift(player, data) == RESULT.OK;
				RESULT got = GetFriendGift(player, data);
				if (got == RESULT.OK)
					reply.nAddAP++;
				bGiftWaits |= got == RESULT.FRIEND_GIFT_GET_DONT_NEED;
				if (bSent || got == RESULT.OK)
					changed.Add(data);
			}
			if (changed.Count == 0)
				reply.uResult = (uint)(bGiftWaits ? RESULT.FRIEND_GIFT_AUTO_AP_FULL : RESULT.FRIEND_GIFT_AUTO_NO);
			if (reply.nAddAP > 0)
				((Connection)e).Send(new SaveAP() { lFullApTime = player.m_Account.lFullAPTime });
			reply.updataFriend = changed.ToArray();
			((Connection)e).Send(reply);
		}
	}
}
