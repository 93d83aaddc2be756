/// <summary>
/// String-table ids (_STRINGDATA_) of texts of the daily gift, equipment limit and soldier
/// training windows.
/// </summary>
public enum STRING : uint
{
    BUY_DIALY_GIFT = 421,
    THIS_MONTH_DAILY_GIFT = 422,
    TODAY_GET_DAILY_GIFT = 423,
    TODAY_CAN_BUY = 424,
    GET_STH = 425,
    WND_EQLIMIT_MECH = 426,
    WND_EQLIMIT_CAR = 427,
    WND_EQLIMIT_AIR = 428,
    TRAIN_ASK = 429,
}
