/*
 * Defines the shared enums that name numeric codes for request results, tech bonuses, weapon and
 * seat kinds, shop entries, server reset kinds, gift targets and outcomes, terrain and skill
 * effects. C# numbers each member one above the member before it unless an initializer is given,
 * so the order of the leading members fixes every value. Most enums end with a block of alias
 * names that reuse existing values. An alias and its target are the same number, so equality
 * checks, switches and string conversion cannot tell them apart. The types hold no state and have
 * no methods.
 */
namespace DEFINE
{
    /// <summary>
    /// Codes are uint values: OK is 0, and failures start at CREATE_ROLE_END, 10001, with each next
    /// member adding one, so DATA_ERROR is 10002, MAX_CONNECT is 10068 and FB_ALLREADY_BIND is
    /// 10099. Inserting a member mid-list raises every later code by one.
    /// </summary>
    public enum RESULT : uint
    {
        OK = 0,
        CREATE_ROLE_END = 10001,
        DATA_ERROR,
        SPECIAL_WORD,
        REPEAT_NAME,
        UN_FINISH,
        NO_AP,
        NO_ITEM,
        EQUIP_CONDITION,
        NO_IDLE_MACHINE,
        NO_STEEL,
        TIME_LIMIT,
        OVER_DRAW,
        CATCH_LIMIT,
        RE_LOGIN,
        SERVER_CLOSE,
        NO_TECH_POINT,
        TECH_LEVEL_MAX,
        NO_POINT,
        NO_TECH_CONDITION,
        ITEM_LIMIT,
        EQUIP_LIMIT,
        SOLDIER_LIMIT,
        AP_LIMIT,
        BATTLE_TIMES_LIMIT,
        ONLINE_GIFT_GET_ALL,
        ONLINE_GIFT_NOT_NOW,
        DAILY_GIFT_ALREADY_GET,
        DAILY_GIFT_ENOUGH,
        DAILY_GIFT_GET_ALL,
        DAILY_GIFT_NOT_SIGN,
        NAME_IS_NULL,
        TAR_IS_ME,
        NAME_NOT_EXIST,
        TAR_INVITE_FULL,
        AP_WILL_FULL,
        NO_SOLDIER_BODYTRANSFORM_ITEM,
        MY_FRIEND_FULL,
        TAR_IS_FRIEND,
        ALREADY_SEND_INVITE,
        BUY_LIMIT,
        MACHINE_LIMIT,
        NOT_IN_FRIEND_INVITE,
        EXCHANGE_LIMIT,
        NOT_REFRESH_LOGIN_TIME,
        TAR_FRIEND_FULL,
        NOT_IN_FRIEND,
        FRIEND_DELETE_NUM_FULL,
        FRIEND_GIFT_SEND_TRUE,
        NO_MEDAL,
		FRIEND_GIFT_GET_FALSE,
        NO_PRE_STAGE,
        FRIEND_GIFT_AUTO_NO,
        ACCOUNT_EXIST,
        FRIEND_GIFT_AUTO_AP_FULL,
        FRIEND_GIFT_GET_DONT_NEED,
        NOT_REFRESH_FRIEND_RANDOM,
        DONOT_NEED_UPDATE_TEAM,
        MECH_MAX_LV,
        NO_MECH_SET,
        SOLDIER_NOT_EXIST,
        SOLDIER_RANK_FULL,
        EQUIP_IS_USING, 
        SOLDIER_RANK_MAX_STATUS,
        SOLDIER_TRAIN_POINT_NONE,
        SOLDIER_TRAIN_POINT_FULL,
        SOLDIER_BODYTRANSFORM_POINT_NONE,
        CREATE_ERROR,
        MAX_CONNECT,
		ACCOUNT_NOT_EXIST,
		ERROR_PASSWORD,
        EQLIMIT_SOLDIER_BODYTRANSFORM_OVER,
		ACCOUNT_PASSWORD_IS_NULL,
		FB_NOT_LOGIN,
		ACCOUNT_PASSWORD_TOO_SHORT,
		ACCOUNT_PASSWORD_NOT_ENG_NUM,
		ACCOUNT_PASSWORD_SAME,
		FILTER_WORD,
		RESERVED_WORD,
		ACCOUNT_PASSWORD_TOO_LONG,
        EQUIP_IS_LOCK,
        NAME_NOT_CHINESE_ENG_NUM,
        NAME_TOO_LONG,

