namespace BT.Battle
{
    /// <summary>
    /// Indexes into MapWnd's map objects (GetGoCol) of the tutorial's targets: in the first map
    /// the sub-map button, in that sub-map the stage button. Objects keep the order of their map
    /// rows.
    /// </summary>
    public enum STAGE_TYPE
    {
        NORMAL,
        BOSS,
    }
}
