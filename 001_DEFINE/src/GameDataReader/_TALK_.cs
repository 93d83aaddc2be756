/*
 * Loads dialogue lines and groups them by id, so one id holds a sequence of lines in read order.
 * Reader passes Read to the base reader as its callback, and each instance appends itself to the
 * static g_AllTalk table, which ClearData empties. GetTalk hands out copies of a group.
 */
using System.Collections.Generic;
using System;
using System.Linq;

namespace GameDataReader
{
    public class _TALK_ : XmlData<_TALK_>
    {
        public enum SIDE
        {
            NONE,
            LEFT,
            CENTER,
            RIGHT,

            /// <summary>
            /// An alias with the same value as CENTER, so both names match the same talk_side
            /// number.
            /// </summary>
            MIDDLE = CENTER,
        }

        public enum CALLBACK
        {
            NONE,
            OPEN_BATTLE,
        }

        static public Dictionary<uint, List<_TALK_>> g_AllTalk = new Dictionary<uint, List<_TALK_>>();

        public readonly string m_pTalkName = GetString("talk_name");
        public readonly DEFINE.ARMS aArms = (DEFINE.ARMS)GetInt("talk_jab");
        public readonly string m_pPicID = GetString("talk_pic");
        public readonly SIDE m_Side = (SIDE)GetInt("talk_side");
        public readonly string m_pInfo = GetString("talk_info");
        public readonly string m_pTalkBg = GetString("talk_bg");
        public readonly CALLBACK m_CallBack = (CALLBACK)GetInt("callback");
        public readonly uint m_uCallBackValue = GetUInt("callbackvalue");
        public _TALK_()
        {
            if (g_AllTalk.ContainsKey(id) == false)
                g_AllTalk.Add(id, new List<_TALK_>());

            g_AllTalk[id].Add(this);
        }

        static public void ClearData()
        {
            g_AllTalk.Clear();
        }

        static public void Reader(string pFileName)
        {
            System.Console.WriteLine("Read : {0}", pFileName);
            Reader(pFileName, KeyFunc, Read);
        }

        protected static void Read()
        {
            new _TALK_();
        }

        static public List<_TALK_> GetTalk(uint uKey)
        {
            List<_TALK_> obj = null;
            g_AllTalk.TryGetValue(uKey, out obj);

            // Returns a shallow copy or a new empty list and never null, so editing the result
            // leaves the shared table untouched.
            return obj == null ? new List<_TALK_>() : obj.GetRange(0, obj.Count);
        }
    }
}