        /// <summary>
        /// Blank lines do not break the count: WRAP_WORD continues from NAME_TOO_LONG, 10082, as
        /// 10083.
        /// </summary>
        WRAP_WORD,
        STRING_TOO_LONG,//通常是打包時會檢查字串長度，如果超過該字串定義的最大長度的話回傳該值做為要求重打的訊號
        SELL_EQIP_NULL,
        ACTIVITY_OUTOF_DATE,        
        SERVER_DISCONNECT,
        SAME_HEAD_PIC,

        SERIAL_NUMBER_NULL,
        SERIAL_NUMBER_NOR_ENG_NUM,
        SERIAL_NUMBER_NOT_EXIST,
        SERIAL_NUMBER_WRONG_TIME,
        SERIAL_NUMBER_USED,
        SERIAL_NUMBER_NO_ACTIVITY,
        SERIAL_NUMBER_SERVER_NOT_ALLOW,
        SERIAL_NUMBER_ACTIVITY_DONE,
        ACCOUNT_FULL,

        PROJECT_VERSION_WRONG,

        FB_ALLREADY_BIND,

        // Other names the client uses for the codes above; a new code goes above this block.
        SUCCESS = OK,
        RESULT_SUCCESS = OK,
        RESULT_Success = OK,
        RESULT_OK = OK,
        _SUCCESS = OK,
        SUCCEED = OK,
        PASSED = OK,
        /// <summary>
        /// Several aliases can share one target: FAIL_PERMIT and the five lines after it are all
        /// DATA_ERROR, 10002.
        /// </summary>
        FAIL_PERMIT = DATA_ERROR,
        MESSAGE_NOTFOUND = DATA_ERROR,
        REQUEST_ERROR = DATA_ERROR,
        ERROR_IN_WINDOWS = DATA_ERROR,
        BODY_TRANSFORM_ERROR_0 = DATA_ERROR,
        RESULT_ERROR_DATANOTFOUND = DATA_ERROR,
        FAIL_ITEM_MAX = ITEM_LIMIT,
        FAIL_EQUIP_MAX = EQUIP_LIMIT,
        FAIL_AP_OVER_MAX = AP_WILL_FULL,
        FAIL_AP_NOT_ENOUGH = NO_AP,
        AP_ISNT_ENOUGH = NO_AP,
        ERR_LACK_TEAM_ENERGY_POINT = NO_AP,
        FAIL_STEEL_NOT_ENOUGH = NO_STEEL,
        FAIL_POINT_NOT_ENOUGH = NO_POINT,
        FAIL_ITEM_NOT_ENOUGH = NO_ITEM,
        FAIL_TECH_POINT_NOT_ENOUGH = NO_TECH_POINT,
        FAIL_MEDAL_NOT_ENOUGH = NO_MEDAL,
        FAIL_TECH_LV_MAX = TECH_LEVEL_MAX,
        FAIL_TECH_LOCK = NO_TECH_CONDITION,
        FAIL_MECH_LV_MAX = MECH_MAX_LV,
        FAIL_MECH_SET_MAX = NO_MECH_SET,
        FAIL_MACHINE_NOT_ENOUGH = NO_IDLE_MACHINE,
        FAIL_MAKE_NOT_FINISH = UN_FINISH,
        FAIL_ATTACK_TIMES_OVER = BATTLE_TIMES_LIMIT,
        FAIL_NOT_ACCESSIBLE = NO_PRE_STAGE,
        FAIL_IN_USE = EQUIP_IS_USING,
        FAIL_TEAM_LOCK_EQUIP = EQUIP_IS_LOCK,
        FAIL_EQUIP_STATUS = EQUIP_CONDITION,
        FAIL_INPUT_NOT_SELL = SELL_EQIP_NULL,
        BODY_TRANSFORM_EQUIP_LIMIT = EQLIMIT_SOLDIER_BODYTRANSFORM_OVER,
        FAIL_BODY_TRANSFORM_ITEM_NOTENOUGH = NO_SOLDIER_BODYTRANSFORM_ITEM,
        FAIL_BODY_TRANSFORM_NOT_ADJUST = SOLDIER_BODYTRANSFORM_POINT_NONE,
        FAIL_CONTAIN_SPECIAL_WORD = SPECIAL_WORD,
        FAIL_CONTAIN_FILTER_WORD = FILTER_WORD,
        FAIL_CONTAIN_RESERVED_WORD = RESERVED_WORD,
        FAIL_CONTAIN_WRAP_WORD = WRAP_WORD,
        FAIL_ERROR_STR = STRING_TOO_LONG,
        FAIL_NULL_ID = ACCOUNT_PASSWORD_IS_NULL,
        FAIL_MIN_ID = ACCOUNT_PASSWORD_TOO_SHORT,
        FAIL_MAX_ID = ACCOUNT_PASSWORD_TOO_LONG,
        FAIL_NOT_ENG_NUM_MIX = ACCOUNT_PASSWORD_NOT_ENG_NUM,
        FAIL_SAME_ID_PWD = ACCOUNT_PASSWORD_SAME,
        FAIL_FB_AUTH_FAILED = FB_NOT_LOGIN,
        FAIL_NULL_WORD = NAME_IS_NULL,
        FAIL_NOT_ENG_NUM_CHI = NAME_NOT_CHINESE_ENG_NUM,
        FAIL_MAX_CHAR_NAME = NAME_TOO_LONG,
        FAIL_ROLE_CAN_NOT_SET_NAME = CREATE_ROLE_END,
        FAIL_FRIEND_SEARCH_SELF = TAR_IS_ME,
        FAIL_FRIEND_ALREADY_IS_MY_FRIEND = TAR_IS_FRIEND,
        FAIL_FRIEND_INVITE_MAX_COUNT = MY_FRIEND_FULL,
        FAIL_FRIEND_CANT_FIND = NOT_IN_FRIEND_INVITE,
        FAIL_FRIEND_NOT_MY_FRIEND = NOT_IN_FRIEND,
        FAIL_FRIEND_ALREADY_SENT_GIFT = FRIEND_GIFT_SEND_TRUE,
        FAIL_FRIEND_MAX_AP = FRIEND_GIFT_GET_DONT_NEED,
        FAIL_FRIEND_NO_GIFT_WAIT_RECEIVE = FRIEND_GIFT_GET_FALSE,
        FAIL_FRIEND_AUTO_NO_GIFT = FRIEND_GIFT_AUTO_NO,
        FAIL_FRIEND_AUTO_MAX_AP = FRIEND_GIFT_AUTO_AP_FULL,
        FAIL_FRIEND_REFRESH_MAX_COUNT = NOT_REFRESH_FRIEND_RANDOM,
        FAIL_FRIEND_NULL_IN_FRIENDS = NOT_REFRESH_LOGIN_TIME,
        FAIL_ONLINE_GIFT_ALL_ACCEPT = ONLINE_GIFT_GET_ALL,
        FAIL_ONLINE_GIFT_TIME = ONLINE_GIFT_NOT_NOW,
        FAIL_DAILY_GIFT_TIME = DAILY_GIFT_ALREADY_GET,
        FAIL_DAILY_GIFT_30 = DAILY_GIFT_GET_ALL,
        FAIL_DAILY_GIFT_BUY_TIME = DAILY_GIFT_NOT_SIGN,
        FAIL_DAILY_GIFT_BUY_PREMATURE = DAILY_GIFT_ENOUGH,
        FAIL_DRAW_NOT_ENOUGH = OVER_DRAW,
        FAIL_DRAW_REFRESH_FAIL = TIME_LIMIT,
        FAIL_TIME_NOT_ENOUGH = BUY_LIMIT,
        FAIL_QUEST_DATA_MAX = CATCH_LIMIT,
        /// <summary>
        /// These four names all resolve to SOLDIER_NOT_EXIST, 10060.
        /// </summary>
        FAIL_SOLDIER_NOT_EXIST = SOLDIER_NOT_EXIST,
        RESULT_ERROR_SOLDIER_NO_DATA = SOLDIER_NOT_EXIST,
        RESULT_ERROR_CERTAINSOLDIER_NO_DATA = SOLDIER_NOT_EXIST,
        RESULT_ERROR_TRAININGRESOURCENOT = SOLDIER_NOT_EXIST,
        FAIL_SOLDIER_RANKUP_MAX = SOLDIER_RANK_FULL,
        RESULT_ERROR_MAXSOLDIERLEVE = SOLDIER_RANK_FULL,
        FAIL_TRAIN_MIN_LIMIT = SOLDIER_TRAIN_POINT_FULL,
        FAIL_TRAIN_POWER_ENHANCE_LIMIT = SOLDIER_RANK_MAX_STATUS,
        FAIL_ACTIVITY_FINISHED = ACTIVITY_OUTOF_DATE,
        ERROR_NoActivity = ACTIVITY_OUTOF_DATE,
        FAIL_SERIALCODE_EMPTY = SERIAL_NUMBER_NULL,
        FAIL_SERIALCODE_FORMATINVALID = SERIAL_NUMBER_NOR_ENG_NUM,
        CAN_NOT_CHANGE_TO_SAMEITEM = SAME_HEAD_PIC,
        FAIL_EXCEED_PUBLIC_EXCANGE_DEFAULT_TIME = EXCHANGE_LIMIT,
        FAIL_BEYOND_CURRENT_TEAM = DONOT_NEED_UPDATE_TEAM,
        STRING_NONGAMETOOHIGH = DONOT_NEED_UPDATE_TEAM,
        /// <summary>
        /// Being last, this line sets the next implicit value: a member added after it would get
        /// MAX_CONNECT 10068 + 1 = 10069, the same number as ACCOUNT_NOT_EXIST.
        /// </summary>
        RESULT_SERVER_BUSY = MAX_CONNECT,
    };
    /// <summary>
    /// Members count up from NONE = 0, so ADD_MECH_ATK is 10 and POINT_LIMIT is 28; NONE is also
    /// the default of an unset field of this type.
    /// </summary>
    public enum TECH_TYPE
    {
        NONE,
        MACHINE_MAKE_TIME_COST,
        MACHINE_MAKE_STEEL_COST,
        COMPOSE_STEEL_COST,
        BATTLE_GO,
        BATTLE_MAX_GO,
        BATTLE_GO_RECOVERY,
        MECH_CD_COST,
        ADD_MECH_HP,
        ADD_MECH_DEF,
        ADD_MECH_ATK,
        ADD_HERO_HP,
        ADD_HERO_ATK,
        ADD_HERO_CRITICAL_PROB,
        ADD_HERO_CRITICAL_DAMAGE,
        RANGE_SPEED,
        RANGE_STEAL,
        RANGE_BACK,
        RANGE_JACK_POT,
        RANGE_POINT_MAKE,
        RANGE_FREE_POINT_MAKE,
        GASHPON_ODDS,
        POWER_POINT_MAKE,
        SPEED_POINT_MAKE,
        JUDGE_POINT_MAKE,
        POWER_POINT_LIMIT,
        SPEED_POINT_LIMIT,
        JUDGE_POINT_LIMIT,
        POINT_LIMIT,

