/*
 * Reads a soldier row with its name, arms, picture, base stats, skill, starting rank, get type and
 * id, layer, sound names, and stat increases per rank.
 */
using System.Collections.Generic;

namespace GameDataReader
{
    public class _SOLDIERDATA_ : XmlData<_SOLDIERDATA_>
    {
        public readonly string pName = GetString("name");
        public readonly DEFINE.ARMS aArms           = (DEFINE.ARMS)GetInt("arms");
        public readonly string pPicID               = GetString("pic");        
        public readonly int nPower                  = GetInt("power");
        public readonly int nSpeed                  = GetInt("speed");
        public readonly int nJudgement              = GetInt("judgement");
        public readonly uint uSkill                 = GetUInt("skill");
        /// <summary>
        /// The starting rank comes from the default_cRank attribute.
        /// </summary>
        public readonly byte cRank                  = GetByte("default_cRank");
        public readonly DEFINE.GET_TYPE aGetType    = (DEFINE.GET_TYPE)GetInt("getType");
        public readonly uint uGetID                 = GetUInt("getID");

        // Class Type
        public readonly int nLayer                  = GetInt("layer");

        // Sound
        public readonly string pDeadSound           = GetString("dead_sound");
        public readonly string pWinSound            = GetString("win_sound");
        public readonly string pLoseSound           = GetString("lose_sound");
        public readonly string pChooseSound         = GetString("choose_sound");

        // Rank
        public readonly List<int> PowerAddByRankUp  = new List<int>();
        public readonly List<int> SpeedAddByRankUp  = new List<int>();
        public readonly List<int> HpAddByRankUp     = new List<int>();

        public _SOLDIERDATA_()
        {
            // Runs exactly five times with suffixes 0 to 4, so index i of each list holds
            // power_rank{i}, speed_rank{i} and hp_rank{i}. Absent attributes still take their slot
            // with the getter's fallback.
            for (int i = 0; i < 5; ++i)
            {
                PowerAddByRankUp.Add(GetInt("power_rank" + i));
                SpeedAddByRankUp.Add(GetInt("speed_rank" + i));
                HpAddByRankUp.Add(GetInt("hp_rank" + i));
            }
        }
    }
}
