/*
 * Declares the message types for equipment, mechs, teams, quests, training, manufacturing, draws,
 * shops, gifts, invites and friends. Each is a class that names itself as the generic argument of
 * ProtocolBase and holds only public fields. Arrays start as zero-length arrays, most nested
 * records start as fresh instances and strings start as string.Empty, so a newly built message has
 * few null members. Messages often come in families that share a suffix, such as C2B_Draw and
 * B2C_Draw, and the B2C_ member usually holds a uint uResult beside DB_ records. Several records
 * declared here, such as DB_FRIEND_DATA, OnlineGiftData and DailyGiftData, are embedded in other
 * messages of the same file.
 */
using BT.Data;
using SYRIVO.Network.ProBase;
using SYRIVO.Network.Protocols;

namespace SYRIVO.Network.Protocols
{
	/// <summary>
	/// The Update…Data classes from here through UpdateAnnounceData share one shape: a long lAID
	/// and an updateData array. They differ only in the element type of that array.
	/// </summary>
	public class UpdateEquipData : ProtocolBase<UpdateEquipData>
	{
		public long		lAID									= 0;
		/// <summary>
		/// The array starts with zero length rather than null, so a message sent without records
		/// still has an array to iterate. Arrays cannot grow, so sending records means assigning a
		/// new array.
		/// </summary>
		public DB_EQUIP_DATA[] updateData						= new DB_EQUIP_DATA[0];
	};
	
	public class UpdateExchangeData : ProtocolBase<UpdateExchangeData>
	{
		public long		lAID									= 0;
		public DB_EXCHANGE_DATA[] updateData						= new DB_EXCHANGE_DATA[0];
	};

    public class UpdateTeamData : ProtocolBase<UpdateTeamData>
    {
        public long lAID = 0;
        public DB_TEAM_DATA[] updateData = new DB_TEAM_DATA[0];
    };

    public class UpdateMechData : ProtocolBase<UpdateMechData>
    {
        public long lAID = 0;
        public DB_MECH_DATA[] updateData = new DB_MECH_DATA[0];
    };

	public class UpdateGiftBoxData : ProtocolBase<UpdateGiftBoxData>
	{
		public long lAID = 0;
		public DB_GIFTBOX_DATA[] updateData = new DB_GIFTBOX_DATA[0];
	};

	public class UpdateInviteRecordData : ProtocolBase<UpdateInviteRecordData>
	{
		public long lAID = 0;
		public DB_INVITE_RECORD[] updateData = new DB_INVITE_RECORD[0];
	};

	public class UpdateTechData : ProtocolBase<UpdateTechData>
	{
		public long lAID = 0;
		public DB_TECH_DATA[] updateData = new DB_TECH_DATA[0];
	};
    public class UpdateFriendData : ProtocolBase<UpdateFriendData>
    {
        public long lAID = 0;
        public DB_FRIEND_DATA[] updateData = new DB_FRIEND_DATA[0];
    };
    /// <summary>
    /// Unlike its neighbours, the elements are FRIEND_RANDOM_DATA, declared below, which lacks the
    /// lUID, lAID, nFlag and lLoginTime fields of DB_FRIEND_DATA.
    /// </summary>
    public class UpdateFriendRandomData : ProtocolBase<UpdateFriendRandomData>
    {
        public long lAID = 0;
        public FRIEND_RANDOM_DATA[] updateData = new FRIEND_RANDOM_DATA[0];
    };

    public class UpdateAnnounceData : ProtocolBase<UpdateAnnounceData>
    {
        public long lAID = 0;
        public DB_ANNOUNCE_DATA[] updateData = new DB_ANNOUNCE_DATA[0];
    };

	/// <summary>
	/// Carries only the uXID of the quest; B2C_FinishQuest, which shares the suffix, is the
	/// counterpart.
	/// </summary>
	public class C2B_FinishQuest : ProtocolBase<C2B_FinishQuest>
	{
		public uint uXID;
	};

