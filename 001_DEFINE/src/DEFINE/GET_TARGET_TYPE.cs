/*
 * Rule for picking a target: default, random, HP-based or distance-based.
 */
namespace DEFINE
{
    public enum GET_TARGET_TYPE
    {
        DEFAULT = 0,
        RANDOM,
        LOW_HP,
        HIGHT_HP,
        NEAR,
        FAR,
    };
}
