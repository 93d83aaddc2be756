/*
 * Loads activity records and groups them by id, so one id can hold several step rows, each with up
 * to six reward boxes. Reader passes Read to the base reader as its callback, and each constructed
 * instance adds itself to the static g_AllActivity table, which ClearData empties.
 * GetCurrentActivity filters that table down to the ids active at a given tick count. GetActivity
 * looks one id up in the filtered result.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Globalization;

namespace GameDataReader
{
    public class _ACTIVITY_ : XmlData<_ACTIVITY_>
    {
        static public Dictionary<uint, List<_ACTIVITY_>> g_AllActivity = new Dictionary<uint, List<_ACTIVITY_>>();

        public readonly Dictionary<uint, List<_ACTIVITY_>> g_CurrentActivity = new Dictionary<uint, List<_ACTIVITY_>>();
        public readonly string m_pActivityName = GetString("activity_name");
        public readonly float m_fDoValue = GetFloat("finish_value");
        public readonly string m_pStepName = GetString("step_name");
        public readonly int m_nStep = GetInt("step");
        public readonly int m_nType = GetInt("activity_type");
        public readonly string m_pBannerName = GetString("banner_name");
        public readonly List<BoxData> BoxList = new List<BoxData>();
        public readonly string m_pActivityStartTime = GetString("start_time");
        public readonly string m_pActivityFinishTime = GetString("finish_time");

        public _ACTIVITY_()
        {
            // Reward slots are numbered 1 to 6, and the first slot whose type is NONE ends the
            // list, so any later slots are ignored even if filled.
            for (int i = 1; i <= 6; i++)
            {
                DEFINE.BOX_TYPE type = (DEFINE.BOX_TYPE)GetByte("type" + i.ToString());
                if (type == DEFINE.BOX_TYPE.NONE)
                    break;

                // Activity rewards always get a probability of 1.
                BoxList.Add(new BoxData(type, GetUInt("id" + i), GetInt("num" + i, 1), 1));
            }

            // Rows sharing an id are appended in construction order.
            if (g_AllActivity.ContainsKey(id) == false)
                g_AllActivity.Add(id, new List<_ACTIVITY_>());

            g_AllActivity[id].Add(this);
        }

        static public void ClearData()
        {
            g_AllActivity.Clear();
        }

        static public void Reader(string pFileName)
        {
            System.Console.WriteLine("Read : {0}", pFileName);
            Reader(pFileName, KeyFunc, Read);
        }

        protected static void Read()
        {
            new _ACTIVITY_();
        }


        static public List<_ACTIVITY_> GetActivity(uint uKey, long currentTimeTicks)
        {
            List<_ACTIVITY_> obj = null;
            GetCurrentActivity(currentTimeTicks).TryGetValue(uKey, out obj);

            // Returns a copy of the list, or a new empty list when the id is unknown or outside
            // its window, so callers never get null and can't alter the shared table.
            return obj == null ? new List<_ACTIVITY_>() : obj.GetRange(0, obj.Count);
        }

        static public Dictionary<uint, List<_ACTIVITY_>> GetCurrentActivity(long currentTimeTicks)
        {
            Dictionary<uint, List<_ACTIVITY_>> objs = new Dictionary<uint, List<_ACTIVITY_>>();
            List<uint> keys = new List<uint>(g_AllActivity.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                // Only the first row's start and finish strings decide the window for the whole
                // id. ParseExact throws FormatException when a string doesn't match the pattern.
                long startTicks = DateTime.ParseExact(g_AllActivity[keys[i]][0].m_pActivityStartTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).Ticks;
                long finishTicks = DateTime.ParseExact(g_AllActivity[keys[i]][0].m_pActivityFinishTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).Ticks;
                // Both bounds are exclusive, so a time exactly equal to the start or finish tick
                // counts as inactive.
                if (currentTimeTicks < finishTicks && currentTimeTicks > startTicks)
                {
                    objs.Add(keys[i], g_AllActivity[keys[i]]);
                }
            }

            return objs;
        }
    }
}