	public class B2C_FinishQuest : ProtocolBase<B2C_FinishQuest>
	{
		public uint uResult;
		/// <summary>
		/// Besides uResult, this message carries six record arrays, one per kind of record. Each
		/// starts empty, so a kind left unset is sent as an empty array rather than null.
		/// </summary>
		public DB_QUEST_DATA[] aRefreshQuests		= new DB_QUEST_DATA[0];
		public DB_LOG_QUEST[] aLogQuests			= new DB_LOG_QUEST[0];
		public DB_ITEM_DATA[] aRefreshItem			= new DB_ITEM_DATA[0];
		public DB_EQUIP_DATA[] aRefreshEquip		= new DB_EQUIP_DATA[0];
		public DB_MECH_DATA[] aRefreshMech			= new DB_MECH_DATA[0];
		public DB_SOLDIER_DATA[] aRefreshSoldier	= new DB_SOLDIER_DATA[0];
		/// <summary>
		/// Point, Steel, Medal and TechPoint have no initializers and start at zero, which a reader
		/// cannot tell apart from a value that was set to zero.
		/// </summary>
		public int Point;
		public int Steel;
		public int Medal;
        public int TechPoint;
	}

	public class C2B_DeleteQuest : ProtocolBase<C2B_DeleteQuest>
	{
		public uint uXID;
	}
	
	public class B2C_DeleteQuest : ProtocolBase<B2C_DeleteQuest>
	{
        /// <summary>
        /// Unlike most record fields in this file, tar has no initializer and stays null until
        /// assigned.
        /// </summary>
        public DB_QUEST_DATA tar;
	}

	public class C2B_UpdateItemWndNewFlag : ProtocolBase<C2B_UpdateItemWndNewFlag>
	{
		/// <summary>
		/// The two id lists are independent and either may be empty: items are named by uint uXIDs
		/// and equipment by long lUIDs.
		/// </summary>
		public uint[] Item_uXIDs		= new uint[0] ;
		public long[] Equip_lUIDs		= new long[0] ;
	}
	
	public class B2C_UpdateItemWndNewFlag : ProtocolBase<B2C_UpdateItemWndNewFlag>
	{
		/// <summary>
		/// Mirrors the request with one array for items and one for equipment. Both start empty.
		/// </summary>
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[0];
        public DB_EQUIP_DATA[] equips = new DB_EQUIP_DATA[0];
		public uint uResult;
	}

    public class C2B_UpdateMechWndNewFlag : ProtocolBase<C2B_UpdateMechWndNewFlag>
    {
        public long[] Mech_lUIDs = new long[0];
    }

    public class B2C_UpdateMechWndNewFlag : ProtocolBase<B2C_UpdateMechWndNewFlag>
    {
        /// <summary>
        /// The mech counterpart of B2C_UpdateItemWndNewFlag, with a single array because its
        /// request has only Mech_lUIDs.
        /// </summary>
        public DB_MECH_DATA[] Mechs = new DB_MECH_DATA[0];
        public uint uResult;
    }


	/////////////////
	///// Quest  ////
	/////////////////
	public class C2B_CatchOrganizationQuest : ProtocolBase<C2B_CatchOrganizationQuest>
	{
		
	}

	public class B2C_CatchOrganizationQuest : ProtocolBase<B2C_CatchOrganizationQuest>
	{
		/// <summary>
		/// Starts as a fresh DB_QUEST_DATA, so a reader gets an object with default fields rather
		/// than null even when no quest was set.
		/// </summary>
		public DB_QUEST_DATA aNewQuest			= new DB_QUEST_DATA();
		public uint uResult;
	}

	public class C2B_GiveUpQuest : ProtocolBase<C2B_GiveUpQuest>
	{
		public uint uXID;
	}

	public class B2C_GiveUpQuest : ProtocolBase<B2C_GiveUpQuest>
	{
		public uint uResult;
		/// <summary>
		/// Like aNewQuest above, this field is never null on a newly built message.
		/// </summary>
		public DB_QUEST_DATA aQuest				= new DB_QUEST_DATA();
	}

	public class B2C_UpdateActivity : ProtocolBase<B2C_UpdateActivity>
	{
		public uint uResult;
		/// <summary>
		/// Several DB_ACTIVITY_DATA records travel together; SaveActivity below holds the same
		/// element type under SaveDatas.
		/// </summary>
		public DB_ACTIVITY_DATA[] aActivity		= new DB_ACTIVITY_DATA[0];
	}

	public class SaveInviteRecord : ProtocolBase<SaveInviteRecord>
	{
		/// <summary>
		/// SaveInviteRecord and the other Save… classes that hold a SaveDatas array carry no lAID
		/// field, unlike the Update… classes above.
		/// </summary>
		public DB_INVITE_RECORD[] SaveDatas = new DB_INVITE_RECORD[0];
	}

