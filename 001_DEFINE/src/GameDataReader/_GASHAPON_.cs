/*
 * Loads gacha definitions keyed by id, each with prices, box ids, a free-draw cooldown and up to
 * five showcased mechs. Each constructed instance tries to register itself in the static
 * g_AllGashapon table, which ClearData empties. GetCurrentGashapon keeps only the entries whose
 * start and end strings bracket the given ticks. GetGashapon looks a single id up in that filtered
 * set.
 */
using System.Collections.Generic;
using System;
using System.Globalization;

namespace GameDataReader
{
    public class _GASHAPON_ : XmlData<_GASHAPON_>
    {
        /// <summary>
        /// One showcased entry, holding its ID and how it is shown.
        /// </summary>
        public struct Gashapon_Mech
        {
            public uint m_MechID;
            public DEFINE.GASHAPON_SHOE_TYPE m_MechType;
        }

        static public Dictionary<uint, _GASHAPON_> g_AllGashapon = new Dictionary<uint, _GASHAPON_>();

        public readonly DEFINE.GASHAPON_TYPE m_CostType = (DEFINE.GASHAPON_TYPE)(GetInt("cost_type"));
        public readonly string m_pBannerName = GetString("banner_name");
        public readonly string m_pStartTime = GetString("start_time");
        public readonly string m_pEndTime = GetString("end_time");
        public readonly uint m_BoxID = GetUInt("box_id");
        public readonly uint m_TenBoxID = GetUInt("box_id_ten");
        public readonly uint m_BestBoxID = GetUInt("bestbox_id");
        public readonly int m_CostPriceOne = GetInt("cost_one");
        public readonly int m_CostPriceTen = GetInt("cost_ten");
        public readonly List<Gashapon_Mech> m_GashaponMechList = new List<Gashapon_Mech>();  //탈것들
        public readonly float m_MinuteTimeForFreeGet = GetInt("cost_free");// 무료뽑기 쿨타임 , FuncString.sFREE_TIMER

        public _GASHAPON_()
        {
            // Slots 1 to 5 are read, and the loop stops at the first slot with a zero id or a NONE
            // type, so a gap ends the list.
            for (int i = 1; i <= 5; i++)
            {
                Gashapon_Mech mechdata = new Gashapon_Mech();
                uint mechid = GetUInt("show" + i.ToString());
                DEFINE.GASHAPON_SHOE_TYPE mechtyep = (DEFINE.GASHAPON_SHOE_TYPE)(GetInt("show_type" + i.ToString()));
                if (mechid == 0 || mechtyep == DEFINE.GASHAPON_SHOE_TYPE.NONE)
                    break;

                mechdata.m_MechID = mechid;
                mechdata.m_MechType = mechtyep;
                m_GashaponMechList.Add(mechdata);
            }
            // Only the first instance per id is kept, so a later record with the same id is built
            // but not registered.
            if (g_AllGashapon.ContainsKey(id) == false)
                g_AllGashapon.Add(id, this);
        }

        static public void ClearData()
        {
            g_AllGashapon.Clear();
        }

        static public _GASHAPON_ GetGashapon(uint uKey, long currentTimeTicks)
        {
            _GASHAPON_ obj = null;
            GetCurrentGashapon(currentTimeTicks).TryGetValue(uKey, out obj);
            // Null when the id is unknown or not active at the given time.
            return obj;
        }

        static public Dictionary<uint, _GASHAPON_> GetCurrentGashapon(long currentTimeTicks)
        {
            Dictionary<uint, _GASHAPON_> objs = new Dictionary<uint, _GASHAPON_>();
            List<uint> keys = new List<uint>(g_AllGashapon.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                // Both strings must match yyyy-MM-dd HH:mm:ss exactly, or ParseExact throws and
                // the whole lookup fails, not just this entry.
                long startTicks = DateTime.ParseExact(g_AllGashapon[keys[i]].m_pStartTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).Ticks;
                long endTicks = DateTime.ParseExact(g_AllGashapon[keys[i]].m_pEndTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).Ticks;
                // Bounds are exclusive, so a time equal to the start or end tick is treated as
                // inactive.
                if (currentTimeTicks < endTicks && currentTimeTicks > startTicks)
                {
                    objs.Add(keys[i], g_AllGashapon[keys[i]]);
                }
            }

            return objs;
        }
    }
}
