/*
 * Declares the message and record classes of a network protocol, each a subclass of
 * ProtocolBase<T> with itself as T, plus a public parameterless constructor and public fields.
 * Most classes hold only data. Strings and arrays mostly start as empty values, and nested records
 * start as new instances, so a freshly built message has no nulls in those fields. Several
 * messages form chains that carry the same fields forward, adding an id, a uResult or a nested
 * record at each step. The only logic is in a few members: enum-to-byte accessors, dash-joined
 * text accessors for draw records, a copy of account points into a separate record, and a packed
 * MaxConnect buffer that is built once and cached.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SYRIVO.Network.ProBase;
namespace SYRIVO.Network.Protocols
{
	/// <summary>
	/// Declares no fields of its own, so an instance carries no payload beyond what ProtocolBase
	/// adds.
	/// </summary>
	public class DisConnect:ProtocolBase<DisConnect>
	{
		public DisConnect(){}
	}
	public class C2M_CreateAccount:ProtocolBase<C2M_CreateAccount>
		
	{
		public string	pAccount	= string.Empty;
		public string	pPassWord	= string.Empty;
		public string	version		= string.Empty;
		public C2M_CreateAccount(){}
	}
	/// <summary>
	/// Sends back the account and password with uResult, which stays 0 unless it is set.
	/// </summary>
	public class M2C_CreateAccount:ProtocolBase<M2C_CreateAccount>
		
	{
		public uint		uResult ;
		public string	pAccount	= string.Empty;
		public string	pPassWord	= string.Empty;
		public M2C_CreateAccount(){}
	}
	public class C2B_BindAccount:ProtocolBase<C2B_BindAccount>
		
	{
		public string	pAccount	= string.Empty;
		public string	pPassWord	= string.Empty;
		public string	pFBToken	= string.Empty;
		public int		nLoginType ;
		public C2B_BindAccount(){}
	}
	
	/// <summary>
	/// Carries the same four fields as C2B_BindAccount with lAid added in front.
	/// </summary>
	public class B2M_BindAccount:ProtocolBase<B2M_BindAccount>
		
	{
		public long		lAid;
		public string	pAccount	= string.Empty;
		public string	pPassWord	= string.Empty;
		public string	pFBToken	= string.Empty;
		public int		nLoginType ;
		public B2M_BindAccount(){}
	}
	
	/// <summary>
	/// Extends the B2M_BindAccount field set with uResult and a full DB_ACCOUNT_DATA, which is
	/// created eagerly so it is never null on a new instance.
	/// </summary>
	public class BindAccount:ProtocolBase<BindAccount>
		
	{
		public uint		uResult ;
		public long		lAid;
		public string	pAccount	= string.Empty;
		public string	pPassWord	= string.Empty;
		public string	pFBToken	= string.Empty;
		public DB_ACCOUNT_DATA	aAccountData	= new DB_ACCOUNT_DATA();
		public int		nLoginType ;
		public BindAccount(){}
	}
	
	public class B2M_ClientDisConnect:ProtocolBase<B2M_ClientDisConnect>
	{
		public long lAid;
		public B2M_ClientDisConnect(){}
	}
	
	public class MaxConnect :ProtocolBase<MaxConnect>
	{
		public MaxConnect(){}
		/// <summary>
		/// Built once, when the class is first initialised, by packing a fresh empty MaxConnect, so
		/// senders can reuse the bytes without packing again. The array is shared static state, so
		/// writing into it changes the bytes for every later user.
		/// </summary>
		public static byte[] g_PackData = new MaxConnect().Pack();
	}
	
	public class Ping:ProtocolBase<Ping>
	{ public Ping(){} }


	public class LogProtocol:ProtocolBase<LogProtocol>
	{
		public int		nLogType ;
		public int		nServerID ;
		public long		lAid ;
		public long		lValue1 ;
		public long		lValue2 ;
		public long		lValue3 ;
		/// <summary>
		/// Unlike most strings in this file, pComment has no initializer and starts as null.
		/// </summary>
		public string	pComment ;
		/// <summary>
		/// A DateTime field that is never set holds DateTime.MinValue.
		/// </summary>
		public DateTime	logTime ;
		public LogProtocol(){}
	}
	
	public class AtkLogProtocol:ProtocolBase<AtkLogProtocol>
	{
		public string 	ip			= string.Empty;
		public string 	protocol	= string.Empty;
		public int		times ;
		public DateTime logTime ;
		public AtkLogProtocol(){}
	}
	
	public class Reset:ProtocolBase<Reset>
	{
		/// <summary>
		/// Stores the enum as a single byte in cType and casts it back on read. Only enum values
		/// that fit in a byte come back unchanged.
		/// </summary>
		public DEFINE.SERVER_VALUE_TYPE	GetOrSetResetType
		{
			get{return (DEFINE.SERVER_VALUE_TYPE)cType;}
			set{cType=(byte)value;}
		}
		public byte						cType;
		public long						lTicks;
		public Reset(){}
	}
	
	/// <summary>
	/// Carries the same login fields as C2B_BindAccount, minus the id, plus OS and version strings.
	/// </summary>
	public class C2M_Login :ProtocolBase<C2M_Login>
	{
		public string	pAccount	= string.Empty;
		public string	pPassWord	= string.Empty;
		public string	pFBToken	= string.Empty;
		public int		nLoginType ;
		public string 	OS = string.Empty;
		public string version = string.Empty;
		public C2M_Login(){}
	}
	
	public class M2C_Login:ProtocolBase<M2C_Login>
	{
		public uint		uResult ;

		public string	pIP			=string.Empty;
		public int	 	nPort ;

		/// <summary>
		/// The same lKey field also appears on C2B_Login, B2M_ClientLogin and M2B_ClientLogin.
		/// </summary>
		public long		lKey ;
		public string pQuickAccount= string.Empty;
		public string pQuickPassword= string.Empty;

		public M2C_Login(){}
	}

	public class B2M_Login:ProtocolBase<B2M_Login> 
	{
		public uint	uServerID ;
		public byte	cSet ;
		public byte	cMainServerID ;
		public B2M_Login(){}
	}
	
	/// <summary>
	/// Has exactly the same fields as B2M_Login. Only the type tells the two messages apart.
	/// </summary>
	public class B2M_ReLogin:ProtocolBase<B2M_ReLogin> 
	{
		public uint	uServerID ;
		public byte	cSet ;
		public byte	cMainServerID ;
		public B2M_ReLogin(){}
	}

	public class C2B_Login:ProtocolBase<C2B_Login> 
	{
		public long	lKey ;
		public C2B_Login(){}
	}
	
	public class B2M_ClientLogin:ProtocolBase<B2M_ClientLogin> 
	{
		public long	lKey ;
		public B2M_ClientLogin(){}
	}
	
	/// <summary>
	/// reconnectToken is a string, like the token that C2B_ReConnect carries together with aid.
	/// </summary>
	public class B2C_ClientLogin:ProtocolBase<B2C_ClientLogin> 
	{
		public long		lServerTicks ;
		public DB_ACCOUNT_DATA	aAccountData	= new DB_ACCOUNT_DATA();
		public string reconnectToken = string.Empty;
		public B2C_ClientLogin(){}
	}
	
	/// <summary>
	/// Both nested records are created with the message, so handlers can fill their fields without
	/// allocating them first.
	/// </summary>
	public class M2B_ClientLogin:ProtocolBase<M2B_ClientLogin> 
	{
		public long				lKey ;
		public DB_ACCOUNT_DATA	accountData	= new DB_ACCOUNT_DATA();
		public DB_LOGIN_DATA	loginData	= new DB_LOGIN_DATA();
		public M2B_ClientLogin(){}
	}
	
	public class M2B_LoginSuccess:ProtocolBase<M2B_LoginSuccess> 
	{
		/// <summary>
		/// Starts false, so the flag is only true when it is set explicitly.
		/// </summary>
		public bool IsOpen = false;
		public M2B_LoginSuccess(){}
	}
	
	public class M2B_ReLoginSuccess:ProtocolBase<M2B_ReLoginSuccess> 
	{
		public bool IsOpen = false;
		public M2B_ReLoginSuccess(){}
	}
	
	public class M2B_DisconnectClient:ProtocolBase<M2B_DisconnectClient>
	{
		/// <summary>
		/// Lists any number of ids, starting empty, but carries only one uResult that applies to
		/// all of them.
		/// </summary>
		public long[]	lAIDs = new long[0];
		public uint		uResult ;
		public M2B_DisconnectClient(){}
	}
	
	public class B2C_DisconnectClient:ProtocolBase<B2C_DisconnectClient>
	{
		public uint	uResult ;
		public B2C_DisconnectClient(){}
	}

	/// <summary>
	/// Keeps both arrays in memory and exposes them as dash-separated text through the two
	/// accessors below.
	/// </summary>
	public class DB_DRAWRECORD_DATA:ProtocolBase<DB_DRAWRECORD_DATA>
	{
		/// <summary>
		/// Reads by joining each index's decimal text with '-'. For example, {3, 7, 12} gives
		/// "3-7-12" and an empty array gives the empty string.
		/// </summary>
		public string	GetSetDrawIndex
		{
			get
			{
				List<string> list = new List<string>();
				foreach( int i in nDrawIndexs )
				{
					list.Add(i.ToString());
				}
				return string.Join("-", list.ToArray());
			}
			set
			{
				// Clears the array before parsing, so any early return leaves it empty rather than
				// holding the old values.
				nDrawIndexs = new int[0];
				// An empty string splits into one empty piece. That piece fails to parse, so the
				// array stays empty.
				string[] suba = value.Split('-');
				int[] result = new int[suba.Length];
				for (int i = 0; i < suba.Length; ++i)
				{
					int tmp = 0;
					// A piece that does not parse abandons the whole text. For example, "3-x-12"
					// leaves nDrawIndexs empty instead of holding a partial array.
					if (!int.TryParse(suba[i], out tmp))
						return;	// 기본설정으로 반환.
					result[i] = tmp;
				}
				// Assigned only after every piece parses, so readers never see a half-filled
				// array.
				nDrawIndexs = result;
			}
		}
		public string	GetSetRecords
		{
			get
			{
				List<string> list = new List<string>();
				// Joins the records the same way as GetSetDrawIndex, so a value that was read can
				// be written back.
				foreach( uint i in uRecords )
				{
					list.Add(i.ToString());
				}
				return string.Join("-", list.ToArray());
			}
			set
			{
				// Resets to nDrawListNum zeros, not to an empty array. A rejected text therefore
				// still leaves a full-length array, which differs from the empty default on the
				// field below.
				uRecords = new uint[GameDataReader._DRAW_.nDrawListNum];
				string[] suba = value.Split('-');
				// The text must hold exactly _DRAW_.nDrawListNum entries (14, one per slot of the
				// draw list); any other count is rejected and the records stay all zero.
				if (suba.Length != uRecords.Length)
					return;
				// If nDrawListNum were 3, for example, "1-0-5" becomes {1, 0, 5}, while "1-0" or
				// "1-a-5" leaves {0, 0, 0}.
				uint[] suba_conv = new uint[suba.Length];
				for (int i = 0; i < suba.Length; ++i)
				{
					uint tmp = 0;
					if (!uint.TryParse(suba[i], out tmp))
						return;	// 기본설정으로 반환.
					suba_conv[i] = tmp;
				}
				uRecords = suba_conv;
			}
		}
		
		public long		lUID ;
		public long		lAID ;
		
		public byte		cType ;
		
		/// <summary>
		/// Starts empty and only gets nDrawListNum entries once GetSetRecords is written.
		/// </summary>
		public uint[]	uRecords = new uint[0];
		
		public int[]	nDrawIndexs = new int[0];
		public long		lUpdateTime ;
		public DB_DRAWRECORD_DATA(){}
	}
	
	public class C2B_CreateBattle:ProtocolBase<C2B_CreateBattle>
	{
		/// <summary>
		/// Stores the source type as the byte cType in the same way as Reset.
		/// </summary>
		public SOURCE_TYPE	GetSetSourceType
		{
			get{return (SOURCE_TYPE)cType;}
			set{cType = (byte)value;}
		}
		
		public byte		cType ;
		public uint		uKey ;
		/// <summary>
		/// Several names share a value: QUEST and MAP_QUEST are 0, BEGINER and STAGE are 1, and
		/// MAP, MAP_STAGE and REPORT are 2. Once a value has gone through cType, nothing tells the
		/// aliases apart, so code must branch on the value, not on the name.
		/// </summary>
		public enum SOURCE_TYPE { QUEST, BEGINER, MAP, MAP_QUEST = QUEST, STAGE = BEGINER, MAP_STAGE = MAP, REPORT = MAP }
		public C2B_CreateBattle(){}
	}
	
	public class B2C_CreateBattle:ProtocolBase<B2C_CreateBattle>
	{
		public uint		uResult ;

		/// <summary>
		/// Two separate seed values travel with the stage id and both keys.
		/// </summary>
		public int		nSeedA ;
		public int		nSeedB ;
		public uint		uStageID ;
		
		/// <summary>
		/// Holds both a uint uKey and a long lKey. C2B_FinishBattle returns only the long lKey.
		/// </summary>
		public uint		uKey ;
		public long		lKey ;
		public B2C_CreateBattle(){}
	}

	public class C2B_FinishBattle:ProtocolBase<C2B_FinishBattle>
	{
		public long		lKey ;
	
		/// <summary>
		/// Starts as an empty array of BattleRecord rather than null.
		/// </summary>
		public BattleRecord[]	record = new BattleRecord[0];
		public bool		bIsWin ;
		
		public bool		bIsQuit ;
		public C2B_FinishBattle(){}
	}
	
	public class B2C_FinishBattle:ProtocolBase<B2C_FinishBattle>
	{
		public bool bIsWin ;
		/// <summary>
		/// The nested stage record and the empty result arrays are allocated up front, so a reply
		/// with no rewards still has every field non-null.
		/// </summary>
		public DB_STAGE_DATA		stage	= new DB_STAGE_DATA();
		public DB_ITEM_DATA[]		items 	= new DB_ITEM_DATA[0];
		public DB_EQUIP_DATA[]		equips	= new DB_EQUIP_DATA[0];
		
		public DB_MECH_DATA[]		mechs	= new DB_MECH_DATA[0];
		public uint[]				showItemID	= new uint[0];
		public int[]				showItemNum	= new int[0];
		public int	 steel ;
		
		public int	 medal ;
		public int	 techPoint ;
		
		public B2C_FinishBattle(){}
	}

	/// <summary>
	/// Holds account currencies, gift timers and UI flags. Its point fields can be split off into a
	/// DB_POINT_DATA through GetPointData.
	/// </summary>
	public class DB_ACCOUNT_DATA:ProtocolBase<DB_ACCOUNT_DATA>
	{
		public long		lAID ;
		public string	pName			= string.Empty;
		public int		nSteel ;			// 철판
		public int		nMedal ;			// 훈장
		public int		nTechPoint ;		// 기술점수
		public int		nPoint ;			// 유료 포인트
		public int		nFreePoint ;		// 무료 포인트
		public int		nCostPoint ;		// 유료포인트 누적.
		public int		nCostFreePoint ;	// 무료포인트 누적.
		public int		nTotalPoint ;
		
		public int		nTotalFreePoint ;
		public long		lFullAPTime ;
		
		public long		lSteelGashapon ;
		
		public long		lGoldGashapon;
		public int		nInviteNum;			// 친구 초대 누적.
		public int      onlineGiftNum;

		// 출석보상.
		public long		onlineGiftTime ;
		public int		nDailyGiftNum ;
		
		// 일일 출석 보상
		public long		lDailyGiftDate ;
		public long		lLoginTime ;// 로그인 시각.

		public long		lFlag ;
		
		public string	HeadPic			= string.Empty;
		
		public long		lRefreshLoginTime ;			// 리프레쉬 로그인
		public long		lRefreshFriendRandomTime ;	// 리프레쉬 친구랜덤
		
		public bool		bDailyGiftWndCheck		= false;
		public bool		bFirstStageAnim			= false;
		/// <summary>
		/// Unlike the two flags above, which start false, this flag starts true.
		/// </summary>
		public bool		bFirstOpenMainWnd		= true;
		
		/// <summary>
		/// Builds a new DB_POINT_DATA by copying lAID and the six point counters. The copied fields
		/// are value types, so later changes to either object do not affect the other. For example,
		/// nPoint 50 and nFreePoint 10 give a record with those same two numbers.
		/// </summary>
		public DB_POINT_DATA	GetPointData()
		{
			return new DB_POINT_DATA()
			{
				lAID = lAID,
				nPoint = nPoint,
				nFreePoint = nFreePoint,
				nCostPoint = nCostPoint,
				nCostFreePoint = nCostFreePoint,
				nTotalPoint = nTotalPoint,
				nTotalFreePoint = nTotalFreePoint,
			};
		}
		public DB_ACCOUNT_DATA(){}
	}

	/// <summary>
	/// Mirrors exactly the seven fields that GetPointData copies, so the two classes must gain or
	/// lose point fields together.
	/// </summary>
	public class DB_POINT_DATA:ProtocolBase<DB_POINT_DATA>
	{
		public long lAID ;
		public int	nPoint ;
		public int	nFreePoint ;
		public int	nCostPoint ;
		public int	nCostFreePoint ;
		public int	nTotalPoint ;
		public int	nTotalFreePoint ;
		public DB_POINT_DATA(){}
	}
	
	public class DB_STAGE_DATA:ProtocolBase<DB_STAGE_DATA>
	{
		/// <summary>
		/// The id fields use lAid here but lAID in some other records, so code that copies between
		/// records has to map each name by hand.
		/// </summary>
		public long lUID ;
		public long lAid ;
		
		public uint uXID ;
		public int nAttackTimes ;
		public int nTotalTimes ;
		public DB_STAGE_DATA(){}
	}
	
	public class DB_EXCHANGE_DATA:ProtocolBase<DB_EXCHANGE_DATA>
	{
		public long lUid ;
		public long lAid ;
		
		public uint uXid ;
		public int nTimes ;
		public DB_EXCHANGE_DATA(){}
	}
	
	public class DB_QUEST_DATA:ProtocolBase<DB_QUEST_DATA>
	{
		/// <summary>
		/// The values run CATCH = 0, FINISH = 1 and DELETE = 2, which fit in the byte cStatus.
		/// </summary>
		public enum STATUS { CATCH, FINISH, DELETE };

		public long lAID ;
		public uint uXID ;
		public byte cStatus ;
		public byte cType ;
		public int	nTarNum1 ;
		public long lFinishTime ;
		public DB_QUEST_DATA(){}
	}
	
	public class DB_ACTIVITY_DATA:ProtocolBase<DB_ACTIVITY_DATA>
	{
		public enum STATUS { CATCH, FINISH, DELETE };
		
		public long lUID ;
		public long lAID ;
		public uint uXID ;
		public byte cStatus ;
		public int	nType ;
		public int 	nStep ;
		/// <summary>
		/// Stored as a float, while the quest record keeps nTarNum1 as an int.
		/// </summary>
		public float	fTarNum1 ;
		public long date_value1 ; //시간 업데이트를 위한 시간 변수
		public long lFinishTime ;
		public long lReceive ; //수령여부

		public bool bDelete = true ; // 삭제 해줘야 하니까 바로 db작업 끝나고 처리
		public bool bSave = true ; // 저장 해줘야 하니까 바로 db작업 끝나고 처리
		public DB_ACTIVITY_DATA(){}
	}

	public class DB_MECH_DATA:ProtocolBase<DB_MECH_DATA>
	{
		public long lUID ;
		public long lAid ;
		public uint uXid ;
		public uint uLv ;
		public byte cSet ;
		public int	nFlag ;
		public DB_MECH_DATA(){}
	}
	
	public class DB_RANK_DATA:ProtocolBase<DB_RANK_DATA>
	{
		public long		lAid ;
		public int		nHonorPoint ;
		public DB_RANK_DATA(){}
	}
	
	/// <summary>
	/// Has the same fields as DB_STAGE_RANK_DATA. Only the type tells the two rank lists apart.
	/// </summary>
	public class DB_EQUIP_RANK_DATA:ProtocolBase<DB_EQUIP_RANK_DATA>
	{
		public long		lAid ;
		public string	pPlayerName= string.Empty;
		public string	pHeadPic= string.Empty;
		public byte		cHeadRank ;
		public int		nServerID ;
		public int		nType ;
		public int		nScore ;
		public long		lTimeTick ;
		/// <summary>
		/// Starts false unless a sender sets it.
		/// </summary>
		public bool		bActive = false;
		public DB_EQUIP_RANK_DATA(){}
	}
	
	public class DB_STAGE_RANK_DATA:ProtocolBase<DB_STAGE_RANK_DATA>
	{
		public long		lAid ;
		public string	pPlayerName= string.Empty;
		public string	pHeadPic= string.Empty;
		public byte		cHeadRank ;
		public int		nServerID ;
		public int		nType ;
		public int		nScore ;
		public long		lTimeTick ;
		public bool		bActive = false;
		public DB_STAGE_RANK_DATA(){}
	}
	
	/// <summary>
	/// Wraps one equip rank entry, created up front, in its own message type. UPDATE_STAGE_RANK
	/// does the same for stage ranks.
	/// </summary>
	public class UPDATE_EQUIP_RANK:ProtocolBase<UPDATE_EQUIP_RANK>
	{
		public DB_EQUIP_RANK_DATA	equipRank	= new DB_EQUIP_RANK_DATA();
		public UPDATE_EQUIP_RANK(){}
	}
	
	public class UPDATE_STAGE_RANK:ProtocolBase<UPDATE_STAGE_RANK>
	{
		public DB_STAGE_RANK_DATA	stageRank	= new DB_STAGE_RANK_DATA();
		public UPDATE_STAGE_RANK(){}
	}
	
	/// <summary>
	/// Sends both rank lists, which start empty, together with the two int positions myEquipRank
	/// and myStageRank.
	/// </summary>
	public class PlayerRank:ProtocolBase<PlayerRank>
	{
		public long lAid ;
		public DB_EQUIP_RANK_DATA[]	equipRank	= new DB_EQUIP_RANK_DATA[0];
		public DB_STAGE_RANK_DATA[]	stageRank	= new DB_STAGE_RANK_DATA[0];
		public int	myEquipRank ;
		public int	myStageRank ;
		public PlayerRank(){}
	}

	public class DB_GIFTBOX_DATA:ProtocolBase<DB_GIFTBOX_DATA>
	{
		public long lUID ;
		public long lAID ;
		
		public byte cType ;
		
		public uint uXID ;
		public int nNum ;
		public long lSendTime ;
		
		public long lStartTime ;
		public long lEndTime ;
		/// <summary>
		/// Starts as an empty string rather than null, like most strings here.
		/// </summary>
		public string pContent = string.Empty ;
		public byte cGiftType ;
		public int id ;
		public DB_GIFTBOX_DATA(){}
	}
	
	public class C2B_BuyPoint:ProtocolBase<C2B_BuyPoint>
	{
		public string	pToken	= string.Empty;
		public uint		uPointID ;
		public C2B_BuyPoint(){}
		
	}
	
	/// <summary>
	/// Carries the C2B_BuyPoint fields with lAID added.
	/// </summary>
	public class B2M_BuyPoint : ProtocolBase<B2M_BuyPoint>
	{
		public long		lAID;
		public string	pToken	= string.Empty;
		public uint		uPointID ;
		public B2M_BuyPoint(){}
	}
	
	/// <summary>
	/// Returns the updated point record together with any activity records, and uResult carries the
	/// outcome.
	/// </summary>
	public class M2B_BuyPoint:ProtocolBase<M2B_BuyPoint>
	{
		public long			lAid ;
		public string	pToken	= string.Empty;
		public uint			uXID ;
		public DB_POINT_DATA	aPointData = new DB_POINT_DATA();
		public uint			uResult ;
		public DB_ACTIVITY_DATA[] activityData = new DB_ACTIVITY_DATA[0];
		public M2B_BuyPoint(){}
	}
	
	public class B2C_BuyPoint:ProtocolBase<B2C_BuyPoint>
	{
		public DB_POINT_DATA	aPointData = new DB_POINT_DATA();
		public DB_ACTIVITY_DATA[] activityData = new DB_ACTIVITY_DATA[0];
		public string	pToken	= string.Empty;
		public uint			uXID ;
		public uint			uResult ;
		public B2C_BuyPoint(){}
	}

	/// <summary>
	/// Declares the same fields as the BuyPoint chain. The InAppPurchase messages differ from the
	/// BuyPoint messages only by type.
	/// </summary>
	public class C2B_InAppPurchase : ProtocolBase<C2B_InAppPurchase>
	{
		public string	pToken	= string.Empty;
		public uint		uPointID ;
		public C2B_InAppPurchase(){}
	}
	
	public class B2M_InAppPurchase : ProtocolBase<B2M_InAppPurchase>
	{
		public long		lAID;
		public string	pToken	= string.Empty;
		public uint		uPointID ;
		public B2M_InAppPurchase(){}
	}
	
	public class M2B_InAppPurchase:ProtocolBase<M2B_InAppPurchase>
	{
		public long			lAid ;
		public string	pToken	= string.Empty;
		public uint			uXID ;
		public DB_POINT_DATA	aPointData = new DB_POINT_DATA();
		public uint			uResult ;
		public DB_ACTIVITY_DATA[] activityData = new DB_ACTIVITY_DATA[0];
		public M2B_InAppPurchase(){}
	}
	
	/// <summary>
	/// Has the same fields as B2C_BuyPoint, in the same order.
	/// </summary>
	public class B2C_InAppPurchase:ProtocolBase<B2C_InAppPurchase>
	{
		public DB_POINT_DATA	aPointData = new DB_POINT_DATA();
		public DB_ACTIVITY_DATA[] activityData = new DB_ACTIVITY_DATA[0];
		public string	pToken	= string.Empty;
		public uint			uXID ;
		public uint			uResult ;
		public B2C_InAppPurchase(){}
	}

	public class DB_SHOP_DATA:ProtocolBase<DB_SHOP_DATA>
	{
		public long lUID ;
		public long lAID ;
		
		public uint uXID ;
		public int nNum ;
		public long lTime ;
		public DB_SHOP_DATA(){}
	}
	
	public class DB_ITEM_DATA:ProtocolBase<DB_ITEM_DATA>
	{
		public long lUID ;
		public long lAID ;
		
		public uint uXID ;
		public int nNum ;
		public int nFlag ;
		public DB_ITEM_DATA(){}
	}
	
	public class DB_LOG_QUEST:ProtocolBase<DB_LOG_QUEST>
	{
		public long lAID ;
		public uint uXID ;
		public int nTimes ;
		public long lFinishTime ;
		public DB_LOG_QUEST(){}
	
	}
	
	public class DB_EQUIP_DATA:ProtocolBase<DB_EQUIP_DATA>
	{
		public long lUID ;
		public long lAID ;
		
		public uint uXID ;
		public int	nLv ;
		public int	nFlag ;
		/// <summary>
		/// Starts false unless a sender sets it.
		/// </summary>
		public bool	bRemove = false;
		public DB_EQUIP_DATA(){}
	}

	public class DB_TEAM_DATA:ProtocolBase<DB_TEAM_DATA>
	{
		/// <summary>
		/// The three constants 0, 1 and 2 match the three slots that each id array below starts
		/// with.
		/// </summary>
		public const int DETECT = 0;
		public const int ASSAULT = 1;
		public const int SNIPE = 2;
		
		public long lUID ;
		public long lAid ;
		
		public byte cTeamID ;
		/// <summary>
		/// Each id array is created with three slots, all zero, rather than empty.
		/// </summary>
		public long[]	lSoldierID	= new long[3];
		public long[]	lAFSID		= new long[3];
		public long[]	lEngineID	= new long[3];
		public long[]	lSystemID	= new long[3];
		public long[]	lWeaponID	= new long[3];
		public long[]	lArmorID	= new long[3];
		public DB_TEAM_DATA(){}
	}

	public class DB_SOLDIER_DATA:ProtocolBase<DB_SOLDIER_DATA>
	{
		public long lUID ;
		public long lAID ;
		
		public uint uXID;
		public byte cRank;
		public int nPower;
		public int nSpeed;
		public int nJudgement;
		
		/// <summary>
		/// The base power, speed and judgement values and these Add values are kept as separate
		/// fields.
		/// </summary>
		public int nAddPower;
		public int nAddSpeed;
		public int nAddJudgement;
		public DB_SOLDIER_DATA(){}
	}
	
	public class DB_MACHINE_DATA:ProtocolBase<DB_MACHINE_DATA>
	{
		public long lUID ;
		public long lAID ;
		
		public uint uXID;
		public byte cType;
		public int nNum;
		
		public long lFinishTime;
		public DB_MACHINE_DATA(){}
	}
	
	public class DB_TECH_DATA:ProtocolBase<DB_TECH_DATA>
	{
		public long lUID;
		public long lAID;
		
		public uint uXID;
		public byte cLevel;
		public DB_TECH_DATA(){}
	}

	public class DB_INVITE_RECORD:ProtocolBase<DB_INVITE_RECORD>
	{
		/// <summary>
		/// Aliases share values: INVITE and BTOF equal INVITE_TO_PLAY (1), and REWARD equals
		/// SEND_GIFT (2). Stored in the byte cInviteType, the name used to set a value cannot be
		/// recovered.
		/// </summary>
		public enum INVITE_TYPE {NONE=0, INVITE_TO_PLAY, SEND_GIFT, INVITE = INVITE_TO_PLAY, BTOF = INVITE_TO_PLAY, REWARD = SEND_GIFT} 
		public long		lAid ;
		public string	pFBUid		= string.Empty;
		public byte		cInviteType ;
		public DB_INVITE_RECORD(){}
	}
	
	public class DB_SERVEROPEN_DATA:ProtocolBase<DB_SERVEROPEN_DATA>
	{
		public bool isOpen = false;
		public string userid = string.Empty;
		/// <summary>
		/// Starts at an explicit 0, while isOpen starts false and userid starts empty.
		/// </summary>
		public long ask_time = 0;
		public DB_SERVEROPEN_DATA(){}
	}
	
	public class M2B_UpdateServerOpen:ProtocolBase<M2B_UpdateServerOpen> 
	{
		public DB_SERVEROPEN_DATA updateData = new DB_SERVEROPEN_DATA();
		public M2B_UpdateServerOpen(){}
	}
	
	/// <summary>
	/// Uses lowercase field names, unlike most records here. The login_type and os fields start as
	/// empty strings.
	/// </summary>
	public class DB_LOGIN_DATA:ProtocolBase<DB_LOGIN_DATA>
	{
		public long		uid ;
		public long		aid ;
		public string	login_type	= string.Empty;
		public long		login_time ;
		public long		login_out_time ;
		public string	os = string.Empty;
		
		public DB_LOGIN_DATA(){}
	}
	
	/// <summary>
	/// Wraps one login record, created up front.
	/// </summary>
	public class B2M_SaveLogin:ProtocolBase<B2M_SaveLogin> 
	{
		public DB_LOGIN_DATA loginData = new DB_LOGIN_DATA();
		public B2M_SaveLogin(){}
	}

	public class FBFRIEND_DATA:ProtocolBase<FBFRIEND_DATA>
	{
		public string pFBUID = string.Empty;
		public string pName = string.Empty;
		public FBFRIEND_DATA(){}
	}
	
	/// <summary>
	/// Pairs aid with a string token, the login type and the os.
	/// </summary>
	public class C2B_ReConnect :ProtocolBase<C2B_ReConnect>
	{
		public long		aid;
		public string	token		= string.Empty;
		public int		nLoginType ;
		public string	os			= string.Empty;
		public C2B_ReConnect(){}
	}
	public class B2C_ReConnect:ProtocolBase<B2C_ReConnect>
	{
		public uint	uResult ;
		public long	serverTicks ;
		public B2C_ReConnect(){}
	}
	
	/// <summary>
	/// Carries only aid.
	/// </summary>
	public class B2M_ReConnect:ProtocolBase<B2M_ReConnect>
	{
		public long aid ;
		public B2M_ReConnect(){}
	}

	public class C2B_CreateRole:ProtocolBase<C2B_CreateRole>
	{
		public string pName	= string.Empty;
		public C2B_CreateRole(){}
	}
	
	public class B2M_CreateRole:ProtocolBase<B2M_CreateRole>
	{
		public long lAID ;
		/// <summary>
		/// Nests a whole C2B_CreateRole, so its name travels in aData.pName rather than in a field
		/// of its own.
		/// </summary>
		public C2B_CreateRole aData	= new C2B_CreateRole();
		public B2M_CreateRole(){}
	}
	
	public class M2B_CreateRole:ProtocolBase<M2B_CreateRole>
	{
		public long lAID ;
		public DB_ACCOUNT_DATA	aAccountData	= new DB_ACCOUNT_DATA();
		public uint uResult ;
		public M2B_CreateRole(){}
	}
	
	public class C2B_SetMech:ProtocolBase<C2B_SetMech>
	{
		public long lUID ;
		public bool	bBeginer ;
		public C2B_SetMech(){}
	}
	
	public class B2C_SetMech:ProtocolBase<B2C_SetMech>
	{
		/// <summary>
		/// The mech record is allocated up front, so it is present even when uResult reports
		/// something else.
		/// </summary>
		public DB_MECH_DATA	mech	= new DB_MECH_DATA();
		public uint uResult ;
		public B2C_SetMech(){}
	}
	
	public class C2B_UpdateDayLoginActivity:ProtocolBase<C2B_UpdateDayLoginActivity>
	{
		/// <summary>
		/// Has no initializer, so it is null until a sender assigns an array.
		/// </summary>
		public uint[]	uXIDs ;
		public float	ChangeTimesValue ;
		
		public C2B_UpdateDayLoginActivity(){}
	}
	/// <summary>
	/// Declares a uResult even though it is a C2B message. Its other two fields name the activity
	/// and the step index.
	/// </summary>
	public class C2B_ReceiveActivity:ProtocolBase<C2B_ReceiveActivity>
	{
		public uint uResult ;
		public uint	uXid ;
		public int nIndexStep;
		
		public C2B_ReceiveActivity(){}
	}
	
	public class C2B_UpdateAllActivity:ProtocolBase<C2B_UpdateAllActivity>
	{
		public C2B_UpdateAllActivity(){}
	}
	
	public class C2B_SellItem:ProtocolBase<C2B_SellItem>
	{
		public uint uXid ;
		public int nNum ;
		
		public C2B_SellItem(){}
	}
	
	public class C2B_SellEquip:ProtocolBase<C2B_SellEquip>
	{
		/// <summary>
		/// Like uXIDs above, it starts as null rather than as an empty array.
		/// </summary>
		public long[]	lUIDs ;
		public C2B_SellEquip(){}
	}
	
	public class C2B_LockEquip:ProtocolBase<C2B_LockEquip>
	{
		public long lUID ;
		public bool isLock ;
		public C2B_LockEquip(){}
	}

	public class C2B_Gashapon:ProtocolBase<C2B_Gashapon>
	{
		public uint uXID ;
		public uint uBoxID ;
		
		/// <summary>
		/// Two independent flags go with the item id and box id.
		/// </summary>
		public bool isFree ;
		public bool bBeginer ;
		public C2B_Gashapon(){}
	}
	public class B2C_Gashapon:ProtocolBase<B2C_Gashapon>
	{
		public uint uResult ;
		public DB_EQUIP_DATA[]	equips = new DB_EQUIP_DATA[0];
		public DB_ITEM_DATA[]	items = new DB_ITEM_DATA[0];
		/// <summary>
		/// Keeps three item lists apart: equips, items and items_No_Stack. All three start empty.
		/// </summary>
		public DB_ITEM_DATA[]	items_No_Stack = new DB_ITEM_DATA[0];
		/// <summary>
		/// These four int arrays each start empty and have no fixed length.
		/// </summary>
		public int[]	PointArray= new int[0];
		public int[]	SteelArray= new int[0];
		public int[]	MedalArray= new int[0];
		public int[]	TechPointArray= new int[0];
		public B2C_Gashapon(){}
	}
	
	public class B2C_SellItem:ProtocolBase<B2C_SellItem>
	{
		public uint uResult ;
		public DB_ITEM_DATA	item	= new DB_ITEM_DATA();
		
		public B2C_SellItem(){}
	}
	
	public class B2C_SellEquip:ProtocolBase<B2C_SellEquip>
	{
		public uint uResult ;
		
		public DB_EQUIP_DATA[]	equips	= new DB_EQUIP_DATA[0];
		public DB_ITEM_DATA[]	items	= new DB_ITEM_DATA[0];
		public DB_MECH_DATA[]	mechs	= new DB_MECH_DATA[0];
		/// <summary>
		/// Sends back the single int totals Point, Steel, Medal and TechPoint together with the
		/// three result arrays.
		/// </summary>
		public int Point ;
		
		public int Steel ;
		public int Medal ;
		public int TechPoint ;
		
		public B2C_SellEquip(){}
	}
	
	public class B2C_ReceiveActivity:ProtocolBase<B2C_ReceiveActivity>
	{
		public uint uResult ;
		public uint	uActivityXid ;
		public int	nStepIndex ;
		
		public DB_EQUIP_DATA[]	equips	= new DB_EQUIP_DATA[0];
		public DB_ITEM_DATA[]	items	= new DB_ITEM_DATA[0];
		public DB_MECH_DATA[]	mechs	= new DB_MECH_DATA[0];
		/// <summary>
		/// Sends back the updated activity record alongside the same reward fields that
		/// B2C_SellEquip uses.
		/// </summary>
		public DB_ACTIVITY_DATA	activity = new DB_ACTIVITY_DATA();
		
		public int Point ;
		public int Steel ;
		public int Medal ;
		
		public int TechPoint ;
		
		public B2C_ReceiveActivity(){}
	}
	
	public class B2C_LockEquip:ProtocolBase<B2C_LockEquip>
	{
		public uint uResult ;
		public DB_EQUIP_DATA equip = new DB_EQUIP_DATA();
		public B2C_LockEquip(){}
	}
	
	
	public class B2C_CreateRole:ProtocolBase<B2C_CreateRole>
	{
		public DB_ACCOUNT_DATA	aAccountData=new DB_ACCOUNT_DATA();
		public uint uResult ;
		
		public DB_SOLDIER_DATA[]	soldiers = new DB_SOLDIER_DATA[0];
		public DB_EQUIP_DATA[]	equips = new DB_EQUIP_DATA[0];
		/// <summary>
		/// The team record comes with its own three-slot id arrays, while the other collections
		/// start empty.
		/// </summary>
		public DB_TEAM_DATA		team = new DB_TEAM_DATA();
		public DB_MECH_DATA[]	mechs = new DB_MECH_DATA[0];
		public DB_ITEM_DATA[]	items = new DB_ITEM_DATA[0];
		public B2C_CreateRole(){}
	}

	public class LoadGameData:ProtocolBase<LoadGameData>
	{
		public long lAID ;
		/// <summary>
		/// Starts as an empty array of friend uid strings.
		/// </summary>
		public string[]	pFBFriendUID	= new string[0];
		public LoadGameData(){}
	}
	
	public class UpdateFBFriendData:ProtocolBase<UpdateFBFriendData>
	{
		public long lAID ;
		public FBFRIEND_DATA[]	updateData	= new FBFRIEND_DATA[0];
		public UpdateFBFriendData(){}
	}
	
	/// <summary>
	/// Like each of the Update* messages that follow, it pairs lAID with an array of one record
	/// type, which starts empty.
	/// </summary>
	public class UpdateDrawCardRecord:ProtocolBase<UpdateDrawCardRecord>
	{
		public long lAID ;
		public DB_DRAWRECORD_DATA[]	updateData	= new DB_DRAWRECORD_DATA[0];
		public UpdateDrawCardRecord(){}
	}
	
	public class UpdateMachineData:ProtocolBase<UpdateMachineData>
	{
		public long lAID ;
		public DB_MACHINE_DATA[]	updateData	= new DB_MACHINE_DATA[0];
		public UpdateMachineData(){}
	}
	
	public class UpdateShopData:ProtocolBase<UpdateShopData>
	{
		public long lAID ;
		public DB_SHOP_DATA[]	updateData	= new DB_SHOP_DATA[0];
		public UpdateShopData(){}
	}
	
	public class UpdateItemData:ProtocolBase<UpdateItemData>
	{
		public long lAID ;
		public DB_ITEM_DATA[]	updateData	= new DB_ITEM_DATA[0];
		public UpdateItemData(){}
	}
	
	public class UpdateStageData:ProtocolBase<UpdateStageData>
	{
		public long lAID ;
		public DB_STAGE_DATA[]	updateData	= new DB_STAGE_DATA[0];
		public UpdateStageData(){}
	}
	
	public class UpdateQuestData:ProtocolBase<UpdateQuestData>
	{
		public long lAID ;
		public DB_QUEST_DATA[]	updateData	= new DB_QUEST_DATA[0];
		public UpdateQuestData(){}
	}

	public class UpdateActivityData:ProtocolBase<UpdateActivityData>
	{
		public long lAID ;
		public DB_ACTIVITY_DATA[]	updateData	= new DB_ACTIVITY_DATA[0];
		public UpdateActivityData(){}
	}

	/// <summary>
	/// Has the same fields as UpdateActivityData. Only the type tells the two messages apart.
	/// </summary>
	public class UpdateActivityData_ByTime:ProtocolBase<UpdateActivityData_ByTime>
	{
		public long lAID ;
		public DB_ACTIVITY_DATA[] updateData = new DB_ACTIVITY_DATA[0];
		public UpdateActivityData_ByTime(){}
	}

	public class UpdateLogQuest:ProtocolBase<UpdateLogQuest>
	{
		public long lAID ;
		public DB_LOG_QUEST[]	updateData	= new DB_LOG_QUEST[0];
		public UpdateLogQuest(){}
	}
	
	/// <summary>
	/// Starts with an empty array, so a message that is sent unchanged carries no soldier records.
	/// </summary>
	public class UpdateSoldierData:ProtocolBase<UpdateSoldierData>
	{
		public long lAID ;
		public DB_SOLDIER_DATA[] updateData = new DB_SOLDIER_DATA[0];
		public UpdateSoldierData(){}
	}
}