	public class SaveDrawRecord : ProtocolBase<SaveDrawRecord>
	{
		public DB_DRAWRECORD_DATA[] SaveDatas = new DB_DRAWRECORD_DATA[0];
	}

	public class SaveMech : ProtocolBase<SaveMech>
	{
		public DB_MECH_DATA[] SaveDatas = new DB_MECH_DATA[0];
	}
	
	public class SaveTeam : ProtocolBase<SaveTeam>
	{
		public DB_TEAM_DATA[] SaveDatas = new DB_TEAM_DATA[0];
	}

	public class C2B_SetTeam : ProtocolBase<C2B_SetTeam>
	{
		public DB_TEAM_DATA team	= new DB_TEAM_DATA();
		/// <summary>
		/// Defaults to false. The same flag appears on C2B_Train and on C2B_ExchangeItem, where it
		/// also starts false because it is a bool without an initializer.
		/// </summary>
		public bool bBeginer		= false;
	}

	public class B2C_SetTeam : ProtocolBase<B2C_SetTeam>
	{
		public uint uResult;
		public DB_TEAM_DATA team	= new DB_TEAM_DATA();
        /// <summary>
        /// The reply returns the team together with a fresh DB_ACCOUNT_DATA, so both are present
        /// even when only one is filled.
        /// </summary>
        public DB_ACCOUNT_DATA account = new DB_ACCOUNT_DATA();
	}
	
    public class B2M_EquipRankScoreUpdate : ProtocolBase<B2M_EquipRankScoreUpdate>
    {
        public long lAid;
        /// <summary>
        /// This message carries an absolute nScore, while B2M_StageRankScoreUpdate below carries
        /// nAddScore. Both pair the score with lAid and a long lTimeTick.
        /// </summary>
        public int nScore;
        public long lTimeTick;
    }

    public class B2M_StageRankScoreUpdate : ProtocolBase<B2M_StageRankScoreUpdate>
    {
        public long lAid;
        public int nAddScore;
        public long lTimeTick;
    }

	public class SaveEquip : ProtocolBase<SaveEquip>
	{
		public DB_EQUIP_DATA[] SaveDatas = new DB_EQUIP_DATA[0];
	}

	public class SaveMachine : ProtocolBase<SaveMachine>
	{
		public DB_MACHINE_DATA[] SaveDatas = new DB_MACHINE_DATA[0];
	}

	public class SaveShop : ProtocolBase<SaveShop>
	{
		public DB_SHOP_DATA[] SaveDatas = new DB_SHOP_DATA[0];
	}


	public class SaveStage : ProtocolBase<SaveStage>
	{
		public DB_STAGE_DATA[] SaveDatas = new DB_STAGE_DATA[0];
	}

	public class SaveExchange : ProtocolBase<SaveExchange>
	{
		public DB_EXCHANGE_DATA[] SaveDatas = new DB_EXCHANGE_DATA[0];
	}
	
	public class SaveItem : ProtocolBase<SaveItem>
	{
		public DB_ITEM_DATA[] SaveDatas = new DB_ITEM_DATA[0];
	}
	
	public class SaveSoldier : ProtocolBase<SaveSoldier>
	{
		public DB_SOLDIER_DATA[] SaveDatas = new DB_SOLDIER_DATA[0];
	}

	public class SaveActivity : ProtocolBase<SaveActivity>
	{
		public DB_ACTIVITY_DATA[] SaveDatas = new DB_ACTIVITY_DATA[0];
	}

	public class SaveQuest : ProtocolBase<SaveQuest>
	{
		public DB_QUEST_DATA[] SaveDatas			= new DB_QUEST_DATA[0];
	}

	public class SaveLogQuest : ProtocolBase<SaveLogQuest>
	{
		public DB_LOG_QUEST[] SaveDatas			= new DB_LOG_QUEST[0];
	}

	public class SaveAP : ProtocolBase<SaveAP>
	{
		/// <summary>
		/// The only field. B2M_SaveAp below carries the same long value together with an lAID.
		/// </summary>
		public long lFullApTime;
	}

	public class SaveGiftBox : ProtocolBase<SaveGiftBox>
	{
		public DB_GIFTBOX_DATA[] SaveDatas = new DB_GIFTBOX_DATA[0];
	}

	public class SaveTech : ProtocolBase<SaveTech>
	{
		public DB_TECH_DATA[] SaveDatas = new DB_TECH_DATA[0];
	}

    public class B2M_SaveAp : ProtocolBase<B2M_SaveAp>
    {
        public long lAID;
        public long lFullApTime;
    }

