/*
 * Keeps an in-memory copy of one player's game records, one keyed collection per record kind, and
 * tracks which kinds have been fully loaded. Each LoadData overload clears its collection, refills
 * it through the matching UpdateData overload and records its LoadDataName, so IsLoadAllState
 * turns true only once every kind has been loaded. The UpdateData overloads merge partial changes,
 * and several of them drop entries whose count is zero, that are flagged removed or that are
 * finished. Limits, action points and rank scores are computed on demand from cached shop, equip
 * and soldier records plus GameDataReader tables. The reset methods change cached records in place
 * at day, week and month boundaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using BT;
using SYRIVO.Network.Protocols;

public class PlayerDataCache {
    /// <summary>
    /// One entry per record kind that a LoadData overload marks as loaded; IsLoadAllState needs
    /// every entry, so adding a value here also needs a LoadData call that adds it.
    /// </summary>
    public enum LoadDataName {
        DB_DRAWRECORD_DATA,
        DB_QUEST_DATA,
        DB_ACTIVITY_DATA,
        DB_SOLDIER_DATA,
        DB_LOG_QUEST,
        DB_EQUIP_DATA,
        DB_ITEM_DATA,
        DB_MACHINE_DATA,
        DB_GIFTBOX_DATA,
        DB_TECH_DATA,
        DB_SHOP_DATA,
        DB_INVITE_RECORD,
        FBFRIEND_DATA,
        DB_STAGE_DATA,
        DB_FRIEND_DATA,
        FRIEND_RANDOM_DATA,
        DB_TEAM_DATA,
        DB_MECH_DATA,
        DB_EXCHANGE_DATA,
        DB_ANNOUNCE_DATA,
        DB_EQUIO_RANK_DATA,
        DB_STAGE_RANK_DATA,
    }

    /// <summary>
    /// Null until UpdateData(DB_ACCOUNT_DATA) assigns it. Name, GetSteel, GetMedal, GetTechPoint,
    /// GetPoint and GetAP check for null; the other account methods and the reset methods read or
    /// write it directly, so they need it set first.
    /// </summary>
    public DB_ACCOUNT_DATA m_AccountData;

    public Dictionary<Int64, DB_MECH_DATA> m_MechDatas;
    /// <summary>
    /// Maps a slot number (the mech's cSet, always above 0) to the lUID of the mech in that slot,
    /// kept ordered by slot. Only UpdateData(DB_MECH_DATA) and LoadData(DB_MECH_DATA) change it.
    /// </summary>
    public SortedList<byte, Int64> m_UseingMechs;   // key=form

    public Dictionary<byte, DB_TEAM_DATA> m_TeamDatas;
    public Dictionary<byte, DB_DRAWRECORD_DATA> m_DrawCardRecordDatas;
    public Dictionary<UInt32, DB_QUEST_DATA> m_QuestDatas;
    public Dictionary<UInt32, DB_ACTIVITY_DATA> m_ActivityDatas;
    public Dictionary<UInt32, DB_LOG_QUEST> m_LogQuests;
    public Dictionary<Int64, DB_SOLDIER_DATA> m_SoldierDatas;
    public Dictionary<Int64, DB_EQUIP_DATA> m_EquipDatas;
    public Dictionary<UInt32, DB_ITEM_DATA> m_ItemDatas;
    public Dictionary<UInt32, DB_SHOP_DATA> m_ShopDatas;
    public Dictionary<Int64, DB_MACHINE_DATA> m_MachineDatas;
    public Dictionary<UInt32, DB_STAGE_DATA> m_StageDatas;
    public Dictionary<Int64, DB_GIFTBOX_DATA> m_GiftBoxDatas;
    public Dictionary<UInt32, DB_TECH_DATA> m_TechDatas;
    public Dictionary<String, FBFRIEND_DATA> m_FBFriendDatas;
    public Dictionary<String, DB_INVITE_RECORD> m_InviteRecordDatas;
    public Dictionary<Int64, DB_FRIEND_DATA> m_FriendDatas;
    public Dictionary<Int64, FRIEND_RANDOM_DATA> m_FriendRandomDatas;
    public Dictionary<UInt32, DB_EXCHANGE_DATA> m_ExchangeDatas;
    public Dictionary<Int32, DB_ANNOUNCE_DATA> m_AnnounceDatas;
    public Dictionary<Int64, DB_EQUIP_RANK_DATA> m_EquipRankDatas;
    public Dictionary<Int64, DB_STAGE_RANK_DATA> m_StageRankDatas;

    /// <summary>
    /// Record kinds whose full load has run; each LoadData adds its name at most once.
    /// </summary>
    public List<LoadDataName> m_LoadDataState;

    /// <summary>
    /// Effect value per tech type. UpdateData(DB_TECH_DATA) overwrites the entry for the type of
    /// each updated tech.
    /// </summary>
    public Dictionary<DEFINE.TECH_TYPE, float> m_TechEff;

    public PlayerDataCache() {
        m_MechDatas = new Dictionary<Int64, DB_MECH_DATA>();
        m_UseingMechs = new SortedList<byte, Int64>();

        m_TeamDatas = new Dictionary<byte, DB_TEAM_DATA>();
        m_DrawCardRecordDatas = new Dictionary<byte, DB_DRAWRECORD_DATA>();
        m_QuestDatas = new Dictionary<UInt32, DB_QUEST_DATA>();
        m_ActivityDatas = new Dictionary<UInt32, DB_ACTIVITY_DATA>();
        m_LogQuests = new Dictionary<UInt32, DB_LOG_QUEST>();
        m_SoldierDatas = new Dictionary<Int64, DB_SOLDIER_DATA>();
        m_EquipDatas = new Dictionary<Int64, DB_EQUIP_DATA>();
        m_ItemDatas = new Dictionary<UInt32, DB_ITEM_DATA>();
        m_ShopDatas = new Dictionary<UInt32, DB_SHOP_DATA>();
        m_MachineDatas = new Dictionary<Int64, DB_MACHINE_DATA>();
        m_StageDatas = new Dictionary<UInt32, DB_STAGE_DATA>();
        m_GiftBoxDatas = new Dictionary<Int64, DB_GIFTBOX_DATA>();
        m_TechDatas = new Dictionary<UInt32, DB_TECH_DATA>();
        m_FBFriendDatas = new Dictionary<String, FBFRIEND_DATA>();
        m_InviteRecordDatas = new Dictionary<String, DB_INVITE_RECORD>();
        m_FriendDatas = new Dictionary<Int64, DB_FRIEND_DATA>();
        m_FriendRandomDatas = new Dictionary<Int64, FRIEND_RANDOM_DATA>();
        m_ExchangeDatas = new Dictionary<uint, DB_EXCHANGE_DATA>();
        m_AnnounceDatas = new Dictionary<Int32, DB_ANNOUNCE_DATA>();
        m_EquipRankDatas = new Dictionary<Int64, DB_EQUIP_RANK_DATA>();
        m_StageRankDatas = new Dictionary<Int64, DB_STAGE_RANK_DATA>();

        m_LoadDataState = new List<LoadDataName>();

        // Every listed type starts at 0, so an indexer read for one of them finds 0 instead of
        // throwing before any tech data arrives.
        m_TechEff = new Dictionary<DEFINE.TECH_TYPE, float>(){
            {DEFINE.TECH_TYPE.RANGE_SPEED,0 },
            {DEFINE.TECH_TYPE.RANGE_STEAL,0 },
            {DEFINE.TECH_TYPE.RANGE_BACK,0 },
            {DEFINE.TECH_TYPE.RANGE_JACK_POT,0 },
            {DEFINE.TECH_TYPE.RANGE_POINT_MAKE,0 },
            {DEFINE.TECH_TYPE.RANGE_FREE_POINT_MAKE,0 },
            {DEFINE.TECH_TYPE.GASHPON_ODDS,0 },
            {DEFINE.TECH_TYPE.POWER_POINT_MAKE,0 },
            {DEFINE.TECH_TYPE.SPEED_POINT_MAKE,0 },
            {DEFINE.TECH_TYPE.JUDGE_POINT_MAKE,0 },
            {DEFINE.TECH_TYPE.POWER_POINT_LIMIT,0 },
            {DEFINE.TECH_TYPE.SPEED_POINT_LIMIT,0 },
            {DEFINE.TECH_TYPE.JUDGE_POINT_LIMIT,0 },
            {DEFINE.TECH_TYPE.POINT_LIMIT,0 },
            {DEFINE.TECH_TYPE.MACHINE_MAKE_TIME_COST,0 },
            {DEFINE.TECH_TYPE.MACHINE_MAKE_STEEL_COST,0 },
            {DEFINE.TECH_TYPE.MECH_CD_COST,0 },
            {DEFINE.TECH_TYPE.BATTLE_GO,0 },
            {DEFINE.TECH_TYPE.BATTLE_MAX_GO,0 },
            {DEFINE.TECH_TYPE.BATTLE_GO_RECOVERY,0 },
            {DEFINE.TECH_TYPE.ADD_MECH_HP,0 },
            {DEFINE.TECH_TYPE.ADD_MECH_DEF,0 },
            {DEFINE.TECH_TYPE.ADD_MECH_ATK,0 },
        };

        m_LoadDataState.Clear();
    }

    #region 資料搜尋

    /// <summary>
    /// Walks every enum name, parses it back to its value and checks it against m_LoadDataState;
    /// the first kind not yet loaded returns false, so a fresh cache always answers false.
    /// </summary>
    public bool IsLoadAllState() {
        foreach (string item in Enum.GetNames(typeof(LoadDataName))) {
            if (m_LoadDataState.Contains((LoadDataName)Enum.Parse(typeof(LoadDataName), item)) == false) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Reads the cached record directly and returns its nNum, or 0 when the id is absent. Because
    /// UpdateData(DB_ITEM_DATA) drops records with nNum of 0 or less, a missing item and a zero
    /// count give the same answer.
    /// </summary>
    public int GetItemNum(UInt32 uXid) {
        int value = 0;

        DB_ITEM_DATA item = null;
        m_ItemDatas.TryGetValue(uXid, out item);

        if (item != null) {
            value = item.nNum;
        }

        return value;
    }

    /// <summary>
    /// Same lookup for shop records, which are never dropped on a zero count, so a present record
    /// can still give 0.
    /// </summary>
    public int GetShopNum(UInt32 uXid) {
        int value = 0;

        DB_SHOP_DATA item = null;
        m_ShopDatas.TryGetValue(uXid, out item);

        if (item != null) {
            value = item.nNum;
        }

        return value;
    }

    /// <summary>
    /// 編入機械位階積分
    /// </summary>
    /// <param name="AFSUID"></param>
    /// <param name="WeaponUID"></param>
    /// <param name="EngineUID"></param>
    /// <param name="ArmorUID"></param>
    /// <param name="SystemUID"></param>
    /// <param name="SoldierUID"></param>
    /// <returns></returns>
    public int GetEquipRankScore(long[] AFSUID, long[] WeaponUID, long[] EngineUID, long[] ArmorUID, long[] SystemUID,long[] SoldierUID ) {
        // The score table is indexed by each soldier's cRank, so cRank must stay below its length.
        int[] EquipRank = DEFINE.ALL_DEFINE.EQUIP_RANK_SOCRE_OF_SOILDER_RANK_LV;
        int EquipRankScore = 0;
        // Sums only slots 0 to 2, so every array must hold at least three UIDs. Level weights are
        // 10 for AFS, 5 for weapon and 3 each for engine, armor and system; a UID with no cached
        // record adds nothing. Example: AFS level 4 and weapon level 2 with no other parts give 40
        // + 10 = 50 for that slot.
        for (int i = 0; i < 3; i++) {
            DB_EQUIP_DATA AFS = GetEquip(AFSUID[i]);
            DB_EQUIP_DATA Weapon = GetEquip(WeaponUID[i]);
            DB_EQUIP_DATA Engine = GetEquip(EngineUID[i]);
            DB_EQUIP_DATA Armor = GetEquip(ArmorUID[i]);
            DB_EQUIP_DATA SystemEquip = GetEquip(SystemUID[i]);
            if (AFS != null) {
                EquipRankScore += AFS.nLv * 10;
            }
            if (Weapon != null) {
                EquipRankScore += Weapon.nLv * 5;
            }
            if (Engine != null) {
                EquipRankScore += Engine.nLv * 3;
            }
            if (Armor != null) {
                EquipRankScore += Armor.nLv * 3;
            }
            if (SystemEquip != null) {
                EquipRankScore += SystemEquip.nLv * 3;
            }
            DB_SOLDIER_DATA soldier = GetSoldier(SoldierUID[i]);
            if (soldier != null) {
                // A soldier adds the table value for its rank plus twice its stat total: power 10,
                // speed 5 and judgement 5 add EquipRank[cRank] + 40.
                EquipRankScore += EquipRank[soldier.cRank];
                EquipRankScore += (soldier.nPower + soldier.nSpeed + soldier.nJudgement) * 2;
            }
        }

        return EquipRankScore;
    }

    #endregion

    #region 資料寫入

    /// <summary>
    /// Clearing first makes this a full replace: records missing from updateDatas disappear,
    /// whereas UpdateData on its own only merges. The load-state entry is added once, so repeated
    /// loads leave one entry.
    /// </summary>
    public virtual void LoadData(params DB_ANNOUNCE_DATA[] updateDatas) {
        m_AnnounceDatas.Clear();
        UpdateData(updateDatas);

        if (m_LoadDataState.Contains(LoadDataName.DB_ANNOUNCE_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_ANNOUNCE_DATA);
        }
    }

    public virtual void LoadData(params DB_EXCHANGE_DATA[] updateDatas) {
        m_ExchangeDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_EXCHANGE_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_EXCHANGE_DATA);
        }
    }

    /// <summary>
    /// This kind is marked with DB_EQUIO_RANK_DATA, the enum's spelling.
    /// </summary>
    public virtual void LoadData(params DB_EQUIP_RANK_DATA[] updateDatas) {
        m_EquipRankDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_EQUIO_RANK_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_EQUIO_RANK_DATA);
        }
    }
    
    public virtual void LoadData(params DB_STAGE_RANK_DATA[] updateDatas) {
        m_StageRankDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_STAGE_RANK_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_STAGE_RANK_DATA);
        }
    }
    
    /// <summary>
    /// The slot map is cleared too, so after a full load it holds only slots named by incoming cSet
    /// values.
    /// </summary>
    public virtual void LoadData(params DB_MECH_DATA[] updateDatas) {
        m_MechDatas.Clear();
        m_UseingMechs.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_MECH_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_MECH_DATA);
        }
    }

    public virtual void LoadData(params DB_STAGE_DATA[] updateDatas) {
        m_StageDatas.Clear();
        UpdateData(updateDatas);

        if (m_LoadDataState.Contains(LoadDataName.DB_STAGE_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_STAGE_DATA);
        }
    }

    public virtual void LoadData(params DB_TEAM_DATA[] updateDatas) {
        m_TeamDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_TEAM_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_TEAM_DATA);
        }
    }

    public virtual void LoadData(params FBFRIEND_DATA[] updateDatas) {
        m_FBFriendDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.FBFRIEND_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.FBFRIEND_DATA);
        }
    }

    public virtual void LoadData(params DB_INVITE_RECORD[] updateDatas) {
        m_InviteRecordDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_INVITE_RECORD) == false) {
            m_LoadDataState.Add(LoadDataName.DB_INVITE_RECORD);
        }
    }

    public virtual void LoadData(params DB_SHOP_DATA[] updateDatas) {
        m_ShopDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_SHOP_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_SHOP_DATA);
        }
    }

    public virtual void LoadData(params DB_MACHINE_DATA[] updateDatas) {
        m_MachineDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_MACHINE_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_MACHINE_DATA);
        }
    }

    /// <summary>
    /// UpdateData skips records with nNum of 0 or less, so a full load caches only items the player
    /// actually holds.
    /// </summary>
    public virtual void LoadData(params DB_ITEM_DATA[] updateDatas) {
        m_ItemDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_ITEM_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_ITEM_DATA);
        }
    }

    /// <summary>
    /// Records with bRemove set are skipped by UpdateData, so they never enter the rebuilt cache.
    /// </summary>
    public virtual void LoadData(params DB_EQUIP_DATA[] updateDatas) {
        m_EquipDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_EQUIP_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_EQUIP_DATA);
        }
    }

    public virtual void LoadData(params DB_LOG_QUEST[] updateDatas) {
        m_LogQuests.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_LOG_QUEST) == false) {
            m_LoadDataState.Add(LoadDataName.DB_LOG_QUEST);
        }
    }

    public virtual void LoadData(params DB_DRAWRECORD_DATA[] updateDatas) {
        m_DrawCardRecordDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_DRAWRECORD_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_DRAWRECORD_DATA);
        }
    }

    /// <summary>
    /// FINISH quests are skipped by UpdateData, so a full load keeps only unfinished ones.
    /// </summary>
    public virtual void LoadData(params DB_QUEST_DATA[] updateDatas) {
        m_QuestDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_QUEST_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_QUEST_DATA);
        }
    }

    /// <summary>
    /// Only activities that are not FINISH and have bSave set survive, as decided in UpdateData.
    /// </summary>
    public virtual void LoadData(params DB_ACTIVITY_DATA[] updateDatas) {
        m_ActivityDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_ACTIVITY_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_ACTIVITY_DATA);
        }
    }

    public virtual void LoadData(params DB_SOLDIER_DATA[] updateDatas) {
        m_SoldierDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_SOLDIER_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_SOLDIER_DATA);
        }
    }

    public virtual void LoadData(params DB_GIFTBOX_DATA[] updateDatas) {
        m_GiftBoxDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_GIFTBOX_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_GIFTBOX_DATA);
        }
    }

    /// <summary>
    /// Only m_TechDatas is cleared; m_TechEff keeps its earlier values until the incoming records
    /// overwrite them.
    /// </summary>
    public virtual void LoadData(params DB_TECH_DATA[] updateDatas) {
        m_TechDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_TECH_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_TECH_DATA);
        }
    }

    public virtual void LoadData(params DB_FRIEND_DATA[] updateDatas) {
        m_FriendDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.DB_FRIEND_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.DB_FRIEND_DATA);
        }
    }

    /// <summary>
    /// UpdateData(FRIEND_RANDOM_DATA) clears the collection itself, so this differs from a plain
    /// update only by marking the load state.
    /// </summary>
    public virtual void LoadData(params FRIEND_RANDOM_DATA[] updateDatas) {
        m_FriendRandomDatas.Clear();
        UpdateData(updateDatas);
        if (m_LoadDataState.Contains(LoadDataName.FRIEND_RANDOM_DATA) == false) {
            m_LoadDataState.Add(LoadDataName.FRIEND_RANDOM_DATA);
        }
    }

    /// <summary>
    /// 更新玩家機械資料
    /// </summary>
    /// <param name="updateDatas"></param>
    public virtual void UpdateData(params DB_MECH_DATA[] updateDatas) {
        // Each record overwrites the cached one with the same lUID, then the slot map is adjusted
        // from its cSet.
        DB_MECH_DATA tar;
        foreach (var item in updateDatas) {
            tar = item;
            m_MechDatas[tar.lUID] = tar;

            if (tar.cSet > 0) {
                // Writes only the slot named by cSet, replacing whichever mech held it; another
                // slot entry that still points at this lUID stays as it is.
                m_UseingMechs[tar.cSet] = tar.lUID;
            }
            else {
                // cSet 0 means the mech is in no slot, so the slot holding its lUID is looked up
                // and removed. When none holds it, FirstOrDefault yields a pair with Key 0, and
                // since slot 0 is never stored, Remove finds nothing.
                var res = m_UseingMechs.FirstOrDefault(r => r.Value == tar.lUID);
                m_UseingMechs.Remove(res.Key);
            }
        }
    }

    /// <summary>
    /// 更新PVP換實開紀錄列表
    /// </summary>
    /// <param name="updateDatas"></param>
    public virtual void UpdateData(params DB_EXCHANGE_DATA[] updateDatas){
        // Keyed by uXid with the indexer, so a record replaces the cached one with the same id,
        // and inside one call the last duplicate wins.
        foreach (var item in updateDatas){
            m_ExchangeDatas[item.uXid] = item;
        }
    }
    
    /// <summary>
    /// 更新裝備排行資料
    /// </summary>
    /// <param name="updateDatas"></param>
    public virtual void UpdateData(params DB_EQUIP_RANK_DATA[] updateDatas){
        foreach (var item in updateDatas){
            // One record per account id lAid; a newer one replaces the older.
            m_EquipRankDatas[item.lAid] = item;
        }
    }

    /// <summary>
    /// 更新關卡排行資料
    /// </summary>
    /// <param name="updateDatas"></param>
    public virtual void UpdateData(params DB_STAGE_RANK_DATA[] updateDatas){
        foreach (var item in updateDatas){
            // Same per-account replace rule as the equip ranking.
            m_StageRankDatas[item.lAid] = item;
        }
    }
    
    public virtual void UpdateData(params DB_ANNOUNCE_DATA[] updateDatas){
        foreach (var item in updateDatas){
            // Keyed by the announcement's id; same-id records replace earlier ones.
            m_AnnounceDatas[item.id] = item;
        }
    }
    
    /// <summary>
    /// 更新關卡進度資料
    /// </summary>
    /// <param name="updateDatas"></param>
    public virtual void UpdateData(params DB_STAGE_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            // Keyed by stage uXID. IsStagePass treats any record here as a cleared stage.
            m_StageDatas[item.uXID] = item;
        }
    }

    /// <summary>
    /// 更新玩家 小隊名稱資料
    /// </summary>
    /// <param name="updateDatas"></param>
    public virtual void UpdateData(params DB_TEAM_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            // One record per team id, replaced whole.
            m_TeamDatas[item.cTeamID] = item;
        }
    }

    /// <summary>
    /// 加入Facebook好友
    /// </summary>
    /// <param name="updateDatas"></param>
    public virtual void UpdateData(params FBFRIEND_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            // Keyed by the pFBUID string; Dictionary rejects a null key with
            // ArgumentNullException.
            m_FBFriendDatas[item.pFBUID] = item;
        }
    }

    /// <summary>
    /// 邀請記錄
    /// </summary>
    /// <param name="updateDatas"></param>
    public virtual void UpdateData(params DB_INVITE_RECORD[] updateDatas) {
        foreach (var item in updateDatas) {
            // Keyed by pFBUid, the same kind of string key as the Facebook friend list.
            m_InviteRecordDatas[item.pFBUid] = item;
        }
    }

    public virtual void UpdateData(params DB_SHOP_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            // Shop records are replaced whole and kept even at nNum 0; the Max* capacity
            // properties read them.
            m_ShopDatas[item.uXID] = item;
        }
    }
    
    public virtual void UpdateData(DB_POINT_DATA updateDatas) {
        // Copies the six point fields onto the cached account and leaves every other account field
        // unchanged; m_AccountData must already be set.
        m_AccountData.nPoint = updateDatas.nPoint;
        m_AccountData.nFreePoint = updateDatas.nFreePoint; 
        m_AccountData.nCostPoint = updateDatas.nCostPoint;
        m_AccountData.nCostFreePoint = updateDatas.nCostFreePoint;
        m_AccountData.nTotalPoint = updateDatas.nTotalPoint;
        m_AccountData.nTotalFreePoint = updateDatas.nTotalFreePoint;
    }

    public virtual void UpdateAccountFlag(Int64 flag) {
        m_AccountData.lFlag = flag;
    }
    
    public virtual void UpdateHeadPic(string pic) {
        m_AccountData.HeadPic = pic;
    }

    public virtual void UpdateData(params DB_ITEM_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            // Remove then conditional Add: a record with nNum of 0 or less deletes the item, and
            // removing first keeps Add from throwing on an id already cached. Example: nNum 3
            // caches the item; a later nNum 0 deletes it and GetItemNum returns 0.
            m_ItemDatas.Remove(item.uXID);
            if (item.nNum > 0) {
                m_ItemDatas.Add(item.uXID, item);
            }
        }
    }

    public virtual void UpdateData(params DB_EQUIP_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            // A record flagged bRemove deletes the equipment; any other record replaces it.
            m_EquipDatas.Remove(item.lUID);
            if (item.bRemove == false) {
                m_EquipDatas.Add(item.lUID, item);
            }
        }
    }

    public virtual void UpdateData(params DB_MACHINE_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            m_MachineDatas[item.lUID] = item;
        }
    }

    public virtual void UpdateData(params DB_LOG_QUEST[] updateDatas) {
        foreach (var item in updateDatas) {
            m_LogQuests[item.uXID] = item;
        }
    }

    public virtual void UpdateData(params DB_DRAWRECORD_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            m_DrawCardRecordDatas[item.cType] = item;
        }
    }

    public virtual void UpdateData(params DB_QUEST_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            m_QuestDatas.Remove(item.uXID);
            // FINISH drops the quest from the cache, and any other status keeps the latest copy.
            if (item.cStatus != (byte)DB_QUEST_DATA.STATUS.FINISH) {
                m_QuestDatas.Add(item.uXID, item);
            }
        }
    }

    public virtual void UpdateData(params DB_ACTIVITY_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            // Two filters in a row: FINISH keeps the record out, and bSave false removes it even
            // when not finished, so an activity stays cached only when unfinished and bSave is
            // true.
            m_ActivityDatas.Remove(item.uXID);
            if (item.cStatus != (byte)DB_ACTIVITY_DATA.STATUS.FINISH) {
                m_ActivityDatas.Add(item.uXID, item);
            }
            if (item.bSave == false) {
                m_ActivityDatas.Remove(item.uXID);
            }
        }
    }

    public virtual void UpdateData(params DB_SOLDIER_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            m_SoldierDatas[item.lUID] = item;
        }
    }

    public virtual void UpdateData(params DB_GIFTBOX_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            // Gift boxes with nNum of 0 or less are dropped, larger counts replace the cached
            // record.
            m_GiftBoxDatas.Remove(item.lUID);
            if (item.nNum > 0) {
                m_GiftBoxDatas[item.lUID] = item;
            }
        }
    }

    public virtual void UpdateData(params DB_TECH_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            // The record is stored, then the table row for its id and level gives a tech type and
            // value; that value overwrites m_TechEff for the type, so when two techs share a type
            // the last one updated decides it.
            m_TechDatas[item.uXID] = item;
            var temp = GameDataReader._TECH_.GetData(item.uXID, item.cLevel);
            m_TechEff[temp.techType] = temp.fValue;
        }
    }

    public virtual void UpdateData(params DB_FRIEND_DATA[] updateDatas) {
        foreach (var item in updateDatas) {
            m_FriendDatas[item.lFriendAID] = item;
        }
    }

    public virtual void UpdateData(params FRIEND_RANDOM_DATA[] updateDatas) {
        // The random friend list is replaced on every update, not merged.
        m_FriendRandomDatas.Clear();
        foreach (var item in updateDatas) {
            m_FriendRandomDatas[item.lFriendAID] = item;
        }
    }

    #endregion

    #region 資料讀取

    /// <summary>
    /// These array getters copy the Values collection into a new array of the cached objects
    /// themselves, so changing an element changes the cache. Order is the dictionary's enumeration
    /// order.
    /// </summary>
    public virtual DB_TEAM_DATA[] GetTeamDatas() {
        return m_TeamDatas.Values.ToArray();
    }

    public virtual DB_DRAWRECORD_DATA[] GetDrawCardRecordDatas() {
        return m_DrawCardRecordDatas.Values.ToArray();
    }

    public virtual DB_SHOP_DATA[] GetShopDatas() {
        return m_ShopDatas.Values.ToArray();
    }

    public virtual DB_ITEM_DATA[] GetItemDatas() {
        return m_ItemDatas.Values.ToArray();
    }

    public virtual DB_MECH_DATA[] GetMechDatas() {
        return m_MechDatas.Values.ToArray();
    }

    public virtual DB_STAGE_DATA[] GetStageDatas() {
        return m_StageDatas.Values.ToArray();
    }

    public virtual DB_QUEST_DATA[] GetQuestDatas() {
        return m_QuestDatas.Values.ToArray();
    }

    public virtual DB_ACTIVITY_DATA[] GetActivityDatas() {
        return m_ActivityDatas.Values.ToArray();
    }

    public virtual DB_MACHINE_DATA[] GetMachineDatas() {
        return m_MachineDatas.Values.ToArray();
    }

    public virtual DB_SOLDIER_DATA[] GetSoldierDatas() {
        return m_SoldierDatas.Values.ToArray();
    }

    public virtual DB_LOG_QUEST[] GetLogQuestDatas() {
        return m_LogQuests.Values.ToArray();
    }
    
    public virtual DB_EXCHANGE_DATA[] GetExchangeDatas(){
        return m_ExchangeDatas.Values.ToArray();
    }
    public virtual DB_ANNOUNCE_DATA[] GetAnnounceDatas(){
        return m_AnnounceDatas.Values.ToArray();
    }

    #region PVE增加機械資料讀取

    public virtual DB_EQUIP_DATA[] GetEquipDatas() {
        return m_EquipDatas.Values.ToArray();
    }

    public virtual DB_GIFTBOX_DATA[] GetGiftBoxDatas() {
        return m_GiftBoxDatas.Values.ToArray();
    }

    public virtual DB_TECH_DATA[] GetTechDatas() {
        return m_TechDatas.Values.ToArray();
    }

    public virtual DB_FRIEND_DATA[] GetFriendDatas() {
        return m_FriendDatas.Values.ToArray();
    }

    public virtual FRIEND_RANDOM_DATA[] GetFriendRandomDatas() {
        return m_FriendRandomDatas.Values.ToArray();
    }

    /// <summary>
    /// Keeps entries carrying the INVITE flag. Array.Clone is shallow, so the elements are still
    /// the cached objects.
    /// </summary>
    public virtual DB_FRIEND_DATA[] GetFriendInviteList() {
        List<DB_FRIEND_DATA> tar = new List<DB_FRIEND_DATA>();
        foreach (var item in m_FriendDatas.Values) {
            if (item.nFlag.IsFlag((byte)DEFINE.FRIEND_FLAG.INVITE)) {
                tar.Add(item);
            }
        }
        return (DB_FRIEND_DATA[])tar.ToArray().Clone();
    }

    /// <summary>
    /// Single-record getters return the record's Clone() result instead of the cached instance, or
    /// null when the key is absent.
    /// </summary>
    public virtual DB_STAGE_DATA GetStage(UInt32 uXID) {
        DB_STAGE_DATA value = null;
        m_StageDatas.TryGetValue(uXID, out value);

        if (value == null) {
            return null;
        }

        return value.Clone();
    }

    /// <summary>
    /// True only when each given id has a stage record; no field of the record is checked, and an
    /// empty call returns true.
    /// </summary>
    public virtual Boolean IsStagePass(params UInt32[] uXID) {
        Boolean value = true;

        foreach (var item in uXID) {
            DB_STAGE_DATA temp = null;
            m_StageDatas.TryGetValue(item, out temp);
            if (temp == null) {
                value = false;
                break;
            }
        }

        return value;
    }

    public virtual DB_ITEM_DATA GetItem(UInt32 uXID) {
        DB_ITEM_DATA item = null;
        m_ItemDatas.TryGetValue(uXID, out item);

        if (item == null) {
            return null;
        }

        return item.Clone();
    }

    public virtual DB_SHOP_DATA GetShop(UInt32 uXID) {
        DB_SHOP_DATA item = null;
        m_ShopDatas.TryGetValue(uXID, out item);

        if (item == null) {
            return null;
        }

        return item.Clone();
    }

    public virtual DB_SOLDIER_DATA GetSoldier(Int64 lUID) {
        DB_SOLDIER_DATA value = null;
        m_SoldierDatas.TryGetValue(lUID, out value);

        if (value == null) {
            return null;
        }

        return value.Clone();
    }

    public virtual DB_MECH_DATA GetMech(Int64 lUID) {
        DB_MECH_DATA value = null;
        m_MechDatas.TryGetValue(lUID, out value);

        if (value == null) {
            return null;
        }

        return value.Clone();
    }

    /// <summary>
    /// Compares ids after integer division by 100, so 1203 and 1299 both give 12 and match each
    /// other, while 1300 gives 13 and does not match them.
    /// </summary>
    public virtual bool HaveMech(uint xid) {
        bool had = false;
        foreach (var mech in m_MechDatas.Values)
            if (mech.uXid / 100 == xid / 100) { had = true; break; }
        return had;
    }

    public virtual DB_MACHINE_DATA GetMachine(Int64 lUID) {
        DB_MACHINE_DATA value = null;
        m_MachineDatas.TryGetValue(lUID, out value);

        if (value == null) {
            return null;
        }

        return value.Clone();
    }
    
    public virtual DB_EXCHANGE_DATA GetExchangeData(UInt32 uXid){
        DB_EXCHANGE_DATA value = null;
        m_ExchangeDatas.TryGetValue(uXid, out value);

        if (value == null) {
            return null;
        }

        return value.Clone();
    }

    public virtual DB_ANNOUNCE_DATA GetAnnounceData(Int32 id){
        DB_ANNOUNCE_DATA value = null;
        m_AnnounceDatas.TryGetValue(id, out value);

        if (value == null) {
            return null;
        }

        return value.Clone();
    }

    /// <summary>
    /// Goes through GetExchangeData, so it reads a clone; returns nTimes or 0 when no record
    /// exists.
    /// </summary>
    public virtual int GetExchangeDataNum(UInt32 uXid) {
        int value = 0;

        DB_EXCHANGE_DATA item = GetExchangeData(uXid);

        if (item != null) {
            value = item.nTimes;
        }

        return value;
    }

    public virtual DB_EQUIP_DATA GetEquip(Int64 lUID) {
        DB_EQUIP_DATA _value = null;
        m_EquipDatas.TryGetValue(lUID, out _value);

        if (_value == null) {
            return null;
        }

        return _value.Clone();
    }

    public virtual DB_QUEST_DATA GetQuest(UInt32 uXID) {
        DB_QUEST_DATA _value = null;
        m_QuestDatas.TryGetValue(uXID, out _value);

        if (_value == null) {
            return null;
        }

        return _value.Clone();
    }

    public virtual DB_ACTIVITY_DATA GetActivity(UInt32 uXID) {
        DB_ACTIVITY_DATA _value = null;
        m_ActivityDatas.TryGetValue(uXID, out _value);

        if (_value == null) {
            return null;
        }

        return _value.Clone();
    }

    public virtual DB_LOG_QUEST GetLogQuest(UInt32 uXID) {
        DB_LOG_QUEST _value = null;
        m_LogQuests.TryGetValue(uXID, out _value);

        if (_value == null) {
            return null;
        }

        return _value.Clone();
    }

    public virtual DB_DRAWRECORD_DATA GetDrawRecord(byte cKey) {
        DB_DRAWRECORD_DATA _value = null;
        m_DrawCardRecordDatas.TryGetValue(cKey, out _value);

        if (_value == null) {
            return null;
        }

        return _value.Clone();
    }

    public virtual DB_GIFTBOX_DATA GetGiftBox(Int64 lUID) {
        DB_GIFTBOX_DATA _value = null;
        m_GiftBoxDatas.TryGetValue(lUID, out _value);

        if (_value == null) {
            return null;
        }

        return _value.Clone();
    }

    public virtual DB_TEAM_DATA GetTeam(byte cTeamID) {
        DB_TEAM_DATA _value = null;
        m_TeamDatas.TryGetValue(cTeamID, out _value);

        if (_value == null) {
            return null;
        }

        return _value.Clone();
    }

    /// <summary>
    /// Returns 0 for a tech the player has no record of.
    /// </summary>
    public virtual byte GetTechLv(UInt32 uXid) {
        byte value = 0;
        DB_TECH_DATA _value;
        m_TechDatas.TryGetValue(uXid, out _value);
        if (_value != null) {
            value = _value.cLevel;
        }
        return value;
    }

    public virtual DB_TECH_DATA GetTech(UInt32 uXID) {
        DB_TECH_DATA _value = null;
        m_TechDatas.TryGetValue(uXID, out _value);

        if (_value == null) {
            return null;
        }

        return _value.Clone();
    }

    public virtual DB_FRIEND_DATA GetFriend(Int64 lFriendAid) {
        DB_FRIEND_DATA _value = null;
        m_FriendDatas.TryGetValue(lFriendAid, out _value);

        if (_value == null) {
            return null;
        }

        return _value.Clone();
    }

    public virtual FRIEND_RANDOM_DATA GetFriendRandom(Int64 lFriendAid) {
        FRIEND_RANDOM_DATA _value = null;
        m_FriendRandomDatas.TryGetValue(lFriendAid, out _value);

        if (_value == null) {
            return null;
        }

        return _value.Clone();
    }


    #endregion
    #endregion

    #region 個人相關資料函數

    /// <summary>
    /// Empty string until account data arrives.
    /// </summary>
    public string Name {
        get { return m_AccountData == null ? string.Empty : m_AccountData.pName; }
    }

    public DB_ACCOUNT_DATA GetAccountData {
        get { return m_AccountData; }
    }

    /// <summary>
    /// Stores the given object as is; later account updates and resets change this same object.
    /// </summary>
    public virtual void UpdateData(DB_ACCOUNT_DATA aData) {
        m_AccountData = aData;
    }

    /// <summary>
    /// Copies the online gift count and time onto the account and leaves everything else unchanged.
    /// </summary>
    public virtual void UpdateData(OnlineGiftData OGData) {
        m_AccountData.onlineGiftNum = OGData.onlineGiftNum;
        m_AccountData.onlineGiftTime = OGData.onlineGiftTime;

    }

    public virtual void UpdateData(DailyGiftData DGData) {
        m_AccountData.lDailyGiftDate = DGData.lDailyGiftDate;
        m_AccountData.nDailyGiftNum = DGData.nDailyGiftNum;
    }

    /// <summary>
    /// Only STEEL and GOLD have a field here; any other type changes nothing.
    /// </summary>
    public virtual void UpdateFreeGashaponTime(DEFINE.GASHAPON_TYPE type, Int64 lTime) {
        switch (type) {
            case DEFINE.GASHAPON_TYPE.STEEL:
                m_AccountData.lSteelGashapon = lTime;
                break;
            case DEFINE.GASHAPON_TYPE.GOLD:
                m_AccountData.lGoldGashapon = lTime;
                break;
        }
    }

    public virtual void UpdateLoginTime(Int64 lLoginTime) {
        m_AccountData.lLoginTime = lLoginTime;
    }

    public virtual void UpdateRefreshLoginTime(Int64 lRefreshLoginTime) {
        m_AccountData.lRefreshLoginTime = lRefreshLoginTime;
    }

    public virtual void UpdateRefreshFriendRandomTime(Int64 lRefreshFriendRandomTime) {
        m_AccountData.lRefreshFriendRandomTime = lRefreshFriendRandomTime;
    }

    /// <summary>
    /// Only the lFriendAID of the passed record is used as the key.
    /// </summary>
    public virtual void RemoveFriend(DB_FRIEND_DATA RemoveData) {
        m_FriendDatas.Remove(RemoveData.lFriendAID);
    }

    public virtual void RemoveFriendRandom(Int64 lAid) {
        m_FriendRandomDatas.Remove(lAid);
    }

    public virtual void ClearFriendRandom() {
        m_FriendRandomDatas.Clear();
    }

    public int GetSteel() {
        return m_AccountData == null ? 0 : m_AccountData.nSteel;
    }

    public int GetMedal() {
        return m_AccountData == null ? 0 : m_AccountData.nMedal;
    }
    
    public int GetTechPoint() {
        return m_AccountData == null ? 0 : m_AccountData.nTechPoint;
    }

    public int GetPoint() {
        // Adds the nPoint and nFreePoint balances; 0 without account data.
        return m_AccountData == null ? 0 : m_AccountData.nPoint + m_AccountData.nFreePoint;
    }
    
    /// <summary>
    /// Returns an empty list when equip is null; otherwise soldier must be non-null. When any stat
    /// limit exceeds the soldier's stat, all three limits are added in the order power, speed,
    /// judgement, with failing ones wrapped in the [f90000]…[-] tags. Example: limits power 10,
    /// speed 5, judgement 0 against soldier stats 8, 6 and 3 give "[f90000]10[-]", "5", "0".
    /// </summary>
    public List<string> GetEquipBeUseFailMessage(DB_SOLDIER_DATA soldier, DB_EQUIP_DATA equip) {
        List<string> ErrorMessage= new List<string>();            
        if (equip != null) {
            GameDataReader._EQUIP_ equipXML = GameDataReader._EQUIP_.GetData(equip.uXID);
            bool ErrorValue =false;
            
            var SpeedPointLimitMessage=GetPointLimit(soldier.nSpeed, equipXML.nSpeedLimit, ref ErrorValue);
            var JudgementPointLimitMessage=GetPointLimit(soldier.nJudgement, equipXML.nJudgementLimit, ref ErrorValue);
            var PowerPointLimitMessage=GetPointLimit(soldier.nPower, equipXML.nPowerLimit, ref ErrorValue);
            
            if (ErrorValue) {                
                ErrorMessage.Add(PowerPointLimitMessage);
                ErrorMessage.Add(SpeedPointLimitMessage);
                ErrorMessage.Add(JudgementPointLimitMessage);
            }
        }
        return ErrorMessage;
    }
    /// <summary>
    /// False when any limit on the equipment exceeds the soldier's matching stat; a UID with no
    /// cached equipment counts as usable.
    /// </summary>
    public bool ChickEquipCouldBeUse(DB_SOLDIER_DATA soldier, Int64 lEquipUID) {
        DB_EQUIP_DATA equip = GetEquip(lEquipUID);
        if (equip != null) {
            GameDataReader._EQUIP_ equipXML = GameDataReader._EQUIP_.GetData(equip.uXID);
            
            if (equipXML.nSpeedLimit > soldier.nSpeed || equipXML.nJudgementLimit > soldier.nJudgement || equipXML.nPowerLimit > soldier.nPower) {
                lEquipUID = 0;
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 改裝點數限制
    /// </summary>
    /// <param name="SoldierPint"></param>
    /// <param name="LimitPoint"></param>
    /// <param name="bValue"></param>
    /// <returns></returns>
    private String GetPointLimit(int SoldierPint, int LimitPoint, ref bool bValue) {
        // Sets bValue only on failure and never clears it, so one flag shared across several calls
        // ends true if any of them failed.
        string Message =LimitPoint.ToString();
        
        if (LimitPoint>SoldierPint) {
            Message="[f90000]"+LimitPoint+"[-]";
            bValue = true;
        }
        return Message;
    }
    
    /// <summary>
    /// 體力上限
    /// </summary>
    public int MaxAP {
        // Base capacity 60 plus uValue times nNum for each AP-type shop record; one such record
        // with uValue 5 and nNum 2 gives 70.
        get {
            int nCapacity = 0;
            foreach (var item in m_ShopDatas.Values) {
                GameDataReader._SHOP_ _temp = GameDataReader._SHOP_.GetData(item.uXID);
                if (_temp.eShopType == DEFINE.SHOP_TYPE.AP) {
                    nCapacity += (int)_temp.uValue * item.nNum;
                }
            }

            return 60 + nCapacity;
        }
    }
    /// <summary>
    /// 取得當前體力
    /// </summary>
    /// <returns></returns>
    public int GetAP() {
        // MaxAP is computed before the null check, so the shop lookup runs even when -1 is
        // returned. The clock comes from the virtual GetTime, which a subclass can override.
        Int64 lCurrentTime = GetTime().Ticks;
        int value = MaxAP;

        if (m_AccountData == null) {
            return -1;
        }
        Int64 FullAPTime = m_AccountData.lFullAPTime;

        // lFullAPTime must be in the same tick base as DateTime.Now. At or before now the player
        // has full AP; otherwise one point is missing for each started 1,800,000,000 ticks.
        Int64 restTime = FullAPTime - lCurrentTime;
        // 仍需計算恢復時間
        if (restTime > 0) {
            Int64 restAP = 0;
            Int64 Remainder = 0;
            restAP = Math.DivRem(restTime, 1800000000L, out Remainder);
            // Example: 2,000,000,000 ticks remaining give quotient 1 and remainder 200,000,000,
            // rounded up to 2, so MaxAP 60 yields 58.
            restAP += ((Remainder <= 0) ? 0 : 1); // remainder>0 進一

            value -= (int)restAP;
        }

        return value;
    }

    public virtual System.DateTime GetTime(){
        return System.DateTime.Now;
    }

    /// <summary>
    /// 製作機械上限
    /// </summary>
    public int MaxMachine {
        // Each MACHINE-type shop record adds its nNum, ignoring uValue, on top of a base of 1.
        get {
            int nCapacity = 0;

            foreach (var item in m_ShopDatas.Values) {
                GameDataReader._SHOP_ _temp = GameDataReader._SHOP_.GetData(item.uXID);
                if (_temp.eShopType == DEFINE.SHOP_TYPE.MACHINE) {
                    nCapacity += item.nNum;
                }
            }

            return 1 + nCapacity;
        }
    }


    /// <summary>
    /// 材料上限
    /// </summary>
    public int MaxItem {
        // Base capacity 100 plus uValue times nNum for each ITEM_LIMIT shop record.
        get {
            int nCapacity = 0;

            foreach (var item in m_ShopDatas.Values) {
                GameDataReader._SHOP_ _temp = GameDataReader._SHOP_.GetData(item.uXID);
                if (_temp.eShopType == DEFINE.SHOP_TYPE.ITEM_LIMIT) {
                    nCapacity += ((int)_temp.uValue) * item.nNum;
                }
            }

            return 100 + nCapacity;
        }
    }

    public Boolean IsApLimit {
        // GetAP returns -1 without account data, so this is then false.
        get { return MaxAP <= GetAP(); }
    }

    public Boolean IsItemLimit {
        // Counts cached item records, one per id, not the total quantity held.
        get { return MaxItem <= m_ItemDatas.Count; }
    }

    public Boolean IsEquipLimit {
        get { return MaxEquip <= m_EquipDatas.Count; }
    }

    /// <summary>
    /// 裝備背包上限
    /// </summary>
    public int MaxEquip {
        // Same sum as MaxItem, over EQUIP_LIMIT shop records.
        get {
            int nCapacity = 0;

            foreach (var item in m_ShopDatas.Values) {
                GameDataReader._SHOP_ _temp = GameDataReader._SHOP_.GetData(item.uXID);
                if (_temp.eShopType == DEFINE.SHOP_TYPE.EQUIP_LIMIT) {
                    nCapacity += ((int)_temp.uValue) * item.nNum;
                }
            }

            return 100 + nCapacity;
        }
    }

    public Boolean IsSoldierLimit {
        get { return MaxSoldier <= m_SoldierDatas.Count; }
    }

    /// <summary>
    /// Base 100 plus uValue times nNum over SOLDIER shop records.
    /// </summary>
    public int MaxSoldier {
        get {
            int nCapacity = 0;

            foreach (var item in m_ShopDatas.Values) {
                GameDataReader._SHOP_ _temp = GameDataReader._SHOP_.GetData(item.uXID);
                if (_temp.eShopType == DEFINE.SHOP_TYPE.SOLDIER) {
                    nCapacity += ((int)_temp.uValue) * item.nNum;
                }
            }

            return 100 + nCapacity;
        }
    }

    /// <summary>
    /// 判定是否是我的好友
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public Boolean IsMyFriend(string name) {
        foreach (DB_FRIEND_DATA item in m_FriendDatas.Values) {
            // Matching is by display name, and only entries with the FRIEND flag (accepted
            // friends) count.
            if (item.pName == name && item.nFlag.IsFlag((byte)DEFINE.FRIEND_FLAG.FRIEND)) {
                return true;
            }
        }

        return false;
    }

    #endregion

    #region 特殊函數

    /// <summary>
    /// 取得好友送來的禮物
    /// </summary>
    /// <returns></returns>
    public int Get_GetFriendGiftNum() {
        int nNumGift = 0;

        // Counts accepted friends carrying GIFT_GET. GetFriendDatas works on a copied array of the
        // entries.
        foreach (var item in GetFriendDatas()) {
            // 排除未加入好友者
            if (item.nFlag.IsFlag((byte)DEFINE.FRIEND_FLAG.FRIEND) == false) {
                continue;
            }

            // 計算有送禮者數量
            if (item.nFlag.IsFlag((byte)DEFINE.FRIEND_FLAG.GIFT_GET)) {
                nNumGift++;
            }
        }

        return nNumGift;
    }

    /// <summary>
    /// 取得將送出的禮物數量
    /// </summary>
    /// <returns></returns>
    public int Get_SendFriendGiftNum() {
        int nNumGift = 0;

        // Counts accepted friends without GIFT_SEND, the ones still able to receive a gift.
        foreach (var item in GetFriendDatas()) {
            // 排除未加入好友者
            if (item.nFlag.IsFlag((byte)DEFINE.FRIEND_FLAG.FRIEND) == false) {
                continue;
            }

            // 計算可送禮者數量
            if (item.nFlag.IsFlag((byte)DEFINE.FRIEND_FLAG.GIFT_SEND) == false) {
                nNumGift++;
            }
        }

        return nNumGift;
    }

    /// <summary>
    /// 取得加入好友的人數
    /// </summary>
    public int GetFriendNum {
        get {
            // Counts entries with the FRIEND flag; invited-only entries are excluded.
            return m_FriendDatas.Values.Count(r => r.nFlag.IsFlag((byte)DEFINE.FRIEND_FLAG.FRIEND) == true);    
        }
    }

    /// <summary>
    /// 取得邀請的人數
    /// </summary>
    public int GetFriendInviteNum {
        get {
            // Counts entries with the INVITE flag, whether or not FRIEND is also set.
            return m_FriendDatas.Values.Count(r => r.nFlag.IsFlag((byte)DEFINE.FRIEND_FLAG.INVITE) == true);
        }
    }

    #endregion

    #region 每日/每周/每月 重置處理

    /// <summary>
    /// Zeroes nAttackTimes on every cached stage record in place. m_AccountData must be set, since
    /// the online gift fields below are written without a check.
    /// </summary>
    public virtual void DayReset0000(Int64 lNowTicks) {
        foreach (var item in m_StageDatas.Values) {
            item.nAttackTimes = 0;
        }

        // 重置線上禮物計時
        m_AccountData.onlineGiftNum = 0;
        m_AccountData.onlineGiftTime = lNowTicks;

        // 重置好友點數
        Int64[] friendKeys = m_FriendDatas.Keys.ToArray();
        foreach (var key in friendKeys) {
            DB_FRIEND_DATA _item = m_FriendDatas[key];
            // Entries that are neither added nor invited are dropped from the cache. The GIFT_SEND
            // flag is then cleared on the same object, whether or not it was removed.
            if (_item.nFlag.IsFlag((byte)DEFINE.FRIEND_FLAG.FRIEND) == false &&
                _item.nFlag.IsFlag((byte)DEFINE.FRIEND_FLAG.INVITE) == false) {
                m_FriendDatas.Remove(_item.lFriendAID);
            }

            if (_item.nFlag.IsFlag((byte)DEFINE.FRIEND_FLAG.GIFT_SEND)) {
                TalvoviaTool.RemoveFlag(ref _item.nFlag, (byte)DEFINE.FRIEND_FLAG.GIFT_SEND);
            }
        }
    }

    public virtual void DayReset0300(Int64 lNowTicks) {
        // Expired keys are collected first and removed afterward for the same enumeration reason.
        // A gift box whose lEndTime is earlier than lNowTicks is dropped.
        var GiftDel = new List<Int64>();
        foreach (var item in m_GiftBoxDatas) {
            if (item.Value.lEndTime < lNowTicks) {
                GiftDel.Add(item.Key);
            }
        }

        foreach (var item in GiftDel) {
            m_GiftBoxDatas.Remove(item);
        }

        var AnnouceDel = new List<Int32>();
        foreach (var item in m_AnnounceDatas) {
            // ONCE announcements go once select_time has passed; RANGE ones stay until ten days
            // after announce_endday, so one ending at day D is first dropped by a run later than D
            // plus ten days. ALWAYS and any other type stay.
            switch (item.Value.announce_type) {
            case (byte)DEFINE.BACKSTAGE_ANNOUNCE_TYPE.ONCE:
                if (item.Value.select_time < lNowTicks) {
                    AnnouceDel.Add(item.Key);
                }
                break;
            case (byte)DEFINE.BACKSTAGE_ANNOUNCE_TYPE.RANGE:
                if (item.Value.announce_endday+(10 * TimeSpan.TicksPerDay) < lNowTicks) {
                    AnnouceDel.Add(item.Key);
                }
                break;
            case (byte)DEFINE.BACKSTAGE_ANNOUNCE_TYPE.ALWAYS:
                break;
            }
        }
        
        foreach (var item in AnnouceDel) {
            m_AnnounceDatas.Remove(item);
        }
    }

    /// <summary>
    /// Touches only the player's own entries, keyed by the account's lAID: the equipment ranking
    /// record is set active again and the stage ranking score drops to 0; missing entries stay
    /// missing. m_AccountData must be set.
    /// </summary>
    public virtual void WeekReset() {
        //　刷新周記錄
        if(m_EquipRankDatas.ContainsKey(m_AccountData.lAID)){
            m_EquipRankDatas[m_AccountData.lAID].bActive = true;
        }
        
        if(m_StageRankDatas.ContainsKey(m_AccountData.lAID)){
            m_StageRankDatas[m_AccountData.lAID].nScore = 0;
        }
    }

    /// <summary>
    /// Only the daily gift count is reset; lDailyGiftDate is left unchanged.
    /// </summary>
    public virtual void Month0000Reset() {
        m_AccountData.nDailyGiftNum = 0;
    }
    #endregion
}
