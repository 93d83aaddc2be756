/*
 * Routes each received protocol object to a typed event, chosen by its numeric packet ID.
 * OnProtocolReceived is the single entry point. It drops a null protocol, switches on uPacketID,
 * casts the protocol with `as` to the type mapped to that ID, and raises the matching event. The
 * caller's sender object is passed through unchanged as the first argument. Other code subscribes
 * only to the events it needs: a known ID with no subscriber is ignored, while an ID with no case
 * is logged to the console and, if the sender is a CommunicationBase, that connection is
 * disconnected.
 */
using SYRIVO.CSBase;
using SYRIVO.Network.ProBase;
using SYRIVO.Network.Protocols;

namespace SYRIVO.Network
{
    /// <summary>
    /// Holds one public event per protocol type and no other state, so an instance is only a
    /// subscription table plus the dispatcher. The events are field-like, so only code inside this
    /// class can raise them. A derived class that overrides OnProtocolReceived can reach
    /// subscribers only by calling the base method. Subscribing the same handler twice makes it run
    /// twice per packet, and removing it once removes one of those copies, as ordinary delegate
    /// combination works.
    /// </summary>
    public class ProtocolReceived
    {
        /// <summary>
        /// Raised for ID 1136040190u. As with every event here, the first argument is the object
        /// the caller passed to OnProtocolReceived as e, not this instance. Handlers that need the
        /// connection must cast it themselves, as the default branch does with CommunicationBase.
        /// </summary>
        public event System.Action<object, DisConnect> OnDisConnectReceived;

        /// <summary>
        /// Raised for ID 3005192448u, and its counterpart OnM2C_CreateAccountReceived below for
        /// 1515360128u. The two carry different types under separate IDs, so a handler on one never
        /// sees packets meant for the other.
        /// </summary>
        public event System.Action<object, C2M_CreateAccount> OnC2M_CreateAccountReceived;

        public event System.Action<object, M2C_CreateAccount> OnM2C_CreateAccountReceived;

        /// <summary>
        /// The three BindAccount events are raised for 3787161534u (C2B_BindAccount), 829173750u
        /// (B2M_BindAccount) and 2095701461u (BindAccount). If the object's runtime type is not the
        /// event's type or derived from it, the handler gets null rather than the object.
        /// </summary>
        public event System.Action<object, C2B_BindAccount> OnC2B_BindAccountReceived;

        public event System.Action<object, B2M_BindAccount> OnB2M_BindAccountReceived;

        public event System.Action<object, BindAccount> OnBindAccountReceived;

        /// <summary>
        /// Raised for ID 1466249799u. It is a different event from OnDisConnectReceived,
        /// OnM2B_DisconnectClientReceived and OnB2C_DisconnectClientReceived, which each have their
        /// own ID, so subscribing to one of them does not catch the others.
        /// </summary>
        public event System.Action<object, B2M_ClientDisConnect> OnB2M_ClientDisConnectReceived;

        /// <summary>
        /// Raised for ID 3442152178u. This class only delivers the packet; anything done about it,
        /// such as closing a connection, is up to the subscriber.
        /// </summary>
        public event System.Action<object, MaxConnect> OnMaxConnectReceived;

        /// <summary>
        /// Raised for ID 3092780496u. It is separate from OnC2B_PingReceived, which is raised for
        /// 3309826290u, so a handler meant for both kinds of ping must subscribe to both events.
        /// </summary>
        public event System.Action<object, Ping> OnPingReceived;

        /// <summary>
        /// OnLogProtocolReceived is raised for 3116121857u and OnAtkLogProtocolReceived for
        /// 1556288296u. Each gets only packets carrying its own ID.
        /// </summary>
        public event System.Action<object, LogProtocol> OnLogProtocolReceived;

        public event System.Action<object, AtkLogProtocol> OnAtkLogProtocolReceived;

        /// <summary>
        /// Raised for ID 3251878462u. No state in this class is reset by it; the name describes the
        /// payload type only.
        /// </summary>
        public event System.Action<object, Reset> OnResetReceived;

        /// <summary>
        /// The Login family is split across eight events with distinct IDs: C2M_Login 256546152u,
        /// M2C_Login 1800447538u, B2M_Login 2185878968u, B2M_ReLogin 1625896799u, C2B_Login
        /// 691130947u, B2M_ClientLogin 1072946412u, B2C_ClientLogin 1459254869u and M2B_ClientLogin
        /// 205732352u.
        /// </summary>
        public event System.Action<object, C2M_Login> OnC2M_LoginReceived;

        public event System.Action<object, M2C_Login> OnM2C_LoginReceived;

        public event System.Action<object, B2M_Login> OnB2M_LoginReceived;

        public event System.Action<object, B2M_ReLogin> OnB2M_ReLoginReceived;

        public event System.Action<object, C2B_Login> OnC2B_LoginReceived;

        public event System.Action<object, B2M_ClientLogin> OnB2M_ClientLoginReceived;

        public event System.Action<object, B2C_ClientLogin> OnB2C_ClientLoginReceived;

        public event System.Action<object, M2B_ClientLogin> OnM2B_ClientLoginReceived;

        /// <summary>
        /// OnM2B_LoginSuccessReceived (178638488u) and OnM2B_ReLoginSuccessReceived (3580044606u)
        /// are separate events, so code that must react to both paths has to subscribe twice.
        /// </summary>
        public event System.Action<object, M2B_LoginSuccess> OnM2B_LoginSuccessReceived;

        public event System.Action<object, M2B_ReLoginSuccess> OnM2B_ReLoginSuccessReceived;

        /// <summary>
        /// Raised for ID 3829653879u, and OnB2C_DisconnectClientReceived below for 834552583u.
        /// Neither calls CommunicationBase.DisConnect itself; only the default branch of the switch
        /// does that, and only for unknown IDs.
        /// </summary>
        public event System.Action<object, M2B_DisconnectClient> OnM2B_DisconnectClientReceived;

        public event System.Action<object, B2C_DisconnectClient> OnB2C_DisconnectClientReceived;

        /// <summary>
        /// Raised for ID 4062544976u. It is distinct from OnUpdateDrawCardRecordReceived,
        /// OnSaveDrawRecordReceived and the RefreshDrawRecord events, each of which has its own ID.
        /// </summary>
        public event System.Action<object, DB_DRAWRECORD_DATA> OnDB_DRAWRECORD_DATAReceived;

        /// <summary>
        /// The battle events use four IDs: C2B_CreateBattle 2117364159u, B2C_CreateBattle
        /// 3874368833u, C2B_FinishBattle 3954857284u and B2C_FinishBattle 3464808815u.
        /// </summary>
        public event System.Action<object, C2B_CreateBattle> OnC2B_CreateBattleReceived;

        public event System.Action<object, B2C_CreateBattle> OnB2C_CreateBattleReceived;

        public event System.Action<object, C2B_FinishBattle> OnC2B_FinishBattleReceived;

        public event System.Action<object, B2C_FinishBattle> OnB2C_FinishBattleReceived;

        /// <summary>
        /// The DB_*_DATA events from here down to DB_GIFTBOX_DATA are each raised for exactly one
        /// ID, for example DB_ACCOUNT_DATA for 2927312007u and DB_POINT_DATA for 2484553721u. There
        /// is no shared event for the whole group, so each table needs its own subscription.
        /// </summary>
        public event System.Action<object, DB_ACCOUNT_DATA> OnDB_ACCOUNT_DATAReceived;

        public event System.Action<object, DB_POINT_DATA> OnDB_POINT_DATAReceived;

        /// <summary>
        /// Raised for ID 385320120u. It is distinct from DB_STAGE_RANK_DATA (1495175452u) and
        /// UPDATE_STAGE_RANK (1877107668u), even though the names overlap.
        /// </summary>
        public event System.Action<object, DB_STAGE_DATA> OnDB_STAGE_DATAReceived;

        public event System.Action<object, DB_EXCHANGE_DATA> OnDB_EXCHANGE_DATAReceived;

        public event System.Action<object, DB_QUEST_DATA> OnDB_QUEST_DATAReceived;

        public event System.Action<object, DB_ACTIVITY_DATA> OnDB_ACTIVITY_DATAReceived;

        /// <summary>
        /// Raised for ID 3702901911u, the DB_MECH_DATA case. The similarly named DB_MACHINE_DATA
        /// further down is raised for 778008374u, so the two are not interchangeable.
        /// </summary>
        public event System.Action<object, DB_MECH_DATA> OnDB_MECH_DATAReceived;

        /// <summary>
        /// The rank events use their own IDs: DB_RANK_DATA 2427970412u, DB_EQUIP_RANK_DATA
        /// 96348918u, DB_STAGE_RANK_DATA 1495175452u, UPDATE_EQUIP_RANK 2663707203u,
        /// UPDATE_STAGE_RANK 1877107668u and PlayerRank 602395643u.
        /// </summary>
        public event System.Action<object, DB_RANK_DATA> OnDB_RANK_DATAReceived;

        public event System.Action<object, DB_EQUIP_RANK_DATA> OnDB_EQUIP_RANK_DATAReceived;

        public event System.Action<object, DB_STAGE_RANK_DATA> OnDB_STAGE_RANK_DATAReceived;

        public event System.Action<object, UPDATE_EQUIP_RANK> OnUPDATE_EQUIP_RANKReceived;

        public event System.Action<object, UPDATE_STAGE_RANK> OnUPDATE_STAGE_RANKReceived;

        public event System.Action<object, PlayerRank> OnPlayerRankReceived;

        /// <summary>
        /// Raised for ID 204796349u. It is separate from OnUpdateGiftBoxDataReceived (1769991292u)
        /// and OnSaveGiftBoxReceived (1482732979u).
        /// </summary>
        public event System.Action<object, DB_GIFTBOX_DATA> OnDB_GIFTBOX_DATAReceived;

        /// <summary>
        /// BuyPoint is carried by four types, each under its own ID: C2B 2116981745u, B2M
        /// 408035365u, M2B 3654184952u and B2C 54972513u. A handler on one of these events sees
        /// only that direction's packets.
        /// </summary>
        public event System.Action<object, C2B_BuyPoint> OnC2B_BuyPointReceived;

        public event System.Action<object, B2M_BuyPoint> OnB2M_BuyPointReceived;

        public event System.Action<object, M2B_BuyPoint> OnM2B_BuyPointReceived;

        public event System.Action<object, B2C_BuyPoint> OnB2C_BuyPointReceived;

        /// <summary>
        /// InAppPurchase follows the same four-way split: C2B 190669551u, B2M 2735126206u, M2B
        /// 2353039665u and B2C 2038047037u. The argument is null if a packet's type does not match
        /// its ID.
        /// </summary>
        public event System.Action<object, C2B_InAppPurchase> OnC2B_InAppPurchaseReceived;

        public event System.Action<object, B2M_InAppPurchase> OnB2M_InAppPurchaseReceived;

        public event System.Action<object, M2B_InAppPurchase> OnM2B_InAppPurchaseReceived;

        public event System.Action<object, B2C_InAppPurchase> OnB2C_InAppPurchaseReceived;

        /// <summary>
        /// Raised for ID 3278030957u. Shop data also arrives through OnUpdateShopDataReceived
        /// (2872459644u) and OnSaveShopReceived (2522396530u), which are separate events.
        /// </summary>
        public event System.Action<object, DB_SHOP_DATA> OnDB_SHOP_DATAReceived;

        /// <summary>
        /// The block from DB_ITEM_DATA to DB_INVITE_RECORD maps one ID per event: 618317772u,
        /// 22162020u, 1883276278u, 1651037710u, 2851159000u, 778008374u, 3818820266u and
        /// 3741842714u, in declaration order.
        /// </summary>
        public event System.Action<object, DB_ITEM_DATA> OnDB_ITEM_DATAReceived;

        public event System.Action<object, DB_LOG_QUEST> OnDB_LOG_QUESTReceived;

        public event System.Action<object, DB_EQUIP_DATA> OnDB_EQUIP_DATAReceived;

        public event System.Action<object, DB_TEAM_DATA> OnDB_TEAM_DATAReceived;

        public event System.Action<object, DB_SOLDIER_DATA> OnDB_SOLDIER_DATAReceived;

        public event System.Action<object, DB_MACHINE_DATA> OnDB_MACHINE_DATAReceived;

        public event System.Action<object, DB_TECH_DATA> OnDB_TECH_DATAReceived;

        public event System.Action<object, DB_INVITE_RECORD> OnDB_INVITE_RECORDReceived;

        /// <summary>
        /// OnDB_SERVEROPEN_DATAReceived is raised for 1365744365u and
        /// OnM2B_UpdateServerOpenReceived for 1723819580u. Each carries its own type.
        /// </summary>
        public event System.Action<object, DB_SERVEROPEN_DATA> OnDB_SERVEROPEN_DATAReceived;

        public event System.Action<object, M2B_UpdateServerOpen> OnM2B_UpdateServerOpenReceived;

        /// <summary>
        /// OnDB_LOGIN_DATAReceived is raised for 700265375u and OnB2M_SaveLoginReceived for
        /// 952980121u.
        /// </summary>
        public event System.Action<object, DB_LOGIN_DATA> OnDB_LOGIN_DATAReceived;

        public event System.Action<object, B2M_SaveLogin> OnB2M_SaveLoginReceived;

        /// <summary>
        /// Raised for ID 2688279294u. It is distinct from OnUpdateFBFriendDataReceived
        /// (3018816082u) and from the DB_FRIEND_DATA event (1453590776u).
        /// </summary>
        public event System.Action<object, FBFRIEND_DATA> OnFBFRIEND_DATAReceived;