	//훈련심기
	public class C2B_Train : ProtocolBase<C2B_Train>
	{
		public long lUID;
		/// <summary>
		/// Holds exactly three counts, one per trained stat: [0] power, [1] speed, [2] judgement.
		/// A sender that replaces this array must keep that length, or the readers of the stats go
		/// out of range.
		/// </summary>
		public int[] nNum		= new int[3] ;	// 계급별 훈련 개체수
		/// <summary>
		/// Like the flag on C2B_SetTeam, it is explicitly initialised to false.
		/// </summary>
		public bool bBeginer = false ;
	}
	//훈련심기
	public class B2C_Train : ProtocolBase<B2C_Train>
	{
		/// <summary>
		/// item is an array while soldier is a single record, so one reply can carry several items
		/// but only one soldier.
		/// </summary>
		public DB_ITEM_DATA[] item				= new DB_ITEM_DATA[0] ;
		public DB_SOLDIER_DATA soldier			= new DB_SOLDIER_DATA();
		public uint uResult;
	}
	
	// 운영취소
	public class C2B_CancelManufacture : ProtocolBase<C2B_CancelManufacture>
	{
		public long lUID;
	}
	
	public class B2C_CancelManufacture : ProtocolBase<B2C_CancelManufacture>
	{
		/// <summary>
		/// A single machine record, which starts as a fresh instance rather than null.
		/// </summary>
		public DB_MACHINE_DATA aMachine		= new DB_MACHINE_DATA();
		public uint uResult;
	}
	
	// 운영받기
	public class C2B_GetManufactureItem : ProtocolBase<C2B_GetManufactureItem>
	{
		/// <summary>
		/// The reply B2C_GetManufactureItem also has a long[] lTargets, so the requested ids can be
		/// copied into it with the same type.
		/// </summary>
		public long[] lTargets				= new long[0];
	}
	
	public class B2C_GetManufactureItem : ProtocolBase<B2C_GetManufactureItem>
	{
		public uint uResult;
		/// <summary>
		/// Machines, items and equipment come back as three separate arrays, and any of them may be
		/// empty.
		/// </summary>
		public DB_MACHINE_DATA[] aMachines			= new DB_MACHINE_DATA[0];
		public DB_ITEM_DATA[] aItems				= new DB_ITEM_DATA[0];
		public DB_EQUIP_DATA[] aEquips				= new DB_EQUIP_DATA[0];
		public long[] lTargets						= new long[0];
	}
	
	// 운영시작
	public class C2B_ManufactureItem : ProtocolBase<C2B_ManufactureItem>
	{
		public uint uXID;
		/// <summary>
		/// A signed int with no initializer, so it is zero unless set, and nothing here stops a
		/// negative value.
		/// </summary>
		public int nNum;
	}

	/// <summary>
	/// C2B_ComposeUnlock, C2B_TechUnlock and C2B_MakeUnlock have no fields of their own, and each
	/// matching B2C_ class carries only uResult.
	/// </summary>
	public class C2B_ComposeUnlock : ProtocolBase<C2B_ComposeUnlock>
	{

	}

	public class B2C_ComposeUnlock : ProtocolBase<B2C_ComposeUnlock>
	{
		public uint uResult;
	}

	public class C2B_TechUnlock : ProtocolBase<C2B_TechUnlock>
	{

	}

	public class B2C_TechUnlock : ProtocolBase<B2C_TechUnlock>
	{
		public uint uResult;
	}

	public class C2B_MakeUnlock : ProtocolBase<C2B_MakeUnlock>
	{

	}

	public class B2C_MakeUnlock : ProtocolBase<B2C_MakeUnlock>
	{
		public uint uResult;
	}

	public class B2C_ManufactureItem : ProtocolBase<B2C_ManufactureItem>
	{
		public DB_MACHINE_DATA aMachine				= new DB_MACHINE_DATA();
		public uint uResult;
	}

	public class B2M_ChangeSteel : ProtocolBase<B2M_ChangeSteel>
	{
		public long lAID;
		/// <summary>
		/// nChangeNum is a signed int, so it can hold negative as well as positive values.
		/// B2M_ChangeMedal and B2M_ChangeTechPoint share this shape.
		/// </summary>
		public int nChangeNum;
	}

	public class B2M_ChangeMedal : ProtocolBase<B2M_ChangeMedal>
	{
		public long lAID;
		public int nChangeNum;
	}

