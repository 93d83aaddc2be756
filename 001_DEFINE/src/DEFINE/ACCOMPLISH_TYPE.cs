namespace DEFINE
{
    /// <summary>
    /// Values without an explicit number follow from NONE = 0 in order, so inserting a member
    /// shifts every later value.
    /// </summary>
    public enum ACCOMPLISH_TYPE
    {
        NONE = 0, //无

        // 战斗
        FINISH_BATTLE,//通关某BATTLE
        /// <summary>
        /// Like FINISH_BATTLE, but the battle must be cleared within a given turn.
        /// </summary>
        BATTLE,//通关某BATTLE并且在某一回合完成
        LOG_BATTLE,//通关BATTLELOG中的某一关
        FINISH_ANY_BATTLE,//通关任意BATTLE

        // 道具
        COST_ITEM,//消费道具
        HAS_ITEM,//拥有道具

        // 资金
        COST_STEEL,//消耗資金
        COST_TECH_POINT,//消耗研究反应点
        COST_MEDAL,//消耗勋章

        // 队员
        HAS_SOLDIER,//拥有队员
        ANY_SOLDIER_RANK,//任一队员达到某个RANK
        TARGET_SOLDIER_RANK,//指定队员达到某个RANK
        ANY_SOLDIER_STATUS,//任一队员达到某个STATUS
        TARGET_SOLDIER_STATUS,//指定队员达到某个STATUS

		// 训练
		TRAIN_TIMES,//训练某次数
		BODY_TRANSFORM_TIMES,//改装某次数
		RANK_UP_TIMES,//晋级某次数
		MECH_LV_UP_TIMES,//强化某次数

		// 机体工坊
		MECH_LV,//拥有某机体和其等级
		RATION_TIMES,//合成某次数
		MAKE_ITEM_TIMES,//制造道具某次数
		TARGET_MAKE_ITEM_TIMES,//制造某道具某次数	

		// 商店
		COMPOSE_TIMES,//组合次数
		TARGET_COMPOSE_TIMES,//指定组合次数
		EXCHANGE_TIMES,//兑换次数
		TARGET_EXCHANGE_TIMES,//指定兑换次数

		//装备
		SELL_EQUIP,//出售装备

		// Read by CheckActionTask.CheckQuestFinish: kill / hunt / escort counts (nTarNum1), holdings.
		KILL_NPC_NUM,
		HUNT,
		ESCORT,
		STAGE_NPC_KILL_NUM,
		STAGE_KILL_NUM,
		STAGE_KILL_NUM_10,
		STAGE_KILL_NUM_20,
		STAGE_KILL_NUM_30,
		STAGE_KILL_NUM_40,
		STAGE_KILL_NUM_50,
		STAGE_KILL_NUM_60,
		STAGE_KILL_NUM_70,
		STAGE_KILL_NUM_80,
		STAGE_KILL_NUM_90,
		STAGE_KILL_NUM_100,
		ITEM,
		STEEL,
		TECH_POINT,
		MEDAL,

		// Other names the client uses for the members above; a new member goes above this block.
		STAGE = FINISH_BATTLE,
		GOT_ITEM = HAS_ITEM,
		GOT_SOLDIER = HAS_SOLDIER,
		SOLDIER_RANK = ANY_SOLDIER_RANK,
		SOLDIER_RANK2 = TARGET_SOLDIER_RANK,
		SOLDIER_STATUS = ANY_SOLDIER_STATUS,
		SOLDIER_STATUS2 = TARGET_SOLDIER_STATUS,
		GOT_MECH = MECH_LV,
    };
}
