/*
 * Builds the draw tables from draw rows and serves random picks from them. A row's constructor can
 * register a DrawGroupData under its groupID. It can also add its reward entries to each DrawSeed
 * pool listed in its group attribute. GetNewList fills fourteen slots from one pool in a fixed
 * category order, GetDrawIndex picks a slot by weight, and GetBoxData maps a slot index and id
 * back to the entry. The slot constants, nDrawListNum and GetBoxData's switch describe one layout
 * and must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameDataReader
{
    public class _DRAW_ : XmlData<_DRAW_>
    {
        /// <summary>
        /// These are slot counts per category. In GetNewList order, steel takes slots 0-3, item
        /// 4-5, system 6-7, engine 8-9, weapon 10-11 and armor 12-13.
        /// </summary>
        const int nSteelNum = 4;
        const int nItemNum = 2;
        const int nSystemNum = 2;
        const int nEngineNum = 2;
        const int nWeaponNum = 2;
        const int nArmorNum = 2;

        /// <summary>
        /// Holds one draw group's settings, copied unchanged from the string_id, cost_type, value,
        /// reset_cost_type, reset_value, cd and cdv attributes.
        /// </summary>
        public class DrawGroupData
        {
            public readonly uint m_uStringID;
            public readonly DEFINE.COST_TYPE m_eDrawCostType;
            public readonly int m_nValue;
            public readonly DEFINE.COST_TYPE m_eResetCostType;
            public readonly int m_nResetValue;
            public readonly int m_nCD;
            public readonly uint m_uCDV;

            public DrawGroupData(uint uStringID, DEFINE.COST_TYPE eDrawCostType, int nValue
                               , DEFINE.COST_TYPE eResetCostType, int nResetValue, int nCD, uint uCDV)
            {
                m_uStringID = uStringID;
                m_eDrawCostType = eDrawCostType;
                m_nValue = nValue;
                m_eResetCostType = eResetCostType;
                m_nResetValue = nResetValue;
                m_nCD = nCD;
                m_uCDV = uCDV;
                // A GOLD draw cost type only prints a console line; the value is still stored.
                if(eDrawCostType == DEFINE.COST_TYPE.GOLD)
                    System.Console.WriteLine("去你的企劃搞我啊?");
            }
        }

        /// <summary>
        /// Maps group id to settings. A later row with the same groupID replaces the earlier one.
        /// </summary>
        static Dictionary<byte, DrawGroupData> g_GroupDatas = new Dictionary<byte, DrawGroupData>();
        /// <summary>
        /// One pool of draw entries split by category, with each map keyed by the id of the row
        /// that supplied the entry.
        /// </summary>
        private class DrawSeed
        {
            public Dictionary<uint, BoxData> m_steelCol = new Dictionary<uint, BoxData>();
            public Dictionary<uint, BoxData> m_itemCol = new Dictionary<uint, BoxData>();
            public Dictionary<uint, BoxData> m_systemCol = new Dictionary<uint, BoxData>();
            public Dictionary<uint, BoxData> m_engineCol = new Dictionary<uint, BoxData>();
            public Dictionary<uint, BoxData> m_weaponCol = new Dictionary<uint, BoxData>();
            public Dictionary<uint, BoxData> m_armorCol = new Dictionary<uint, BoxData>();
        }

        /// <summary>
        /// Holds the pools by seed byte; each pool is created the first time some row's group list
        /// names it.
        /// </summary>
        static Dictionary<byte, DrawSeed> g_DrawSeedCol = new Dictionary<byte, DrawSeed>();

        /// <summary>
        /// Empties the pool and group tables, which are separate from m_Datas.
        /// </summary>
        static public void ClearData()
        {
            g_DrawSeedCol.Clear();
            g_GroupDatas.Clear();
        }

        /// <summary>
        /// Builds a new array copy of the group ids on every access.
        /// </summary>
        static public byte[] GetGroupIDs { get { return g_GroupDatas.Keys.ToArray(); } }
        static public DrawGroupData GetGroupData(byte cGroupID)
        {
            DrawGroupData data = null;
            g_GroupDatas.TryGetValue(cGroupID, out data);
            return data;
        }

        /// <summary>
        /// Returns null when cType has no pool, when the id is not in the slot's category, or when
        /// nIndex lies outside 0-13.
        /// </summary>
        static public BoxData GetBoxData(byte cType, int nIndex, uint uKey)
        {
            DrawSeed drawSeed = null;
            g_DrawSeedCol.TryGetValue(cType, out drawSeed);
            if (drawSeed == null)
                return null;

            BoxData data = null;
            switch (nIndex)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    drawSeed.m_steelCol.TryGetValue(uKey, out data);
                    break;
                case 4:
                case 5:
                    drawSeed.m_itemCol.TryGetValue(uKey, out data);
                    break;
                case 6:
                case 7:
                    drawSeed.m_systemCol.TryGetValue(uKey, out data);
                    break;
                case 8:
                case 9:
                    drawSeed.m_engineCol.TryGetValue(uKey, out data);
                    break;
                case 10:
                case 11:
                    drawSeed.m_weaponCol.TryGetValue(uKey, out data);
                    break;
                case 12:
                case 13:
                    drawSeed.m_armorCol.TryGetValue(uKey, out data);
                    break;
            }

            return data;
        }

        /// <summary>
        /// Weights each slot by its entry's m_nProb and gives filtered slots weight 0. For example,
        /// with filterIndex {0, 5}, slots 0 and 5 get 0. Every unfiltered id must exist in its
        /// slot's category for cType, as lists from GetNewList do. Otherwise GetBoxData returns
        /// null and reading m_nProb throws.
        /// </summary>
        static public int GetDrawIndex(byte cType, List<int> filterIndex, List<uint> uIDs)
        {
            List<int> nProb = new List<int>();
            for (int i = 0; i < uIDs.Count; ++i)
            {
                if (filterIndex.Contains(i))
                    nProb.Add(0);
                else
                    nProb.Add(GetBoxData(cType, i, uIDs[i]).m_nProb);
            }

            // 亂數取得出現類別    
            return BT.Utility.GetRandomIndex(nProb, false, 1)[0];
        }
        /// <summary>
        /// This is 4 + 2 + 2 + 2 + 2 + 2 = 14 with the current constants.
        /// </summary>
        static public int nDrawListNum { get { return nSteelNum + nItemNum + nSystemNum + nEngineNum + nWeaponNum + nArmorNum; } }
        /// <summary>
        /// Returns an empty list when cType has no pool. Otherwise it appends each category's picks
        /// in slot order.
        /// </summary>
        static public List<uint> GetNewList(byte cType)
        {    
            List<uint> aList = new List<uint>();

        
            DrawSeed drawSeed = null;
            g_DrawSeedCol.TryGetValue(cType, out drawSeed);
            if (drawSeed == null)
                return aList;

            aList.AddRange(GetBoxList(drawSeed.m_steelCol, nSteelNum));
            aList.AddRange(GetBoxList(drawSeed.m_itemCol, nItemNum));
            aList.AddRange(GetBoxList(drawSeed.m_systemCol, nSystemNum));
            aList.AddRange(GetBoxList(drawSeed.m_engineCol, nEngineNum));
            aList.AddRange(GetBoxList(drawSeed.m_weaponCol, nWeaponNum));
            aList.AddRange(GetBoxList(drawSeed.m_armorCol, nArmorNum));

            return aList;
        }

        /// <summary>
        /// Weights come from Values, and picked indices map back through ElementAt on the same
        /// unmodified dictionary. Both walk the entries in the same order, so each index lands on
        /// its own entry's key.
        /// </summary>
        static public List<uint> GetBoxList(Dictionary<uint, BoxData> BoxList, int nNum)
        {
            List<BoxData> aBoxList = BoxList.Values.ToList();
            List<uint> aTarList = new List<uint>();

            List<int> nProbs = new List<int>();

            aBoxList.ForEach(r => nProbs.Add(r.m_nProb));

            // 亂數取得出現類別
            List<int> pickIndexs = BT.Utility.GetRandomIndex(nProbs, false, nNum);

            pickIndexs.ForEach(r => aTarList.Add(BoxList.ElementAt(r).Key));

            return aTarList;
        }

        public _DRAW_()
        {
            // Only a groupID above 0 defines group settings.
            byte cGroup = GetByte("groupID");
            if (cGroup > 0)      
                g_GroupDatas[cGroup] = new DrawGroupData(GetUInt("string_id")
                                                       , (DEFINE.COST_TYPE)GetInt("cost_type"), GetInt("value")
                                                       , (DEFINE.COST_TYPE)GetInt("reset_cost_type"), GetInt("reset_value")
                                                       , GetInt("cd"), GetUInt("cdv"));
            
            // A row without a group attribute stops here and adds no pool entries.
            string pGroup = GetString("group");
            if(String.IsNullOrEmpty(pGroup))
                return;

            // Splits on '-' and parses each part as a byte; a part that fails to parse becomes
            // 255, so "1-x" gives seeds 1 and 255. The query is lazy and is parsed again on each
            // enumeration.
            var Seeds = pGroup.Split('-').Select(r =>
                         {
                             byte nTmp = 0;
                             if (byte.TryParse(r, out nTmp))
                                 return nTmp;

                             return (byte)255;
                         });

            if (Seeds.Count() < 1)
                return;

            List<DrawSeed> dataCol = new List<DrawSeed>();
            // dataCol holds references to the shared pools, creating any pool that is missing, so
            // adding through it fills g_DrawSeedCol.
            foreach (byte val in Seeds)
            {
                // 以防萬一
                if (!g_DrawSeedCol.ContainsKey(val))
                    g_DrawSeedCol[val] = new DrawSeed();

                dataCol.Add(g_DrawSeedCol[val]);
            }

            // A nonzero category attribute adds one BoxData, shared by all listed pools, under
            // this row's id, and a row may feed several categories. Steel passes 0 and the steel
            // value where the other categories pass their id and 1. Listing a seed twice, as in
            // "2-2", makes Add throw on the repeated id.
            int nSteel = GetInt("steel");
            if (nSteel != 0)
            {
                BoxData data = new BoxData(DEFINE.BOX_TYPE.STEEL, 0, nSteel, GetInt("steelprob"));
                dataCol.ForEach(r => r.m_steelCol.Add(id, data));
            }

            uint uItem = GetUInt("item");
            if (uItem != 0)
            {
                BoxData data = new BoxData(DEFINE.BOX_TYPE.ITEM, uItem, 1, GetInt("itemprob"));
                dataCol.ForEach(r => r.m_itemCol.Add(id, data));
            }

            uint uSystem = GetUInt("system");
            if (uSystem != 0)
            {
                BoxData data = new BoxData(DEFINE.BOX_TYPE.EQUIP, uSystem, 1, GetInt("systemprob"));
                dataCol.ForEach(r => r.m_systemCol.Add(id, data));
            }

            uint uEngine = GetUInt("engine");
            if (uEngine != 0)
            {
                BoxData data = new BoxData(DEFINE.BOX_TYPE.EQUIP, uEngine, 1, GetInt("engineprob"));
                dataCol.ForEach(r => r.m_engineCol.Add(id, data));
            }

            uint uWeapon = GetUInt("weapon");
            if (uWeapon != 0)
            {
                BoxData data = new BoxData(DEFINE.BOX_TYPE.EQUIP, uWeapon, 1, GetInt("weaponprob"));
                dataCol.ForEach(r => r.m_weaponCol.Add(id, data));
            }

            uint uArmor = GetUInt("armor");
            if (uArmor != 0)
            {
                BoxData data = new BoxData(DEFINE.BOX_TYPE.EQUIP, uArmor, 1, GetInt("armorprob"));
                dataCol.ForEach(r => r.m_armorCol.Add(id, data));
            }
        }
    }
} 