    public class B2M_ChangeTechPoint : ProtocolBase<B2M_ChangeTechPoint>
    {
        public long lAID;
        public int nChangeNum;
    }

    public class UpdateSteel : ProtocolBase<UpdateSteel>
    {
        /// <summary>
        /// UpdateSteel, UpdateMedal and UpdateTechPoint carry an nUpdateNum but no lAID, unlike the
        /// B2M_Change… classes above.
        /// </summary>
        public int nUpdateNum;
    }

    public class UpdateMedal : ProtocolBase<UpdateMedal>
    {
        public int nUpdateNum;
    }

    public class UpdateTechPoint : ProtocolBase<UpdateTechPoint>
    {
        public int nUpdateNum;
    }
	public class C2B_RefreshDrawRecord : ProtocolBase<C2B_RefreshDrawRecord>
	{
		/// <summary>
		/// Holds any number of type bytes and starts as an empty array.
		/// </summary>
		public byte[] cTypes			= new byte[0];
	}

	public class B2C_RefreshDrawRecord : ProtocolBase<B2C_RefreshDrawRecord>
	{
		public uint uResult;
		public DB_DRAWRECORD_DATA[] aDatas			= new DB_DRAWRECORD_DATA[0];
	}

	public class C2B_Draw : ProtocolBase<C2B_Draw>
	{
		/// <summary>
		/// cDrawType and cCostType are raw bytes with no enum property, unlike cType in
		/// C2B_InviteFBFriend and C2B_BodyTransform.
		/// </summary>
		public byte cDrawType;
		public byte cCostType;
	}

	public class B2C_Draw : ProtocolBase<B2C_Draw>
	{
		public uint uResult;
		public DB_DRAWRECORD_DATA aData			= new DB_DRAWRECORD_DATA();
		/// <summary>
		/// An int index sent beside the single aData record. It is zero when not set.
		/// </summary>
		public int nIndex;
	}

	public class C2B_PointRefreshDrawRecord : ProtocolBase<C2B_PointRefreshDrawRecord>
	{
		/// <summary>
		/// A single type byte, while the plain refresh request above sends a whole array of them.
		/// </summary>
		public byte cType;
	}

	public class B2C_PointRefreshDrawRecord : ProtocolBase<B2C_PointRefreshDrawRecord>
	{
		public uint uResult;
		public DB_DRAWRECORD_DATA aData			= new DB_DRAWRECORD_DATA();
	}

	public class C2B_GetGift : ProtocolBase<C2B_GetGift>
	{
		public long[] lUIDs			= new long[0];
	}

	public class B2C_GetGift : ProtocolBase<B2C_GetGift>
	{
		public uint uResult;
		/// <summary>
		/// AllData holds the gift box records, while Items and Equips are separate arrays that may
		/// be empty on their own.
		/// </summary>
		public DB_GIFTBOX_DATA[] AllData	= new DB_GIFTBOX_DATA[0];
		public DB_ITEM_DATA[] Items			= new DB_ITEM_DATA[0];
		public DB_EQUIP_DATA[] Equips		= new DB_EQUIP_DATA[0];
	}

	public class C2B_UpgradeTech : ProtocolBase<C2B_UpgradeTech>
	{
		public uint uXID;
	}

	public class B2C_UpgradeTech : ProtocolBase<B2C_UpgradeTech>
	{
		public uint uResult;
		public DB_TECH_DATA aData			= new DB_TECH_DATA();
		/// <summary>
		/// One tech record and one machine record, each a fresh instance by default.
		/// </summary>
		public DB_MACHINE_DATA aMachine		= new DB_MACHINE_DATA();
	}

	public class B2M_BuyShop : ProtocolBase<B2M_BuyShop>
	{
		/// <summary>
		/// M2B_BuyShop carries a long field with the same name, so this value can be copied into
		/// the reply that answers this message.
		/// </summary>
		public long lCallBackKey;
		public long lAid;
		public uint uShopID;
		public int nNum;
	}

	public class B2M_AddFreePoint : ProtocolBase<B2M_AddFreePoint>
	{
		public long lAid;
		public int nNum;
	}

	public class M2B_BuyShop : ProtocolBase<M2B_BuyShop>
	{
		public long lCallBackKey;
		public uint uResult;
		/// <summary>
		/// M2B_AddFreePoint and B2C_AddFreePoint have the same uResult and aRefreshData fields, but
		/// without the key.
		/// </summary>
		public DB_POINT_DATA aRefreshData	= new DB_POINT_DATA();
	}