        // Other names the client uses for the members above; a new member goes above this block.
        DA_ZAO_JI_XIE = MACHINE_MAKE_TIME_COST,
        DA_ZAO_SHE_BEI = MACHINE_MAKE_STEEL_COST,
        UNIT_COOLDOWN = MECH_CD_COST,
        // BattleWnd passes these to BattleCalculate.IniData as the base, max and added GO.
        PLAYER_ATK = BATTLE_GO,
        PLAYER_DEF = BATTLE_MAX_GO,
        PLAYER_HP = BATTLE_GO_RECOVERY,
        /// <summary>
        /// ATK, TECH_ATTACK and _ATK all equal ADD_MECH_ATK, 10; likewise each DEF name below is 9
        /// and each HP name is 8.
        /// </summary>
        ATK = ADD_MECH_ATK,
        DEF = ADD_MECH_DEF,
        HP = ADD_MECH_HP,
        TECH_ATTACK = ADD_MECH_ATK,
        TECH_DEF = ADD_MECH_DEF,
        TECH_HP = ADD_MECH_HP,
        _ATK = ADD_MECH_ATK,
        _DEF = ADD_MECH_DEF,
        /// <summary>
        /// Being last, this alias sets the next implicit value: a member added after it would get
        /// ADD_MECH_HP 8 + 1 = 9, the same as ADD_MECH_DEF.
        /// </summary>
        _HP = ADD_MECH_HP,
    }
    /// <summary>
    /// GENERAL is 0 and the default; HEAT through LASER run 1 to 4.
    /// </summary>
    public enum WEAPON_TYPE
    {
        GENERAL,
        HEAT,// / 熱能
        AP,// / 穿甲
        HEP,// / 榴彈
        LASER,// / 雷射
    }
    /// <summary>
    /// Values run from NONE 0 to MONTH_RESET_0000 6; the names below reuse them, so DAY_GAP is 5
    /// and DAY_START_00_03 is 2.
    /// </summary>
    public enum SERVER_VALUE_TYPE
    {
        NONE,
        IS_OPEN,
        DAY_RESET_0300,
        WEEK_RESET,
        MONTH_RESET,
        DAY_RESET_0000,
        MONTH_RESET_0000,

