/// <summary>
/// String-table ids (_STRINGDATA_) of the ranking window's texts.
/// </summary>
public enum TextForMatID : uint
{
    RankWnd_LeftTimeFormat = 431,
    RankWnd_TypeName_Equip = 432,
    RankWnd_TypeName_Stage = 433,
    RankWnd_Equip_Rule = 434,
    RankWnd_Stage_Rule = 435,
    RankWnd_Equip_ScoreFormat = 436,
    RankWnd_StageScoreFormat = 437,
}
