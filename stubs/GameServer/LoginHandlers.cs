// Stand-in for the game's login server and the game server's account requests (not here): login,
// account creation, game login and data load, role name, binding, reconnect, ping.
using System;
using System.Collections.Generic;
using DEFINE;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		private readonly Dictionary<long, Player> m_Players = new Dictionary<long, Player>();
		private readonly Dictionary<string, Player> m_Accounts = new Dictionary<string, Player>();
		private readonly Dictionary<string, Player> m_FBAccounts = new Dictionary<string, Player>();
		private readonly Dictionary<long, Player> m_LoginKeys = new Dictionary<long, Player>();
		private readonly Random m_Random = new Random();
		private int m_nGuestNum;

		private void AddLoginHandlers()
		{
			m_Received.OnC2M_LoginReceived += OnC2M_Login;
			m_Received.OnC2M_CreateAccountReceived += OnC2M_CreateAccount;
			m_Received.OnC2B_LoginReceived += OnC2B_Login;
			m_Received.OnLoadGameDataReceived += OnLoadGameData;
			m_Received.OnC2B_CreateRoleReceived += OnC2B_CreateRole;
			m_Received.OnC2B_BindAccountReceived += OnC2B_BindAccount;
			m_Received.OnC2B_ReConnectReceived += OnC2B_ReConnect;
			m_Received.OnPingReceived += (e, p) => ((Connection)e).Send(new Ping());
			m_Received.OnC2B_PingReceived += (e, p) => ((Connection)e).Send(new Ping());
		}

		// The player bound to the connection by C2B_Login / C2B_ReConnect; game requests before that get no reply.
		private static Player GetPlayer(object e)
		{
			Player player = ((Connection)e).m_Player;
			if (player == null)
				Console.WriteLine("GameServer: request before C2B_Login");
			return player;
		}

		// That account's records, for tests.
		public Player GetPlayer(long lAID)
		{
			return m_Players[lAID];
		}

		private Player AddPlayer(string pAccount, string pPassword)
		{
			Player player = NewPlayer();
			player.m_pAccount = pAccount;
			player.m_pPassword = pPassword;
			m_Players[player.lAID] = player;
			if (pAccount != string.Empty)
				m_Accounts[pAccount] = player;
			return player;
		}

		private RESULT FindAccount(string pAccount, string pPassword, out Player player)
		{
			if (!m_Accounts.TryGetValue(pAccount, out player))
				return RESULT.ACCOUNT_NOT_EXIST;
			if (player.m_pPassword != pPassword)
			{
				player = null;
				return RESULT.ERROR_PASSWORD;
			}
			return RESULT.OK;
		}

		private void OnC2M_Login(object e, C2M_Login p)
		{
			Player player = null;
			RESULT result = RESULT.OK;
			switch (p.nLoginType)
			{
				case (int)LOGIN_TYPE.QUICK:
					if (p.pAccount == string.Empty)
					{
						string pAccount;
						do
							pAccount = "guest" + (++m_nGuestNum).ToString("D4");
						while (m_Accounts.ContainsKey(pAccount));
						player = AddPlayer(pAccount, "p" + m_Random.Next(10000000, 100000000));
						player.m_Account.lFlag |= (long)ACCOUNT_FLAG.QUICK_PLAY;
					}
					else
						result = FindAccount(p.pAccount, p.pPassWord, out player);
					break;
				case (int)LOGIN_TYPE.FB:
					if (p.pFBToken == string.Empty)
						result = RESULT.FB_NOT_LOGIN;
					else if (!m_FBAccounts.TryGetValue(p.pFBToken, out player))
					{
						player = AddPlayer(string.Empty, string.Empty);
						player.m_pFBToken = p.pFBToken;
						m_FBAccounts[p.pFBToken] = player;
					}
					break;
				case (int)LOGIN_TYPE.ACCOUNT:
					result = FindAccount(p.pAccount, p.pPassWord, out player);
					break;
				default:
					result = RESULT.DATA_ERROR;
					break;
			}

			M2C_Login reply = new M2C_Login() { uResult = (uint)result };
			if (player != null)
			{
				long lKey;
				do
					lKey = m_Random.NextInt64(1, long.MaxValue);
				while (m_LoginKeys.ContainsKey(lKey));
				m_LoginKeys[lKey] = player;
				reply.pIP = m_pIP;
				reply.nPort = m_nPort;
				reply.lKey = lKey;
				if (p.nLoginType == (int)LOGIN_TYPE.QUICK)
				{
					reply.pQuickAccount = player.m_pAccount;
					reply.pQuickPassword = player.m_pPassword;
				}
			}
			((Connection)e).Send(reply);
		}

		private void OnC2M_CreateAccount(object e, C2M_CreateAccount p)
		{
			M2C_CreateAccount reply = new M2C_CreateAccount() { pAccount = p.pAccount, pPassWord = p.pPassWord };
			if (m_Accounts.ContainsKey(p.pAccount))
				reply.uResult = (uint)RESULT.ACCOUNT_EXIST;
			else
				AddPlayer(p.pAccount, p.pPassWord);
			((Connection)e).Send(reply);
		}

		private void OnC2B_Login(object e, C2B_Login p)
		{
			Connection c = (Connection)e;
			Player player;
			if (!m_LoginKeys.Remove(p.lKey, out player))
			{
				c.Send(new B2C_DisconnectClient() { uResult = (uint)RESULT.RE_LOGIN });
				return;
			}
			c.m_Player = player;
			player.m_pReconnectToken = Guid.NewGuid().ToString("N");
			player.m_lLastLoginTime = player.m_Account.lLoginTime;
			player.m_Account.lLoginTime = DateTime.Now.Ticks;
			c.Send(new B2C_ClientLogin()
			{
				lServerTicks = DateTime.Now.Ticks,
				aAccountData = player.m_Account,
				reconnectToken = player.m_pReconnectToken,
			});
		}

		private void OnLoadGameData(object e, LoadGameData p)
		{
			Player player = GetPlayer(e);
			if (player != null)
				((Connection)e).Send(player.GetAllData());
		}

		private void OnC2B_CreateRole(object e, C2B_CreateRole p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_CreateRole reply = new B2C_CreateRole();
			if (player.m_Account.pName != string.Empty)
				reply.uResult = (uint)RESULT.CREATE_ROLE_END;
			else
			{
				foreach (Player other in m_Players.Values)
				{
					if (other.m_Account.pName == p.pName)
						reply.uResult = (uint)RESULT.REPEAT_NAME;
				}
			}
			if (reply.uResult == 0)
			{
				player.m_Account.pName = p.pName;
				reply.aAccountData = player.m_Account;
				reply.team = player.GetTeam(0);
				reply.soldiers = player.m_Soldiers.ToArray();
				reply.equips = player.m_Equips.ToArray();
				reply.mechs = player.m_Mechs.ToArray();
				reply.items = player.m_Items.ToArray();
			}
			((Connection)e).Send(reply);
		}

		private void OnC2B_BindAccount(object e, C2B_BindAccount p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			BindAccount reply = new BindAccount() { lAid = player.lAID, nLoginType = p.nLoginType };
			if (p.nLoginType == (int)LOGIN_TYPE.ACCOUNT && m_Accounts.ContainsKey(p.pAccount))
				reply.uResult = (uint)RESULT.ACCOUNT_EXIST;
			else if (p.nLoginType == (int)LOGIN_TYPE.ACCOUNT)
			{
				m_Accounts.Remove(player.m_pAccount);
				player.m_pAccount = p.pAccount;
				player.m_pPassword = p.pPassWord;
				m_Accounts[p.pAccount] = player;
			}
			else if (p.nLoginType == (int)LOGIN_TYPE.FB && p.pFBToken == string.Empty)
				reply.uResult = (uint)RESULT.FB_NOT_LOGIN;
			else if (p.nLoginType == (int)LOGIN_TYPE.FB && m_FBAccounts.ContainsKey(p.pFBToken))
				reply.uResult = (uint)RESULT.FB_ALLREADY_BIND;
			else if (p.nLoginType == (int)LOGIN_TYPE.FB)
			{
				m_Accounts.Remove(player.m_pAccount);
				player.m_pAccount = player.m_pPassword = string.Empty;
				player.m_pFBToken = p.pFBToken;
				m_FBAccounts[p.pFBToken] = player;
			}
			else
				reply.uResult = (uint)RESULT.DATA_ERROR;

			if (reply.uResult == 0)
			{
				player.m_Account.lFlag &= ~(long)ACCOUNT_FLAG.QUICK_PLAY;
				reply.pAccount = player.m_pAccount;
				reply.pPassWord = player.m_pPassword;
				reply.pFBToken = player.m_pFBToken;
				reply.aAccountData = player.m_Account;
			}
			((Connection)e).Send(reply);
		}

		private void OnC2B_ReConnect(object e, C2B_ReConnect p)
		{
			Connection c = (Connection)e;
			Player player;
			B2C_ReConnect reply = new B2C_ReConnect() { serverTicks = DateTime.Now.Ticks };
			if (p.token != string.Empty && m_Players.TryGetValue(p.aid, out player) && player.m_pReconnectToken == p.token)
				c.m_Player = player;
			else
				reply.uResult = (uint)RESULT.RE_LOGIN;
			c.Send(reply);
		}
	}
}