        DAY_GAP = DAY_RESET_0000,
        DAY_START_00_03 = DAY_RESET_0300,
        WEEK_GAP = WEEK_RESET,
        MONTH_GAP = MONTH_RESET,
        MONTH_00_GAP = MONTH_RESET_0000,
    };
    /// <summary>
    /// Names such as ITEM_LIMIT here are separate from RESULT's: SHOP_TYPE.ITEM_LIMIT is 7, while
    /// RESULT.ITEM_LIMIT is 10020, so a cast between the two enums does not match members by name.
    /// </summary>
    public enum SHOP_TYPE
    {
        NONE,
        GIVE_AP,           
        GIVE_STEEL,        
        GIVE_ITEM,         
        GIVE_EQUIP,        
        OPEN_BOX,          
        BUY_POINT,         
        ITEM_LIMIT,        
        EQUIP_LIMIT,       
        SOLDIER_LIMIT,     
        AP_LIMIT,          
        MACHINE_LIMIT,
        MYCARD_POINT,
        BODY_REINFORCEMENT,

        // Other names the client uses for the members above; a new member goes above this block.
        AP = AP_LIMIT,
        MACHINE = MACHINE_LIMIT,
        SOLDIER = SOLDIER_LIMIT,
        ADD_AP = GIVE_AP,
        EQUIP_ITEM = OPEN_BOX,
        POINT = BUY_POINT,
        IGGUP = BUY_POINT,
        /// <summary>
        /// Being last, this line sets the next implicit value: a member added after it would get
        /// MYCARD_POINT 12 + 1 = 13, the value of BODY_REINFORCEMENT.
        /// </summary>
        MYCARD = MYCARD_POINT,
    };
    /// <summary>
    /// SYSTEM through AFS run 1 to 5, with NONE 0 as the default.
    /// </summary>
    public enum SEAT_TYPE
    {
        NONE,
        SYSTEM,         
        ENGINE,         
        WEAPON,         
        ARMOR,          
        AFS,