	public class M2B_AddFreePoint : ProtocolBase<M2B_AddFreePoint>
	{
		public uint uResult;
		public DB_POINT_DATA aRefreshData	= new DB_POINT_DATA();
	}

	public class B2C_AddFreePoint : ProtocolBase<B2C_AddFreePoint>
	{
		public uint uResult;
		public DB_POINT_DATA aRefreshData	= new DB_POINT_DATA();
	}

	public class C2B_BuyShop : ProtocolBase<C2B_BuyShop>
	{
		public uint uXid;
		public int nNum;
	}

	public class B2C_BuyShop : ProtocolBase<B2C_BuyShop>
	{
		public uint uResult;
		public DB_SHOP_DATA[] shops			= new DB_SHOP_DATA[0];
	}

	public class C2B_MakeItemSpeedUp : ProtocolBase<C2B_MakeItemSpeedUp>
	{
		public long lUID;
	}

	public class B2C_MakeItemSpeedUp : ProtocolBase<B2C_MakeItemSpeedUp>
	{
		public uint uResult;
		public DB_MACHINE_DATA aMachine			= new DB_MACHINE_DATA();
	}

	public class C2B_InviteFBFriend : ProtocolBase<C2B_InviteFBFriend>
	{
		/// <summary>
		/// Holds strings and starts empty, so it is never null unless replaced.
		/// </summary>
		public string[] FBUIDCol			= new string[0];
		public byte cType;

		/// <summary>
		/// Converts both ways with plain casts: the getter turns cType into INVITE_TYPE and the
		/// setter stores the enum back as a byte. There is no range check, so a byte with no named
		/// member reads as an unnamed enum value, not an error.
		/// </summary>
		public DB_INVITE_RECORD.INVITE_TYPE GetInviteType
		{
			get{ return (DB_INVITE_RECORD.INVITE_TYPE)cType;}
			// In an unchecked context an enum value above 255 keeps only its low eight bits. For
			// example, 256 would be stored as 0.
			set{ cType = (byte)value;}
		}
	}

	public class B2C_InviteFBFriend : ProtocolBase<B2C_InviteFBFriend>
	{
		public DB_INVITE_RECORD[] records	= new DB_INVITE_RECORD[0];
		public DB_GIFTBOX_DATA[] gifts = new DB_GIFTBOX_DATA[0];
		/// <summary>
		/// An int count sent beside the records and gifts arrays. It is not derived from their
		/// lengths here.
		/// </summary>
		public int nInviteNum;
		public uint uResult;
	}

	public class C2B_UpdateItemWndObjs : ProtocolBase<C2B_UpdateItemWndObjs>
	{
	}

	public class SaveInviteNum : ProtocolBase<SaveInviteNum>
	{
		public long lAid;
		public int nNum;
	}

	public class C2B_BodyTransform : ProtocolBase<C2B_BodyTransform>
	{
		public long lUID;
		public byte cType;	// ActionType

		/// <summary>
		/// Like GetInviteType, this property only casts to and from cType. cType is the sole
		/// storage, and the property keeps no state of its own.
		/// </summary>
		public ActionType actionType
		{
			set{ cType = (byte)value;}
			get{ return (ActionType)cType;}
		}
		/// <summary>
		/// Six names map to three values: GUARANTEE equals SAVE (0), RANDOM_ITEM equals DRAW (1)
		/// and PAY_RANDOM_VALUE equals POINT_DRAW (2). Setting RANDOM_ITEM stores 1, which also
		/// compares equal to DRAW. A switch on ActionType can therefore hold only one case label
		/// per value.
		/// </summary>
		public enum ActionType	{SAVE=0, DRAW=1, POINT_DRAW=2, GUARANTEE=SAVE, RANDOM_ITEM=DRAW, PAY_RANDOM_VALUE=POINT_DRAW,};
	}

	public class B2C_BodyTransform : ProtocolBase<B2C_BodyTransform>
	{
		public uint uResult;
		public DB_SOLDIER_DATA soldier	= new DB_SOLDIER_DATA();
		/// <summary>
		/// A soldier and an item record, both present as fresh instances even when unset.
		/// </summary>
		public DB_ITEM_DATA item		= new DB_ITEM_DATA();
	}

