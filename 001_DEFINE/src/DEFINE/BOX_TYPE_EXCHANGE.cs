/*
 * Exchange box contents stored as a byte; MECHANIC is another name for MECH, which is 3.
 */
namespace DEFINE
{
    public enum BOX_TYPE_EXCHANGE:byte
    {
        NONE = 0,
        AFS,
        EQUIP,
        MECH,
        ITEM,
        MATERIAL,
        Purple,// == III
        Orange,// == II
        STEEL,
        TECH_PIONT,
        MEDAL,
        POINT,

        MECHANIC = MECH,
    };
}
