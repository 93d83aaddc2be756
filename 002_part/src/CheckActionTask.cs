/*
 * Validates incoming request messages against a player's cached data and the static game tables
 * before the request is carried out. Each Check overload takes a PlayerDataCache and one protocol
 * message, or just the message for pre-login requests. It returns RESULT.SUCCESS or the first
 * failure code it meets, so the order of the tests decides which error the caller gets when
 * several apply. The overloads share a few helpers: CheckErrorWord screens strings, CanAddSpeed
 * prices a manufacture speed-up, SoldierPointCheck and GetTrainNum cost out training,
 * CheckQuestFinish tests quest goals, and GetLastAccountFlag chains tutorial steps. The class
 * holds no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYRIVO.Network.Protocols;
using DEFINE;

// 檢查Request Protocol，邏輯變數最佳化處理(例如服務器資料,C2B攜帶合法參數查表得到的結果)
public static class CheckActionTask
{
    /// <summary>
    /// Rejects the request when the COMPOSE_UNLOCK bit is already set in the account flags, so the
    /// unlock can be accepted only once per account.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_ComposeUnlock aActionData)
    {
        if (TalvoviaTool.IsFlag(aPlayerData.GetAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.COMPOSE_UNLOCK))
            return RESULT.FAIL_PERMIT;
        return RESULT.SUCCESS;
    }
    /// <summary>
    /// Same one-time rule as the compose unlock, keyed on the TECH_UNLOCK account flag bit.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_TechUnlock aActionData)
    {
        if (TalvoviaTool.IsFlag(aPlayerData.GetAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.TECH_UNLOCK))
            return RESULT.FAIL_PERMIT;
        return RESULT.SUCCESS;
    }
    /// <summary>
    /// Same one-time rule, keyed on the MAKE_UNLOCK account flag bit.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_MakeUnlock aActionData)
    {
        if (TalvoviaTool.IsFlag(aPlayerData.GetAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.MAKE_UNLOCK))
            return RESULT.FAIL_PERMIT;
        return RESULT.SUCCESS;
    }
    /// <summary>
    /// Every item XID and every equipment UID the client wants to mark must exist in the player's
    /// cache. One unknown id fails the whole request, and nothing is partly accepted. Empty lists
    /// pass.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_UpdateItemWndNewFlag aActionData)
    {
        // Items are looked up by template XID, while equipment below is looked up by instance UID,
        // because GetItem and GetEquip are keyed differently.
        foreach (uint uXID in aActionData.Item_uXIDs)
        {
            if (aPlayerData.GetItem(uXID) == null)
                return RESULT.FAIL_PERMIT;
        }
        foreach (long lUID in aActionData.Equip_lUIDs)
        {
            if (aPlayerData.GetEquip(lUID) == null)
                return RESULT.FAIL_PERMIT;
        }

        return RESULT.SUCCESS;
    }
    /// <summary>
    /// Gashapon draw check. In order it runs the tutorial gate, the gashapon and box configs, the
    /// bag capacity, the box size that chooses the price, the free-draw timer, and then whether the
    /// player can pay in steel or points.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_Gashapon aActionData)
    {
        // Tutorial draws are allowed only while the GASHAPON flag is unset and the flag bit just
        // below it (see GetLastAccountFlag) is set, so tutorial steps must be done in order.
        if (aActionData.bBeginer)
        {
            long lAccountFlag = aPlayerData.GetAccountData.lFlag;
            long lTempFlag = (long)ACCOUNT_FLAG.GASHAPON;
            if (lAccountFlag.IsFlag(lTempFlag))
                return RESULT.FAIL_PERMIT;
            if(!lAccountFlag.IsFlag(CheckActionTask.GetLastAccountFlag(lTempFlag)))
                return RESULT.FAIL_PERMIT;
        }
        // Looked up by the client-sent uXID. An unknown id is treated as a forged request.
        GameDataReader._GASHAPON_ conData = GameDataReader._GASHAPON_.GetData(aActionData.uXID);
        if (conData == null)
            return RESULT.FAIL_PERMIT;
        // Bag capacity is checked before any cost, so a full bag reports ITEM_MAX or EQUIP_MAX
        // even if the player also could not pay.
        if (aPlayerData.IsItemLimit)
            return RESULT.FAIL_ITEM_MAX;
        if (aPlayerData.IsEquipLimit)
            return RESULT.FAIL_EQUIP_MAX;
        // The open-box config chosen by uBoxID decides how many results one draw gives, and that
        // count selects the price column below.
        GameDataReader._OPENBOX_ conBox = GameDataReader._OPENBOX_.GetData(aActionData.uBoxID);
        if (conBox == null)
            return RESULT.FAIL_PERMIT;
        int nKeyPrice;
        // A box that opens 1 result uses m_CostPriceOne and a box that opens 9 uses
        // m_CostPriceTen. Any other box size is refused. For example, nOpenNum_Max 9 picks
        // m_CostPriceTen.
        if (conBox.nOpenNum_Max == 1 && conBox.nOpenNum_Max == 1)
            nKeyPrice = conData.m_CostPriceOne;
        else if (conBox.nOpenNum_Max == 9 && conBox.nOpenNum_Max == 9)
            nKeyPrice = conData.m_CostPriceTen;
        else
            return RESULT.FAIL_PERMIT;

        // -1 marks a draw that has no free-draw timer. It is replaced only for single-open boxes
        // whose cost type is STEEL or GOLD.
        long lLastFreeTick = -1;
        if (conBox.nOpenNum_Max == 1 && conBox.nOpenNum_Max == 1)
        {
            // Each cost type stores its own next-free tick on the account, in DateTime tick units.
            // Cost types other than these two leave the value at -1.
            switch (conData.m_CostType)
            {
                case GASHAPON_TYPE.STEEL:
                    lLastFreeTick = aPlayerData.GetAccountData.lSteelGashapon;
                    break;
                case GASHAPON_TYPE.GOLD:
                    lLastFreeTick = aPlayerData.GetAccountData.lGoldGashapon;
                    break;
            }
        }
        if (aActionData.isFree)
        {
            // A free draw is refused when no timer applies or when the stored tick is still later
            // than the player's current time. For example, a stored tick 5 minutes ahead gives a
            // positive difference and fails.
            if (lLastFreeTick == -1 || lLastFreeTick - aPlayerData.GetTime().Ticks > 0)
                return RESULT.FAIL_PERMIT;
        }

        if (!aActionData.isFree)
        {
            // Paid draws compare the chosen price with the currency matching the cost type.
            switch (conData.m_CostType)
            {
                case GASHAPON_TYPE.STEEL:
                    // For steel the price is a plain steel amount.
                    if (nKeyPrice > aPlayerData.GetSteel())
                        return RESULT.FAIL_STEEL_NOT_ENOUGH;
                    break;
                case GASHAPON_TYPE.GOLD:
		            // For gold, nKeyPrice is not an amount but a shop id. The real price is read
		            // from that shop row's fPrice.
		            GameDataReader._SHOP_ data = GameDataReader._SHOP_.GetData((uint)nKeyPrice);
		            if (data == null)
				        return RESULT.FAIL_PERMIT;
                    float price = data.fPrice;
                    // Tutorial draws skip the point balance check, so a beginner gold draw passes
                    // here with any point total.
                    if (price > aPlayerData.GetPoint() && !aActionData.bBeginer)
                        return RESULT.FAIL_POINT_NOT_ENOUGH;
                    break;
            }
        }
        
        return RESULT.SUCCESS;
    }
    /// <summary>
    /// Every mech UID the client wants to mark must belong to the player. One unknown UID fails the
    /// request, and an empty list passes.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_UpdateMechWndNewFlag aActionData)
    {
        foreach (long lUID in aActionData.Mech_lUIDs)
        {
            if (aPlayerData.GetMech(lUID) == null)
                return RESULT.FAIL_PERMIT;
        }

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Shared string screen used by the account, name and serial checks. It applies a
    /// 1000-character cap, then the wrap-word test, then the special-word test, and returns the
    /// first failure. A null string would throw at Length, so callers rule out null or empty first.
    /// </summary>
    public static DEFINE.RESULT CheckErrorWord(string str)
    {
        if (str.Length > 1000)
            return RESULT.FAIL_ERROR_STR;
        if (GameDataReader.FuncClass.IsWrapWord(str))
            return RESULT.FAIL_CONTAIN_WRAP_WORD;
        if (GameDataReader.FuncClass.IsSpecialWord(str))
            return RESULT.FAIL_CONTAIN_SPECIAL_WORD;
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Pre-login account creation, so there is no player cache. Both fields must be present. The
    /// concatenated account+password must pass the error-word, filter-word and reserved-word tests.
    /// Each field on its own must pass the English/number mix test and be 8 to 15 characters long,
    /// and the two must differ.
    /// </summary>
    public static DEFINE.RESULT Check(SYRIVO.Network.Protocols.C2M_CreateAccount aActionData)
    {
        if (String.IsNullOrEmpty(aActionData.pAccount) || String.IsNullOrEmpty(aActionData.pPassWord))
            return RESULT.FAIL_NULL_ID;

        // Screening the concatenation once covers both fields for length and banned content. A
        // 1000-character cap on the pair allows at most 1000 characters in total.
        RESULT eResult = CheckErrorWord(aActionData.pAccount + aActionData.pPassWord);
        if (eResult != RESULT.SUCCESS)
            return eResult;

        if (GameDataReader.FuncClass.IsFilterWord(aActionData.pAccount + aActionData.pPassWord))
            return RESULT.FAIL_CONTAIN_FILTER_WORD;

        if (GameDataReader.FuncClass.IsReservedWord(aActionData.pAccount + aActionData.pPassWord))
            return RESULT.FAIL_CONTAIN_RESERVED_WORD;

        if (GameDataReader.FuncClass.NotEngOrNumMix(aActionData.pAccount) ||
            GameDataReader.FuncClass.NotEngOrNumMix(aActionData.pPassWord))
            return RESULT.FAIL_NOT_ENG_NUM_MIX;

        // Length limits come after the content tests, so a short password made of forbidden
        // characters reports the content error rather than FAIL_MIN_ID.
        if (aActionData.pAccount.Length < 8 ||
            aActionData.pPassWord.Length < 8)
            return RESULT.FAIL_MIN_ID;

        if (aActionData.pAccount.Length > 15 ||
            aActionData.pPassWord.Length > 15)
            return RESULT.FAIL_MAX_ID;

        if (aActionData.pAccount == aActionData.pPassWord)
            return RESULT.FAIL_SAME_ID_PWD;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Binding the current game account to a login method. The branch is chosen by nLoginType, and
    /// any other type falls through to SUCCESS without checks.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_BindAccount aActionData)
    {
        switch (aActionData.nLoginType)
        {
            // Runs the same credential rules as C2M_CreateAccount, and then also requires that the
            // account already carries the ACCOUNT_LOGIN flag.
            case (int)LOGIN_TYPE.ACCOUNT:// 傳統登入帳密(註冊)
                if (String.IsNullOrEmpty(aActionData.pAccount) || String.IsNullOrEmpty(aActionData.pPassWord))
                    return RESULT.FAIL_NULL_ID;

                RESULT eResult = RESULT.SUCCESS;
                eResult = CheckErrorWord(aActionData.pAccount + aActionData.pPassWord);
                if (eResult != RESULT.SUCCESS)
                    return eResult;

                if (GameDataReader.FuncClass.IsFilterWord(aActionData.pAccount + aActionData.pPassWord))
                    return RESULT.FAIL_CONTAIN_FILTER_WORD;

                if (GameDataReader.FuncClass.IsReservedWord(aActionData.pAccount + aActionData.pPassWord))
                    return RESULT.FAIL_CONTAIN_RESERVED_WORD;

                if (GameDataReader.FuncClass.NotEngOrNumMix(aActionData.pAccount) ||
                    GameDataReader.FuncClass.NotEngOrNumMix(aActionData.pPassWord))
                    return RESULT.FAIL_NOT_ENG_NUM_MIX;

                if (aActionData.pAccount.Length < 8 ||
                    aActionData.pPassWord.Length < 8)
                    return RESULT.FAIL_MIN_ID;

                if (aActionData.pAccount.Length > 15 ||
                    aActionData.pPassWord.Length > 15)
                    return RESULT.FAIL_MAX_ID;

                if (aActionData.pAccount == aActionData.pPassWord)
                    return RESULT.FAIL_SAME_ID_PWD;

                // The flag test comes after all credential tests, so a well-formed request from an
                // account without the flag gets FAIL_PERMIT only at the end.
                if (!TalvoviaTool.IsFlag(aPlayerData.GetAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.ACCOUNT_LOGIN))
                    return RESULT.FAIL_PERMIT;
                break;
            // For a token binding, only the token string is screened here: present, at most 1000
            // characters, and free of wrap and special words.
            case (int)LOGIN_TYPE.FB:// FB登入
                if (String.IsNullOrEmpty(aActionData.pFBToken))
                    return RESULT.FAIL_FB_AUTH_FAILED;
                if (aActionData.pFBToken.Length > 1000)
                    return RESULT.FAIL_ERROR_STR;
                if (GameDataReader.FuncClass.IsWrapWord(aActionData.pFBToken))
                    return RESULT.FAIL_CONTAIN_WRAP_WORD;
                if (GameDataReader.FuncClass.IsSpecialWord(aActionData.pFBToken))
                    return RESULT.FAIL_CONTAIN_SPECIAL_WORD;
                break;
        }
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Claiming daily login activities. The list must not be empty, and each XID must be among the
    /// activities running at the player's current time and must not have been claimed already
    /// today.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_UpdateDayLoginActivity aActionData)
    {
        if (aActionData.uXIDs.Length <= 0)
            return RESULT.FAIL_PERMIT;
        foreach (uint uXID in aActionData.uXIDs)
        {
            // GetCurrentActivity is called again for each XID with the player's clock. The result
            // is a dictionary keyed by activity XID.
            if (!GameDataReader._ACTIVITY_.GetCurrentActivity(aPlayerData.GetTime().Ticks).ContainsKey(uXID))
                return RESULT.FAIL_PERMIT;
            var aActivity = aPlayerData.GetActivity(uXID);
            // date_value1 holds the midnight tick of the last claim day. When it equals today's
            // Date.Ticks the activity was already claimed today. Having no record at all counts as
            // unclaimed.
            if (aActivity != null && aActivity.date_value1 == aPlayerData.GetTime().Date.Ticks)
                return RESULT.FAIL_PERMIT;
        }
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Pre-login check, with the branch chosen by nLoginType. Unknown login types are refused
    /// outright, unlike in the bind check.
    /// </summary>
    public static DEFINE.RESULT Check(SYRIVO.Network.Protocols.C2M_Login aActionData)
    {
        RESULT eResult = RESULT.SUCCESS;
        switch (aActionData.nLoginType)
        {
            // A quick login with either field empty skips all credential checks. Only when both
            // fields are filled are they held to the account rules.
            case (int)LOGIN_TYPE.QUICK:// 填帳密就走傳統登入
                if (String.IsNullOrEmpty(aActionData.pAccount) || String.IsNullOrEmpty(aActionData.pPassWord))
                {
                    // 不檢查
                }
                else
                {
                    // Each field is capped and screened on its own here, rather than as a
                    // concatenation as in account creation.
                    if (aActionData.pAccount.Length > 1000 || aActionData.pPassWord.Length > 1000)
                        return RESULT.FAIL_ERROR_STR;
                    if (GameDataReader.FuncClass.IsWrapWord(aActionData.pAccount) || GameDataReader.FuncClass.IsWrapWord(aActionData.pPassWord))
                        return RESULT.FAIL_CONTAIN_WRAP_WORD;
                    if (GameDataReader.FuncClass.IsSpecialWord(aActionData.pAccount) || GameDataReader.FuncClass.IsSpecialWord(aActionData.pPassWord))
                        return RESULT.FAIL_CONTAIN_SPECIAL_WORD;

                    if (GameDataReader.FuncClass.NotEngOrNumMix(aActionData.pAccount) ||
                        GameDataReader.FuncClass.NotEngOrNumMix(aActionData.pPassWord))
                        return RESULT.FAIL_NOT_ENG_NUM_MIX;

                    if (aActionData.pAccount.Length < 8 ||
                        aActionData.pPassWord.Length < 8)
                        return RESULT.FAIL_MIN_ID;

                    if (aActionData.pAccount.Length > 15 ||
                        aActionData.pPassWord.Length > 15)
                        return RESULT.FAIL_MAX_ID;

                    if (aActionData.pAccount == aActionData.pPassWord)
                        return RESULT.FAIL_SAME_ID_PWD;
                }
                break;
            case (int)LOGIN_TYPE.FB:// FB登入
                if (String.IsNullOrEmpty(aActionData.pFBToken))
                    return RESULT.FAIL_FB_AUTH_FAILED;
                if (aActionData.pFBToken.Length > 1000)
                    return RESULT.FAIL_ERROR_STR;
                if (GameDataReader.FuncClass.IsWrapWord(aActionData.pFBToken))
                    return RESULT.FAIL_CONTAIN_WRAP_WORD;
                if (GameDataReader.FuncClass.IsSpecialWord(aActionData.pFBToken))
                    return RESULT.FAIL_CONTAIN_SPECIAL_WORD;
                break;
            // Account login applies the concatenated error-word screen, the English/number mix
            // test, the 8 to 15 length limits and the rule that the two fields differ, but it does
            // not call IsFilterWord or IsReservedWord.
            case (int)LOGIN_TYPE.ACCOUNT:// 綁定檢查
                if (String.IsNullOrEmpty(aActionData.pAccount) || String.IsNullOrEmpty(aActionData.pPassWord))
                    return RESULT.FAIL_NULL_ID;
                eResult = CheckErrorWord(aActionData.pAccount + aActionData.pPassWord);
                if (eResult != RESULT.SUCCESS)
                    return eResult;
                if (GameDataReader.FuncClass.NotEngOrNumMix(aActionData.pAccount) ||
                    GameDataReader.FuncClass.NotEngOrNumMix(aActionData.pPassWord))
                    return RESULT.FAIL_NOT_ENG_NUM_MIX;

                if (aActionData.pAccount.Length < 8 ||
                    aActionData.pPassWord.Length < 8)
                    return RESULT.FAIL_MIN_ID;

                if (aActionData.pAccount.Length > 15 ||
                    aActionData.pPassWord.Length > 15)
                    return RESULT.FAIL_MAX_ID;

                if (aActionData.pAccount == aActionData.pPassWord)
                    return RESULT.FAIL_SAME_ID_PWD;
                break;
            default:
                return RESULT.FAIL_PERMIT;
        }
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Claiming one reward step of an activity. The player must have the activity record, the
    /// step's bit must still be clear in lReceive, and the activity must still be current.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_ReceiveActivity aActionData)
    {
        var aData = aPlayerData.GetActivity(aActionData.uXid);
        if (aData == null)
            return RESULT.FAIL_PERMIT;
        // Step nIndexStep maps to bit 2^nIndexStep. For example, step 3 tests the value 8. A set
        // bit means the reward was already received.
        if (TalvoviaTool.IsFlag(aData.lReceive, Convert.ToInt64(Math.Pow(2, aActionData.nIndexStep))))
            return RESULT.FAIL_PERMIT;
        // This lookup uses the server clock DateTime.Now, while other activity checks use the
        // player's GetTime().
        var currActivity = GameDataReader._ACTIVITY_.GetCurrentActivity(DateTime.Now.Ticks);
        var list = new List<uint>(currActivity.Keys);
        if (!list.Contains(aActionData.uXid))
            return RESULT.FAIL_ACTIVITY_FINISHED;
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Only a length cap is applied to the auth code. A null AuthCode would throw at Length.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_MyCardTradeQuery protocol)
    {
        if (protocol.AuthCode.Length > 1000)
            return RESULT.FAIL_ERROR_STR;
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Selling equipment. Each UID must exist and have an equipment config and an open-box config.
    /// The bag must have room, the item must not be locked, and it must not sit in any slot of any
    /// team. One failing UID fails the whole sale.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_SellEquip aActionData)
    {
        if (aActionData.lUIDs.Length < 1)
            return RESULT.FAIL_INPUT_NOT_SELL;
        foreach (long lUID in aActionData.lUIDs)
        {
            var equip = aPlayerData.GetEquip(lUID);
            if (equip == null)
                return RESULT.FAIL_PERMIT;
            var template = GameDataReader._EQUIP_.GetData(equip.uXID);
            if (template == null)
                return RESULT.FAIL_PERMIT;
            var box = GameDataReader._OPENBOX_.GetData(template.uBoxID);
            if (box == null)
                return RESULT.FAIL_PERMIT;
            // Bag capacity is tested inside the loop for every UID, but its answer cannot change
            // between iterations because nothing is added here.
            if (aPlayerData.IsItemLimit)
                return RESULT.FAIL_ITEM_MAX;
            if (equip.nFlag.IsFlag((int)EQUIP_FLAG.LOCK))
                return RESULT.FAIL_TEAM_LOCK_EQUIP;
            // All saved teams are scanned, not only the active one. For each of the 3 slots the
            // five equipment positions are compared with the equipment UID.
            foreach (var team in aPlayerData.m_TeamDatas.Values)
            {
                for (int nSlot = 0; nSlot < 3; nSlot++)
                {
                    if (team.lAFSID[nSlot] == equip.lUID)
                        return RESULT.FAIL_IN_USE;
                    if (team.lSystemID[nSlot] == equip.lUID)
                        return RESULT.FAIL_IN_USE;
                    if (team.lEngineID[nSlot] == equip.lUID)
                        return RESULT.FAIL_IN_USE;
                    if (team.lWeaponID[nSlot] == equip.lUID)
                        return RESULT.FAIL_IN_USE;
                    if (team.lArmorID[nSlot] == equip.lUID)
                        return RESULT.FAIL_IN_USE;
                }
            }
        }
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Lock toggle. The equipment and its config must exist, and the requested state must differ
    /// from the current LOCK bit. Locking an already locked item, or unlocking an unlocked one, is
    /// refused.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_LockEquip aActionData)
    {
        var equip = aPlayerData.GetEquip(aActionData.lUID);
        if (equip == null)
            return RESULT.FAIL_PERMIT;
        var config = GameDataReader._EQUIP_.GetData(equip.uXID);
        if (config == null)
            return RESULT.FAIL_PERMIT;
        if (aActionData.isLock == equip.nFlag.IsFlag((int)EQUIP_FLAG.LOCK))
            return RESULT.FAIL_PERMIT;
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Selling stackable items. nNum must be positive and no larger than the held count of that
    /// XID, and the XID must have an item config.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_SellItem aActionData)
    {
        if (aActionData.nNum <= 0)
            return RESULT.FAIL_PERMIT;
        if (aPlayerData.GetItemNum(aActionData.uXid) < aActionData.nNum)
            return RESULT.FAIL_PERMIT;
        var config = GameDataReader._ITEM_.GetData(aActionData.uXid);
        if (config == null)
            return RESULT.FAIL_PERMIT;
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Starting a battle. The source type picks a target stage id, then the shared stage checks
    /// below apply: the stage config exists, AP covers nCostAP, the daily attack count is under its
    /// limit, and both bags have room.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_CreateBattle aActionData)
    {
        uint targetID = 0;
        switch(aActionData.GetSetSourceType)
        {
            case SYRIVO.Network.Protocols.C2B_CreateBattle.SOURCE_TYPE.MAP_QUEST:
                // For quest battles, uKey is a quest id that the player must currently hold.
                DB_QUEST_DATA dbQuest = aPlayerData.GetQuest(aActionData.uKey);
                if (dbQuest == null)
                    return RESULT.FAIL_PERMIT;
                // The quest config is used without a null test, so a held quest with no config
                // would throw here.
                GameDataReader._QUEST_ template = GameDataReader._QUEST_.GetData(dbQuest.uXID);
                // is a hunt quest or escort quest
                if(template.AccomplishType != ACCOMPLISH_TYPE.HUNT && template.AccomplishType != ACCOMPLISH_TYPE.ESCORT)
                    return RESULT.FAIL_PERMIT;
                // A quest whose goal is already met cannot start another battle. The stage to
                // fight is the quest's nAccomplishCondition.
                if (CheckActionTask.CheckQuestFinish(aPlayerData, dbQuest, template))
                    return RESULT.FAIL_PERMIT;
                targetID = (uint)template.nAccomplishCondition;
                break;
            case SYRIVO.Network.Protocols.C2B_CreateBattle.SOURCE_TYPE.STAGE:
                long lAccountFlag = aPlayerData.GetAccountData.lFlag;
                // For direct stage battles, only the BATTLE_TEST stage is accepted, and only while
                // the account lacks the BATTLE_TEST flag, so it can be fought once.
                switch (aActionData.uKey)
                {
                    case (uint)DEFINE.STAGE.BATTLE_TEST:
                        if (lAccountFlag.IsFlag((long)DEFINE.ACCOUNT_FLAG.BATTLE_TEST))
                            return RESULT.FAIL_PERMIT;
                        break;
                    default:
                        return RESULT.FAIL_PERMIT;
                }
                targetID = aActionData.uKey;
                break;
            case SYRIVO.Network.Protocols.C2B_CreateBattle.SOURCE_TYPE.MAP_STAGE:
                // For map stages, uKey is a map-set id. Its own object must be of type MAP_STAGE
                // and must cast to MapObjStageObj.
                var map_sets = GameDataReader._MAPSET_.GetData(aActionData.uKey);
                if(map_sets ==  null)
                    return RESULT.FAIL_PERMIT;
                if(map_sets.m_Self.m_Type!= DEFINE.MAP_OBJ_TYPE.MAP_STAGE)
                    return RESULT.FAIL_PERMIT;
                var stage_map_config = map_sets.m_Self as GameDataReader.MapObjStageObj;
                if(stage_map_config == null)
                    return RESULT.FAIL_PERMIT;
                // The stage appears only on the weekdays listed in m_ShowDay, matched against the
                // player's clock.
                if(!stage_map_config.m_ShowDay.Contains(aPlayerData.GetTime().DayOfWeek))
                    return RESULT.FAIL_PERMIT;
                // An empty prerequisite list means no prerequisite. Otherwise IsStagePass must
                // accept the whole array, and failure reports FAIL_NOT_ACCESSIBLE rather than
                // FAIL_PERMIT.
                if(stage_map_config.m_PreStageID.Length > 0 && !aPlayerData.IsStagePass(stage_map_config.m_PreStageID))
                    return RESULT.FAIL_NOT_ACCESSIBLE;
                targetID = stage_map_config.m_uStageID;
                break;
            default:
                return RESULT.FAIL_PERMIT;
        }
        GameDataReader._STAGE_ conData = GameDataReader._STAGE_.GetData(targetID);
        if (conData == null)
            return RESULT.FAIL_PERMIT;
        if (aPlayerData.GetAP() < conData.nCostAP)
            return RESULT.FAIL_AP_NOT_ENOUGH;
        var dbStage = aPlayerData.GetStage(targetID);
        // A stage never attacked has no record and passes. Otherwise nAttackTimes must stay below
        // nPreDayAttackTimes. For example, 3 attacks against a limit of 3 fails.
        if (dbStage != null && dbStage.nAttackTimes >= conData.nPreDayAttackTimes)
            return RESULT.FAIL_ATTACK_TIMES_OVER;
        if (aPlayerData.IsItemLimit)
            return RESULT.FAIL_ITEM_MAX;
        if (aPlayerData.IsEquipLimit)
            return RESULT.FAIL_EQUIP_MAX;
		return RESULT.SUCCESS;
    }

    /// <summary>
    /// Assigning a mech to a set slot. An optional tutorial gate comes first, then the mech must
    /// exist, and, if it is not already set, a free slot key must remain.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_SetMech aActionData)
    {
        if (aActionData.bBeginer)
        {
            long lAccountFlag = aPlayerData.GetAccountData.lFlag;
            // The tutorial step is the first of SET_MECH_1 and SET_MECH_2 that is still unset.
            // When both are set, the tutorial path is over and further beginner requests are
            // refused.
            long lTempFlag = 0;
            if (!lAccountFlag.IsFlag((long)DEFINE.ACCOUNT_FLAG.SET_MECH_1))
                lTempFlag = (long)DEFINE.ACCOUNT_FLAG.SET_MECH_1;
            else if(!lAccountFlag.IsFlag((long)DEFINE.ACCOUNT_FLAG.SET_MECH_2))
                lTempFlag = (long)DEFINE.ACCOUNT_FLAG.SET_MECH_2;
            else
                return RESULT.FAIL_PERMIT;
            if (lAccountFlag.IsFlag(lTempFlag))
                return RESULT.FAIL_PERMIT;
            // The step's predecessor bit, one bit lower, must already be set, which keeps the
            // tutorial order.
            if (!lAccountFlag.IsFlag(CheckActionTask.GetLastAccountFlag(lTempFlag)))
                return RESULT.FAIL_PERMIT;
        }

        var dbMech = aPlayerData.GetMech(aActionData.lUID);
        if(dbMech == null)
            return RESULT.FAIL_PERMIT;

        // 設定
        if (dbMech.cSet <= 0)// 設定
        {
            // Set slots are keyed 1 through 5 in m_UseingMechs. The request passes if any of the
            // five keys is missing. With all five taken it fails with FAIL_MECH_SET_MAX.
            bool bCanSet = false;
            for (byte cSetKey = 1; cSetKey <= 5; cSetKey++)
            {
                if (!aPlayerData.m_UseingMechs.ContainsKey(cSetKey))
                {
                    bCanSet = true;
                    break;
                }
            }
            if (!bCanSet)
                return RESULT.FAIL_MECH_SET_MAX;
        }
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Mech level-up. Tutorial gate on BEGINER_TEAM_LVUP, then the mech must exist, a next-level
    /// config must exist, and the player must have enough steel.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_LvUpMech aActionData)
    {
        if (aActionData.beginer)
        {
            long lAccountFlag = aPlayerData.GetAccountData.lFlag;
            long lTempFlag = (long)ACCOUNT_FLAG.BEGINER_TEAM_LVUP;
            if (lAccountFlag.IsFlag(lTempFlag))
                return RESULT.FAIL_PERMIT;
            if (!lAccountFlag.IsFlag(CheckActionTask.GetLastAccountFlag(lTempFlag)))
                return RESULT.FAIL_PERMIT;
        }

        var dbMech = aPlayerData.GetMech(aActionData.lUID);
        if (dbMech == null)
            return RESULT.FAIL_PERMIT;
        // The next level's config id is the mech's uXid plus its current level plus one. For
        // example, uXid 1000 at level 2 reads config 1003. A missing row means the mech is at its
        // top level.
        var confNext = GameDataReader._ENEMY_.GetData(dbMech.uXid + dbMech.uLv + 1);
        if (confNext == null)
            return RESULT.FAIL_MECH_LV_MAX;
        if (aPlayerData.GetSteel() < confNext.nLvUpCostSteel)
            return RESULT.FAIL_STEEL_NOT_ENOUGH;
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Using items. Tutorial use is allowed only while BEGINER_MEDICAL_BOX is unset and
    /// BEGINER_TEAM_SET is set. This pins a fixed predecessor rather than calling
    /// GetLastAccountFlag.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_UseItem aActionData)
    {
        if (aActionData.bBeginer)
        {
            long lAccountFlag = aPlayerData.GetAccountData.lFlag;
            long lTempFlag = (long)ACCOUNT_FLAG.BEGINER_MEDICAL_BOX;
            if (lAccountFlag.IsFlag(lTempFlag))
                return RESULT.FAIL_PERMIT;
            if (!lAccountFlag.IsFlag((long)ACCOUNT_FLAG.BEGINER_TEAM_SET))
                return RESULT.FAIL_PERMIT;
        }

        var itemData = GameDataReader._ITEM_.GetData(aActionData.uXid);
        if (itemData == null)
            return RESULT.FAIL_PERMIT;
        int itemNum = aPlayerData.GetItemNum(aActionData.uXid);
        // Quantity must be 1 to 50 and no more than is held. For example, holding 30 and asking
        // for 40 fails, and so does asking for 60 while holding 100.
        if (itemNum == 0 || aActionData.nNum <= 0 || aActionData.nNum > itemNum || aActionData.nNum > 50)
            return RESULT.FAIL_PERMIT;
        switch (itemData.m_ItemType)
        {
            case DEFINE.ITEM_TYPE.TOKEN:
                // A token use consumes nValue2 units for each use. For example, nValue2 5 with
                // nNum 3 needs 15 held.
                int nNeedNum = itemData.nValue2 * aActionData.nNum;
                if (itemNum < nNeedNum)
                    return RESULT.FAIL_ITEM_NOT_ENOUGH;
                if (aPlayerData.IsItemLimit)
                    return RESULT.FAIL_ITEM_MAX;
                break;
            case DEFINE.ITEM_TYPE.GIFT_BAG:
                if (aPlayerData.IsItemLimit)
                    return RESULT.FAIL_ITEM_MAX;
                if (aPlayerData.IsEquipLimit)
                    return RESULT.FAIL_EQUIP_MAX;
                break;
            case DEFINE.ITEM_TYPE.SOLDIER_EXP:
                // OK
                break;
            case DEFINE.ITEM_TYPE.GIVE_AP:
                // AP granted is nValue1 per item and must fit in the gap to MaxAP. For example,
                // MaxAP 100, AP 90, nValue1 5 and nNum 3 gives 15, which is more than the 10 free,
                // so it fails.
                int diffAP = itemData.nValue1 * aActionData.nNum;
                if (diffAP > aPlayerData.MaxAP - aPlayerData.GetAP())
                    return RESULT.FAIL_AP_OVER_MAX;
                break;
            case DEFINE.ITEM_TYPE.BODY_TRANSFORM_RANDOM: 
                break;
            default:
                return RESULT.FAIL_PERMIT;
        }
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Saving a team layout. After the tutorial gate it checks array shapes and that the target
    /// team exists. Then, for each of 3 slots, it checks soldier and equipment ownership, slot type
    /// and stat requirements, with no UID repeated anywhere in the team. The layout must also
    /// differ from the saved one.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_SetTeam aActionData)
    {
        if (aActionData.bBeginer)
        {
            long lAccountFlag = aPlayerData.GetAccountData.lFlag;
            long lTempFlag = (long)ACCOUNT_FLAG.BEGINER_TEAM_SET;
            if (lAccountFlag.IsFlag(lTempFlag))
                return RESULT.FAIL_PERMIT;
            if (!lAccountFlag.IsFlag(CheckActionTask.GetLastAccountFlag(lTempFlag)))
                return RESULT.FAIL_PERMIT;
        }

        var teamData = aActionData.team;
        if(teamData == null)
            return RESULT.FAIL_PERMIT;
        // Each of the six per-slot arrays must have exactly 3 entries, one per slot index 0..2,
        // because the loop below indexes all of them by i.
        if(teamData.lSoldierID.Length != 3)
            return RESULT.FAIL_PERMIT;
        // 空值可設定
        if(teamData.lAFSID.Length != 3)
            return RESULT.FAIL_PERMIT;
        if(teamData.lSystemID.Length != 3)
            return RESULT.FAIL_PERMIT;
        if(teamData.lEngineID.Length != 3)
            return RESULT.FAIL_PERMIT;
        if(teamData.lWeaponID.Length != 3)
            return RESULT.FAIL_PERMIT;
        if (teamData.lArmorID.Length != 3)
            return RESULT.FAIL_PERMIT;

        // These lists collect UIDs across all three slots, so the same soldier or equipment cannot
        // appear twice in the team, even in different slots or positions.
        List<long> checkSoldierUID = new List<long>();
        List<long> checkEquipUID = new List<long>();

        var dbTeam = aPlayerData.GetTeam(teamData.cTeamID);
        if (dbTeam == null)
            return RESULT.FAIL_PERMIT;

        // check DB_TEAM same and validation
        bool canChangeTeam = false;
        // Each pass handles slot i. The comparison with the saved team stops once a difference is
        // found, but the validation below runs for every slot.
        for (int i = 0; i < 3; i++)
        {
            if (!canChangeTeam)
            {
                if (teamData.lSoldierID[i] != dbTeam.lSoldierID[i])
                    canChangeTeam = true;
                if (teamData.lAFSID[i] != dbTeam.lAFSID[i])
                    canChangeTeam = true;
                if (teamData.lSystemID[i] != dbTeam.lSystemID[i])
                    canChangeTeam = true;
                if (teamData.lEngineID[i] != dbTeam.lEngineID[i])
                    canChangeTeam = true;
                if (teamData.lWeaponID[i] != dbTeam.lWeaponID[i])
                    canChangeTeam = true;
                if (teamData.lArmorID[i] != dbTeam.lArmorID[i])
                    canChangeTeam = true;
            }

            // Soldier can't be NULL
			DB_SOLDIER_DATA data = null;
			var soldierUID = teamData.lSoldierID[i];
			// A zero soldier UID means an empty slot, and that is refused, so every slot needs a
			// soldier.
			if (soldierUID != 0)// soldier UID is valid
			{
				if (checkSoldierUID.Contains(soldierUID))
					return RESULT.FAIL_PERMIT;
				checkSoldierUID.Add(soldierUID);
				// soldier is empty
				data = aPlayerData.GetSoldier(soldierUID);
				if (data == null)
					return RESULT.FAIL_PERMIT;
				// soldier 的種類必須跟安裝位置一致
				var template2 = GameDataReader._SOLDIERDATA_.GetData(data.uXID);
				if (template2 == null)
					return RESULT.FAIL_PERMIT;
				// A soldier's arms value is 1-based and must equal slot index + 1. For example,
				// arms 2 may only sit in slot 1.
				if ((int)template2.aArms - 1 != i)
					return RESULT.FAIL_PERMIT;
			}
			else
			{
				// Because this branch returns, data is non-null in every equipment check below.
				return RESULT.FAIL_PERMIT;
			}

            // check AFSID
			var afsUID = teamData.lAFSID[i];
			// The AFS position is required like the soldier. A zero UID fails, while system,
			// engine, weapon and armor below may be left at zero.
			if (afsUID != 0)
			{
				if (checkEquipUID.Contains(afsUID))
					return RESULT.FAIL_PERMIT;
				checkEquipUID.Add(afsUID);
				var e = aPlayerData.GetEquip(afsUID);
				if (e == null)
					return RESULT.FAIL_PERMIT;
				var template = GameDataReader._EQUIP_.GetData(e.uXID);
				if (template == null)
					return RESULT.FAIL_PERMIT;
                // 不要把系统放到槍的格子或放到反之
				if ((int)template.arms - 1 != i)
					return RESULT.FAIL_PERMIT;
				// Each equipment piece sets minimum soldier stats. Any one of speed, judgement or
				// power below its limit gives FAIL_EQUIP_STATUS rather than FAIL_PERMIT.
				if (template.nSpeedLimit > data.nSpeed || template.nJudgementLimit > data.nJudgement || template.nPowerLimit > data.nPower)
					return RESULT.FAIL_EQUIP_STATUS;
			}
			else
			{
				return RESULT.FAIL_PERMIT;
			}

            // check System
			var sysUID = teamData.lSystemID[i];
			if (sysUID != 0)
			{
				if (checkEquipUID.Contains(sysUID))
					return RESULT.FAIL_PERMIT;
				checkEquipUID.Add(sysUID);
				var e = aPlayerData.GetEquip(sysUID);
				if (e == null)
					return RESULT.FAIL_PERMIT;
				var template = GameDataReader._EQUIP_.GetData(e.uXID);
				if (template == null)
					return RESULT.FAIL_PERMIT;
				if ((int)template.arms - 1 != i)
					return RESULT.FAIL_PERMIT;
				if (template.nSpeedLimit > data.nSpeed || template.nJudgementLimit > data.nJudgement || template.nPowerLimit > data.nPower)
					return RESULT.FAIL_EQUIP_STATUS;
			}

            // check Engine
			var engineUID = teamData.lEngineID[i];
			if (engineUID != 0)
			{
				if (checkEquipUID.Contains(engineUID))
					return RESULT.FAIL_PERMIT;
				checkEquipUID.Add(engineUID);
				var e = aPlayerData.GetEquip(engineUID);
				if (e == null)
					return RESULT.FAIL_PERMIT;
				var template = GameDataReader._EQUIP_.GetData(e.uXID);
				if (template == null)
					return RESULT.FAIL_PERMIT;
				if ((int)template.arms - 1 != i)
					return RESULT.FAIL_PERMIT;
				if (template.nSpeedLimit > data.nSpeed || template.nJudgementLimit > data.nJudgement || template.nPowerLimit > data.nPower)
					return RESULT.FAIL_EQUIP_STATUS;
			}

            // check Weapon
			var weaponUID = teamData.lWeaponID[i];
			if (weaponUID != 0)
			{
				if (checkEquipUID.Contains(weaponUID))
					return RESULT.FAIL_PERMIT;
				checkEquipUID.Add(weaponUID);
				var e = aPlayerData.GetEquip(weaponUID);
				if (e == null)
					return RESULT.FAIL_PERMIT;
				var template = GameDataReader._EQUIP_.GetData(e.uXID);
				if (template == null)
					return RESULT.FAIL_PERMIT;
				if ((int)template.arms - 1 != i)
					return RESULT.FAIL_PERMIT;
				if (template.nSpeedLimit > data.nSpeed || template.nJudgementLimit > data.nJudgement || template.nPowerLimit > data.nPower)
					return RESULT.FAIL_EQUIP_STATUS;
			}

            // check Armor
			var armorUID = teamData.lArmorID[i];
			if (armorUID != 0)
			{
				if (checkEquipUID.Contains(armorUID))
					return RESULT.FAIL_PERMIT;
				checkEquipUID.Add(armorUID);
				var e = aPlayerData.GetEquip(armorUID);
				if (e == null)
					return RESULT.FAIL_PERMIT;
				var template = GameDataReader._EQUIP_.GetData(e.uXID);
				if (template == null)
					return RESULT.FAIL_PERMIT;
				if ((int)template.arms - 1 != i)
					return RESULT.FAIL_PERMIT;
				if (template.nSpeedLimit > data.nSpeed || template.nJudgementLimit > data.nJudgement || template.nPowerLimit > data.nPower)
					return RESULT.FAIL_EQUIP_STATUS;
			}
        }

        // A layout identical to the saved team in every position is refused, even though each slot
        // passed validation.
        if(!canChangeTeam)
            return RESULT.FAIL_BEYOND_CURRENT_TEAM;

		return RESULT.SUCCESS;
    }

    /// <summary>
    /// Exchanging resources for a reward. After the tutorial gate it checks the exchange config,
    /// the optional per-player limit, whether the reward can be received, and whether the cost can
    /// be paid, in that order.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_ExchangeItem aActionData)
    {
        if (aActionData.bBeginer)
        {
            long lAccountFlag = aPlayerData.GetAccountData.lFlag;
            long lTempFlag = (long)ACCOUNT_FLAG.BEGINER_MENTOR_BOX;
            if (lAccountFlag.IsFlag(lTempFlag))
                return RESULT.FAIL_PERMIT;
            if (!lAccountFlag.IsFlag(CheckActionTask.GetLastAccountFlag(lTempFlag)))
                return RESULT.FAIL_PERMIT;
        }

        GameDataReader._EXCHANGE_ confExchange = GameDataReader._EXCHANGE_.GetData(aActionData.uXid);
        if (confExchange == null)
            return RESULT.FAIL_PERMIT;

        // A limit of 0 or less means unlimited. Otherwise the player's recorded count must stay
        // below it. Players with no record pass.
        if (confExchange.m_nExchangeLimit > 0)
        {
            var tmp = aPlayerData.GetExchangeData(confExchange.id);
            if (tmp != null && tmp.nTimes >= confExchange.m_nExchangeLimit)
                return RESULT.FAIL_EXCEED_PUBLIC_EXCANGE_DEFAULT_TIME;
        }


        // 玩家是否能接收獎勵
        switch (confExchange.m_eGetType)
        {
            case BOX_TYPE.REWARD:
                if (aPlayerData.IsItemLimit)
                    return RESULT.FAIL_ITEM_MAX;
                break;
            case DEFINE.BOX_TYPE.REWARD_EQUIP:
                if (aPlayerData.IsEquipLimit)
                    return RESULT.FAIL_ITEM_MAX;
                break;
            case DEFINE.BOX_TYPE.GET_MECH:
                // A mech reward is refused when the player already owns that mech XID.
                if (aPlayerData.HaveMech(confExchange.m_uGetValue))
                    return RESULT.FAIL_PERMIT;
                break;
            // Currency rewards need no capacity check. Any get type not listed is refused.
            case DEFINE.BOX_TYPE.STEEL:
            case DEFINE.BOX_TYPE.TECH_POINT:
            case DEFINE.BOX_TYPE.MEDAL:
            case DEFINE.BOX_TYPE.POINT:
                break;
            default:
                return RESULT.FAIL_PERMIT;
        }

        // 玩家能扣除資源
        switch (confExchange.m_eNeedType)
        {
            // For an item cost, m_uNeedID is the item XID and m_nNeedValue the count required.
            case BOX_TYPE.REWARD:
                var nItemNum = aPlayerData.GetItemNum(confExchange.m_uNeedID);
                if (nItemNum < confExchange.m_nNeedValue)
                    return RESULT.FAIL_ITEM_NOT_ENOUGH;
                break;
            case DEFINE.BOX_TYPE.MEDAL:
                if (aPlayerData.GetMedal() < confExchange.m_nNeedValue)
                    return RESULT.FAIL_MEDAL_NOT_ENOUGH;
                break;
            case DEFINE.BOX_TYPE.POINT:
                // For a point cost, m_uNeedID is a shop id and the price is that row's fPrice
                // truncated to an int. m_nNeedValue is not used in this branch.
                GameDataReader._SHOP_ shop = GameDataReader._SHOP_.GetData(confExchange.m_uNeedID);
                if (shop == null)
                    return RESULT.FAIL_PERMIT;
                if (aPlayerData.GetPoint() < (int)shop.fPrice)
                    return RESULT.FAIL_POINT_NOT_ENOUGH;
                break;
            case DEFINE.BOX_TYPE.STEEL:
                if (aPlayerData.GetSteel() < confExchange.m_nNeedValue)
                    return RESULT.FAIL_STEEL_NOT_ENOUGH;
                break;
            case DEFINE.BOX_TYPE.TECH_POINT:
                if (aPlayerData.GetTechPoint() < confExchange.m_nNeedValue)
                    return RESULT.FAIL_TECH_POINT_NOT_ENOUGH;
                break;
            default:
                return RESULT.FAIL_PERMIT;
        }

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Composing equipment. The compose config and the equipment it makes must exist. Then the bag
    /// must have room, the player must have enough steel and the COMPOSE_UNLOCK flag, every
    /// material must be held in the listed amount, and the design paper must be held.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_Compose aActionData)
    {
        var composeData = GameDataReader._COMPOSE_.GetData(aActionData.uXid);
        if (composeData == null)
            return RESULT.FAIL_PERMIT;

        var equip = GameDataReader._EQUIP_.GetData(composeData.uItemID);
        if (equip == null)
            return RESULT.FAIL_PERMIT;
        // Pack is Full
        if (aPlayerData.IsItemLimit)
            return RESULT.FAIL_ITEM_MAX;
        if (aPlayerData.GetSteel() < composeData.nCostSteel)
            return RESULT.FAIL_STEEL_NOT_ENOUGH;

        if (!TalvoviaTool.IsFlag(aPlayerData.GetAccountData.lFlag, (long)ACCOUNT_FLAG.COMPOSE_UNLOCK))
            return RESULT.FAIL_PERMIT;

        // costDic maps material item XID to required count. Each entry is checked on its own, and
        // the first shortfall returns FAIL_ITEM_NOT_ENOUGH.
        foreach (var item in composeData.costDic)
        {
            if (aPlayerData.GetItemNum(item.Key) < item.Value)
                return RESULT.FAIL_ITEM_NOT_ENOUGH;
        }
        if (aPlayerData.GetItemNum(composeData.uDesignPaperID) < 1)
            return RESULT.FAIL_PERMIT;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Body transform for a soldier. The action type picks one of three checks. Each case returns
    /// directly, so there is no shared tail.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_BodyTransform aActionData)
    {
        var soldier = aPlayerData.GetSoldier(aActionData.lUID);
        if (soldier == null)
            return RESULT.FAIL_PERMIT;

        switch (aActionData.actionType)
        {
            case SYRIVO.Network.Protocols.C2B_BodyTransform.ActionType.GUARANTEE:

                // 判定是否有調整屬性
                if (soldier.nAddPower == 0 && soldier.nAddSpeed == 0 && soldier.nAddJudgement == 0)
                    return RESULT.FAIL_BODY_TRANSFORM_NOT_ADJUST;

                // 判定如果身體轉換後會讓裝備超出機動力限制導致裝備無法裝上 則不能進行身體轉換
                var team = aPlayerData.GetTeam(0);
                if (team == null)
                    return RESULT.FAIL_PERMIT;
                var template = GameDataReader._SOLDIERDATA_.GetData(soldier.uXID);
                if (template == null)
                    return RESULT.FAIL_PERMIT;
                int armsIndex = (int)template.aArms - 1;
                if (team.lSoldierID[armsIndex] == soldier.lUID)//隊長的身體轉換特別檢查
                {
                    List<int> powerList = new List<int>();
                    List<int> speedList = new List<int>();
                    List<int> judgementList = new List<int>();
                    // The five equipment positions of that slot are gathered. Zero UIDs are
                    // skipped, and the highest power, speed and judgement requirements among the
                    // rest are taken.
                    long[] equipLUIDs = new long[]{team.lArmorID[armsIndex],team.lEngineID[armsIndex],team.lSystemID[armsIndex],team.lWeaponID[armsIndex],team.lAFSID[armsIndex]};
                    for (int n = 0; n < equipLUIDs.Length; n++)
                    {
                        if (equipLUIDs[n] == 0)
                            continue;

                        // GetEquip and the config lookup are dereferenced without null tests, so
                        // an equipped UID missing from the cache would throw.
                        var equipConf = GameDataReader._EQUIP_.GetData(aPlayerData.GetEquip(equipLUIDs[n]).uXID);
                        powerList.Add(equipConf.nPowerLimit);
                        speedList.Add(equipConf.nSpeedLimit);
                        judgementList.Add(equipConf.nJudgementLimit);
                    }
                    int nPowerLimitMax = powerList.Max();
                    int nSpeedLimitMax = speedList.Max();
                    int nJudgementLimitMax = judgementList.Max();
                    // 身體力量大於隊長裝備力量限制復原後力量(原本力量為固定的，能力轉換值則是可變的)
                    // 設定的值 + 轉換的固定值 < 裝置(需求固定值) 不能進行身體轉換
                    if (soldier.nPower + soldier.nAddPower < nPowerLimitMax || soldier.nSpeed + soldier.nAddSpeed < nSpeedLimitMax || soldier.nJudgement + soldier.nAddJudgement < nJudgementLimitMax)
                        return RESULT.BODY_TRANSFORM_EQUIP_LIMIT;
                }
                return RESULT.SUCCESS;
            case SYRIVO.Network.Protocols.C2B_BodyTransform.ActionType.RANDOM_ITEM:
                // The required transform item is chosen by the soldier's total of the three stats,
                // and at least one of it must be held.
                int nBodyTransform = soldier.nPower + soldier.nSpeed + soldier.nJudgement;
                var cfgItem = GameDataReader._ITEM_.FindBodyTransform(nBodyTransform);
                // BTRItem數量是否足夠
                if (aPlayerData.GetItemNum(cfgItem.id) >= 1)
                    return RESULT.SUCCESS;

                // 道具不足拒絕進行身體轉換
                return RESULT.FAIL_BODY_TRANSFORM_ITEM_NOTENOUGH;
			case SYRIVO.Network.Protocols.C2B_BodyTransform.ActionType.PAY_RANDOM_VALUE:
	            // The paid variant needs the same transform item. It also needs enough points for
	            // the shop row named by that item's nValue4.
	            int nBodyTransforms = soldier.nPower + soldier.nSpeed + soldier.nJudgement;
	            var cfgItem1 = GameDataReader._ITEM_.FindBodyTransform(nBodyTransforms);
	            // 付費隨機能力值按鈕
	            if (aPlayerData.GetItemNum(cfgItem1.id) >= 1)
	            {
		            var getShop = GameDataReader.XmlData<uint, GameDataReader._SHOP_>.GetData((uint)cfgItem1.nValue4);
		            if (getShop == null)
			            return RESULT.FAIL_PERMIT;
		            if (aPlayerData.GetPoint() < (int)getShop.fPrice)
			            return RESULT.FAIL_POINT_NOT_ENOUGH;
		            return RESULT.SUCCESS;
	            }
				return RESULT.FAIL_BODY_TRANSFORM_ITEM_NOTENOUGH;               
            default:
                return RESULT.FAIL_PERMIT;
        }
    }
    /// <summary>
    /// Uses the same stat-total lookup as the transform checks. It reports true only when more than
    /// one of the item is held, so holding exactly 1 gives false here.
    /// </summary>
    public static bool CheckIsEnoughBodyTransformItem(PlayerDataCache aPlayerData,DB_SOLDIER_DATA soldier)
    {
		int nBodyTransform = soldier.nPower + soldier.nSpeed + soldier.nJudgement;
		var cfgItem = GameDataReader._ITEM_.FindBodyTransform(nBodyTransform);
		// 付費按鈕
		return aPlayerData.GetItemNum(cfgItem.id) > 1;
    }

    /// <summary>
    /// The four point-purchase messages forward their token and point id to the shared private
    /// Check below.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData,SYRIVO.Network.Protocols.C2B_BuyPoint aActionData)
    {
        return Check(aActionData.pToken, aActionData.uPointID);
    }

    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_InAppPurchase aActionData)
    {
        return Check(aActionData.pToken, aActionData.uPointID);
    }

    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.B2M_BuyPoint aActionData)
    {
        return Check(aActionData.pToken, aActionData.uPointID);
    }

    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.B2M_InAppPurchase aActionData)
    {
        return Check(aActionData.pToken, aActionData.uPointID);
    }

    /// <summary>
    /// The point id must name a shop row whose type is POINT, which stops other shop rows from
    /// being bought through the point purchase path.
    /// </summary>
    private static DEFINE.RESULT Check(string pToken, uint uPointID)
    {
        GameDataReader._SHOP_ conData = GameDataReader._SHOP_.GetData(uPointID);
        if (conData == null)
            return RESULT.FAIL_PERMIT;
        if (conData.eShopType != DEFINE.SHOP_TYPE.POINT)
            return RESULT.FAIL_PERMIT;
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Speeding up a manufacture machine. It prices the remaining time with CanAddSpeed, which
    /// fills both out counts. Then it checks that the points cover the shortfall and that item 10
    /// covers the item part. The MAKE_UNLOCK flag is tested last.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_MakeItemSpeedUp aActionData, out int nCostItemNum, out int nCostShopIDNum)
    {
        // The out parameters are zeroed first, so every early return leaves them at 0 and the
        // caller never reads stale values.
        nCostItemNum = 0;
        nCostShopIDNum = 0;
        var dbMachine = aPlayerData.GetMachine(aActionData.lUID);
        if(dbMachine == null)
            return RESULT.FAIL_PERMIT;

        // 頭期款檢查
        RESULT eAddResult = CanAddSpeed(aPlayerData, dbMachine.lFinishTime, out nCostItemNum, out nCostShopIDNum);
        if (eAddResult != RESULT.SUCCESS)
            return eAddResult;

        // 檢查是否需要極短令
        if (nCostShopIDNum > 0)
        {
            var itemData = GameDataReader._SHOP_.GetData(1);
            if (itemData == null)
                return RESULT.FAIL_PERMIT;
            // Each unit not covered by item 10 costs shop row 1's price. For example, 2 missing
            // units at price 30 need 60 points.
            if (aPlayerData.GetPoint() < itemData.fPrice * nCostShopIDNum)
                return RESULT.FAIL_POINT_NOT_ENOUGH;
        }
        // CanAddSpeed already capped nCostItemNum at the held count of item 10, so this only fails
        // if the count changed between the two reads.
        if (nCostItemNum > 0 && aPlayerData.GetItemNum(10) < nCostItemNum)
            return RESULT.FAIL_ITEM_NOT_ENOUGH;
        
        if (!TalvoviaTool.IsFlag(aPlayerData.GetAccountData.lFlag, (long)ACCOUNT_FLAG.MAKE_UNLOCK))
            return RESULT.FAIL_PERMIT;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Friend invites by external user id. The invite type decides between sending invites and
    /// collecting their rewards. Any other type is refused.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_InviteFBFriend aActionData)
    {
        switch (aActionData.GetInviteType)
        {
            case SYRIVO.Network.Protocols.DB_INVITE_RECORD.INVITE_TYPE.INVITE:// 送出邀請

                // At most 20 invites in total. The request may hold at most 20 minus the invites
                // already sent. For example, with nInviteNum 15 it may carry 1 to 5 ids.
                if (aActionData.FBUIDCol.Length < 1 || aActionData.FBUIDCol.Length > 20 - aPlayerData.m_AccountData.nInviteNum)
                    return RESULT.FAIL_PERMIT;
                foreach (var fbUID in aActionData.FBUIDCol)
                {
                    if (fbUID == null)
                        return RESULT.FAIL_PERMIT;
                    if (fbUID == string.Empty)
                        return RESULT.FAIL_PERMIT;
                    if (GameDataReader.FuncClass.IsSpecialWord(fbUID))
                        return RESULT.FAIL_CONTAIN_SPECIAL_WORD;
                    // Ids already present in the friend table cannot be invited again.
                    if (aPlayerData.m_FBFriendDatas.ContainsKey(fbUID))
                        return RESULT.FAIL_PERMIT;
                }

                break;
            case SYRIVO.Network.Protocols.DB_INVITE_RECORD.INVITE_TYPE.REWARD:// 收到獎勵
                if (aActionData.FBUIDCol.Length < 1)
                    return RESULT.FAIL_PERMIT;
                foreach (var fbUID in aActionData.FBUIDCol)
                {
                    if (fbUID == null)
                        return RESULT.FAIL_PERMIT;
                    if (fbUID == string.Empty)
                        return RESULT.FAIL_PERMIT;
                    // A reward needs an id that is in the friend table but has no invite record
                    // yet, so each reward can be claimed once.
                    if (!aPlayerData.m_FBFriendDatas.ContainsKey(fbUID))
                        return RESULT.FAIL_PERMIT;
                    if (aPlayerData.m_InviteRecordDatas.ContainsKey(fbUID))
                        return RESULT.FAIL_PERMIT;
                }
                break;
            default:
                return RESULT.FAIL_PERMIT;
        }

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Both shop purchase messages forward to the shared private Check, each using its own field
    /// name for the shop id.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, C2B_BuyShop aActionData)
    {
        return Check(aPlayerData, aActionData.uXid, aActionData.nNum);
    }

    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, B2M_BuyShop aActionData)
    {
        return Check(aPlayerData, aActionData.uShopID, aActionData.nNum);
    }

    /// <summary>
    /// Shop purchase. The row must exist, the quantity must be positive and the row must be on
    /// sale. The points must cover price times quantity, and the per-player buy cap must not be
    /// exceeded. Then a check chosen by shop type follows.
    /// </summary>
    private static DEFINE.RESULT Check(PlayerDataCache aPlayerData, uint uShopID, int nNum)
    {
        GameDataReader._SHOP_ conData = GameDataReader._SHOP_.GetData(uShopID);
		if (conData == null)
			return RESULT.FAIL_PERMIT;
		if (nNum <= 0)
			return RESULT.FAIL_PERMIT;
		if (!conData.bSell)
			return RESULT.FAIL_PERMIT;
		// The float price is cast to long before multiplying, which drops its fraction. For
		// example, fPrice 4.99 with nNum 3 needs 12 points.
		long nNeedPoint = (long)conData.fPrice * nNum;
		if (aPlayerData.GetPoint() < nNeedPoint)
			return RESULT.FAIL_POINT_NOT_ENOUGH;
		int nBoughtNum = aPlayerData.GetShopNum(uShopID);
		// A cap of 0 or less means unlimited. Otherwise the past count plus this request must fit.
		// For example, bought 4 of a cap of 5 and asking for 2 fails.
		if (conData.nMaxBuyNum > 0 && nBoughtNum + nNum > conData.nMaxBuyNum)
			return RESULT.FAIL_TIME_NOT_ENOUGH;
		switch (conData.eShopType)
		{
			case SHOP_TYPE.ADD_AP:
				// AP granted is uValue per unit and must fit in the room left below MaxAP, the
				// same rule as the GIVE_AP item.
				int diffAP = (int)conData.uValue * nNum;
				if (diffAP > aPlayerData.MaxAP - aPlayerData.GetAP())
					return RESULT.FAIL_AP_OVER_MAX;
				break;
			case SHOP_TYPE.GIVE_EQUIP:
                if (aPlayerData.IsEquipLimit)
                    return RESULT.FAIL_EQUIP_MAX;
                break;
			case SHOP_TYPE.GIVE_ITEM:
				if (aPlayerData.IsItemLimit)
					return RESULT.FAIL_ITEM_MAX;
				break;
			case SHOP_TYPE.EQUIP_ITEM:
				if (aPlayerData.IsItemLimit)
					return RESULT.FAIL_ITEM_MAX;
                if (aPlayerData.IsEquipLimit)
                    return RESULT.FAIL_EQUIP_MAX;
				break;
            case SHOP_TYPE.BODY_REINFORCEMENT:
                if (!TalvoviaTool.IsFlag(aPlayerData.GetAccountData.lFlag, (long)ACCOUNT_FLAG.MAKE_UNLOCK))
                    return RESULT.FAIL_PERMIT;
                break;
		}
		return RESULT.SUCCESS;
    }

    /// <summary>
    /// Only organization quests may be abandoned. The quest must also be held.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_GiveUpQuest aData)
    {
        var dbQuest = aPlayerData.GetQuest(aData.uXID);
        if (dbQuest == null)
            return RESULT.FAIL_PERMIT;
        if (dbQuest.cType != (byte)DEFINE.QUEST_TYPE.ORGANIZATION)
            return RESULT.FAIL_PERMIT;
        return RESULT.SUCCESS;
    }

    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_CatchOrganizationQuest aData)
    {
        // A player may hold at most 12 organization quests at once, and taking one needs at least
        // 1 AP.
        if (aPlayerData.m_QuestDatas.Values.Count(r => r.cType == (byte)DEFINE.QUEST_TYPE.ORGANIZATION) >= 12)
            return RESULT.FAIL_QUEST_DATA_MAX;
		if (aPlayerData.GetAP() < 1)
			return RESULT.FAIL_AP_NOT_ENOUGH;
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Prices finishing a machine early in 10-minute units. The remaining time is rounded up to
    /// whole units, and each unit is paid with one item 10 while they last, the rest with shop
    /// units. Both out parameters are zeroed first.
    /// </summary>
    public static DEFINE.RESULT CanAddSpeed(PlayerDataCache aPlayerData, long lFinishTime, out int nCostItemNum, out int nCostShopIDNum)
    {
        nCostItemNum = 0;
        nCostShopIDNum = 0;
        // 加速的最小單位是10分鐘，以10分鐘單位加速完成的製造，在這之前重複加速會被警語阻擋
        // 加速前製造是否已經完成(理論上不會出現這個狀況)
        long lTimeNow = aPlayerData.GetTime().Ticks;
        // The gap between the finish tick and now is in DateTime ticks of 100 ns. A finished or
        // overdue machine cannot be sped up.
        long diff = lFinishTime - lTimeNow;
        if (diff <= 0)
            return RESULT.FAIL_PERMIT;

        // 10分鐘，換算有幾個10分鐘
        long tick = 0;
        // 600,000,000 ticks make 10 minutes. Any remainder adds one unit. For example,
        // 1,300,000,000 ticks gives 2 whole units plus a remainder, so 3 units.
        long div = Math.DivRem(diff, 600000000, out tick);
        int nTenMinuteNum = (int)div + (tick > 0 ? 1 : 0);

        int nHasNum = aPlayerData.GetItemNum(10);
        // 數量足夠
        if (nHasNum >= nTenMinuteNum)
            nCostItemNum = nTenMinuteNum;
        else// 數量不足，不足的使用殘影代替
        {
            // With 3 units needed and 1 item held, the item cost is 1 and the shop cost is 2.
            nCostItemNum = nHasNum;
            nCostShopIDNum = nTenMinuteNum - nHasNum;
        }

        return RESULT.SUCCESS;
    }
    /// <summary>
    /// Upgrading a technology. The current level must have a config and a next level must exist.
    /// The player needs enough tech points, both prerequisite techs at their required levels, and
    /// the TECH_UNLOCK flag, in that order.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_UpgradeTech checkData)
    {
        byte lv = aPlayerData.GetTechLv(checkData.uXID);
        var confCur = GameDataReader._TECH_.GetData(checkData.uXID, lv);
        if (confCur == null)
            return RESULT.FAIL_PERMIT;
        var confNext = confCur.GetNext();
        // 太大
        if (confNext == null)
            return RESULT.FAIL_TECH_LV_MAX;
        if (aPlayerData.GetTechPoint() < confNext.nTechPoint)
            return RESULT.FAIL_TECH_POINT_NOT_ENOUGH;
        // A prerequisite the player has never learned reads as its GetTechLv result, and that
        // value must meet cPreLv1 or cPreLv2.
        if (aPlayerData.GetTechLv(confNext.uPreTech1) < confNext.cPreLv1 || aPlayerData.GetTechLv(confNext.uPreTech2) < confNext.cPreLv2)
            return RESULT.FAIL_TECH_LOCK;
        if (!TalvoviaTool.IsFlag(aPlayerData.GetAccountData.lFlag, (long)ACCOUNT_FLAG.TECH_UNLOCK))
            return RESULT.FAIL_PERMIT;
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Collecting gift boxes. Each box must exist, be inside its time window at the player's clock,
    /// and be of item or equipment type with room in the matching bag. An empty list passes.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_GetGift checkData)
    {
        
        foreach (var uid in checkData.lUIDs)
        {
            var dbGiftBox = aPlayerData.GetGiftBox(uid);
            if (dbGiftBox == null)
                return RESULT.FAIL_PERMIT;

            var lTimeNow = aPlayerData.GetTime().Ticks;
            // 是否在領獎的有效日期內
            if (lTimeNow < dbGiftBox.lStartTime || lTimeNow > dbGiftBox.lEndTime)
                return RESULT.FAIL_PERMIT;

            switch ((GIFT_TYPE)dbGiftBox.cType)
            {
                case GIFT_TYPE.ITEM:
                    if (aPlayerData.IsItemLimit)
                        return RESULT.FAIL_ITEM_MAX;
                    break;
                case GIFT_TYPE.EQUIP:
                    if (aPlayerData.IsEquipLimit)
                        return RESULT.FAIL_EQUIP_MAX;
                    break;
                default:
                    return RESULT.FAIL_PERMIT;
            }
        }
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Drawing a card from a group. The group must exist and the player must already have a record
    /// for it. Both bags need room, the record must not yet be due for refresh, and fewer than 3
    /// cards may have been drawn from it.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_Draw checkData)
    {
        // 檢查抽卡群組ID是否存在
        if (!GameDataReader._DRAW_.GetGroupIDs.Contains(checkData.cDrawType))
            return RESULT.FAIL_PERMIT;

        // 抽過這組群組卡？
        var dbData = aPlayerData.GetDrawRecord(checkData.cDrawType);
        if (dbData == null)
            return RESULT.FAIL_PERMIT;

        // 是否有足量空位放獎勵
        if (aPlayerData.IsItemLimit)
            return RESULT.FAIL_ITEM_MAX;
        if (aPlayerData.IsEquipLimit)
            return RESULT.FAIL_EQUIP_MAX;

        // 檢查是否過重新整理時間
        if (dbData.lUpdateTime <= aPlayerData.GetTime().Ticks)
            return RESULT.FAIL_DRAW_REFRESH_FAIL;

        // 一張未抽的卡號都沒有?
        if (dbData.nDrawIndexs.Length >= 3)
            return RESULT.FAIL_DRAW_NOT_ENOUGH;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Paid refresh of a draw group. The group config decides whether the cost is steel or points.
    /// For points, m_nResetValue names a shop row.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_PointRefreshDrawRecord checkData)
    {
        // 檢查抽卡群組ID是否存在
        var drawData = GameDataReader._DRAW_.GetGroupData(checkData.cType);
        if (drawData == null)
            return RESULT.FAIL_PERMIT;

        // 檢查重整方式
        switch (drawData.m_eResetCostType)
        {
            case COST_TYPE.STEEL:
                if (aPlayerData.GetSteel() < drawData.m_nResetValue)
                    return RESULT.FAIL_STEEL_NOT_ENOUGH;
                break;
            case COST_TYPE.RMB:
                GameDataReader._SHOP_ shop = GameDataReader._SHOP_.GetData((uint)drawData.m_nResetValue);
                // The shop row is read without a null test, so a missing row would throw here.
                if (aPlayerData.GetPoint() < shop.fPrice)
                    return RESULT.FAIL_POINT_NOT_ENOUGH;
                break;
            default:
                return RESULT.FAIL_PERMIT;
        }

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Free refresh of one or more draw groups. Every group id must exist and be due, and one
    /// failing group fails the whole request.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_RefreshDrawRecord checkData)
    {
        if (checkData.cTypes.Length < 1)
            return RESULT.FAIL_PERMIT;

        foreach (byte groupID in checkData.cTypes)
        {
            // 檢查抽卡群組ID是否存在
            if (!GameDataReader._DRAW_.GetGroupIDs.Contains(groupID))
                return RESULT.FAIL_PERMIT;
            var drawData = GameDataReader._DRAW_.GetGroupData(groupID);

            var dbData = aPlayerData.GetDrawRecord(groupID);
            // 從沒抽過此群組時，依條件(無限制或已通過指定關卡)可重新整理；否則需到達重新整理時間
            if (dbData == null
                ? !(drawData.m_nCD == 0 || (drawData.m_nCD == 1 && aPlayerData.GetStage(drawData.m_uCDV) != null))
                : dbData.lUpdateTime > aPlayerData.GetTime().Ticks)
                return RESULT.FAIL_PERMIT;
        }
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// The only rule is that a zero machine UID is refused.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_CancelManufacture checkData)
    {
        if (checkData.lUID == 0)
            return RESULT.FAIL_PERMIT;
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Collecting finished manufacture results from one or more machines. Every machine must exist,
    /// be done, hold a valid product and be of item or equipment type. Bag room is then checked
    /// once for each kind present.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_GetManufactureItem checkData)
    {
        if(checkData.lTargets.Length < 1)
        {
            return RESULT.FAIL_PERMIT;
        }

        long lTimeNow = aPlayerData.GetTime().Ticks;
        bool bRewardItem = false;
        bool bRewardEquip = false;
        // The loop only records which reward kinds occur, so a request mixing both kinds needs
        // room in both bags.
        foreach (var target in checkData.lTargets)
        {
            var machine = aPlayerData.GetMachine(target);
            if (machine == null)
                return RESULT.FAIL_PERMIT;
            // 檢查製造時間是否已到
            if (machine.lFinishTime > lTimeNow)
                return RESULT.FAIL_MAKE_NOT_FINISH;

            // 檢查製造類型是否正確 注: uXID, nNum 被server設定後不會為0
            if (machine.uXID < 1 || machine.nNum < 1)
                return RESULT.FAIL_PERMIT;

            switch ((BOX_TYPE)machine.cType)
            {
                case BOX_TYPE.REWARD:
                    bRewardItem = true;
                    break;
                case BOX_TYPE.REWARD_EQUIP:
                    bRewardEquip = true;
                    break;
                default:
                    return RESULT.FAIL_PERMIT;
            }
        }
        // item空位不足收取失敗
        if (bRewardItem && aPlayerData.IsItemLimit)
            return RESULT.FAIL_ITEM_MAX;
        // equip空位不足收取失敗
        if (bRewardEquip && aPlayerData.IsEquipLimit)
            return RESULT.FAIL_EQUIP_MAX;

        if (!TalvoviaTool.IsFlag(aPlayerData.GetAccountData.lFlag, (long)ACCOUNT_FLAG.MAKE_UNLOCK))
            return RESULT.FAIL_PERMIT;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Starting a manufacture. The quantity must be positive, an idle machine must exist, and the
    /// item must have nonzero steel and time costs. The player needs enough steel after the tech
    /// discount, plus the MAKE_UNLOCK flag.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache aPlayerData, SYRIVO.Network.Protocols.C2B_ManufactureItem checkData)
    {
        if (checkData.nNum <= 0)
            return RESULT.FAIL_PERMIT;

        // 是否有空位
        var machine = aPlayerData.m_MachineDatas.Values.FirstOrDefault(r => r.uXID == 0 && r.nNum == 0);
        if (machine == null)
            return RESULT.FAIL_MACHINE_NOT_ENOUGH;
        // 檢查製造裝備是否存在?
        var config = GameDataReader._ITEM_.GetData(checkData.uXID);
        if (config == null)
            return RESULT.FAIL_PERMIT;
        int nCostSteel = 0;
        if (config.nNeedSteel == 0 || config.nNeedTime == 0)
            return RESULT.FAIL_PERMIT;
        nCostSteel = config.nNeedSteel * checkData.nNum;
        // The tech effect is a percent discount, and the result is truncated to an int. For
        // example, 50 steel × 4 = 200, and a 10% effect leaves 180.
        nCostSteel = (int)(nCostSteel * ((100F - aPlayerData.m_TechEff[DEFINE.TECH_TYPE.MACHINE_MAKE_STEEL_COST]) / 100F));
        // 鋼鐵不夠?
        if (aPlayerData.GetSteel() < nCostSteel)
            return RESULT.FAIL_STEEL_NOT_ENOUGH;

        if (!TalvoviaTool.IsFlag(aPlayerData.GetAccountData.lFlag, (long)ACCOUNT_FLAG.MAKE_UNLOCK))
            return RESULT.FAIL_PERMIT;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Training a soldier's three stats. Tutorial gate on BEGINER_TRAIN first. Then each stat with
    /// a nonzero request is checked with SoldierPointCheck, and the first failure is returned.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_Train checkData)
    {
        if (checkData.bBeginer)
        {
            long lAccountFlag = playerData.GetAccountData.lFlag;
            long lTempFlag = (long)ACCOUNT_FLAG.BEGINER_TRAIN;
            if (lAccountFlag.IsFlag(lTempFlag))
                return RESULT.FAIL_PERMIT;
            if (!lAccountFlag.IsFlag(CheckActionTask.GetLastAccountFlag(lTempFlag)))
                return RESULT.FAIL_PERMIT;
        }
        var soldier = playerData.GetSoldier(checkData.lUID);
        if (soldier == null)
            return RESULT.FAIL_PERMIT;

        // The stat cap depends on the soldier's rank, through ALL_DEFINE.g_RankMaxStatusTable.
        int maxStatus = ALL_DEFINE.g_RankMaxStatusTable[soldier.cRank];
        // Index 0, 1 and 2 map to power, speed and judgement in all three arrays, and each stat
        // uses its own training item count.
        int[] soldierPoints = new int[3] { soldier.nPower, soldier.nSpeed, soldier.nJudgement };
        int[] itemNumList = new int[3] { playerData.GetItemNum(100001), playerData.GetItemNum(100002), playerData.GetItemNum(100003) };
        RESULT checkResult = RESULT.SUCCESS;
        for (int i = 0; i < 3; i++)
        {
            if (checkData.nNum[i] == 0)
                continue;
            checkResult = SoldierPointCheck(checkData.nNum[i], soldierPoints[i], itemNumList[i], maxStatus);
            if (checkResult != RESULT.SUCCESS)
                return checkResult;
        }

        return checkResult;
    }

    /// <summary>
    /// Validates one stat's training. The amount must be 0 to 999, the stat after training must not
    /// pass the rank cap, and GetTrainNum's item cost must be covered.
    /// </summary>
    public static DEFINE.RESULT SoldierPointCheck(int addPoint, int soldierPoint, int itemNum,int maxStatus)
    {
        if (addPoint < 0)
            return RESULT.FAIL_PERMIT;

        if (addPoint > 999)
            return RESULT.FAIL_TRAIN_MIN_LIMIT;

        if (soldierPoint + addPoint > maxStatus)
            return RESULT.FAIL_TRAIN_POWER_ENHANCE_LIMIT;

        if (GetTrainNum(soldierPoint, addPoint) > itemNum)
            return RESULT.FAIL_ITEM_NOT_ENOUGH;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// 取得光鳳凰道具的需求量
    /// </summary>
    /// <param name="nNowStatus">目前的能力值(for迴圈套用)</param>
    /// <param name="nAddNum">預計要訓練的數量(for迴圈套用)</param>
    /// <returns></returns>
    public static int GetTrainNum(int nNowStatus, int nAddNum)
    {
        // Sums a cost for each point added. Each new level n costs int((n/30)² + 1), so the cost
        // grows with the stat. For example, going from 29 by 2 costs 2 at level 30 and 2 at level
        // 31, 4 in total.
        int nRet = 0;
        while (nAddNum > 0)
        {
            nNowStatus++;
            nAddNum--;
            nRet += (int)(Math.Pow(nNowStatus / 30f, 2) + 1);
        }

        return nRet;
    }

    /// <summary>
    /// Naming a new role. It is allowed only while the account name is still empty. The name must
    /// be non-empty, pass the error, filter and reserved screens, use only English, digits or
    /// Chinese, and have a display length of at most 16.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_CreateRole checkData)
    {
        if (playerData.GetAccountData.pName != string.Empty)
            return RESULT.FAIL_ROLE_CAN_NOT_SET_NAME;

        if (checkData.pName == string.Empty)
            return RESULT.FAIL_NULL_WORD;

        RESULT eResult = CheckErrorWord(checkData.pName);
        if (eResult != RESULT.SUCCESS)
            return eResult;

        if (GameDataReader.FuncClass.IsFilterWord(checkData.pName))
            return RESULT.FAIL_CONTAIN_FILTER_WORD;

        if (GameDataReader.FuncClass.IsReservedWord(checkData.pName))
            return RESULT.FAIL_CONTAIN_RESERVED_WORD;

        if (GameDataReader.FuncClass.NotEngOrNumOrChinese(checkData.pName))
            return RESULT.FAIL_NOT_ENG_NUM_CHI;

        // Characters that are not English letters or digits count as 2 width units. For example,
        // two Latin letters followed by two Chinese characters measure 1+1+2+2 = 6.
        int nLength = 0;
        foreach (char c in checkData.pName)
            nLength += GameDataReader.FuncClass.NotEngOrNum(c.ToString()) ? 2 : 1;

        if (nLength > 16)
            return RESULT.FAIL_MAX_CHAR_NAME;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Turning in a quest. The quest and its config must exist, both bags need room, and
    /// CheckQuestFinish must report the goal met. An unmet goal gives FAIL_MAKE_NOT_FINISH.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_FinishQuest checkData)
    {
        SYRIVO.Network.Protocols.DB_QUEST_DATA quest = playerData.GetQuest(checkData.uXID);
        if (quest == null)
            return RESULT.FAIL_PERMIT;

        GameDataReader._QUEST_ questXml = GameDataReader._QUEST_.GetData(quest.uXID);
        if (questXml == null)
            return RESULT.FAIL_PERMIT;

        if (playerData.IsItemLimit)
            return RESULT.FAIL_ITEM_MAX;

        if (playerData.IsEquipLimit)
            return RESULT.FAIL_EQUIP_MAX;

        return CheckQuestFinish(playerData, quest, questXml) ? RESULT.SUCCESS : RESULT.FAIL_MAKE_NOT_FINISH;
    }

    /// <summary>
    /// Claiming the next timed online gift. The next index is onlineGiftNum + 1. When no config
    /// exists for it, every gift has been taken.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_OnlineGift protocolData)
    {
        long lTimeDiff = playerData.GetTime().Ticks - playerData.GetAccountData.onlineGiftTime;

        GameDataReader._ONLINE_GIFT_ aDataInfo = GameDataReader._ONLINE_GIFT_.GetData((uint)(playerData.GetAccountData.onlineGiftNum + 1));
        if (aDataInfo == null)
            return RESULT.FAIL_ONLINE_GIFT_ALL_ACCEPT;

        // nTime is in seconds and 10,000,000 ticks make one second. For example, nTime 300 needs
        // 3,000,000,000 ticks, or 5 minutes, since onlineGiftTime.
        if (lTimeDiff < aDataInfo.nTime * (long)10000000)
            return RESULT.FAIL_ONLINE_GIFT_TIME;

        if (playerData.IsItemLimit)
            return RESULT.FAIL_ITEM_MAX;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Tells whether a held quest's goal is met. Counter goals compare nTarNum1 with
    /// nAccomplishValue1, and resource goals compare current holdings. Stage goals need a stage
    /// record, soldier and mech goals need at least one matching unit, and unlisted types count as
    /// met.
    /// </summary>
    public static bool CheckQuestFinish(PlayerDataCache playerData, SYRIVO.Network.Protocols.DB_QUEST_DATA aQuest, GameDataReader._QUEST_ aQuestXml)
    {
        switch (aQuestXml.AccomplishType)
        {
            case ACCOMPLISH_TYPE.KILL_NPC_NUM:
            case ACCOMPLISH_TYPE.HUNT:
            case ACCOMPLISH_TYPE.ESCORT:
            case ACCOMPLISH_TYPE.STAGE_NPC_KILL_NUM:
            case ACCOMPLISH_TYPE.STAGE_KILL_NUM:
            case ACCOMPLISH_TYPE.STAGE_KILL_NUM_10:
            case ACCOMPLISH_TYPE.STAGE_KILL_NUM_20:
            case ACCOMPLISH_TYPE.STAGE_KILL_NUM_30:
            case ACCOMPLISH_TYPE.STAGE_KILL_NUM_40:
            case ACCOMPLISH_TYPE.STAGE_KILL_NUM_50:
            case ACCOMPLISH_TYPE.STAGE_KILL_NUM_60:
            case ACCOMPLISH_TYPE.STAGE_KILL_NUM_70:
            case ACCOMPLISH_TYPE.STAGE_KILL_NUM_80:
            case ACCOMPLISH_TYPE.STAGE_KILL_NUM_90:
            case ACCOMPLISH_TYPE.STAGE_KILL_NUM_100:
                // All kill, hunt and escort goals use the same counter. For example, nTarNum1 10
                // against a target of 10 is met.
                return aQuest.nTarNum1 >= aQuestXml.nAccomplishValue1;
            case ACCOMPLISH_TYPE.STAGE:
                var dbStage = playerData.GetStage((uint)aQuestXml.nAccomplishCondition);
                // A stage goal is met once any record exists for stage nAccomplishCondition, and
                // the break leads to the final return true.
                if (dbStage == null)
                    return false;
                break;
            case ACCOMPLISH_TYPE.ITEM:
            case ACCOMPLISH_TYPE.GOT_ITEM:
                return playerData.GetItemNum((uint)aQuestXml.nAccomplishCondition) >= aQuestXml.nAccomplishValue1;
            case ACCOMPLISH_TYPE.STEEL:
                return playerData.GetSteel() >= aQuestXml.nAccomplishValue1;
            case ACCOMPLISH_TYPE.TECH_POINT:
                return playerData.GetTechPoint() >= aQuestXml.nAccomplishValue1;
            case ACCOMPLISH_TYPE.MEDAL:
                return playerData.GetMedal() >= aQuestXml.nAccomplishValue1;
            case ACCOMPLISH_TYPE.GOT_SOLDIER:
                return playerData.m_SoldierDatas.Values.Count(r => r.uXID == aQuestXml.nAccomplishCondition) > 0;
            case ACCOMPLISH_TYPE.SOLDIER_RANK:
                return playerData.m_SoldierDatas.Values.Count(r => r.cRank >= aQuestXml.nAccomplishValue1) > 0;
            case ACCOMPLISH_TYPE.SOLDIER_RANK2:
                return playerData.m_SoldierDatas.Values.Count(r => r.uXID == aQuestXml.nAccomplishCondition && r.cRank >= aQuestXml.nAccomplishValue1) > 0;
            case ACCOMPLISH_TYPE.SOLDIER_STATUS:
                // nAccomplishValue1 picks the stat: 0 for power, 1 for speed, 2 for judgement.
                // nAccomplishValue2 is the threshold. Any other selector fails.
                switch (aQuestXml.nAccomplishValue1)
                {
                    case 0:
                        return playerData.m_SoldierDatas.Values.Count(r => r.nPower >= aQuestXml.nAccomplishValue2) > 0;
                    case 1:
                        return playerData.m_SoldierDatas.Values.Count(r => r.nSpeed >= aQuestXml.nAccomplishValue2) > 0;
                    case 2:
                        return playerData.m_SoldierDatas.Values.Count(r => r.nJudgement >= aQuestXml.nAccomplishValue2) > 0;
                }
                return false;
            case ACCOMPLISH_TYPE.SOLDIER_STATUS2:
                // Like SOLDIER_STATUS, but only soldiers whose uXID equals nAccomplishCondition
                // are counted.
                return playerData.m_SoldierDatas.Values.Count(r =>
                {
                    if (r.uXID != aQuestXml.nAccomplishCondition)
                        return false;
                    switch (aQuestXml.nAccomplishValue1)
                    {
                        case 0:
                            return r.nPower >= aQuestXml.nAccomplishValue2;
                        case 1:
                            return r.nSpeed >= aQuestXml.nAccomplishValue2;
                        case 2:
                            return r.nJudgement >= aQuestXml.nAccomplishValue2;
                    }
                    return false;
                }) > 0;
            case ACCOMPLISH_TYPE.GOT_MECH:
                // Needs a mech of the given template at or above level nAccomplishValue1.
                return playerData.m_MechDatas.Values.Count(r => r.uXid == aQuestXml.nAccomplishCondition && r.uLv >= aQuestXml.nAccomplishValue1) > 0;
            default:
                // 其他狀況為true
                return true;
        }
        return true;
    }

    /// <summary>
    /// Daily gift claim. The item bag needs room and today must not be claimed yet. After 28 claims
    /// the gift is exhausted.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_DailyGift protocolData)
    {
        if (playerData.IsItemLimit)
            return RESULT.FAIL_ITEM_MAX;

        // lDailyGiftDate is the midnight tick of the last claim, so any value at or after today's
        // midnight means today is taken.
        if (playerData.GetAccountData.lDailyGiftDate >= playerData.GetTime().Date.Ticks)
            return RESULT.FAIL_DAILY_GIFT_TIME;
        else if (playerData.GetAccountData.nDailyGiftNum >= 28)
            return RESULT.FAIL_DAILY_GIFT_30;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Buying a missed daily gift. Fewer than 28 gifts may have been received, today's free gift
    /// must already be claimed, and the count must still be below the day of the month. The player
    /// also needs item room and shop row 2's price in points.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_BuyDailyGift protocolData)
    {
        DateTime timeToday = playerData.GetTime().Date;
        if (playerData.GetAccountData.nDailyGiftNum >= 28)
            return RESULT.FAIL_DAILY_GIFT_30;
        else if (playerData.GetAccountData.lDailyGiftDate != timeToday.Ticks)
            return RESULT.FAIL_DAILY_GIFT_BUY_TIME;
        else if (playerData.GetAccountData.nDailyGiftNum >= timeToday.Day)
            return RESULT.FAIL_DAILY_GIFT_BUY_PREMATURE;
        else if (playerData.IsItemLimit)
            return RESULT.FAIL_ITEM_MAX;
        else if (playerData.GetPoint() < GameDataReader._SHOP_.GetData(2).fPrice)
            return RESULT.FAIL_POINT_NOT_ENOUGH;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Searching for a friend by name. The name must be non-empty, pass the error-word and
    /// character-set screens, and not be the player's own name or an existing friend. The friend
    /// list must be under 50, and the name's display width must be at most 16.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_FriendNameSearch protocolData)
    {
        string sName = protocolData.pName;

        if (sName == string.Empty)
            return RESULT.FAIL_NULL_WORD;

        RESULT eResult = CheckErrorWord(sName);
        if (eResult != RESULT.SUCCESS)
            return eResult;

        if (GameDataReader.FuncClass.NotEngOrNumOrChinese(sName))
            return RESULT.FAIL_NOT_ENG_NUM_CHI;

        if (sName == playerData.GetAccountData.pName)
            return RESULT.FAIL_FRIEND_SEARCH_SELF;

        if (playerData.IsMyFriend(sName))
            return RESULT.FAIL_FRIEND_ALREADY_IS_MY_FRIEND;

        if (playerData.GetFriendNum >= 50)
            return RESULT.FAIL_FRIEND_INVITE_MAX_COUNT;

        // Width uses the same 2-units-per-non-English-or-digit rule as role naming.
        int nLength = 0;
        foreach (char c in protocolData.pName)
            nLength += GameDataReader.FuncClass.NotEngOrNum(c.ToString()) ? 2 : 1;

        if (nLength > 16)
            return RESULT.FAIL_MAX_CHAR_NAME;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Deleting an invite needs a friend record that carries the INVITE flag.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_FriendInviteDelete protocolData)
    {
        DB_FRIEND_DATA friendData = playerData.GetFriend(protocolData.lFriendAid);

        if (friendData == null || !TalvoviaTool.IsFlag(friendData.nFlag, (int)FRIEND_FLAG.INVITE))
            return RESULT.FAIL_FRIEND_CANT_FIND;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Accepting an invite needs a pending INVITE record that is not already FRIEND, and a friend
    /// list under 50.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_FriendInviteAllow protocolData)
    {
        DB_FRIEND_DATA friendData = playerData.GetFriend(protocolData.lFriendAid);

        if (friendData == null || !TalvoviaTool.IsFlag(friendData.nFlag, (int)FRIEND_FLAG.INVITE))
            return RESULT.FAIL_FRIEND_CANT_FIND;

        if (TalvoviaTool.IsFlag(friendData.nFlag, (int)FRIEND_FLAG.FRIEND))
            return RESULT.FAIL_FRIEND_ALREADY_IS_MY_FRIEND;

        if (playerData.GetFriendNum >= 50)
            return RESULT.FAIL_FRIEND_INVITE_MAX_COUNT;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Refreshing friends needs at least one friend and one hour since lRefreshLoginTime.
    /// 36,000,000,000 ticks make 3600 seconds. Both failures report the same code.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_FriendRefresh protocolData)
    {
        if (playerData.GetFriendNum <= 0)
            return RESULT.FAIL_FRIEND_NULL_IN_FRIENDS;

        if (playerData.GetTime().Ticks - playerData.GetAccountData.lRefreshLoginTime < 36000000000)
            return RESULT.FAIL_FRIEND_NULL_IN_FRIENDS;
        
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Only records carrying the FRIEND flag can be deleted.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_FriendDelete protocolData)
    {
        DB_FRIEND_DATA friendData = playerData.GetFriend(protocolData.lFriendAid);

        if (friendData == null || !TalvoviaTool.IsFlag(friendData.nFlag, (int)FRIEND_FLAG.FRIEND))
            return RESULT.FAIL_FRIEND_NOT_MY_FRIEND;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// A gift may be sent to a friend once, until the GIFT_SEND bit is cleared.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_FriendGiftSend protocolData)
    {
        DB_FRIEND_DATA friendData = playerData.GetFriend(protocolData.lFriendAid);
        if (friendData == null || !TalvoviaTool.IsFlag(friendData.nFlag, (int)FRIEND_FLAG.FRIEND))
            return RESULT.FAIL_FRIEND_NOT_MY_FRIEND;

        if (TalvoviaTool.IsFlag(friendData.nFlag, (int)FRIEND_FLAG.GIFT_SEND))
            return RESULT.FAIL_FRIEND_ALREADY_SENT_GIFT;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Taking a friend's gift needs at least 1 AP of room. This is tested before the friend record,
    /// so a full AP bar reports FAIL_FRIEND_MAX_AP even for an unknown friend.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_FriendGiftGet checkData)
    {
        DB_FRIEND_DATA friendData = playerData.GetFriend(checkData.lFriendAid);

        if (playerData.MaxAP - playerData.GetAP() < 1)
            return RESULT.FAIL_FRIEND_MAX_AP;
        if (friendData == null || !TalvoviaTool.IsFlag(friendData.nFlag, (int)FRIEND_FLAG.FRIEND))
            return RESULT.FAIL_FRIEND_NOT_MY_FRIEND;

        if (!TalvoviaTool.IsFlag(friendData.nFlag, (long)DEFINE.FRIEND_FLAG.GIFT_GET))
            return RESULT.FAIL_FRIEND_NO_GIFT_WAIT_RECEIVE;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Bulk gift handling with counts computed by the caller. If any gift can be sent it passes.
    /// Otherwise there must be gifts to collect and at least 1 AP of room.
    /// </summary>
    public static DEFINE.RESULT Check(int needAP, int getNum, int sendNum, SYRIVO.Network.Protocols.C2B_FriendGiftAuto checkData)
    {
        if (sendNum <= 0)
        {
            if (getNum <= 0)
                return RESULT.FAIL_FRIEND_AUTO_NO_GIFT;

            if (needAP < 1)
                return RESULT.FAIL_FRIEND_AUTO_MAX_AP;
        }

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// A random-friend refresh needs a friend list under 50 and one hour since the last refresh.
    /// Both failures report FAIL_FRIEND_REFRESH_MAX_COUNT.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_FriendRandomRefresh checkData)
    {
        if (playerData.GetFriendNum >= 50)
            return RESULT.FAIL_FRIEND_REFRESH_MAX_COUNT;

        if (playerData.GetTime().Ticks - playerData.GetAccountData.lRefreshFriendRandomTime < 36000000000)
            return RESULT.FAIL_FRIEND_REFRESH_MAX_COUNT;
        
        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Inviting a suggested player. The list must have room, the target must not be the player, it
    /// must be in the current random list, and its name must not already be a friend.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_FriendRandomInvite checkData)
    {
        if (playerData.GetFriendNum >= 50)
            return RESULT.FAIL_FRIEND_INVITE_MAX_COUNT;

        if (checkData.lFriendAid == playerData.m_AccountData.lAID)
            return RESULT.FAIL_FRIEND_SEARCH_SELF;

        if (playerData.GetFriendRandom(checkData.lFriendAid) == null)
            return RESULT.FAIL_FRIEND_CANT_FIND;

        if (playerData.IsMyFriend(checkData.pName))
            return RESULT.FAIL_FRIEND_ALREADY_IS_MY_FRIEND;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Rank-up of a soldier. Soldiers at rank 4 or above are maxed. Otherwise the table row for the
    /// current rank lists the items required.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_SoldierRankLvUp protocolData)
    {
        DB_SOLDIER_DATA soldierData = playerData.GetSoldier(protocolData.lUID);

        if (soldierData == null)
            return RESULT.FAIL_SOLDIER_NOT_EXIST;

        if (soldierData.cRank >= 4)
            return RESULT.FAIL_SOLDIER_RANKUP_MAX;

        // Row [0] holds item XIDs and row [1] the matching counts, paired by index.
        int[][] aNeeds = ALL_DEFINE.g_SoldierRankTable[soldierData.cRank];
        for (int i = 0; i < aNeeds[0].Length; i++)
        {
            if (playerData.GetItemNum((uint)aNeeds[0][i]) < aNeeds[1][i])
                return RESULT.FAIL_ITEM_NOT_ENOUGH;
        }

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// Buying a soldier. The template must be of the SOLDIER_BUY type and not already owned. uGetID
    /// names the shop row whose price must be covered by points.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_BuySoldier protocolData)
    {
        GameDataReader._SOLDIERDATA_ soldierXml = GameDataReader._SOLDIERDATA_.GetData(protocolData.uXid);
        if (soldierXml == null)
            return RESULT.FAIL_PERMIT;
        if (soldierXml.aGetType != DEFINE.GET_TYPE.SOLDIER_BUY)
            return RESULT.FAIL_PERMIT;

        foreach (SYRIVO.Network.Protocols.DB_SOLDIER_DATA aSoldier in playerData.GetSoldierDatas())
        {
            if (aSoldier.uXID == soldierXml.id)
                return RESULT.FAIL_PERMIT;
        }

        GameDataReader._SHOP_ shopXml = GameDataReader._SHOP_.GetData(soldierXml.uGetID);
        if (shopXml == null)
            return RESULT.FAIL_PERMIT;

        if(playerData.GetPoint() < shopXml.fPrice)
            return RESULT.FAIL_POINT_NOT_ENOUGH;

        return RESULT.SUCCESS;
    }

	/// <summary>
	/// Skipping the tutorial is allowed only before the medical box step and before the BATTLE_TEST
	/// stage has a record.
	/// </summary>
	public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_BeginerSkip protocolData)
    {
        if (TalvoviaTool.IsFlag(playerData.GetAccountData.lFlag,(long)ACCOUNT_FLAG.BEGINER_MEDICAL_BOX))
            return RESULT.FAIL_PERMIT;
        if (playerData.GetStage((uint)DEFINE.STAGE.BATTLE_TEST) != null)
            return RESULT.FAIL_PERMIT;

        return RESULT.SUCCESS;
    }

    /// <summary>
    /// For a single-bit flag this gives the bit one position lower. For example, 8 gives 4. The
    /// tutorial gates use it to require the previous step.
    /// </summary>
    public static long GetLastAccountFlag(long flag)
    {
        return flag / 2;
    }

	/// <summary>
	/// Changing the avatar. The picture id must be non-empty, differ from the current one, pass the
	/// special-word screen, and match the pPicID of a soldier the player owns. The first match
	/// succeeds.
	/// </summary>
	public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_ChangeHeadPic protocolData)
	{
		// 傳入的圖編號是空的
		if (protocolData.pHeadPic == string.Empty )
			return RESULT.FAIL_PERMIT;

		// 不能傳入目前相同的圖
		if (protocolData.pHeadPic == playerData.GetAccountData.HeadPic )
			return RESULT.CAN_NOT_CHANGE_TO_SAMEITEM;
            
        if (GameDataReader.FuncClass.IsSpecialWord(protocolData.pHeadPic))
            return RESULT.FAIL_CONTAIN_SPECIAL_WORD;

	    foreach ( DB_SOLDIER_DATA solDataItem in playerData.GetSoldierDatas() )
	    {
		    // 如果傳入的號碼在目前玩家所有的士兵之中就允許變更
		    GameDataReader._SOLDIERDATA_ solSetting = GameDataReader._SOLDIERDATA_.GetData( solDataItem.uXID );
		    // The soldier config is dereferenced without a null test, so an owned soldier with no
		    // config would throw.
		    if ( protocolData.pHeadPic == solSetting.pPicID )
			    return RESULT.SUCCESS;
	    }
		
		// 如果找不到相同的士兵就表示失敗
		return RESULT.FAIL_PERMIT;
	}

    /// <summary>
    /// Redeeming a serial number. The code must be non-empty, pass CheckErrorWord, and contain only
    /// English letters or digits.
    /// </summary>
    public static DEFINE.RESULT Check(PlayerDataCache playerData, SYRIVO.Network.Protocols.C2B_SerialNumber protocolData)
    {
        string serialCode = protocolData.SerialNumber;
        if (string.IsNullOrEmpty(serialCode))
            return RESULT.FAIL_SERIALCODE_EMPTY;
        RESULT eResult = CheckErrorWord(serialCode);
        if (eResult != RESULT.SUCCESS)
            return eResult;
        if (GameDataReader.FuncClass.NotEngOrNum(serialCode))
            return RESULT.FAIL_SERIALCODE_FORMATINVALID;

        return RESULT.SUCCESS;
    }
    
     /// <summary>
     /// The only rule is that the xid must name an existing shop row.
     /// </summary>
     public static DEFINE.RESULT Check(PlayerDataCache aPlayerData,SYRIVO.Network.Protocols.C2B_MyCardAskAuth protocolData)
     {
         GameDataReader._SHOP_ conData = GameDataReader._SHOP_.GetData(protocolData.xid);
         if (conData == null)
             return RESULT.FAIL_PERMIT;
         return RESULT.SUCCESS;
     }
}