	public class OnlineGiftData : ProtocolBase<OnlineGiftData>
	{
		/// <summary>
		/// OnlineGiftData is nested in B2M_OnlineGift and B2C_OnlineGift. Both of its fields start
		/// at zero.
		/// </summary>
		public int onlineGiftNum = 0 ;
		public long onlineGiftTime = 0;
	}

	public class C2B_OnlineGift : ProtocolBase<C2B_OnlineGift>
	{
	}

	public class B2M_OnlineGift : ProtocolBase<B2M_OnlineGift>
	{
		public long lAID;
		public OnlineGiftData onlineGiftData = new OnlineGiftData();
	}

	public class B2C_OnlineGift : ProtocolBase<B2C_OnlineGift>
	{
		public uint uResult;
		public OnlineGiftData onlineGiftData = new OnlineGiftData();
		public DB_ITEM_DATA item = new DB_ITEM_DATA();
	}

	public class C2B_Compose : ProtocolBase<C2B_Compose>
	{
		/// <summary>
		/// Names a single target by its uXid. The reply can return several items and equipment
		/// records plus a uItemID.
		/// </summary>
		public uint uXid;
	}

	public class B2C_Compose : ProtocolBase<B2C_Compose>
	{
		public uint uResult;
		public DB_ITEM_DATA[] updateItems = new DB_ITEM_DATA[0];
		public DB_EQUIP_DATA[] updateEquips = new DB_EQUIP_DATA[0];
		public uint uItemID;
	}

	public class C2B_ExchangeItem : ProtocolBase<C2B_ExchangeItem>
	{
		public uint uXid;
		public bool bBeginer;
	}

	public class B2C_ExchangeItem : ProtocolBase<B2C_ExchangeItem>
	{
		public uint uResult;
		public DB_ITEM_DATA[] refreshItems = new DB_ITEM_DATA[0];
		public DB_EQUIP_DATA[] refreshEquips = new DB_EQUIP_DATA[0];
		public DB_MECH_DATA[] refreshMechs = new DB_MECH_DATA[0];
		/// <summary>
		/// A single exchange record, while items, equipment and mechs come back as arrays.
		/// </summary>
		public DB_EXCHANGE_DATA exchange = new DB_EXCHANGE_DATA();
	}

	public class DailyGiftData : ProtocolBase<DailyGiftData>
	{
		/// <summary>
		/// DailyGiftData is nested in B2C_DailyGift and B2M_DailyGift. Both fields start at zero.
		/// </summary>
		public int nDailyGiftNum = 0 ;
		public long lDailyGiftDate = 0;
	}

	/// <summary>
	/// C2B_DailyGift and C2B_BuyDailyGift have no fields and differ only by type.
	/// </summary>
	public class C2B_DailyGift : ProtocolBase<C2B_DailyGift>
	{
	}

	public class C2B_BuyDailyGift : ProtocolBase<C2B_BuyDailyGift>
	{
	}

	public class B2C_DailyGift : ProtocolBase<B2C_DailyGift>
	{
		public uint uResult;
		public DailyGiftData dailyGiftData = new DailyGiftData(); 
		public DB_ITEM_DATA item = new DB_ITEM_DATA();
	}

	public class B2M_DailyGift : ProtocolBase<B2M_DailyGift>
	{
		public long lAID;
		public DailyGiftData dailyGiftData = new DailyGiftData();
	}

	public class B2C_FreeGashaponTime : ProtocolBase<B2C_FreeGashaponTime>
	{
		/// <summary>
		/// Here the type is an int named CostType, while B2M_FreeGashaponTime names its int field
		/// type. Both start at 0.
		/// </summary>
		public int CostType = 0 ;
		public long lNextFreeTime = 0;
	}

	public class B2M_FreeGashaponTime : ProtocolBase<B2M_FreeGashaponTime>
	{
		public long lAID;
		public long lNextFreeTime;
        public int type = 0;
	}