        /// <summary>
        /// ENGEN is ENGINE, 2.
        /// </summary>
        ENGEN = ENGINE,
        /// <summary>
        /// ACCESSORIES, MECH and SOUL are all AFS, 5, so a stored 5 cannot show which of these
        /// names was used.
        /// </summary>
        ACCESSORIES = AFS,
        MECH = AFS,
        SOUL = AFS,
    };
    public enum SEND_GIFT_TARGET
    {
        NONE,
        PLAYER,
        SERVER,
    };
    /// <summary>
    /// OK here is 0 like RESULT.OK, but the other outcomes run 1 to 6 and do not line up with any
    /// RESULT code.
    /// </summary>
    public enum SEND_GIFT_RESULT
    {
        OK,
        END_TIME_OVER,
        ITEM_NOT_EXIST,
        EQUIP_NOT_EXIST,
        GIFT_TYPE_WRONG,
        AID_NOT_EXIST,
        GIFT_TARGET_WRONG,
    };
    public enum TERRAIN
    {
        NONE,
        DESERT,
        CITY,
        SEA,
        SKY,
        VOLCANO,
        SNOW,

        /// <summary>
        /// FIELD is NONE, 0, so default(TERRAIN) compares equal to FIELD; a member added after this
        /// line would get 1, the value of DESERT.
        /// </summary>
        FIELD = NONE,
    };
    /// <summary>
    /// Effects count up from DAMAGE 0 to __BUFF_START 20; DELAY jumps to 10000, so a member placed
    /// after it without an initializer would be 10001.
    /// </summary>
    public enum SKILL_EFFECT
    {
        DAMAGE = 0,                         //* 一般傷害
        ATK_CHANGE,                         //* 攻擊力變化
        DEF_CHANGE,                         //* 防禦力變化  
        MOVE_SPEED_CHANGE,                  //* 移動力變化
        KICK_BACK,                          //* 向後退
        KICK_FLY,                           //* 向上飛
        KICK_IDLE,                          //* 轉圈圈
        UN_ANY_KICK,                        //* 免疫特殊攻擊(keep類還是可以)     
        KEEP_CHANGE_HP_BY_NOWHP,            //* 持續依數值強度改變HP(目前改變value/堶和數/秒,value值小於0時則以降低HP造成最大耐性的傷害算)
        KEEP_CHANGE_HP_BY_MAXHP,            //* 持續依血量上限之百分比強度，增減HP(目前改變value/堶和數/秒,value值小於0時則以血量上限降低HP造成最大耐性的傷害算)
        CHANGE_ADD_HP_VALUE,                //* 改變自然回血數值        
        NO_SKILL,                           //* 封印技能               
        NO_ATTACK,                          //* 封印攻擊              
        ADD_DAMAGE_FOR_ARMS,                //* 武器額外傷害
        CLEAR_EFF,                          //* 消除所有特效            
        CREATE_MONSTER,                     //* 生怪                  
        NO_NO_SKILL,                        //* 禁止封印技能            
        NO_NO_ATTACK,                       //* 禁止封印攻擊          
        UN_ANY_STATE,                       //* 免疫異常狀態
        ABSTRACT,                           //* 裝甲
        __BUFF_START,                       //* MechStatus: pending knock-back / knock-fly start, kept by ClearBuff
        DELAY = 10000,                      //* 角色送進buffqueue之前會暫時先計算其EffNo，若EffNo在此之下就再丟回buffqueue一次以達到延遲作用

        /// <summary>
        /// These two lines end the enum; a member added after them would get
        /// KEEP_CHANGE_HP_BY_MAXHP 9 + 1 = 10, the value of CHANGE_ADD_HP_VALUE.
        /// </summary>
        KEEP_CHANGE_HP_BY_NOW_HP = KEEP_CHANGE_HP_BY_NOWHP,
        KEEP_CHANGE_HP_BY_MAX_HP = KEEP_CHANGE_HP_BY_MAXHP,
    };
}
