namespace DEFINE
{
    /// <summary>
    /// ATK_CHANGE is 0 and the others follow in order.
    /// </summary>
    public enum BUFF_EFFECT
    {
        ATK_CHANGE = 0,//攻击力改变
        DEF_CHANGE,//防御力改变
        MOVE_SPEED_CHANGE,//移动速度改变
        KICK_IDLE,//强制待机
        NO_SKILL,//技能无效
        NO_ATTACK,//攻击无效
        HP_CHANGE,//HP改变
        // Mech.UpdateBuff gives these their own icons; MechStatus never raises them.
        ATTACK_DROP,
        DEFENSE_DROP,
        SPEED_DROP,
        AD_DODGE_UP,

        // Up or down comes from the BUFF_KIND raised with the effect.
        ATTACK_UP = ATK_CHANGE,
        DEFENSE_UP = DEF_CHANGE,
        SPEED_UP = MOVE_SPEED_CHANGE,
        POISONING = HP_CHANGE,
        NO_ACTION = KICK_IDLE,
    };
}
