/*
 * Kinds of objects on a map screen: background, background effect and buttons. The aliases give
 * other names for the same values, so RETURN equals RETUEN, which is 6.
 */
namespace DEFINE
{
    public enum MAP_OBJ_TYPE
    {
        NONE = 0, //无
        BG,//背景图片
        BG_EFF,//背景效果
        SUBWND_BTN,//跳转到其他地图按钮
        CHANGE_MAP,//切换地图按钮
        STAGE_BTN,//STAGE按钮
        RETUEN,//返回按钮

        BGEFF = BG_EFF,
        SUBWNDBTN = SUBWND_BTN,
        CHANGEMAPBTN = CHANGE_MAP,
        STAGEOBJ = STAGE_BTN,
        MAP_STAGE = STAGE_BTN,
        RETURN = RETUEN,
    };
}
