namespace DEFINE
{
    /// <summary>
    /// Backed by byte, so at most 256 values.
    /// </summary>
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
    };
}