        /// <summary>
        /// ReConnect uses three IDs: C2B 1349001781u, B2C 52478841u and B2M 1461391678u. A
        /// reconnect handler therefore needs all the events it cares about, since none of them
        /// forwards to another.
        /// </summary>
        public event System.Action<object, C2B_ReConnect> OnC2B_ReConnectReceived;

        public event System.Action<object, B2C_ReConnect> OnB2C_ReConnectReceived;

        public event System.Action<object, B2M_ReConnect> OnB2M_ReConnectReceived;

        /// <summary>
        /// CreateRole uses four events with four IDs: C2B 348265332u, B2M 1319145021u, M2B
        /// 585990474u and B2C 2381276909u. The B2C event is declared further down than the others,
        /// but declaration order has no effect on dispatch.
        /// </summary>
        public event System.Action<object, C2B_CreateRole> OnC2B_CreateRoleReceived;

        public event System.Action<object, B2M_CreateRole> OnB2M_CreateRoleReceived;

        public event System.Action<object, M2B_CreateRole> OnM2B_CreateRoleReceived;

        /// <summary>
        /// OnC2B_SetMechReceived is raised for 365341192u and OnB2C_SetMechReceived for
        /// 2585428918u.
        /// </summary>
        public event System.Action<object, C2B_SetMech> OnC2B_SetMechReceived;

        public event System.Action<object, B2C_SetMech> OnB2C_SetMechReceived;

        /// <summary>
        /// The three client activity requests are raised for 2483096504u (UpdateDayLoginActivity),
        /// 1106141164u (ReceiveActivity) and 4207987960u (UpdateAllActivity). Only ReceiveActivity
        /// has a B2C counterpart event here, at 4031480749u.
        /// </summary>
        public event System.Action<object, C2B_UpdateDayLoginActivity> OnC2B_UpdateDayLoginActivityReceived;

        public event System.Action<object, C2B_ReceiveActivity> OnC2B_ReceiveActivityReceived;

        public event System.Action<object, C2B_UpdateAllActivity> OnC2B_UpdateAllActivityReceived;

        /// <summary>
        /// The sell, lock and gashapon requests map as follows: C2B_SellItem 3897782090u,
        /// C2B_SellEquip 2166653788u, C2B_LockEquip 2743174591u and C2B_Gashapon 1596516433u. Their
        /// B2C replies below have IDs of their own.
        /// </summary>
        public event System.Action<object, C2B_SellItem> OnC2B_SellItemReceived;

        public event System.Action<object, C2B_SellEquip> OnC2B_SellEquipReceived;

        public event System.Action<object, C2B_LockEquip> OnC2B_LockEquipReceived;

        public event System.Action<object, C2B_Gashapon> OnC2B_GashaponReceived;

        /// <summary>
        /// The replies here use separate IDs: B2C_Gashapon 1006522489u, B2C_SellItem 3093842095u,
        /// B2C_SellEquip 243175733u, B2C_ReceiveActivity 4031480749u and B2C_LockEquip 293303342u.
        /// </summary>
        public event System.Action<object, B2C_Gashapon> OnB2C_GashaponReceived;

        public event System.Action<object, B2C_SellItem> OnB2C_SellItemReceived;

        public event System.Action<object, B2C_SellEquip> OnB2C_SellEquipReceived;

        public event System.Action<object, B2C_ReceiveActivity> OnB2C_ReceiveActivityReceived;

        public event System.Action<object, B2C_LockEquip> OnB2C_LockEquipReceived;

        public event System.Action<object, B2C_CreateRole> OnB2C_CreateRoleReceived;

        /// <summary>
        /// Raised for ID 3506306432u. Like the rest, it is a single packet event: it carries
        /// whatever the LoadGameData object holds and triggers nothing else in this class.
        /// </summary>
        public event System.Action<object, LoadGameData> OnLoadGameDataReceived;

        /// <summary>
        /// The Update*Data events from here to OnUpdateAnnounceDataReceived each have one ID. For
        /// example, UpdateFBFriendData is 3018816082u, UpdateDrawCardRecord 3439447449u and
        /// UpdateMachineData 3282591240u.
        /// </summary>
        public event System.Action<object, UpdateFBFriendData> OnUpdateFBFriendDataReceived;

        public event System.Action<object, UpdateDrawCardRecord> OnUpdateDrawCardRecordReceived;

        public event System.Action<object, UpdateMachineData> OnUpdateMachineDataReceived;

        public event System.Action<object, UpdateShopData> OnUpdateShopDataReceived;

        public event System.Action<object, UpdateItemData> OnUpdateItemDataReceived;

        public event System.Action<object, UpdateStageData> OnUpdateStageDataReceived;

        public event System.Action<object, UpdateQuestData> OnUpdateQuestDataReceived;

        /// <summary>
        /// OnUpdateActivityDataReceived (1699027398u) and OnUpdateActivityData_ByTimeReceived
        /// (73950336u) are separate events. A packet of either kind reaches only the subscribers of
        /// its own event.
        /// </summary>
        public event System.Action<object, UpdateActivityData> OnUpdateActivityDataReceived;

        public event System.Action<object, UpdateActivityData_ByTime> OnUpdateActivityData_ByTimeReceived;

        public event System.Action<object, UpdateLogQuest> OnUpdateLogQuestReceived;

        public event System.Action<object, UpdateSoldierData> OnUpdateSoldierDataReceived;

        public event System.Action<object, UpdateEquipData> OnUpdateEquipDataReceived;

        public event System.Action<object, UpdateExchangeData> OnUpdateExchangeDataReceived;

        public event System.Action<object, UpdateTeamData> OnUpdateTeamDataReceived;

        public event System.Action<object, UpdateMechData> OnUpdateMechDataReceived;

        public event System.Action<object, UpdateGiftBoxData> OnUpdateGiftBoxDataReceived;

        public event System.Action<object, UpdateInviteRecordData> OnUpdateInviteRecordDataReceived;

        public event System.Action<object, UpdateTechData> OnUpdateTechDataReceived;

        /// <summary>
        /// The friend update events are raised for 2546356602u (UpdateFriendData) and 3748449074u
        /// (UpdateFriendRandomData). They are distinct from Friend_Update at 522303471u.
        /// </summary>
        public event System.Action<object, UpdateFriendData> OnUpdateFriendDataReceived;

        public event System.Action<object, UpdateFriendRandomData> OnUpdateFriendRandomDataReceived;

        /// <summary>
        /// Raised for ID 321588464u. Announcements also have a DB_ANNOUNCE_DATA event (1714129379u)
        /// and two AnnounceServer events, each with its own ID.
        /// </summary>
        public event System.Action<object, UpdateAnnounceData> OnUpdateAnnounceDataReceived;

        /// <summary>
        /// The quest request and reply pairs are FinishQuest 869544865u/3853886883u, DeleteQuest
        /// 2078730836u/3793454177u, CatchOrganizationQuest 1612037475u/71870634u and GiveUpQuest
        /// 2748488525u/3009491247u, each as C2B then B2C.
        /// </summary>
        public event System.Action<object, C2B_FinishQuest> OnC2B_FinishQuestReceived;

        public event System.Action<object, B2C_FinishQuest> OnB2C_FinishQuestReceived;

        public event System.Action<object, C2B_DeleteQuest> OnC2B_DeleteQuestReceived;

        public event System.Action<object, B2C_DeleteQuest> OnB2C_DeleteQuestReceived;

        /// <summary>
        /// The window flag pairs are ItemWndNewFlag 723927547u/500102876u and MechWndNewFlag
        /// 1882286546u/2359165421u, each as C2B then B2C.
        /// </summary>
        public event System.Action<object, C2B_UpdateItemWndNewFlag> OnC2B_UpdateItemWndNewFlagReceived;

        public event System.Action<object, B2C_UpdateItemWndNewFlag> OnB2C_UpdateItemWndNewFlagReceived;

        public event System.Action<object, C2B_UpdateMechWndNewFlag> OnC2B_UpdateMechWndNewFlagReceived;

        public event System.Action<object, B2C_UpdateMechWndNewFlag> OnB2C_UpdateMechWndNewFlagReceived;

        public event System.Action<object, C2B_CatchOrganizationQuest> OnC2B_CatchOrganizationQuestReceived;

        public event System.Action<object, B2C_CatchOrganizationQuest> OnB2C_CatchOrganizationQuestReceived;

        public event System.Action<object, C2B_GiveUpQuest> OnC2B_GiveUpQuestReceived;

        public event System.Action<object, B2C_GiveUpQuest> OnB2C_GiveUpQuestReceived;

        /// <summary>
        /// Raised for ID 484531418u. It has no C2B request counterpart among these events.
        /// </summary>
        public event System.Action<object, B2C_UpdateActivity> OnB2C_UpdateActivityReceived;

        /// <summary>
        /// The Save* events from here through OnSaveTechReceived each have their own ID. For
        /// example, SaveInviteRecord is 213213991u, SaveDrawRecord 250341847u, SaveMech 1043760265u
        /// and SaveTeam 1004366732u.
        /// </summary>
        public event System.Action<object, SaveInviteRecord> OnSaveInviteRecordReceived;

        public event System.Action<object, SaveDrawRecord> OnSaveDrawRecordReceived;

        public event System.Action<object, SaveMech> OnSaveMechReceived;

        public event System.Action<object, SaveTeam> OnSaveTeamReceived;

        /// <summary>
        /// OnC2B_SetTeamReceived is raised for 500046575u and OnB2C_SetTeamReceived for
        /// 2662337766u.
        /// </summary>
        public event System.Action<object, C2B_SetTeam> OnC2B_SetTeamReceived;

        public event System.Action<object, B2C_SetTeam> OnB2C_SetTeamReceived;

        /// <summary>
        /// The rank score updates are raised for 924509866u (equip) and 1151872322u (stage). These
        /// are different IDs from the UPDATE_*_RANK events above.
        /// </summary>
        public event System.Action<object, B2M_EquipRankScoreUpdate> OnB2M_EquipRankScoreUpdateReceived;

        public event System.Action<object, B2M_StageRankScoreUpdate> OnB2M_StageRankScoreUpdateReceived;

        /// <summary>
        /// This block continues the Save* series: SaveEquip 2519509665u, SaveMachine 971335504u,
        /// SaveShop 2522396530u, SaveStage 2175475826u, SaveExchange 801581761u, SaveItem
        /// 506215420u and SaveSoldier 2441384123u.
        /// </summary>
        public event System.Action<object, SaveEquip> OnSaveEquipReceived;

        public event System.Action<object, SaveMachine> OnSaveMachineReceived;

        public event System.Action<object, SaveShop> OnSaveShopReceived;

        public event System.Action<object, SaveStage> OnSaveStageReceived;

        public event System.Action<object, SaveExchange> OnSaveExchangeReceived;

        public event System.Action<object, SaveItem> OnSaveItemReceived;

        public event System.Action<object, SaveSoldier> OnSaveSoldierReceived;

        public event System.Action<object, SaveActivity> OnSaveActivityReceived;

        public event System.Action<object, SaveQuest> OnSaveQuestReceived;

        public event System.Action<object, SaveLogQuest> OnSaveLogQuestReceived;

        /// <summary>
        /// OnSaveAPReceived (3041562823u) and OnB2M_SaveApReceived (828042607u) differ only in
        /// prefix and capitalisation but are separate events with separate IDs.
        /// </summary>
        public event System.Action<object, SaveAP> OnSaveAPReceived;

        public event System.Action<object, SaveGiftBox> OnSaveGiftBoxReceived;

        public event System.Action<object, SaveTech> OnSaveTechReceived;

        public event System.Action<object, B2M_SaveAp> OnB2M_SaveApReceived;

        /// <summary>
        /// OnC2B_TrainReceived is raised for 823158732u and OnB2C_TrainReceived for 437071417u.
        /// </summary>
        public event System.Action<object, C2B_Train> OnC2B_TrainReceived;

        public event System.Action<object, B2C_Train> OnB2C_TrainReceived;

        /// <summary>
        /// The manufacture events map as follows: CancelManufacture 1653336968u/2774439403u,
        /// GetManufactureItem 532365503u/1771537860u, and ManufactureItem 4250373519u for C2B with
        /// 3457242341u for the B2C reply declared further down.
        /// </summary>
        public event System.Action<object, C2B_CancelManufacture> OnC2B_CancelManufactureReceived;

        public event System.Action<object, B2C_CancelManufacture> OnB2C_CancelManufactureReceived;

        public event System.Action<object, C2B_GetManufactureItem> OnC2B_GetManufactureItemReceived;

        public event System.Action<object, B2C_GetManufactureItem> OnB2C_GetManufactureItemReceived;

        public event System.Action<object, C2B_ManufactureItem> OnC2B_ManufactureItemReceived;

        /// <summary>
        /// The unlock pairs are ComposeUnlock 814948513u/2070215585u, TechUnlock
        /// 2188089355u/2487062449u and MakeUnlock 4093258342u/1845772143u, each as C2B then B2C.
        /// </summary>
        public event System.Action<object, C2B_ComposeUnlock> OnC2B_ComposeUnlockReceived;

        public event System.Action<object, B2C_ComposeUnlock> OnB2C_ComposeUnlockReceived;

        public event System.Action<object, C2B_TechUnlock> OnC2B_TechUnlockReceived;

        public event System.Action<object, B2C_TechUnlock> OnB2C_TechUnlockReceived;

        public event System.Action<object, C2B_MakeUnlock> OnC2B_MakeUnlockReceived;

        public event System.Action<object, B2C_MakeUnlock> OnB2C_MakeUnlockReceived;

