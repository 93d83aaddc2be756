/*
 * Reward box contents, kept in a byte. The names after MECH add no new values: each is an alias of
 * a base member, so BT_MONEY and TECH_PIONT both equal TECH_POINT, which is 3. A switch cannot
 * list two names of one value as separate cases.
 */
namespace DEFINE
{
    public enum BOX_TYPE:byte
    {
        NONE = 0,
        ITEM,
        STEEL,
        TECH_POINT,
        EQUIP,
        MEDALS,
        POINT,
        MECH,

        NORMAL = NONE,
        BT_ITEM = ITEM,
        REWARD = ITEM,
        BT_STEEL = STEEL,
        BT_RESOURCE = STEEL,
        BT_TECH = TECH_POINT,
        BT_MONEY = TECH_POINT,
        TECHPOINT = TECH_POINT,
        TECH_PIONT = TECH_POINT,
        BT_EQUIP = EQUIP,
        REWARD_EQUIP = EQUIP,
        BT_MEDAL = MEDALS,
        BT_ROUND_POINT = MEDALS,
        MEDAL = MEDALS,
        MEDEL = MEDALS,
        BT_POINT = POINT,
        BT_RESET = POINT,
        BT_POWER = MECH,
        GET_MECH = MECH,
        MECHANIC = MECH,
        MECHE_SHARD = MECH,
    };
}
