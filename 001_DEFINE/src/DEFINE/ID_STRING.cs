/*
 * Holds uint constants for string table lookups, each equal to the number in its name; the
 * trailing notes give the text each one stands for.
 */
namespace DEFINE
{
    /// <summary>
    /// String table ids, named by their number.
    /// </summary>
    public static class ID_STRING
    {
        public const uint _000222 = 222;//Steel
        public const uint _000223 = 223;//Research points
        public const uint _000224 = 224;//Medals
        public const uint _000225 = 225;//Coins
        public const uint _000373 = 373;//steel gashapon title
        public const uint _000374 = 374;//coin gashapon title
        public const uint _000376 = 376;//draw one
        public const uint _000378 = 378;//spend {0}
        public const uint _000380 = 380;//free
        public const uint _000393 = 393;//x{0}
    }
}