        public event System.Action<object, B2C_ManufactureItem> OnB2C_ManufactureItemReceived;

        /// <summary>
        /// The B2M resource changes are raised for 2727867310u (Steel), 1285541219u (Medal) and
        /// 3662395154u (TechPoint). The matching Update* events below use 2504257569u, 1574975530u
        /// and 2903197037u.
        /// </summary>
        public event System.Action<object, B2M_ChangeSteel> OnB2M_ChangeSteelReceived;

        public event System.Action<object, B2M_ChangeMedal> OnB2M_ChangeMedalReceived;

        public event System.Action<object, B2M_ChangeTechPoint> OnB2M_ChangeTechPointReceived;

        public event System.Action<object, UpdateSteel> OnUpdateSteelReceived;

        public event System.Action<object, UpdateMedal> OnUpdateMedalReceived;

        public event System.Action<object, UpdateTechPoint> OnUpdateTechPointReceived;

        /// <summary>
        /// The draw record pairs are RefreshDrawRecord 774796743u/2836561630u, Draw
        /// 1857078727u/1958030577u and PointRefreshDrawRecord 1283771166u/4117564100u, each as C2B
        /// then B2C.
        /// </summary>
        public event System.Action<object, C2B_RefreshDrawRecord> OnC2B_RefreshDrawRecordReceived;

        public event System.Action<object, B2C_RefreshDrawRecord> OnB2C_RefreshDrawRecordReceived;

        public event System.Action<object, C2B_Draw> OnC2B_DrawReceived;

        public event System.Action<object, B2C_Draw> OnB2C_DrawReceived;

        public event System.Action<object, C2B_PointRefreshDrawRecord> OnC2B_PointRefreshDrawRecordReceived;

        public event System.Action<object, B2C_PointRefreshDrawRecord> OnB2C_PointRefreshDrawRecordReceived;

        /// <summary>
        /// OnC2B_GetGiftReceived is raised for 2434323100u and OnB2C_GetGiftReceived for
        /// 947978561u. These are separate from the online, daily, friend and rank gift events.
        /// </summary>
        public event System.Action<object, C2B_GetGift> OnC2B_GetGiftReceived;

        public event System.Action<object, B2C_GetGift> OnB2C_GetGiftReceived;

        /// <summary>
        /// OnC2B_UpgradeTechReceived is raised for 2622268298u and OnB2C_UpgradeTechReceived for
        /// 2019624476u.
        /// </summary>
        public event System.Action<object, C2B_UpgradeTech> OnC2B_UpgradeTechReceived;

        public event System.Action<object, B2C_UpgradeTech> OnB2C_UpgradeTechReceived;

        /// <summary>
        /// BuyShop uses B2M 1417812939u, M2B 2872600761u, C2B 1223963378u and B2C 720549545u.
        /// AddFreePoint uses B2M 1683159226u, M2B 1419192103u and B2C 303673530u, with no C2B
        /// event.
        /// </summary>
        public event System.Action<object, B2M_BuyShop> OnB2M_BuyShopReceived;

        public event System.Action<object, B2M_AddFreePoint> OnB2M_AddFreePointReceived;

        public event System.Action<object, M2B_BuyShop> OnM2B_BuyShopReceived;

        public event System.Action<object, M2B_AddFreePoint> OnM2B_AddFreePointReceived;

        public event System.Action<object, B2C_AddFreePoint> OnB2C_AddFreePointReceived;

        public event System.Action<object, C2B_BuyShop> OnC2B_BuyShopReceived;

        public event System.Action<object, B2C_BuyShop> OnB2C_BuyShopReceived;

        /// <summary>
        /// MakeItemSpeedUp is raised for 3197671384u (C2B) and 794779255u (B2C). InviteFBFriend
        /// below is raised for 2798855348u and 407822058u.
        /// </summary>
        public event System.Action<object, C2B_MakeItemSpeedUp> OnC2B_MakeItemSpeedUpReceived;

        public event System.Action<object, B2C_MakeItemSpeedUp> OnB2C_MakeItemSpeedUpReceived;

        public event System.Action<object, C2B_InviteFBFriend> OnC2B_InviteFBFriendReceived;

        public event System.Action<object, B2C_InviteFBFriend> OnB2C_InviteFBFriendReceived;

        /// <summary>
        /// Raised for ID 4072185136u. No B2C reply event is declared for it in this class.
        /// </summary>
        public event System.Action<object, C2B_UpdateItemWndObjs> OnC2B_UpdateItemWndObjsReceived;

        /// <summary>
        /// Raised for ID 1399229287u. It is a different event from SaveInviteRecord (213213991u).
        /// </summary>
        public event System.Action<object, SaveInviteNum> OnSaveInviteNumReceived;

        /// <summary>
        /// BodyTransform is raised for 1019610366u (C2B) and 1794553533u (B2C).
        /// </summary>
        public event System.Action<object, C2B_BodyTransform> OnC2B_BodyTransformReceived;

        public event System.Action<object, B2C_BodyTransform> OnB2C_BodyTransformReceived;

        /// <summary>
        /// Online gift packets use four IDs: OnlineGiftData 1424323176u, C2B 1948039637u, B2M
        /// 730575675u and B2C 1386986462u.
        /// </summary>
        public event System.Action<object, OnlineGiftData> OnOnlineGiftDataReceived;

        public event System.Action<object, C2B_OnlineGift> OnC2B_OnlineGiftReceived;

        public event System.Action<object, B2M_OnlineGift> OnB2M_OnlineGiftReceived;

        public event System.Action<object, B2C_OnlineGift> OnB2C_OnlineGiftReceived;

        /// <summary>
        /// Compose is raised for 1103048476u/3430226423u and ExchangeItem for
        /// 3996279528u/2808030385u, each as C2B then B2C.
        /// </summary>
        public event System.Action<object, C2B_Compose> OnC2B_ComposeReceived;

        public event System.Action<object, B2C_Compose> OnB2C_ComposeReceived;

        public event System.Action<object, C2B_ExchangeItem> OnC2B_ExchangeItemReceived;

        public event System.Action<object, B2C_ExchangeItem> OnB2C_ExchangeItemReceived;

        /// <summary>
        /// Daily gift packets use DailyGiftData 2354168998u, C2B_DailyGift 109968303u,
        /// C2B_BuyDailyGift 3264258074u, B2C 2937194191u and B2M 543609604u. Two separate C2B
        /// events feed the same feature.
        /// </summary>
        public event System.Action<object, DailyGiftData> OnDailyGiftDataReceived;

        public event System.Action<object, C2B_DailyGift> OnC2B_DailyGiftReceived;

        public event System.Action<object, C2B_BuyDailyGift> OnC2B_BuyDailyGiftReceived;

        public event System.Action<object, B2C_DailyGift> OnB2C_DailyGiftReceived;

        public event System.Action<object, B2M_DailyGift> OnB2M_DailyGiftReceived;

        /// <summary>
        /// FreeGashaponTime is raised for 42132731u (B2C) and 873987266u (B2M).
        /// </summary>
        public event System.Action<object, B2C_FreeGashaponTime> OnB2C_FreeGashaponTimeReceived;

        public event System.Action<object, B2M_FreeGashaponTime> OnB2M_FreeGashaponTimeReceived;

        /// <summary>
        /// The friend events from here down are many small families, each member with its own ID.
        /// For example, DB_FRIEND_DATA is 1453590776u, FRIEND_RANDOM_DATA 2064389862u and
        /// Friend_Update 522303471u.
        /// </summary>
        public event System.Action<object, DB_FRIEND_DATA> OnDB_FRIEND_DATAReceived;

        public event System.Action<object, FRIEND_RANDOM_DATA> OnFRIEND_RANDOM_DATAReceived;

        public event System.Action<object, Friend_Update> OnFriend_UpdateReceived;

        /// <summary>
        /// Name search maps to C2B 2479915939u, B2M 3091281053u and FriendNameSearch 704996288u.
        /// Friend_Result, at 2783756086u, is a separate event.
        /// </summary>
        public event System.Action<object, C2B_FriendNameSearch> OnC2B_FriendNameSearchReceived;

        public event System.Action<object, B2M_FriendNameSearch> OnB2M_FriendNameSearchReceived;

        public event System.Action<object, FriendNameSearch> OnFriendNameSearchReceived;

        public event System.Action<object, Friend_Result> OnFriend_ResultReceived;

        /// <summary>
        /// Invite delete maps to C2B 2765041641u, B2M 1417486061u and B2C 2587978270u. Invite allow
        /// maps to C2B 3752775915u, B2M 1299339634u and FriendInviteAllow 2039252347u.
        /// </summary>
        public event System.Action<object, C2B_FriendInviteDelete> OnC2B_FriendInviteDeleteReceived;

        public event System.Action<object, B2M_FriendInviteDelete> OnB2M_FriendInviteDeleteReceived;

        public event System.Action<object, B2C_FriendInviteDelete> OnB2C_FriendInviteDeleteReceived;

        public event System.Action<object, C2B_FriendInviteAllow> OnC2B_FriendInviteAllowReceived;

        public event System.Action<object, B2M_FriendInviteAllow> OnB2M_FriendInviteAllowReceived;

        public event System.Action<object, FriendInviteAllow> OnFriendInviteAllowReceived;

        /// <summary>
        /// Friend refresh maps to C2B 2338121320u, B2M 3139715381u and Friend_Refresh 3201303337u.
        /// </summary>
        public event System.Action<object, C2B_FriendRefresh> OnC2B_FriendRefreshReceived;

        public event System.Action<object, B2M_FriendRefresh> OnB2M_FriendRefreshReceived;

        public event System.Action<object, Friend_Refresh> OnFriend_RefreshReceived;

        /// <summary>
        /// Friend delete has four events: C2B 3224434480u, B2M 2043166389u, B2C 2955933846u and
        /// FriendDelete 3697367016u.
        /// </summary>
        public event System.Action<object, C2B_FriendDelete> OnC2B_FriendDeleteReceived;

        public event System.Action<object, B2M_FriendDelete> OnB2M_FriendDeleteReceived;

        public event System.Action<object, B2C_FriendDelete> OnB2C_FriendDeleteReceived;

        public event System.Action<object, FriendDelete> OnFriendDeleteReceived;

        /// <summary>
        /// Friend gifts map as follows: GiftSend C2B 1935225957u, B2M 2918403550u, B2C 3840681095u;
        /// GiftGet C2B 859378812u, B2C 2449218910u, B2M 3376163436u; GiftAuto C2B 1494546458u, B2C
        /// 3843873856u, B2M 3379187345u.
        /// </summary>
        public event System.Action<object, C2B_FriendGiftSend> OnC2B_FriendGiftSendReceived;

        public event System.Action<object, B2M_FriendGiftSend> OnB2M_FriendGiftSendReceived;

        public event System.Action<object, B2C_FriendGiftSend> OnB2C_FriendGiftSendReceived;

        public event System.Action<object, C2B_FriendGiftGet> OnC2B_FriendGiftGetReceived;

        public event System.Action<object, B2C_FriendGiftGet> OnB2C_FriendGiftGetReceived;

        public event System.Action<object, B2M_FriendGiftGet> OnB2M_FriendGiftGetReceived;

        public event System.Action<object, C2B_FriendGiftAuto> OnC2B_FriendGiftAutoReceived;

        public event System.Action<object, B2C_FriendGiftAuto> OnB2C_FriendGiftAutoReceived;

        public event System.Action<object, B2M_FriendGiftAuto> OnB2M_FriendGiftAutoReceived;

        /// <summary>
        /// Raised for ID 2832041770u. It is separate from DB_FRIEND_DATA (1453590776u).
        /// </summary>
        public event System.Action<object, DB_FRIEND_INFO> OnDB_FRIEND_INFOReceived;

        /// <summary>
        /// Random friend packets map as follows: refresh C2B 2200330495u, B2M 3879587096u;
        /// FriendRandomData_Refresh 3916005310u and _Remove 2245897725u; invite C2B 799939607u, B2M
        /// 2473495183u and FriendRandomInvite 1134398647u.
        /// </summary>
        public event System.Action<object, C2B_FriendRandomRefresh> OnC2B_FriendRandomRefreshReceived;

        public event System.Action<object, B2M_FriendRandomRefresh> OnB2M_FriendRandomRefreshReceived;

        public event System.Action<object, FriendRandomData_Refresh> OnFriendRandomData_RefreshReceived;

        public event System.Action<object, FriendRandomData_Remove> OnFriendRandomData_RemoveReceived;

        public event System.Action<object, C2B_FriendRandomInvite> OnC2B_FriendRandomInviteReceived;

        public event System.Action<object, B2M_FriendRandomInvite> OnB2M_FriendRandomInviteReceived;

        public event System.Action<object, FriendRandomInvite> OnFriendRandomInviteReceived;

        /// <summary>
        /// The item and level-up pairs are UseItem 770898230u/3720169280u, LvUpMech
        /// 3673634572u/2415014368u and SoldierRankLvUp 1706177340u/3018410728u, each as C2B then
        /// B2C.
        /// </summary>
        public event System.Action<object, C2B_UseItem> OnC2B_UseItemReceived;

        public event System.Action<object, B2C_UseItem> OnB2C_UseItemReceived;

        public event System.Action<object, C2B_LvUpMech> OnC2B_LvUpMechReceived;

        public event System.Action<object, B2C_LvUpMech> OnB2C_LvUpMechReceived;

        public event System.Action<object, C2B_SoldierRankLvUp> OnC2B_SoldierRankLvUpReceived;

        public event System.Action<object, B2C_SoldierRankLvUp> OnB2C_SoldierRankLvUpReceived;

