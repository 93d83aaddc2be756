/*
 * Target groups by side, with filters for HP not full or for leaving out self.
 */
namespace DEFINE
{
    public enum CAMP
    {
        FRIENDLY = 0,
        ENEMY,
        BOTH,
        SELF,
        FRIENDLY_HP_NOT_FULL,
        ENEMY_HP_NOT_FULL,
        BOTH_HP_NOT_FULL,
        FRIENDLY_NO_SELF,
        BOTH_NO_SELF,
    };
}
