namespace DEFINE
{
    /// <summary>
    /// NONE is 0 and the others follow in order.
    /// </summary>
    public enum ARMS
    {
        NONE,
        DETECT,
        ASSAULT,
        SNIPE,

        // The same three arms under the client's other names (icons 167 / 168 / 169, strings 283 /
        // 284 / 285; 263-265 as _EQUIP_.GetJobName maps them).
        None = NONE,
        HEAVY_CANNON = NONE,
        ARMS_01 = DETECT,
        ARMS_02 = ASSAULT,
        ARMS_03 = SNIPE,
        INFANTRY = DETECT,
        CAVALRY = ASSAULT,
        ARTILLERY = SNIPE,
        SHEILD = DETECT,
        ATK = ASSAULT,
        MAGIC = SNIPE,
        SHIELD = DETECT,
        ATACK = ASSAULT,
        STAFF = SNIPE,
        ARMS_MOBILE = DETECT,
        ARMS_SHOOTER = ASSAULT,
        ARMS_INFANTRY = SNIPE,
        MACHINE_GUN = DETECT,
        MISSILE = ASSAULT,
        TORPEDO = SNIPE,
        MECH = DETECT,
        CAR = ASSAULT,
        AIR = SNIPE,
        MANEUVER = DETECT,
        DIRECT_FIRE = ASSAULT,
        INDIRECT_FIRE1 = SNIPE,
        ARMS_SPEAR = DETECT,
        ARMS_LANCE = ASSAULT,
        ARMS_SWORD = SNIPE,
        // Keys of MechStatus's per-arms attack buff, which must cover every arms value.
        AND_WEST = NONE,
        RAID = DETECT,
        RED_SUN = ASSAULT,
        COALITION_GA = SNIPE,
    };
}