        /// <summary>
        /// Raised for ID 2229675770u. BuySoldier below is raised for 1804132878u (C2B) and
        /// 3984656521u (B2C).
        /// </summary>
        public event System.Action<object, BattleRecord> OnBattleRecordReceived;

        public event System.Action<object, C2B_BuySoldier> OnC2B_BuySoldierReceived;

        public event System.Action<object, B2C_BuySoldier> OnB2C_BuySoldierReceived;

        /// <summary>
        /// SaveAccountFlag is raised for 563084163u (B2M) and 1492795257u (B2C).
        /// </summary>
        public event System.Action<object, B2M_SaveAccountFlag> OnB2M_SaveAccountFlagReceived;

        public event System.Action<object, B2C_SaveAccountFlag> OnB2C_SaveAccountFlagReceived;

        /// <summary>
        /// BeginerSkip uses C2B 1767994697u, B2C 1608645598u and B2M 1867025877u. ChangeHeadPic
        /// uses C2B 1770716968u, B2C 1256363191u and B2M 231608051u.
        /// </summary>
        public event System.Action<object, C2B_BeginerSkip> OnC2B_BeginerSkipReceived;

        public event System.Action<object, B2C_BeginerSkip> OnB2C_BeginerSkipReceived;

        public event System.Action<object, B2M_BeginerSkip> OnB2M_BeginerSkipReceived;

        public event System.Action<object, C2B_ChangeHeadPic> OnC2B_ChangeHeadPicReceived;

        public event System.Action<object, B2C_ChangeHeadPic> OnB2C_ChangeHeadPicReceived;

        public event System.Action<object, B2M_ChangeHeadPic> OnB2M_ChangeHeadPicReceived;

        /// <summary>
        /// Serial number packets use six IDs: DB_SerialNumber 126710084u, DB_SerialNumberUsed
        /// 2203012809u, C2B 2364864098u, B2M 1590027745u, B2C 2717381660u and SerialNumber_Update
        /// 1434675614u.
        /// </summary>
        public event System.Action<object, DB_SerialNumber> OnDB_SerialNumberReceived;

        public event System.Action<object, DB_SerialNumberUsed> OnDB_SerialNumberUsedReceived;

        public event System.Action<object, C2B_SerialNumber> OnC2B_SerialNumberReceived;

        public event System.Action<object, B2M_SerialNumber> OnB2M_SerialNumberReceived;

        public event System.Action<object, B2C_SerialNumber> OnB2C_SerialNumberReceived;

        public event System.Action<object, SerialNumber_Update> OnSerialNumber_UpdateReceived;

        /// <summary>
        /// Raised for ID 1875172871u. The send-gift events below use DB_SEND_GIFT_DATA 2183651094u,
        /// M2B_SendGiftTarget 533979009u, M2B_SendGiftServer 2441138254u and B2C_SendGift
        /// 3898339455u.
        /// </summary>
        public event System.Action<object, RankGift> OnRankGiftReceived;

        public event System.Action<object, DB_SEND_GIFT_DATA> OnDB_SEND_GIFT_DATAReceived;

        public event System.Action<object, M2B_SendGiftTarget> OnM2B_SendGiftTargetReceived;

        public event System.Action<object, M2B_SendGiftServer> OnM2B_SendGiftServerReceived;

        public event System.Action<object, B2C_SendGift> OnB2C_SendGiftReceived;

        /// <summary>
        /// Announcement packets are raised for DB_ANNOUNCE_DATA 1714129379u, M2B_AnnounceServer
        /// 671429581u and B2C_AnnounceServer 589568294u.
        /// </summary>
        public event System.Action<object, DB_ANNOUNCE_DATA> OnDB_ANNOUNCE_DATAReceived;

        public event System.Action<object, M2B_AnnounceServer> OnM2B_AnnounceServerReceived;

        public event System.Action<object, B2C_AnnounceServer> OnB2C_AnnounceServerReceived;

        /// <summary>
        /// Raised for ID 3309826290u, a different ID from the plain Ping event, so the two do not
        /// share subscribers.
        /// </summary>
        public event System.Action<object, C2B_Ping> OnC2B_PingReceived;

        /// <summary>
        /// OnC2B2M_AskRankReceived is raised for 2417736662u and OnUpdate_AllGame_DATAReceived for
        /// 1060357935u.
        /// </summary>
        public event System.Action<object, C2B2M_AskRank> OnC2B2M_AskRankReceived;

        public event System.Action<object, Update_AllGame_DATA> OnUpdate_AllGame_DATAReceived;

        /// <summary>
        /// The ask-auth packets map as follows: C2B 4024681729u, B2M 2338255710u, the Return_ type
        /// 526524424u and the _DATA type 23247617u.
        /// </summary>
        public event System.Action<object, C2B_MyCardAskAuth> OnC2B_MyCardAskAuthReceived;

        public event System.Action<object, B2M_MyCardAskAuth> OnB2M_MyCardAskAuthReceived;

        public event System.Action<object, Return_MyCardAskAuth> OnReturn_MyCardAskAuthReceived;

        public event System.Action<object, MYCARD_AskAuth_DATA> OnMYCARD_AskAuth_DATAReceived;

        /// <summary>
        /// The trade-query packets map as follows: C2B 726408146u, B2M 319421269u, the Return_ type
        /// 2479615488u and the _DATA type 3377335165u.
        /// </summary>
        public event System.Action<object, C2B_MyCardTradeQuery> OnC2B_MyCardTradeQueryReceived;

        public event System.Action<object, B2M_MyCardTradeQuery> OnB2M_MyCardTradeQueryReceived;

        public event System.Action<object, Return_MyCardTradeQuery> OnReturn_MyCardTradeQueryReceived;

        public event System.Action<object, MYCARD_TradeQuery_DATA> OnMYCARD_TradeQuery_DATAReceived;

        /// <summary>
        /// The payment-confirm data is raised for 2057939945u and the web payment return for
        /// 1442505623u. These are the last two cases before the default branch.
        /// </summary>
        public event System.Action<object, MYCARD_PaymentConfirm_DATA> OnMYCARD_PaymentConfirm_DATAReceived;

        public event System.Action<object, Return_MyCardWebPayment> OnReturn_MyCardWebPaymentReceived;

