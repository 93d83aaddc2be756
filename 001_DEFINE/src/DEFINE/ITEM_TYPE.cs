namespace DEFINE
{
    /// <summary>
    /// Values after OPENBOX follow from 1 in order, so inserting a member shifts all later ones.
    /// </summary>
    public enum ITEM_TYPE
    {
        NONE = 0,
        OPENBOX = 1,
        DESIGN_PAPER,//図面
        WRECKAGE,//残骸
        POWER_ROBOT,//パワーロボット
        SPEED_ROBOT,//スピードロボット
        JUDGEMENT_ROBOT,//ジャッジメントロボット
        NORMAL,//效果道具
        BODY_TRANSFORM,//改装用
        FRAGMENT,//碎片
        GIVE_AP,//赠送ap
        GIVE_TECH_POINT,//赠送研究反应点
        ADD_POINT,//增加储值
        GASHAPON_OPENBOX,//ガシャポンOPENBOX
        SOLDIER_EXP,
        BODY_TRANSFORM_RANDOM,
        ITEM_CHECK,
        ITEM_TYPE_CHOICEFRAGRNENT,

        // Other names the client uses for the members above; a new member goes above this block.
        ITEM_BLUE_PRINT = DESIGN_PAPER,
        MATERIAL = DESIGN_PAPER,// Obj opens DesignTipWnd (a design paper's recipe) for it
        ITEM_TYPE_FRAGMENT = FRAGMENT,
        ITEM_SOLDIER_PAGE = FRAGMENT,
        TOKEN = ITEM_TYPE_CHOICEFRAGRNENT,// CheckActionTask: nValue2 pieces a use (ItemWnd's items tab leaves out FRAGMENT)
        ITEM_TYPE_ATTACK = SOLDIER_EXP,// ItemWnd's direct use; CheckActionTask lets it pass unchecked
        GIFT_BAG = OPENBOX,
        ITEM_TYPE_CHOICE = OPENBOX,
        ITEM_TYPE_SP = GIVE_AP,
    };
}