    public class DB_FRIEND_DATA : ProtocolBase<DB_FRIEND_DATA>
    {
        /// <summary>
        /// DB_FRIEND_DATA is itself a message type. UpdateFriendData, Friend_Update and the invite,
        /// allow, refresh and delete messages below use it as an element or nested record.
        /// </summary>
        public long lUID;
        public long lAID;
        public long lFriendAID;
        public int nFlag;
        /// <summary>
        /// pName and pHeadPic start as string.Empty, so an unset name reads as empty rather than
        /// null.
        /// </summary>
        public string pName       = string.Empty;
        public long lLoginTime;
        public string pHeadPic    = string.Empty;
        public byte cHeadRank = 0;
    }
    public class FRIEND_RANDOM_DATA : ProtocolBase<FRIEND_RANDOM_DATA>
    {
        /// <summary>
        /// A subset of DB_FRIEND_DATA: the friend id, name, head picture and head rank, without the
        /// flag or login time.
        /// </summary>
        public long lFriendAID;
        public string pName = string.Empty;
        public string pHeadPic = string.Empty;
        public byte cHeadRank = 0;
    }
    public class Friend_Update : ProtocolBase<Friend_Update>
    {
        public long lAID;
        public DB_FRIEND_DATA updateFriend = new DB_FRIEND_DATA();
    }

     public class C2B_FriendNameSearch : ProtocolBase<C2B_FriendNameSearch>
     {

         /// <summary>
         /// The only field. B2M_FriendNameSearch adds an lAID to the same pName.
         /// </summary>
         public string pName = string.Empty;
     }

     public class B2M_FriendNameSearch : ProtocolBase<B2M_FriendNameSearch>
     {
         public long lAID;
         public string pName = string.Empty;
     }

     public class FriendNameSearch : ProtocolBase<FriendNameSearch>
     {
         public long lAID;
         public uint uResult;
         /// <summary>
         /// FriendNameSearch and Friend_Result below have identical fields: lAID, uResult and
         /// pName. They differ only by type.
         /// </summary>
         public string pName = string.Empty;
     }
     public class Friend_Result : ProtocolBase<Friend_Result>
     {
         public long lAID;
         public uint uResult;
         public string pName = string.Empty;
     }

     public class C2B_FriendInviteDelete : ProtocolBase<C2B_FriendInviteDelete>
     {
         public long lFriendAid;
         public string pName = string.Empty;
     }
     
     public class B2M_FriendInviteDelete : ProtocolBase<B2M_FriendInviteDelete>
     {
         /// <summary>
         /// A raw byte with no enum property. B2C_FriendInviteDelete carries the same cType beside
         /// the same record.
         /// </summary>
         public byte cType;
         public long lAid;
         public DB_FRIEND_DATA updateFriend = new DB_FRIEND_DATA();
     }

     public class B2C_FriendInviteDelete : ProtocolBase<B2C_FriendInviteDelete>
     {
         public byte cType;
         public DB_FRIEND_DATA updateFriend = new DB_FRIEND_DATA();
         public uint uResult;
     }

     public class C2B_FriendInviteAllow : ProtocolBase<C2B_FriendInviteAllow>
     {
         public long lFriendAid;
         public string pName = string.Empty;
     }

     public class B2M_FriendInviteAllow : ProtocolBase<B2M_FriendInviteAllow>
     {
         public long lAid;
         /// <summary>
         /// Two long ids, while the client request carries one id and a name.
         /// </summary>
         public long lFriendAid;
     }

     public class FriendInviteAllow : ProtocolBase<FriendInviteAllow>
     {
         public long lAid;
         public uint uResult;
         public DB_FRIEND_DATA updateFriend = new DB_FRIEND_DATA();
     }

     public class C2B_FriendRefresh : ProtocolBase<C2B_FriendRefresh>
     {
     }
     public class B2M_FriendRefresh : ProtocolBase<B2M_FriendRefresh>
     {
         public long lAid;
     }
     public class Friend_Refresh : ProtocolBase<Friend_Refresh>
     {
         public long lAid;
         /// <summary>
         /// Explicitly initialised to zero, beside an updateFriend array that starts empty.
         /// </summary>
         public long lRefreshLoginTime = 0;
         public DB_FRIEND_DATA[] updateFriend = new DB_FRIEND_DATA[0];
     }
     public class C2B_FriendDelete : ProtocolBase<C2B_FriendDelete>
     {
         public long lFriendAid;
     }

     public class B2M_FriendDelete : ProtocolBase<B2M_FriendDelete>
     {
         public long lAid;
         /// <summary>
         /// cType again, matched by the field of the same name in B2C_FriendDelete, which drops
         /// lAid.
         /// </summary>
         public byte cType;
         public DB_FRIEND_DATA updateFriend = new DB_FRIEND_DATA();
     }

     public class B2C_FriendDelete : ProtocolBase<B2C_FriendDelete>
     {
         public byte cType;
         public DB_FRIEND_DATA updateFriend = new DB_FRIEND_DATA();
     }
}