        /// <summary>
        /// Only uPacketID selects the event; r's runtime type is never checked against it. When the
        /// ID and the object disagree, the `as` cast yields null and subscribers receive null as
        /// the second argument instead of an exception. The method is virtual, so a subclass can
        /// intercept packets, but an override that does not call base stops every event here from
        /// firing. Handler exceptions are not caught: they propagate to the caller, and in a
        /// multicast event the handlers after the one that threw do not run.
        /// </summary>
        public virtual void OnProtocolReceived(object e, uint uPacketID, ProtocolBase r)
        {
            // A null protocol returns here, before the switch. It never raises an event and never
            // reaches the default branch's disconnect, whatever its ID; for example, (conn, 9u,
            // null) does nothing at all.
            if (r == null)
            {
                return;
            }
            // The case labels are uint constants, and a duplicate label would not compile, so each
            // ID selects at most one case. Every case ends in break, so one branch runs per call.
            // For example, (conn, 3092780496u, p) with p a Ping raises OnPingReceived(conn, p),
            // and nothing else runs.
            switch (uPacketID)
            {
                case 1136040190u:
                    // The null check and the raise read the event field separately, so the raise
                    // calls whatever is subscribed at that moment; if the last handler is removed
                    // in between, the raise throws NullReferenceException.
                    if (OnDisConnectReceived != null)
                    {
                        OnDisConnectReceived(e, r as DisConnect);
                    }
                    break;
                // Each case has the same shape: test the event, then invoke it with e and r cast
                // to that event's type. The compiler rejects a cast type the event cannot accept,
                // but it does not check that the ID is the right one for the event. When adding a
                // protocol, the ID must be checked by hand.
                case 3005192448u:
                    if (OnC2M_CreateAccountReceived != null)
                    {
                        OnC2M_CreateAccountReceived(e, r as C2M_CreateAccount);
                    }
                    break;
                // If r here is not an M2C_CreateAccount or derived from it, the cast gives null
                // and the handler is still invoked. Handlers therefore need their own null check
                // on the second argument.
                case 1515360128u:
                    if (OnM2C_CreateAccountReceived != null)
                    {
                        OnM2C_CreateAccountReceived(e, r as M2C_CreateAccount);
                    }
                    break;
                case 3787161534u:
                    if (OnC2B_BindAccountReceived != null)
                    {
                        OnC2B_BindAccountReceived(e, r as C2B_BindAccount);
                    }
                    break;
                // As in every case, an ID with no subscribed handler just breaks out of the
                // switch. That is unlike an unknown ID: nothing is logged and the connection stays
                // open.
                case 829173750u:
                    if (OnB2M_BindAccountReceived != null)
                    {
                        OnB2M_BindAccountReceived(e, r as B2M_BindAccount);
                    }
                    break;
                case 2095701461u:
                    if (OnBindAccountReceived != null)
                    {
                        OnBindAccountReceived(e, r as BindAccount);
                    }
                    break;
                case 1466249799u:
                    if (OnB2M_ClientDisConnectReceived != null)
                    {
                        OnB2M_ClientDisConnectReceived(e, r as B2M_ClientDisConnect);
                    }
                    break;
                // The dispatcher treats this ID like any other. Closing a connection in response
                // is left to subscribers, since the only disconnect in this method is in the
                // default branch.
                case 3442152178u:
                    if (OnMaxConnectReceived != null)
                    {
                        OnMaxConnectReceived(e, r as MaxConnect);
                    }
                    break;
                // Example: with r a Ping and two handlers subscribed in the order A then B, A runs
                // first, then B. If A throws, B is skipped and the exception leaves
                // OnProtocolReceived.
                case 3092780496u:
                    if (OnPingReceived != null)
                    {
                        OnPingReceived(e, r as Ping);
                    }
                    break;
                case 3116121857u:
                    if (OnLogProtocolReceived != null)
                    {
                        OnLogProtocolReceived(e, r as LogProtocol);
                    }
                    break;
                case 1556288296u:
                    if (OnAtkLogProtocolReceived != null)
                    {
                        OnAtkLogProtocolReceived(e, r as AtkLogProtocol);
                    }
                    break;
                case 3251878462u:
                    if (OnResetReceived != null)
                    {
                        OnResetReceived(e, r as Reset);
                    }
                    break;
                // Login packets from different directions land in different cases. A handler
                // attached to OnC2M_LoginReceived never sees an M2C_Login, even though both are
                // login types.
                case 256546152u:
                    if (OnC2M_LoginReceived != null)
                    {
                        OnC2M_LoginReceived(e, r as C2M_Login);
                    }
                    break;
                case 1800447538u:
                    if (OnM2C_LoginReceived != null)
                    {
                        OnM2C_LoginReceived(e, r as M2C_Login);
                    }
                    break;
                case 2185878968u:
                    if (OnB2M_LoginReceived != null)
                    {
                        OnB2M_LoginReceived(e, r as B2M_Login);
                    }
                    break;
                case 1625896799u:
                    if (OnB2M_ReLoginReceived != null)
                    {
                        OnB2M_ReLoginReceived(e, r as B2M_ReLogin);
                    }
                    break;
                case 691130947u:
                    if (OnC2B_LoginReceived != null)
                    {
                        OnC2B_LoginReceived(e, r as C2B_Login);
                    }
                    break;
                case 1072946412u:
                    if (OnB2M_ClientLoginReceived != null)
                    {
                        OnB2M_ClientLoginReceived(e, r as B2M_ClientLogin);
                    }
                    break;
                case 1459254869u:
                    if (OnB2C_ClientLoginReceived != null)
                    {
                        OnB2C_ClientLoginReceived(e, r as B2C_ClientLogin);
                    }
                    break;
                case 205732352u:
                    if (OnM2B_ClientLoginReceived != null)
                    {
                        OnM2B_ClientLoginReceived(e, r as M2B_ClientLogin);
                    }
                    break;
                case 178638488u:
                    if (OnM2B_LoginSuccessReceived != null)
                    {
                        OnM2B_LoginSuccessReceived(e, r as M2B_LoginSuccess);
                    }
                    break;
                case 3580044606u:
                    if (OnM2B_ReLoginSuccessReceived != null)
                    {
                        OnM2B_ReLoginSuccessReceived(e, r as M2B_ReLoginSuccess);
                    }
                    break;
                case 3829653879u:
                    if (OnM2B_DisconnectClientReceived != null)
                    {
                        OnM2B_DisconnectClientReceived(e, r as M2B_DisconnectClient);
                    }
                    break;
                // This only notifies subscribers; it does not call CommunicationBase.DisConnect on
                // e. Any actual disconnect must be done by a handler.
                case 834552583u:
                    if (OnB2C_DisconnectClientReceived != null)
                    {
                        OnB2C_DisconnectClientReceived(e, r as B2C_DisconnectClient);
                    }
                    break;
                case 4062544976u:
                    if (OnDB_DRAWRECORD_DATAReceived != null)
                    {
                        OnDB_DRAWRECORD_DATAReceived(e, r as DB_DRAWRECORD_DATA);
                    }
                    break;
                case 2117364159u:
                    if (OnC2B_CreateBattleReceived != null)
                    {
                        OnC2B_CreateBattleReceived(e, r as C2B_CreateBattle);
                    }
                    break;
                case 3874368833u:
                    if (OnB2C_CreateBattleReceived != null)
                    {
                        OnB2C_CreateBattleReceived(e, r as B2C_CreateBattle);
                    }
                    break;
                case 3954857284u:
                    if (OnC2B_FinishBattleReceived != null)
                    {
                        OnC2B_FinishBattleReceived(e, r as C2B_FinishBattle);
                    }
                    break;
                case 3464808815u:
                    if (OnB2C_FinishBattleReceived != null)
                    {
                        OnB2C_FinishBattleReceived(e, r as B2C_FinishBattle);
                    }
                    break;
                // The DB_*_DATA cases that follow raise one event each. Nothing in this class
                // aggregates them, so a consumer that needs a full snapshot must gather the events
                // itself.
                case 2927312007u:
                    if (OnDB_ACCOUNT_DATAReceived != null)
                    {
                        OnDB_ACCOUNT_DATAReceived(e, r as DB_ACCOUNT_DATA);
                    }
                    break;
                case 2484553721u:
                    if (OnDB_POINT_DATAReceived != null)
                    {
                        OnDB_POINT_DATAReceived(e, r as DB_POINT_DATA);
                    }
                    break;
                case 385320120u:
                    if (OnDB_STAGE_DATAReceived != null)
                    {
                        OnDB_STAGE_DATAReceived(e, r as DB_STAGE_DATA);
                    }
                    break;
                case 3670265350u:
                    if (OnDB_EXCHANGE_DATAReceived != null)
                    {
                        OnDB_EXCHANGE_DATAReceived(e, r as DB_EXCHANGE_DATA);
                    }
                    break;
                case 920758163u:
                    if (OnDB_QUEST_DATAReceived != null)
                    {
                        OnDB_QUEST_DATAReceived(e, r as DB_QUEST_DATA);
                    }
                    break;
                case 1075376465u:
                    if (OnDB_ACTIVITY_DATAReceived != null)
                    {
                        OnDB_ACTIVITY_DATAReceived(e, r as DB_ACTIVITY_DATA);
                    }
                    break;
                case 3702901911u:
                    if (OnDB_MECH_DATAReceived != null)
                    {
                        OnDB_MECH_DATAReceived(e, r as DB_MECH_DATA);
                    }
                    break;
                case 2427970412u:
                    if (OnDB_RANK_DATAReceived != null)
                    {
                        OnDB_RANK_DATAReceived(e, r as DB_RANK_DATA);
                    }
                    break;
                case 96348918u:
                    if (OnDB_EQUIP_RANK_DATAReceived != null)
                    {
                        OnDB_EQUIP_RANK_DATAReceived(e, r as DB_EQUIP_RANK_DATA);
                    }
                    break;
                case 1495175452u:
                    if (OnDB_STAGE_RANK_DATAReceived != null)
                    {
                        OnDB_STAGE_RANK_DATAReceived(e, r as DB_STAGE_RANK_DATA);
                    }
                    break;
                case 2663707203u:
                    if (OnUPDATE_EQUIP_RANKReceived != null)
                    {
                        OnUPDATE_EQUIP_RANKReceived(e, r as UPDATE_EQUIP_RANK);
                    }
                    break;
                case 1877107668u:
                    if (OnUPDATE_STAGE_RANKReceived != null)
                    {
                        OnUPDATE_STAGE_RANKReceived(e, r as UPDATE_STAGE_RANK);
                    }
                    break;
                case 602395643u:
                    if (OnPlayerRankReceived != null)
                    {
                        OnPlayerRankReceived(e, r as PlayerRank);
                    }
                    break;
                case 204796349u:
                    if (OnDB_GIFTBOX_DATAReceived != null)
                    {
                        OnDB_GIFTBOX_DATAReceived(e, r as DB_GIFTBOX_DATA);
                    }
                    break;
                // The BuyPoint cases are independent of each other. Receiving a C2B packet does
                // not trigger the M2B or B2C events; each arrives as its own packet with its own
                // ID.
                case 2116981745u:
                    if (OnC2B_BuyPointReceived != null)
                    {
                        OnC2B_BuyPointReceived(e, r as C2B_BuyPoint);
                    }
                    break;
                case 408035365u:
                    if (OnB2M_BuyPointReceived != null)
                    {
                        OnB2M_BuyPointReceived(e, r as B2M_BuyPoint);
                    }
                    break;
                case 3654184952u:
                    if (OnM2B_BuyPointReceived != null)
                    {
                        OnM2B_BuyPointReceived(e, r as M2B_BuyPoint);
                    }
                    break;
                case 54972513u:
                    if (OnB2C_BuyPointReceived != null)
                    {
                        OnB2C_BuyPointReceived(e, r as B2C_BuyPoint);
                    }
                    break;
                case 190669551u:
                    if (OnC2B_InAppPurchaseReceived != null)
                    {
                        OnC2B_InAppPurchaseReceived(e, r as C2B_InAppPurchase);
                    }
                    break;
                case 2735126206u:
                    if (OnB2M_InAppPurchaseReceived != null)
                    {
                        OnB2M_InAppPurchaseReceived(e, r as B2M_InAppPurchase);
                    }
                    break;
                case 2353039665u:
                    if (OnM2B_InAppPurchaseReceived != null)
                    {
                        OnM2B_InAppPurchaseReceived(e, r as M2B_InAppPurchase);
                    }
                    break;
                case 2038047037u:
                    if (OnB2C_InAppPurchaseReceived != null)
                    {
                        OnB2C_InAppPurchaseReceived(e, r as B2C_InAppPurchase);
                    }
                    break;
                case 3278030957u:
                    if (OnDB_SHOP_DATAReceived != null)
                    {
                        OnDB_SHOP_DATAReceived(e, r as DB_SHOP_DATA);
                    }
                    break;
                case 618317772u:
                    if (OnDB_ITEM_DATAReceived != null)
                    {
                        OnDB_ITEM_DATAReceived(e, r as DB_ITEM_DATA);
                    }
                    break;
                case 22162020u:
                    if (OnDB_LOG_QUESTReceived != null)
                    {
                        OnDB_LOG_QUESTReceived(e, r as DB_LOG_QUEST);
                    }
                    break;
                case 1883276278u:
                    if (OnDB_EQUIP_DATAReceived != null)
                    {
                        OnDB_EQUIP_DATAReceived(e, r as DB_EQUIP_DATA);
                    }
                    break;
                case 1651037710u:
                    if (OnDB_TEAM_DATAReceived != null)
                    {
                        OnDB_TEAM_DATAReceived(e, r as DB_TEAM_DATA);
                    }
                    break;
                case 2851159000u:
                    if (OnDB_SOLDIER_DATAReceived != null)
                    {
                        OnDB_SOLDIER_DATAReceived(e, r as DB_SOLDIER_DATA);
                    }
                    break;
                case 778008374u:
                    if (OnDB_MACHINE_DATAReceived != null)
                    {
                        OnDB_MACHINE_DATAReceived(e, r as DB_MACHINE_DATA);
                    }
                    break;
                case 3818820266u:
                    if (OnDB_TECH_DATAReceived != null)
                    {
                        OnDB_TECH_DATAReceived(e, r as DB_TECH_DATA);
                    }
                    break;
                case 3741842714u:
                    if (OnDB_INVITE_RECORDReceived != null)
                    {
                        OnDB_INVITE_RECORDReceived(e, r as DB_INVITE_RECORD);
                    }
                    break;
                case 1365744365u:
                    if (OnDB_SERVEROPEN_DATAReceived != null)
                    {
                        OnDB_SERVEROPEN_DATAReceived(e, r as DB_SERVEROPEN_DATA);
                    }
                    break;
                case 1723819580u:
                    if (OnM2B_UpdateServerOpenReceived != null)
                    {
                        OnM2B_UpdateServerOpenReceived(e, r as M2B_UpdateServerOpen);
                    }
                    break;
                case 700265375u:
                    if (OnDB_LOGIN_DATAReceived != null)
                    {
                        OnDB_LOGIN_DATAReceived(e, r as DB_LOGIN_DATA);
                    }
                    break;
                case 952980121u:
                    if (OnB2M_SaveLoginReceived != null)
                    {
                        OnB2M_SaveLoginReceived(e, r as B2M_SaveLogin);
                    }
                    break;
                case 2688279294u:
                    if (OnFBFRIEND_DATAReceived != null)
                    {
                        OnFBFRIEND_DATAReceived(e, r as FBFRIEND_DATA);
                    }
                    break;
                case 1349001781u:
                    if (OnC2B_ReConnectReceived != null)
                    {
                        OnC2B_ReConnectReceived(e, r as C2B_ReConnect);
                    }
                    break;
                case 52478841u:
                    if (OnB2C_ReConnectReceived != null)
                    {
                        OnB2C_ReConnectReceived(e, r as B2C_ReConnect);
                    }
                    break;
                case 1461391678u:
                    if (OnB2M_ReConnectReceived != null)
                    {
                        OnB2M_ReConnectReceived(e, r as B2M_ReConnect);
                    }
                    break;
                case 348265332u:
                    if (OnC2B_CreateRoleReceived != null)
                    {
                        OnC2B_CreateRoleReceived(e, r as C2B_CreateRole);
                    }
                    break;
                case 1319145021u:
                    if (OnB2M_CreateRoleReceived != null)
                    {
                        OnB2M_CreateRoleReceived(e, r as B2M_CreateRole);
                    }
                    break;
                case 585990474u:
                    if (OnM2B_CreateRoleReceived != null)
                    {
                        OnM2B_CreateRoleReceived(e, r as M2B_CreateRole);
                    }
                    break;
                case 365341192u:
                    if (OnC2B_SetMechReceived != null)
                    {
                        OnC2B_SetMechReceived(e, r as C2B_SetMech);
                    }
                    break;
                case 2585428918u:
                    if (OnB2C_SetMechReceived != null)
                    {
                        OnB2C_SetMechReceived(e, r as B2C_SetMech);
                    }
                    break;
                case 2483096504u:
                    if (OnC2B_UpdateDayLoginActivityReceived != null)
                    {
                        OnC2B_UpdateDayLoginActivityReceived(e, r as C2B_UpdateDayLoginActivity);
                    }
                    break;
                case 1106141164u:
                    if (OnC2B_ReceiveActivityReceived != null)
                    {
                        OnC2B_ReceiveActivityReceived(e, r as C2B_ReceiveActivity);
                    }
                    break;
                case 4207987960u:
                    if (OnC2B_UpdateAllActivityReceived != null)
                    {
                        OnC2B_UpdateAllActivityReceived(e, r as C2B_UpdateAllActivity);
                    }
                    break;
                case 3897782090u:
                    if (OnC2B_SellItemReceived != null)
                    {
                        OnC2B_SellItemReceived(e, r as C2B_SellItem);
                    }
                    break;
                case 2166653788u:
                    if (OnC2B_SellEquipReceived != null)
                    {
                        OnC2B_SellEquipReceived(e, r as C2B_SellEquip);
                    }
                    break;
                case 2743174591u:
                    if (OnC2B_LockEquipReceived != null)
                    {
                        OnC2B_LockEquipReceived(e, r as C2B_LockEquip);
                    }
                    break;
                case 1596516433u:
                    if (OnC2B_GashaponReceived != null)
                    {
                        OnC2B_GashaponReceived(e, r as C2B_Gashapon);
                    }
                    break;
                case 1006522489u:
                    if (OnB2C_GashaponReceived != null)
                    {
                        OnB2C_GashaponReceived(e, r as B2C_Gashapon);
                    }
                    break;
                case 3093842095u:
                    if (OnB2C_SellItemReceived != null)
                    {
                        OnB2C_SellItemReceived(e, r as B2C_SellItem);
                    }
                    break;
                case 243175733u:
                    if (OnB2C_SellEquipReceived != null)
                    {
                        OnB2C_SellEquipReceived(e, r as B2C_SellEquip);
                    }
                    break;
                case 4031480749u:
                    if (OnB2C_ReceiveActivityReceived != null)
                    {
                        OnB2C_ReceiveActivityReceived(e, r as B2C_ReceiveActivity);
                    }
                    break;
                case 293303342u:
                    if (OnB2C_LockEquipReceived != null)
                    {
                        OnB2C_LockEquipReceived(e, r as B2C_LockEquip);
                    }
                    break;
                case 2381276909u:
                    if (OnB2C_CreateRoleReceived != null)
                    {
                        OnB2C_CreateRoleReceived(e, r as B2C_CreateRole);
                    }
                    break;
                // The cast to LoadGameData happens only after the event null test. When nobody is
                // subscribed, r is not inspected at all.
                case 3506306432u:
                    if (OnLoadGameDataReceived != null)
                    {
                        OnLoadGameDataReceived(e, r as LoadGameData);
                    }
                    break;
                case 3018816082u:
                    if (OnUpdateFBFriendDataReceived != null)
                    {
                        OnUpdateFBFriendDataReceived(e, r as UpdateFBFriendData);
                    }
                    break;
                case 3439447449u:
                    if (OnUpdateDrawCardRecordReceived != null)
                    {
                        OnUpdateDrawCardRecordReceived(e, r as UpdateDrawCardRecord);
                    }
                    break;
                case 3282591240u:
                    if (OnUpdateMachineDataReceived != null)
                    {
                        OnUpdateMachineDataReceived(e, r as UpdateMachineData);
                    }
                    break;
                case 2872459644u:
                    if (OnUpdateShopDataReceived != null)
                    {
                        OnUpdateShopDataReceived(e, r as UpdateShopData);
                    }
                    break;
                case 727764213u:
                    if (OnUpdateItemDataReceived != null)
                    {
                        OnUpdateItemDataReceived(e, r as UpdateItemData);
                    }
                    break;
                case 218602635u:
                    if (OnUpdateStageDataReceived != null)
                    {
                        OnUpdateStageDataReceived(e, r as UpdateStageData);
                    }
                    break;
                case 2446476357u:
                    if (OnUpdateQuestDataReceived != null)
                    {
                        OnUpdateQuestDataReceived(e, r as UpdateQuestData);
                    }
                    break;
                case 1699027398u:
                    if (OnUpdateActivityDataReceived != null)
                    {
                        OnUpdateActivityDataReceived(e, r as UpdateActivityData);
                    }
                    break;
                // This ID is distinct from 1699027398u, the UpdateActivityData case above. A timed
                // activity update does not reach handlers on the untimed event.
                case 73950336u:
                    if (OnUpdateActivityData_ByTimeReceived != null)
                    {
                        OnUpdateActivityData_ByTimeReceived(e, r as UpdateActivityData_ByTime);
                    }
                    break;
                case 3907040834u:
                    if (OnUpdateLogQuestReceived != null)
                    {
                        OnUpdateLogQuestReceived(e, r as UpdateLogQuest);
                    }
                    break;
                case 2413158044u:
                    if (OnUpdateSoldierDataReceived != null)
                    {
                        OnUpdateSoldierDataReceived(e, r as UpdateSoldierData);
                    }
                    break;
                case 121941519u:
                    if (OnUpdateEquipDataReceived != null)
                    {
                        OnUpdateEquipDataReceived(e, r as UpdateEquipData);
                    }
                    break;
                case 1196352945u:
                    if (OnUpdateExchangeDataReceived != null)
                    {
                        OnUpdateExchangeDataReceived(e, r as UpdateExchangeData);
                    }
                    break;
                case 3384753753u:
                    if (OnUpdateTeamDataReceived != null)
                    {
                        OnUpdateTeamDataReceived(e, r as UpdateTeamData);
                    }
                    break;
                case 3588239486u:
                    if (OnUpdateMechDataReceived != null)
                    {
                        OnUpdateMechDataReceived(e, r as UpdateMechData);
                    }
                    break;
                case 1769991292u:
                    if (OnUpdateGiftBoxDataReceived != null)
                    {
                        OnUpdateGiftBoxDataReceived(e, r as UpdateGiftBoxData);
                    }
                    break;
                case 9327360u:
                    if (OnUpdateInviteRecordDataReceived != null)
                    {
                        OnUpdateInviteRecordDataReceived(e, r as UpdateInviteRecordData);
                    }
                    break;
                case 2363581616u:
                    if (OnUpdateTechDataReceived != null)
                    {
                        OnUpdateTechDataReceived(e, r as UpdateTechData);
                    }
                    break;
                case 2546356602u:
                    if (OnUpdateFriendDataReceived != null)
                    {
                        OnUpdateFriendDataReceived(e, r as UpdateFriendData);
                    }
                    break;
                case 3748449074u:
                    if (OnUpdateFriendRandomDataReceived != null)
                    {
                        OnUpdateFriendRandomDataReceived(e, r as UpdateFriendRandomData);
                    }
                    break;
                case 321588464u:
                    if (OnUpdateAnnounceDataReceived != null)
                    {
                        OnUpdateAnnounceDataReceived(e, r as UpdateAnnounceData);
                    }
                    break;
                case 869544865u:
                    if (OnC2B_FinishQuestReceived != null)
                    {
                        OnC2B_FinishQuestReceived(e, r as C2B_FinishQuest);
                    }
                    break;
                case 3853886883u:
                    if (OnB2C_FinishQuestReceived != null)
                    {
                        OnB2C_FinishQuestReceived(e, r as B2C_FinishQuest);
                    }
                    break;
                case 2078730836u:
                    if (OnC2B_DeleteQuestReceived != null)
                    {
                        OnC2B_DeleteQuestReceived(e, r as C2B_DeleteQuest);
                    }
                    break;
                case 3793454177u:
                    if (OnB2C_DeleteQuestReceived != null)
                    {
                        OnB2C_DeleteQuestReceived(e, r as B2C_DeleteQuest);
                    }
                    break;
                case 723927547u:
                    if (OnC2B_UpdateItemWndNewFlagReceived != null)
                    {
                        OnC2B_UpdateItemWndNewFlagReceived(e, r as C2B_UpdateItemWndNewFlag);
                    }
                    break;
                case 500102876u:
                    if (OnB2C_UpdateItemWndNewFlagReceived != null)
                    {
                        OnB2C_UpdateItemWndNewFlagReceived(e, r as B2C_UpdateItemWndNewFlag);
                    }
                    break;
                case 1882286546u:
                    if (OnC2B_UpdateMechWndNewFlagReceived != null)
                    {
                        OnC2B_UpdateMechWndNewFlagReceived(e, r as C2B_UpdateMechWndNewFlag);
                    }
                    break;
                case 2359165421u:
                    if (OnB2C_UpdateMechWndNewFlagReceived != null)
                    {
                        OnB2C_UpdateMechWndNewFlagReceived(e, r as B2C_UpdateMechWndNewFlag);
                    }
                    break;
                case 1612037475u:
                    if (OnC2B_CatchOrganizationQuestReceived != null)
                    {
                        OnC2B_CatchOrganizationQuestReceived(e, r as C2B_CatchOrganizationQuest);
                    }
                    break;
                case 71870634u:
                    if (OnB2C_CatchOrganizationQuestReceived != null)
                    {
                        OnB2C_CatchOrganizationQuestReceived(e, r as B2C_CatchOrganizationQuest);
                    }
                    break;
                case 2748488525u:
                    if (OnC2B_GiveUpQuestReceived != null)
                    {
                        OnC2B_GiveUpQuestReceived(e, r as C2B_GiveUpQuest);
                    }
                    break;
                case 3009491247u:
                    if (OnB2C_GiveUpQuestReceived != null)
                    {
                        OnB2C_GiveUpQuestReceived(e, r as B2C_GiveUpQuest);
                    }
                    break;
                case 484531418u:
                    if (OnB2C_UpdateActivityReceived != null)
                    {
                        OnB2C_UpdateActivityReceived(e, r as B2C_UpdateActivity);
                    }
                    break;
                // The Save* cases from here on dispatch in the same way as the others. The saving
                // itself, if any, happens in the handlers and not in this class.
                case 213213991u:
                    if (OnSaveInviteRecordReceived != null)
                    {
                        OnSaveInviteRecordReceived(e, r as SaveInviteRecord);
                    }
                    break;
                case 250341847u:
                    if (OnSaveDrawRecordReceived != null)
                    {
                        OnSaveDrawRecordReceived(e, r as SaveDrawRecord);
                    }
                    break;
                case 1043760265u:
                    if (OnSaveMechReceived != null)
                    {
                        OnSaveMechReceived(e, r as SaveMech);
                    }
                    break;
                case 1004366732u:
                    if (OnSaveTeamReceived != null)
                    {
                        OnSaveTeamReceived(e, r as SaveTeam);
                    }
                    break;
                case 500046575u:
                    if (OnC2B_SetTeamReceived != null)
                    {
                        OnC2B_SetTeamReceived(e, r as C2B_SetTeam);
                    }
                    break;
                case 2662337766u:
                    if (OnB2C_SetTeamReceived != null)
                    {
                        OnB2C_SetTeamReceived(e, r as B2C_SetTeam);
                    }
                    break;
                case 924509866u:
                    if (OnB2M_EquipRankScoreUpdateReceived != null)
                    {
                        OnB2M_EquipRankScoreUpdateReceived(e, r as B2M_EquipRankScoreUpdate);
                    }
                    break;
                case 1151872322u:
                    if (OnB2M_StageRankScoreUpdateReceived != null)
                    {
                        OnB2M_StageRankScoreUpdateReceived(e, r as B2M_StageRankScoreUpdate);
                    }
                    break;
                case 2519509665u:
                    if (OnSaveEquipReceived != null)
                    {
                        OnSaveEquipReceived(e, r as SaveEquip);
                    }
                    break;
                case 971335504u:
                    if (OnSaveMachineReceived != null)
                    {
                        OnSaveMachineReceived(e, r as SaveMachine);
                    }
                    break;
                case 2522396530u:
                    if (OnSaveShopReceived != null)
                    {
                        OnSaveShopReceived(e, r as SaveShop);
                    }
                    break;
                case 2175475826u:
                    if (OnSaveStageReceived != null)
                    {
                        OnSaveStageReceived(e, r as SaveStage);
                    }
                    break;
                case 801581761u:
                    if (OnSaveExchangeReceived != null)
                    {
                        OnSaveExchangeReceived(e, r as SaveExchange);
                    }
                    break;
                case 506215420u:
                    if (OnSaveItemReceived != null)
                    {
                        OnSaveItemReceived(e, r as SaveItem);
                    }
                    break;
                case 2441384123u:
                    if (OnSaveSoldierReceived != null)
                    {
                        OnSaveSoldierReceived(e, r as SaveSoldier);
                    }
                    break;
                case 1778767962u:
                    if (OnSaveActivityReceived != null)
                    {
                        OnSaveActivityReceived(e, r as SaveActivity);
                    }
                    break;
                case 2436158584u:
                    if (OnSaveQuestReceived != null)
                    {
                        OnSaveQuestReceived(e, r as SaveQuest);
                    }
                    break;
                case 2238874554u:
                    if (OnSaveLogQuestReceived != null)
                    {
                        OnSaveLogQuestReceived(e, r as SaveLogQuest);
                    }
                    break;
                // This case raises OnSaveAPReceived. The B2M_SaveAp case at 828042607u further
                // down raises a different event.
                case 3041562823u:
                    if (OnSaveAPReceived != null)
                    {
                        OnSaveAPReceived(e, r as SaveAP);
                    }
                    break;
                case 1482732979u:
                    if (OnSaveGiftBoxReceived != null)
                    {
                        OnSaveGiftBoxReceived(e, r as SaveGiftBox);
                    }
                    break;
                case 3917586211u:
                    if (OnSaveTechReceived != null)
                    {
                        OnSaveTechReceived(e, r as SaveTech);
                    }
                    break;
                case 828042607u:
                    if (OnB2M_SaveApReceived != null)
                    {
                        OnB2M_SaveApReceived(e, r as B2M_SaveAp);
                    }
                    break;
                case 823158732u:
                    if (OnC2B_TrainReceived != null)
                    {
                        OnC2B_TrainReceived(e, r as C2B_Train);
                    }
                    break;
                case 437071417u:
                    if (OnB2C_TrainReceived != null)
                    {
                        OnB2C_TrainReceived(e, r as B2C_Train);
                    }
                    break;
                case 1653336968u:
                    if (OnC2B_CancelManufactureReceived != null)
                    {
                        OnC2B_CancelManufactureReceived(e, r as C2B_CancelManufacture);
                    }
                    break;
                case 2774439403u:
                    if (OnB2C_CancelManufactureReceived != null)
                    {
                        OnB2C_CancelManufactureReceived(e, r as B2C_CancelManufacture);
                    }
                    break;
                case 532365503u:
                    if (OnC2B_GetManufactureItemReceived != null)
                    {
                        OnC2B_GetManufactureItemReceived(e, r as C2B_GetManufactureItem);
                    }
                    break;
                case 1771537860u:
                    if (OnB2C_GetManufactureItemReceived != null)
                    {
                        OnB2C_GetManufactureItemReceived(e, r as B2C_GetManufactureItem);
                    }
                    break;
                case 4250373519u:
                    if (OnC2B_ManufactureItemReceived != null)
                    {
                        OnC2B_ManufactureItemReceived(e, r as C2B_ManufactureItem);
                    }
                    break;
                case 814948513u:
                    if (OnC2B_ComposeUnlockReceived != null)
                    {
                        OnC2B_ComposeUnlockReceived(e, r as C2B_ComposeUnlock);
                    }
                    break;
                case 2070215585u:
                    if (OnB2C_ComposeUnlockReceived != null)
                    {
                        OnB2C_ComposeUnlockReceived(e, r as B2C_ComposeUnlock);
                    }
                    break;
                case 2188089355u:
                    if (OnC2B_TechUnlockReceived != null)
                    {
                        OnC2B_TechUnlockReceived(e, r as C2B_TechUnlock);
                    }
                    break;
                case 2487062449u:
                    if (OnB2C_TechUnlockReceived != null)
                    {
                        OnB2C_TechUnlockReceived(e, r as B2C_TechUnlock);
                    }
                    break;
                case 4093258342u:
                    if (OnC2B_MakeUnlockReceived != null)
                    {
                        OnC2B_MakeUnlockReceived(e, r as C2B_MakeUnlock);
                    }
                    break;
                case 1845772143u:
                    if (OnB2C_MakeUnlockReceived != null)
                    {
                        OnB2C_MakeUnlockReceived(e, r as B2C_MakeUnlock);
                    }
                    break;
                case 3457242341u:
                    if (OnB2C_ManufactureItemReceived != null)
                    {
                        OnB2C_ManufactureItemReceived(e, r as B2C_ManufactureItem);
                    }
                    break;
                // The three B2M resource change cases and the three Update cases after them are
                // separate. A change packet does not also raise the matching Update event.
                case 2727867310u:
                    if (OnB2M_ChangeSteelReceived != null)
                    {
                        OnB2M_ChangeSteelReceived(e, r as B2M_ChangeSteel);
                    }
                    break;
                case 1285541219u:
                    if (OnB2M_ChangeMedalReceived != null)
                    {
                        OnB2M_ChangeMedalReceived(e, r as B2M_ChangeMedal);
                    }
                    break;
                case 3662395154u:
                    if (OnB2M_ChangeTechPointReceived != null)
                    {
                        OnB2M_ChangeTechPointReceived(e, r as B2M_ChangeTechPoint);
                    }
                    break;
                case 2504257569u:
                    if (OnUpdateSteelReceived != null)
                    {
                        OnUpdateSteelReceived(e, r as UpdateSteel);
                    }
                    break;
                case 1574975530u:
                    if (OnUpdateMedalReceived != null)
                    {
                        OnUpdateMedalReceived(e, r as UpdateMedal);
                    }
                    break;
                case 2903197037u:
                    if (OnUpdateTechPointReceived != null)
                    {
                        OnUpdateTechPointReceived(e, r as UpdateTechPoint);
                    }
                    break;
                case 774796743u:
                    if (OnC2B_RefreshDrawRecordReceived != null)
                    {
                        OnC2B_RefreshDrawRecordReceived(e, r as C2B_RefreshDrawRecord);
                    }
                    break;
                case 2836561630u:
                    if (OnB2C_RefreshDrawRecordReceived != null)
                    {
                        OnB2C_RefreshDrawRecordReceived(e, r as B2C_RefreshDrawRecord);
                    }
                    break;
                case 1857078727u:
                    if (OnC2B_DrawReceived != null)
                    {
                        OnC2B_DrawReceived(e, r as C2B_Draw);
                    }
                    break;
                case 1958030577u:
                    if (OnB2C_DrawReceived != null)
                    {
                        OnB2C_DrawReceived(e, r as B2C_Draw);
                    }
                    break;
                case 1283771166u:
                    if (OnC2B_PointRefreshDrawRecordReceived != null)
                    {
                        OnC2B_PointRefreshDrawRecordReceived(e, r as C2B_PointRefreshDrawRecord);
                    }
                    break;
                case 4117564100u:
                    if (OnB2C_PointRefreshDrawRecordReceived != null)
                    {
                        OnB2C_PointRefreshDrawRecordReceived(e, r as B2C_PointRefreshDrawRecord);
                    }
                    break;
                case 2434323100u:
                    if (OnC2B_GetGiftReceived != null)
                    {
                        OnC2B_GetGiftReceived(e, r as C2B_GetGift);
                    }
                    break;
                case 947978561u:
                    if (OnB2C_GetGiftReceived != null)
                    {
                        OnB2C_GetGiftReceived(e, r as B2C_GetGift);
                    }
                    break;
                case 2622268298u:
                    if (OnC2B_UpgradeTechReceived != null)
                    {
                        OnC2B_UpgradeTechReceived(e, r as C2B_UpgradeTech);
                    }
                    break;
                case 2019624476u:
                    if (OnB2C_UpgradeTechReceived != null)
                    {
                        OnB2C_UpgradeTechReceived(e, r as B2C_UpgradeTech);
                    }
                    break;
                // The B2M and M2B BuyShop cases sit between the AddFreePoint ones. The order of
                // cases has no effect on dispatch, because the switch jumps by value.
                case 1417812939u:
                    if (OnB2M_BuyShopReceived != null)
                    {
                        OnB2M_BuyShopReceived(e, r as B2M_BuyShop);
                    }
                    break;
                case 1683159226u:
                    if (OnB2M_AddFreePointReceived != null)
                    {
                        OnB2M_AddFreePointReceived(e, r as B2M_AddFreePoint);
                    }
                    break;
                case 2872600761u:
                    if (OnM2B_BuyShopReceived != null)
                    {
                        OnM2B_BuyShopReceived(e, r as M2B_BuyShop);
                    }
                    break;
                case 1419192103u:
                    if (OnM2B_AddFreePointReceived != null)
                    {
                        OnM2B_AddFreePointReceived(e, r as M2B_AddFreePoint);
                    }
                    break;
                case 303673530u:
                    if (OnB2C_AddFreePointReceived != null)
                    {
                        OnB2C_AddFreePointReceived(e, r as B2C_AddFreePoint);
                    }
                    break;
                case 1223963378u:
                    if (OnC2B_BuyShopReceived != null)
                    {
                        OnC2B_BuyShopReceived(e, r as C2B_BuyShop);
                    }
                    break;
                case 720549545u:
                    if (OnB2C_BuyShopReceived != null)
                    {
                        OnB2C_BuyShopReceived(e, r as B2C_BuyShop);
                    }
                    break;
                case 3197671384u:
                    if (OnC2B_MakeItemSpeedUpReceived != null)
                    {
                        OnC2B_MakeItemSpeedUpReceived(e, r as C2B_MakeItemSpeedUp);
                    }
                    break;
                case 794779255u:
                    if (OnB2C_MakeItemSpeedUpReceived != null)
                    {
                        OnB2C_MakeItemSpeedUpReceived(e, r as B2C_MakeItemSpeedUp);
                    }
                    break;
                case 2798855348u:
                    if (OnC2B_InviteFBFriendReceived != null)
                    {
                        OnC2B_InviteFBFriendReceived(e, r as C2B_InviteFBFriend);
                    }
                    break;
                case 407822058u:
                    if (OnB2C_InviteFBFriendReceived != null)
                    {
                        OnB2C_InviteFBFriendReceived(e, r as B2C_InviteFBFriend);
                    }
                    break;
                case 4072185136u:
                    if (OnC2B_UpdateItemWndObjsReceived != null)
                    {
                        OnC2B_UpdateItemWndObjsReceived(e, r as C2B_UpdateItemWndObjs);
                    }
                    break;
                case 1399229287u:
                    if (OnSaveInviteNumReceived != null)
                    {
                        OnSaveInviteNumReceived(e, r as SaveInviteNum);
                    }
                    break;
                case 1019610366u:
                    if (OnC2B_BodyTransformReceived != null)
                    {
                        OnC2B_BodyTransformReceived(e, r as C2B_BodyTransform);
                    }
                    break;
                case 1794553533u:
                    if (OnB2C_BodyTransformReceived != null)
                    {
                        OnB2C_BodyTransformReceived(e, r as B2C_BodyTransform);
                    }
                    break;
                case 1424323176u:
                    if (OnOnlineGiftDataReceived != null)
                    {
                        OnOnlineGiftDataReceived(e, r as OnlineGiftData);
                    }
                    break;
                case 1948039637u:
                    if (OnC2B_OnlineGiftReceived != null)
                    {
                        OnC2B_OnlineGiftReceived(e, r as C2B_OnlineGift);
                    }
                    break;
                case 730575675u:
                    if (OnB2M_OnlineGiftReceived != null)
                    {
                        OnB2M_OnlineGiftReceived(e, r as B2M_OnlineGift);
                    }
                    break;
                case 1386986462u:
                    if (OnB2C_OnlineGiftReceived != null)
                    {
                        OnB2C_OnlineGiftReceived(e, r as B2C_OnlineGift);
                    }
                    break;
                case 1103048476u:
                    if (OnC2B_ComposeReceived != null)
                    {
                        OnC2B_ComposeReceived(e, r as C2B_Compose);
                    }
                    break;
                case 3430226423u:
                    if (OnB2C_ComposeReceived != null)
                    {
                        OnB2C_ComposeReceived(e, r as B2C_Compose);
                    }
                    break;
                case 3996279528u:
                    if (OnC2B_ExchangeItemReceived != null)
                    {
                        OnC2B_ExchangeItemReceived(e, r as C2B_ExchangeItem);
                    }
                    break;
                case 2808030385u:
                    if (OnB2C_ExchangeItemReceived != null)
                    {
                        OnB2C_ExchangeItemReceived(e, r as B2C_ExchangeItem);
                    }
                    break;
                case 2354168998u:
                    if (OnDailyGiftDataReceived != null)
                    {
                        OnDailyGiftDataReceived(e, r as DailyGiftData);
                    }
                    break;
                case 109968303u:
                    if (OnC2B_DailyGiftReceived != null)
                    {
                        OnC2B_DailyGiftReceived(e, r as C2B_DailyGift);
                    }
                    break;
                case 3264258074u:
                    if (OnC2B_BuyDailyGiftReceived != null)
                    {
                        OnC2B_BuyDailyGiftReceived(e, r as C2B_BuyDailyGift);
                    }
                    break;
                case 2937194191u:
                    if (OnB2C_DailyGiftReceived != null)
                    {
                        OnB2C_DailyGiftReceived(e, r as B2C_DailyGift);
                    }
                    break;
                case 543609604u:
                    if (OnB2M_DailyGiftReceived != null)
                    {
                        OnB2M_DailyGiftReceived(e, r as B2M_DailyGift);
                    }
                    break;
                case 42132731u:
                    if (OnB2C_FreeGashaponTimeReceived != null)
                    {
                        OnB2C_FreeGashaponTimeReceived(e, r as B2C_FreeGashaponTime);
                    }
                    break;
                case 873987266u:
                    if (OnB2M_FreeGashaponTimeReceived != null)
                    {
                        OnB2M_FreeGashaponTimeReceived(e, r as B2M_FreeGashaponTime);
                    }
                    break;
                case 1453590776u:
                    if (OnDB_FRIEND_DATAReceived != null)
                    {
                        OnDB_FRIEND_DATAReceived(e, r as DB_FRIEND_DATA);
                    }
                    break;
                case 2064389862u:
                    if (OnFRIEND_RANDOM_DATAReceived != null)
                    {
                        OnFRIEND_RANDOM_DATAReceived(e, r as FRIEND_RANDOM_DATA);
                    }
                    break;
                case 522303471u:
                    if (OnFriend_UpdateReceived != null)
                    {
                        OnFriend_UpdateReceived(e, r as Friend_Update);
                    }
                    break;
                // The invocation spans two lines but behaves exactly like the single-line cases: e
                // is passed through and r is cast to C2B_FriendNameSearch.
                case 2479915939u:
                    if (OnC2B_FriendNameSearchReceived != null)
                    {
                        OnC2B_FriendNameSearchReceived(e,
                            r as C2B_FriendNameSearch);
                    }
                    break;
                case 3091281053u:
                    if (OnB2M_FriendNameSearchReceived != null)
                    {
                        OnB2M_FriendNameSearchReceived(e,
                            r as B2M_FriendNameSearch);
                    }
                    break;
                case 704996288u:
                    if (OnFriendNameSearchReceived != null)
                    {
                        OnFriendNameSearchReceived(e, r as FriendNameSearch);
                    }
                    break;
                case 2783756086u:
                    if (OnFriend_ResultReceived != null)
                    {
                        OnFriend_ResultReceived(e, r as Friend_Result);
                    }
                    break;
                // As elsewhere, the event field is read twice, once for the test and once for the
                // call. The call uses the delegate list current at that moment.
                case 2765041641u:
                    if (OnC2B_FriendInviteDeleteReceived != null)
                    {
                        OnC2B_FriendInviteDeleteReceived(e,
                            r as C2B_FriendInviteDelete);
                    }
                    break;
                case 1417486061u:
                    if (OnB2M_FriendInviteDeleteReceived != null)
                    {
                        OnB2M_FriendInviteDeleteReceived(e,
                            r as B2M_FriendInviteDelete);
                    }
                    break;
                case 2587978270u:
                    if (OnB2C_FriendInviteDeleteReceived != null)
                    {
                        OnB2C_FriendInviteDeleteReceived(e,
                            r as B2C_FriendInviteDelete);
                    }
                    break;
                case 3752775915u:
                    if (OnC2B_FriendInviteAllowReceived != null)
                    {
                        OnC2B_FriendInviteAllowReceived(e, r as C2B_FriendInviteAllow);
                    }
                    break;
                case 1299339634u:
                    if (OnB2M_FriendInviteAllowReceived != null)
                    {
                        OnB2M_FriendInviteAllowReceived(e, r as B2M_FriendInviteAllow);
                    }
                    break;
                case 2039252347u:
                    if (OnFriendInviteAllowReceived != null)
                    {
                        OnFriendInviteAllowReceived(e, r as FriendInviteAllow);
                    }
                    break;
                case 2338121320u:
                    if (OnC2B_FriendRefreshReceived != null)
                    {
                        OnC2B_FriendRefreshReceived(e, r as C2B_FriendRefresh);
                    }
                    break;
                case 3139715381u:
                    if (OnB2M_FriendRefreshReceived != null)
                    {
                        OnB2M_FriendRefreshReceived(e, r as B2M_FriendRefresh);
                    }
                    break;
                case 3201303337u:
                    if (OnFriend_RefreshReceived != null)
                    {
                        OnFriend_RefreshReceived(e, r as Friend_Refresh);
                    }
                    break;
                case 3224434480u:
                    if (OnC2B_FriendDeleteReceived != null)
                    {
                        OnC2B_FriendDeleteReceived(e, r as C2B_FriendDelete);
                    }
                    break;
                case 2043166389u:
                    if (OnB2M_FriendDeleteReceived != null)
                    {
                        OnB2M_FriendDeleteReceived(e, r as B2M_FriendDelete);
                    }
                    break;
                case 2955933846u:
                    if (OnB2C_FriendDeleteReceived != null)
                    {
                        OnB2C_FriendDeleteReceived(e, r as B2C_FriendDelete);
                    }
                    break;
                // FriendDelete is a fourth, unprefixed type next to the C2B, B2M and B2C delete
                // types. Each has its own ID, so one packet raises only one of the four events.
                case 3697367016u:
                    if (OnFriendDeleteReceived != null)
                    {
                        OnFriendDeleteReceived(e, r as FriendDelete);
                    }
                    break;
                case 1935225957u:
                    if (OnC2B_FriendGiftSendReceived != null)
                    {
                        OnC2B_FriendGiftSendReceived(e, r as C2B_FriendGiftSend);
                    }
                    break;
                case 2918403550u:
                    if (OnB2M_FriendGiftSendReceived != null)
                    {
                        OnB2M_FriendGiftSendReceived(e, r as B2M_FriendGiftSend);
                    }
                    break;
                case 3840681095u:
                    if (OnB2C_FriendGiftSendReceived != null)
                    {
                        OnB2C_FriendGiftSendReceived(e, r as B2C_FriendGiftSend);
                    }
                    break;
                case 859378812u:
                    if (OnC2B_FriendGiftGetReceived != null)
                    {
                        OnC2B_FriendGiftGetReceived(e, r as C2B_FriendGiftGet);
                    }
                    break;
                case 2449218910u:
                    if (OnB2C_FriendGiftGetReceived != null)
                    {
                        OnB2C_FriendGiftGetReceived(e, r as B2C_FriendGiftGet);
                    }
                    break;
                case 3376163436u:
                    if (OnB2M_FriendGiftGetReceived != null)
                    {
                        OnB2M_FriendGiftGetReceived(e, r as B2M_FriendGiftGet);
                    }
                    break;
                case 1494546458u:
                    if (OnC2B_FriendGiftAutoReceived != null)
                    {
                        OnC2B_FriendGiftAutoReceived(e, r as C2B_FriendGiftAuto);
                    }
                    break;
                case 3843873856u:
                    if (OnB2C_FriendGiftAutoReceived != null)
                    {
                        OnB2C_FriendGiftAutoReceived(e, r as B2C_FriendGiftAuto);
                    }
                    break;
                case 3379187345u:
                    if (OnB2M_FriendGiftAutoReceived != null)
                    {
                        OnB2M_FriendGiftAutoReceived(e, r as B2M_FriendGiftAuto);
                    }
                    break;
                case 2832041770u:
                    if (OnDB_FRIEND_INFOReceived != null)
                    {
                        OnDB_FRIEND_INFOReceived(e, r as DB_FRIEND_INFO);
                    }
                    break;
                case 2200330495u:
                    if (OnC2B_FriendRandomRefreshReceived != null)
                    {
                        OnC2B_FriendRandomRefreshReceived(e, r as C2B_FriendRandomRefresh);
                    }
                    break;
                case 3879587096u:
                    if (OnB2M_FriendRandomRefreshReceived != null)
                    {
                        OnB2M_FriendRandomRefreshReceived(e, r as B2M_FriendRandomRefresh);
                    }
                    break;
                case 3916005310u:
                    if (OnFriendRandomData_RefreshReceived != null)
                    {
                        OnFriendRandomData_RefreshReceived(e, r as FriendRandomData_Refresh);
                    }
                    break;
                case 2245897725u:
                    if (OnFriendRandomData_RemoveReceived != null)
                    {
                        OnFriendRandomData_RemoveReceived(e, r as FriendRandomData_Remove);
                    }
                    break;
                case 799939607u:
                    if (OnC2B_FriendRandomInviteReceived != null)
                    {
                        OnC2B_FriendRandomInviteReceived(e, r as C2B_FriendRandomInvite);
                    }
                    break;
                case 2473495183u:
                    if (OnB2M_FriendRandomInviteReceived != null)
                    {
                        OnB2M_FriendRandomInviteReceived(e, r as B2M_FriendRandomInvite);
                    }
                    break;
                case 1134398647u:
                    if (OnFriendRandomInviteReceived != null)
                    {
                        OnFriendRandomInviteReceived(e, r as FriendRandomInvite);
                    }
                    break;
                case 770898230u:
                    if (OnC2B_UseItemReceived != null)
                    {
                        OnC2B_UseItemReceived(e, r as C2B_UseItem);
                    }
                    break;
                case 3720169280u:
                    if (OnB2C_UseItemReceived != null)
                    {
                        OnB2C_UseItemReceived(e, r as B2C_UseItem);
                    }
                    break;
                case 3673634572u:
                    if (OnC2B_LvUpMechReceived != null)
                    {
                        OnC2B_LvUpMechReceived(e, r as C2B_LvUpMech);
                    }
                    break;
                case 2415014368u:
                    if (OnB2C_LvUpMechReceived != null)
                    {
                        OnB2C_LvUpMechReceived(e, r as B2C_LvUpMech);
                    }
                    break;
                case 1706177340u:
                    if (OnC2B_SoldierRankLvUpReceived != null)
                    {
                        OnC2B_SoldierRankLvUpReceived(e, r as C2B_SoldierRankLvUp);
                    }
                    break;
                case 3018410728u:
                    if (OnB2C_SoldierRankLvUpReceived != null)
                    {
                        OnB2C_SoldierRankLvUpReceived(e, r as B2C_SoldierRankLvUp);
                    }
                    break;
                case 2229675770u:
                    if (OnBattleRecordReceived != null)
                    {
                        OnBattleRecordReceived(e, r as BattleRecord);
                    }
                    break;
                case 1804132878u:
                    if (OnC2B_BuySoldierReceived != null)
                    {
                        OnC2B_BuySoldierReceived(e, r as C2B_BuySoldier);
                    }
                    break;
                case 3984656521u:
                    if (OnB2C_BuySoldierReceived != null)
                    {
                        OnB2C_BuySoldierReceived(e, r as B2C_BuySoldier);
                    }
                    break;
                case 563084163u:
                    if (OnB2M_SaveAccountFlagReceived != null)
                    {
                        OnB2M_SaveAccountFlagReceived(e, r as B2M_SaveAccountFlag);
                    }
                    break;
                case 1492795257u:
                    if (OnB2C_SaveAccountFlagReceived != null)
                    {
                        OnB2C_SaveAccountFlagReceived(e, r as B2C_SaveAccountFlag);
                    }
                    break;
                case 1767994697u:
                    if (OnC2B_BeginerSkipReceived != null)
                    {
                        OnC2B_BeginerSkipReceived(e, r as C2B_BeginerSkip);
                    }
                    break;
                case 1608645598u:
                    if (OnB2C_BeginerSkipReceived != null)
                    {
                        OnB2C_BeginerSkipReceived(e, r as B2C_BeginerSkip);
                    }
                    break;
                case 1867025877u:
                    if (OnB2M_BeginerSkipReceived != null)
                    {
                        OnB2M_BeginerSkipReceived(e, r as B2M_BeginerSkip);
                    }
                    break;
                case 1770716968u:
                    if (OnC2B_ChangeHeadPicReceived != null)
                    {
                        OnC2B_ChangeHeadPicReceived(e, r as C2B_ChangeHeadPic);
                    }
                    break;
                case 1256363191u:
                    if (OnB2C_ChangeHeadPicReceived != null)
                    {
                        OnB2C_ChangeHeadPicReceived(e, r as B2C_ChangeHeadPic);
                    }
                    break;
                case 231608051u:
                    if (OnB2M_ChangeHeadPicReceived != null)
                    {
                        OnB2M_ChangeHeadPicReceived(e, r as B2M_ChangeHeadPic);
                    }
                    break;
                case 126710084u:
                    if (OnDB_SerialNumberReceived != null)
                    {
                        OnDB_SerialNumberReceived(e, r as DB_SerialNumber);
                    }
                    break;
                case 2203012809u:
                    if (OnDB_SerialNumberUsedReceived != null)
                    {
                        OnDB_SerialNumberUsedReceived(e, r as DB_SerialNumberUsed);
                    }
                    break;
                case 2364864098u:
                    if (OnC2B_SerialNumberReceived != null)
                    {
                        OnC2B_SerialNumberReceived(e, r as C2B_SerialNumber);
                    }
                    break;
                case 1590027745u:
                    if (OnB2M_SerialNumberReceived != null)
                    {
                        OnB2M_SerialNumberReceived(e, r as B2M_SerialNumber);
                    }
                    break;
                case 2717381660u:
                    if (OnB2C_SerialNumberReceived != null)
                    {
                        OnB2C_SerialNumberReceived(e, r as B2C_SerialNumber);
                    }
                    break;
                case 1434675614u:
                    if (OnSerialNumber_UpdateReceived != null)
                    {
                        OnSerialNumber_UpdateReceived(e, r as SerialNumber_Update);
                    }
                    break;
                case 1875172871u:
                    if (OnRankGiftReceived != null)
                    {
                        OnRankGiftReceived(e, r as RankGift);
                    }
                    break;
                case 2183651094u:
                    if (OnDB_SEND_GIFT_DATAReceived != null)
                    {
                        OnDB_SEND_GIFT_DATAReceived(e, r as DB_SEND_GIFT_DATA);
                    }
                    break;
                case 533979009u:
                    if (OnM2B_SendGiftTargetReceived != null)
                    {
                        OnM2B_SendGiftTargetReceived(e, r as M2B_SendGiftTarget);
                    }
                    break;
                case 2441138254u:
                    if (OnM2B_SendGiftServerReceived != null)
                    {
                        OnM2B_SendGiftServerReceived(e, r as M2B_SendGiftServer);
                    }
                    break;
                case 3898339455u:
                    if (OnB2C_SendGiftReceived != null)
                    {
                        OnB2C_SendGiftReceived(e, r as B2C_SendGift);
                    }
                    break;
                case 1714129379u:
                    if (OnDB_ANNOUNCE_DATAReceived != null)
                    {
                        OnDB_ANNOUNCE_DATAReceived(e, r as DB_ANNOUNCE_DATA);
                    }
                    break;
                case 671429581u:
                    if (OnM2B_AnnounceServerReceived != null)
                    {
                        OnM2B_AnnounceServerReceived(e, r as M2B_AnnounceServer);
                    }
                    break;
                case 589568294u:
                    if (OnB2C_AnnounceServerReceived != null)
                    {
                        OnB2C_AnnounceServerReceived(e, r as B2C_AnnounceServer);
                    }
                    break;
                // This ping type has its own case, so a C2B_Ping arriving with ID 3092780496u
                // would be cast to Ping instead, and its handler would get null unless C2B_Ping
                // derives from Ping.
                case 3309826290u:
                    if (OnC2B_PingReceived != null)
                    {
                        OnC2B_PingReceived(e, r as C2B_Ping);
                    }
                    break;
                case 2417736662u:
                    if (OnC2B2M_AskRankReceived != null)
                    {
                        OnC2B2M_AskRankReceived(e, r as C2B2M_AskRank);
                    }
                    break;
                case 1060357935u:
                    if (OnUpdate_AllGame_DATAReceived != null)
                    {
                        OnUpdate_AllGame_DATAReceived(e, r as Update_AllGame_DATA);
                    }
                    break;
                case 4024681729u:
                    if (OnC2B_MyCardAskAuthReceived != null)
                    {
                        OnC2B_MyCardAskAuthReceived(e, r as C2B_MyCardAskAuth);
                    }
                    break;
                case 2338255710u:
                    if (OnB2M_MyCardAskAuthReceived != null)
                    {
                        OnB2M_MyCardAskAuthReceived(e, r as B2M_MyCardAskAuth);
                    }
                    break;
                case 526524424u:
                    if (OnReturn_MyCardAskAuthReceived != null)
                    {
                        OnReturn_MyCardAskAuthReceived(e, r as Return_MyCardAskAuth);
                    }
                    break;
                case 23247617u:
                    if (OnMYCARD_AskAuth_DATAReceived != null)
                    {
                        OnMYCARD_AskAuth_DATAReceived(e, r as MYCARD_AskAuth_DATA);
                    }
                    break;
                case 726408146u:
                    if (OnC2B_MyCardTradeQueryReceived != null)
                    {
                        OnC2B_MyCardTradeQueryReceived(e, r as C2B_MyCardTradeQuery);
                    }
                    break;
                case 319421269u:
                    if (OnB2M_MyCardTradeQueryReceived != null)
                    {
                        OnB2M_MyCardTradeQueryReceived(e, r as B2M_MyCardTradeQuery);
                    }
                    break;
                case 2479615488u:
                    if (OnReturn_MyCardTradeQueryReceived != null)
                    {
                        OnReturn_MyCardTradeQueryReceived(e, r as Return_MyCardTradeQuery);
                    }
                    break;
                case 3377335165u:
                    if (OnMYCARD_TradeQuery_DATAReceived != null)
                    {
                        OnMYCARD_TradeQuery_DATAReceived(e, r as MYCARD_TradeQuery_DATA);
                    }
                    break;
                case 2057939945u:
                    if (OnMYCARD_PaymentConfirm_DATAReceived != null)
                    {
                        OnMYCARD_PaymentConfirm_DATAReceived(e, r as MYCARD_PaymentConfirm_DATA);
                    }
                    break;
                // This is the last known ID. Any value other than the ones listed in the cases
                // falls through to the default branch below.
                case 1442505623u:
                    if (OnReturn_MyCardWebPaymentReceived != null)
                    {
                        OnReturn_MyCardWebPaymentReceived(e, r as Return_MyCardWebPayment);
                    }
                    break;
                // Reached only for a non-null r whose ID has no case above. IDs that do have a
                // case never come here, even if no handler is subscribed. Example: (conn, 9u, p)
                // lands here and logs. If conn is a CommunicationBase, it is then disconnected.
                default:
                    // The text written to standard output is fixed. It does not include uPacketID
                    // or r's type, so the console line alone does not say which packet triggered
                    // it.
                    System.Console.WriteLine("Protocol Error!!");
                    // e is whatever sender the caller supplied. If it is not a CommunicationBase,
                    // or is null, the cast yields null and the branch only logs.
                    CommunicationBase _communication = e as CommunicationBase;
                    if (_communication != null)
                    {
                        // The disconnect is the only action this class takes on a connection. It
                        // happens only for unknown IDs, never for a known ID that has no
                        // subscriber.
                        _communication.DisConnect();
                    }
                    break;
            }
        }
    }
}
