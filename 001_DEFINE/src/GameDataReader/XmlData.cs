/*
 * Loads XML rows into a static table for each closed generic type. Reader walks the file, and for
 * every element named like the file it does three things in turn: it collects the attributes into
 * m_Data, computes m_Key with the given key function, and runs the Read callback, which builds a
 * T. All typed getters read the shared static m_Data. So a T's field initializers and constructor
 * see the current row only while Reader is inside that callback. GetData and ClearData work on
 * m_Datas, the finished table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace GameDataReader
{
    /// <summary>
    /// Xml資料中轉介
    /// 所有xml與程式互動的部分都會經過這裡
    /// 避免一個class一個xml，造成數量無窮盡的問題
    /// 在繼承的class裡可以自訂各種Local Var
    /// </summary>
    /// <typeparam name="K">
    /// Key 值類型
    /// 只能使用基本類型</typeparam>
    /// <typeparam name="T">
    /// 就是繼承該class的本身
    /// </typeparam>
    public class XmlData<K, T> : XmlData where T : XmlData<K, T>, new()
    {
        // ID 存取區
        protected static K m_Key;	// 這個存取 ID 的值

        // 臨時存取區
        protected static Hashtable m_Data = null;

        // 資料存放區
        public static Dictionary<K, T> m_Datas = new Dictionary<K, T>();
        /// <summary>
        /// Returns null when no row has key k, because TryGetValue leaves ret at its default.
        /// </summary>
        public static T GetData(K k)
        {
            T ret = null;
            m_Datas.TryGetValue(k, out ret);
            return ret;
        }
        /// <summary>
        /// Reader calls this first, so each load replaces the previous table rather than merging
        /// into it.
        /// </summary>
        public static void ClearData()
        {
            m_Datas.Clear();
        }

        // xml 檔讀取區
        public static void Reader(string pFileName, Func<K> func, Action Read)
        {
            XmlTextReader oXmlReader = GetXmlTextReader(pFileName);
            ClearData();

            while (oXmlReader.Read())
            {
                // Only elements whose name equals pFileName count as rows. A wrapping root or any
                // differently named element is walked past without being read.
                if (oXmlReader.NodeType == XmlNodeType.Element &&
                    oXmlReader.LocalName == pFileName)
                {
                    // A fresh table per row, so no row inherits attributes from the previous one.
                    Hashtable data = new Hashtable();
                    while (oXmlReader.MoveToNextAttribute())
                    {
                        data[oXmlReader.Name] = oXmlReader.GetAttribute(oXmlReader.Name);
                    }

                    // Order matters here. m_Data must hold the row before func runs, because key
                    // functions such as _VERSION_.KeyFunc read attributes from it, and m_Key must
                    // be set before Read stores the row.
                    m_Data = data;
                    m_Key = func();
                    Read();
                }
            }
            // After the loop m_Data still holds the last row, and getters read it until the next
            // load.
            oXmlReader.Close();
        }

        /// <summary>
        /// The one-argument getters fall back to 0 or string.Empty. Every getter passes the current
        /// row to FuncClass, and nCount is forwarded unchanged.
        /// </summary>
        public static int GetInt(string name) { return GetInt(name, 0); }
        public static int GetInt(string name, int Default) { return FuncClass.GetInt(m_Data, name, Default); }
        public static List<int> GetIntToList(string name, int nCount) { return FuncClass.GetIntToList(m_Data, name, nCount); }

        public static uint GetUInt(string name) { return GetUInt(name, 0); }
        public static uint GetUInt(string name, uint Default) { return FuncClass.GetUInt(m_Data, name, Default); }
        public static List<uint> GetUIntToList(string name, int nCount) { return FuncClass.GetUIntToList(m_Data, name, nCount); }

        public static long GetLong(string name) { return GetLong(name, 0); }
        public static long GetLong(string name, long Default) { return FuncClass.GetLong(m_Data, name, Default); }
        public static List<long> GetLongToList(string name, int nCount) { return FuncClass.GetLongToList(m_Data, name, nCount); }

        public static ulong GetULong(string name) { return GetULong(name, 0); }
        public static ulong GetULong(string name, ulong Default) { return FuncClass.GetULong(m_Data, name, Default); }
        public static List<ulong> GetULongToList(string name, int nCount) { return FuncClass.GetULongToList(m_Data, name, nCount); }

        public static short GetShort(string name) { return GetShort(name, 0); }
        public static short GetShort(string name, short Default) { return FuncClass.GetShort(m_Data, name, Default); }
        public static List<short> GetShortToList(string name, int nCount) { return FuncClass.GetShortToList(m_Data, name, nCount); }

        public static ushort GetUShort(string name) { return GetUShort(name, 0); }
        public static ushort GetUShort(string name, ushort Default) { return FuncClass.GetUShort(m_Data, name, Default); }
        public static List<ushort> GetUShortToList(string name, int nCount) { return FuncClass.GetUShortToList(m_Data, name, nCount); }

        public static string GetString(string name) { return GetString(name, string.Empty); }
        public static string GetString(string name, string Default) { return FuncClass.GetString(m_Data, name, Default); }
        public static List<string> GetStringToList(string name, int nCount) { return FuncClass.GetStringToList(m_Data, name, nCount); }

        public static float GetFloat(string name) { return GetFloat(name, 0); }
        public static float GetFloat(string name, float Default) { return FuncClass.GetFloat(m_Data, name, Default); }
        public static List<float> GetFloatToList(string name, int nCount) { return FuncClass.GetFloatToList(m_Data, name, nCount); }

        public static byte GetByte(string name) { return GetByte(name, 0); }
        public static byte GetByte(string name, byte Default) { return FuncClass.GetByte(m_Data, name, Default); }
        public static List<byte> GetByteToList(string name, int nCount) { return FuncClass.GetByteToList(m_Data, name, nCount); }
    }
}
