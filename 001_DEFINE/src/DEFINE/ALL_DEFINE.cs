namespace DEFINE
{
    /// <summary>
    /// Fixed tables of the client. Item ids are rows of the item table, equipment ids rows of the
    /// equip table, string ids rows of the string table; arrays read by rank have one entry per
    /// soldier rank 0 to 4.
    /// </summary>
    public static class ALL_DEFINE
    {
        /// <summary>
        /// Version part of the asset bundle address.
        /// </summary>
        public const string VERSION = "1.1.0";

        /// <summary>
        /// Items the AP window offers to use.
        /// </summary>
        public static readonly uint[] AP_ITEM = { 110001, 110002, 110003 };

        /// <summary>
        /// The item shown in the tutorial's item-use part.
        /// </summary>
        public static readonly uint[] NEW_HAND_ITEM = { 150003 };

        /// <summary>
        /// The tutorial battle's equipment for the soldier of each team column (arms - 1): AFS,
        /// system, engine, weapon, armor.
        /// </summary>
        public static readonly uint[][] BEGINER_EQUIP =
        {
            new uint[] { 2501, 2101, 2201, 2301, 2401 },
            new uint[] { 2502, 2106, 2206, 2306, 2406 },
            new uint[] { 2503, 2107, 2207, 2307, 2407 },
        };

        public static readonly string[] COMPOSE_TEACH_PIC = { "teach_compose_1", "teach_compose_2" };
        public static readonly string[] TECH_TEACH_PIC = { "teach_tech_1", "teach_tech_2" };
        public static readonly string[] MAKE_TEACH_PIC = { "teach_make_1", "teach_make_2" };

        /// <summary>
        /// Weekly ranking gifts: entries 0 to 19 for ranks 1 to 20, entry 20 for ranks 21 to 100,
        /// entry 21 (none) above.
        /// </summary>
        public static readonly uint[] EQUIP_RANK_GIFT =
        {
            150011, 150012, 150013,
            150014, 150014, 150014, 150014, 150014, 150014, 150014,
            150015, 150015, 150015, 150015, 150015, 150015, 150015, 150015, 150015, 150015,
            150016, 0,
        };
        public static readonly uint[] STAGE_RANK_GIFT = EQUIP_RANK_GIFT;

        /// <summary>
        /// Equipment ranking score a soldier adds for its rank.
        /// </summary>
        public static readonly int[] EQUIP_RANK_SOCRE_OF_SOILDER_RANK_LV = { 10, 20, 40, 80, 160 };

        /// <summary>
        /// Tips of the loading screen.
        /// </summary>
        public static readonly string[] RANDOM_GAMEPOINT =
        {
            "Weapons deal half damage to the armor built against them.",
            "Trainers raise a soldier's power, speed and judgement.",
            "A soldier's rank sets the limit of each stat.",
            "Friends can send you AP once a day.",
            "Clear stages to open new parts of the map.",
        };

        /// <summary>
        /// Spine of the skill ball, a battle unit that cannot be targeted.
        /// </summary>
        public const string SKILL_BALL_ID = "skill_ball";

        /// <summary>
        /// Highest value of each stat (power, speed, judgement) at each rank.
        /// </summary>
        public static readonly int[] g_RankMaxStatusTable = { 100, 150, 200, 250, 300 };

        public static readonly string[] g_SoldierRankIcon = { "rank0", "rank1", "rank2", "rank3", "rank4" };
        public static readonly uint[] g_SoldierRankName = { 441, 442, 443, 444, 445 };
        public static readonly uint[] g_SoldierRankXid = { 451, 452, 453, 454, 455 };

        /// <summary>
        /// What a rank-up from each rank costs: [0] item ids, [1] counts, paired by column.
        /// </summary>
        public static readonly int[][][] g_SoldierRankTable =
        {
            new int[][] { new int[] { 100011 }, new int[] { 1 } },
            new int[][] { new int[] { 100012 }, new int[] { 1 } },
            new int[][] { new int[] { 100013 }, new int[] { 1 } },
            new int[][] { new int[] { 100014 }, new int[] { 1 } },
        };

        /// <summary>
        /// Damage rate of a weapon type (row) on an armor type (column): the armor built against a
        /// weapon halves it.
        /// </summary>
        static readonly float[,] g_Restriction =
        {
            //GENERAL CA    ERA   MA    PM
            { 1f,     1f,   1f,   1f,   1f   },//GENERAL
            { 1f,     1f,   0.5f, 1f,   1f   },//HEAT
            { 1f,     0.5f, 1f,   1f,   1f   },//AP
            { 1f,     1f,   1f,   0.5f, 1f   },//HEP
            { 1f,     1f,   1f,   1f,   0.5f },//LASER
        };

        public static float GetRestriction(WEAPON_TYPE eWeapon, ARMOR_TYPE eArmor)
        {
            return g_Restriction[(int)eWeapon, (int)eArmor];
        }
    }
}
