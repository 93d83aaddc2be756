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
    };
}
