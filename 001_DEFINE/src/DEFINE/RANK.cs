/*
 * Rarity colours from white, 0, to orange, 4; GOLD is an alias for ORANGE.
 */
namespace DEFINE
{
    public enum RANK
    {
        WHITE = 0,
        GREEN,
        BLUE,
        PURPLE,
        ORANGE,

        GOLD = ORANGE,
    };
}
