/*
 * Loads quest rows and keeps two side tables while doing so. A row marked close is dropped from
 * m_Datas and its id is listed in g_CloseQuestIDCol. Every other row gathers up to five rewards.
 * Organization quests with no prerequisite also enter a weighted pool that GetOrganizationQuest
 * draws from.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameDataReader
{
    public class _QUEST_ : XmlData<_QUEST_>
    {
        public enum GO_TYPE
        {
            NONE,
            MAP_WND,
            MAKE_ITEM,
            DESIGN_PAPER,
            RATION,
            EXCHANGE,
            MECH,
            ITEM,
            SOLDIER,
            EQUIP,
            TECH,

            /// <summary>
            /// The aliases reuse values, so COMBAT equals MAP_WND (1) and SCIENCE equals TECH (10).
            /// </summary>
            COMBAT = MAP_WND,
            NUCLEAR_FUSION = MAKE_ITEM,
            DEFINE = DESIGN_PAPER,
            DRAW = RATION,
            OPERATIONSHOP = EXCHANGE,
            CHARACTER = SOLDIER,
            SCIENCE = TECH,
        }      
     
        static readonly Dictionary<uint, int> g_OrganizationQuestCol   = new Dictionary<uint, int>();
        static public readonly List<uint> g_CloseQuestIDCol            = new List<uint>();

        public readonly string pName = GetString("name");
        public readonly string pPic = GetString("pic");
        public readonly GO_TYPE eGO_TYPE = (GO_TYPE)GetInt("go");
        public readonly DEFINE.QUEST_TYPE QuestType = (DEFINE.QUEST_TYPE)GetInt("type");
        public readonly uint uPreQuest = GetUInt("pre_quest");
        public readonly DEFINE.ACCOMPLISH_TYPE AccomplishType = (DEFINE.ACCOMPLISH_TYPE)GetInt("accomplish_type");
        public readonly string pComment = GetString("comment");
        public readonly uint uSoldierXID = GetUInt("get_soldier");
        public readonly int nAccomplishCondition = GetInt("accomplish_condition");
        public readonly int nAccomplishValue1 = GetInt("accomplish_value1");
        public readonly int nAccomplishValue2 = GetInt("accomplish_value2");
        public readonly uint uTalkID = GetUInt("talk");

        // 獎勵
        public readonly uint uBoxID = GetUInt("box_id");
        public readonly List<KeyValuePair<DEFINE.BOX_TYPE, uint>> m_RewardCol = new List<KeyValuePair<DEFINE.BOX_TYPE, uint>>();
        public readonly bool bClose = GetInt("close") != 0;
        
        public static void ClearData()
        {
            g_OrganizationQuestCol.Clear();
            g_CloseQuestIDCol.Clear();
        }

        /// <summary>
        /// Removes the filtered ids, then picks one remaining quest by its prob weight. Values and
        /// ElementAt walk the same new dictionary, so the picked index maps back to the right quest
        /// id.
        /// </summary>
        static public uint GetOrganizationQuest(List<uint> filter)
        {
            var Col = (from tar in g_OrganizationQuestCol
                       where !filter.Contains(tar.Key)
                       select new{r = tar.Key, v = tar.Value}).ToDictionary(r => r.r, v => v.v);

            var probs = Col.Values.ToList();
            int index = BT.Utility.GetRandomIndex(probs, false, 1)[0];
            return Col.ElementAt(index).Key;
        }

        public _QUEST_()
        {
            // bClose is set by its field initializer before this body runs. A closed quest skips
            // both the rewards and the organization pool.
            if (bClose)
            {
                m_Datas.Remove(id);
                g_CloseQuestIDCol.Add(id);
                return;
            }

            // Reads type1 to type5 and skips NONE entries without stopping, so type1 NONE with
            // type2 set still yields one reward.
            for (int i = 1; i <= 5; ++i)
            {
                DEFINE.BOX_TYPE eType = (DEFINE.BOX_TYPE)GetInt("type" + i);
                if (eType != DEFINE.BOX_TYPE.NONE)
                    m_RewardCol.Add(new KeyValuePair<DEFINE.BOX_TYPE, uint>(eType, GetUInt("value" + i)));
            }

            if (QuestType == DEFINE.QUEST_TYPE.ORGANIZATION)
            {
                // Only quests without a pre_quest enter the pool, and Add throws if two rows share
                // an id.
                if (uPreQuest != 0)
                    return;

                g_OrganizationQuestCol.Add(id, GetInt("prob"));
            }
        }
    }
} 
