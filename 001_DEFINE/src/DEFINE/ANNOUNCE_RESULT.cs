namespace DEFINE
{
    /// <summary>
    /// OK is 0, which matches a result field that is 0 on success.
    /// </summary>
    public enum ANNOUNCE_RESULT
    {
        OK,
        NOTE_IS_NULL,           // 标题内容为空
        TIME_OVER,              // 过期
        DAY_ERROR,              // 天数出错
        TIME_FLAG_ERROR,        // 时间格式出错
        TIMES_ERROR,            // 轮数出错
        AUTO_FLAG_ERROR,        // 自动取得文件出错


        /// <summary>
        /// Values from here continue after AUTO_FLAG_ERROR; the empty lines do not change the
        /// numbering.
        /// </summary>
        START_TIME_ERROR,       // 开始时间出错
        KIND_ERROR,             // kind出错
        DAY_FLAG_ERROR,         // 日期格式出错
        TYPE_ERROR,				// 告知类型出错
    

    }
}
