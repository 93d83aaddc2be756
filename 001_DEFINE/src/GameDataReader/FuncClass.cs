/*
 * Turns the string attributes of a table row, held in a Hashtable, into typed values and numbered
 * lists. It also checks names and input text against character rules and the loaded filter and
 * reserved word tables. Every numeric getter goes through Get, which returns the given default for
 * a missing or empty attribute and otherwise parses the trimmed text with invariant culture. The
 * list getters call a single getter once for each numbered attribute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameDataReader
{
    /// <summary>
    /// 讀表用的型別轉換與字串檢查
    /// </summary>
    public static class FuncClass
    {
        // 沒有這個屬性或是空字串就回傳 Default
        static T Get<T>(Hashtable data, string name, T Default, Func<string, T> parse)
        {
            // A null table, a missing key and a value that is not a string all count as absent.
            string value = data == null ? null : data[name] as string;
            if (string.IsNullOrEmpty(value))
                return Default;
            // Text that is present but malformed or out of range is not defaulted: the Parse
            // methods throw, for example on "abc", or on "300" for a byte.
            return parse(value.Trim());
        }

        // name1 ~ nameN
        static List<T> GetList<T>(Hashtable data, string name, int nCount, Func<Hashtable, string, T> get)
        {
            var ret = new List<T>();
            // Attribute names are numbered from 1, so name "value" with nCount 3 reads value1,
            // value2 and value3. A missing one gives the getter's default, so the list always has
            // nCount entries, and nCount 0 or less gives an empty list.
            for (int i = 1; i <= nCount; i++)
                ret.Add(get(data, name + i));
            return ret;
        }

        /// <summary>
        /// Fixes the number format so that "1.5" parses as one and a half whatever the machine's
        /// culture.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static int GetInt(Hashtable data, string name, int Default = 0) { return Get(data, name, Default, s => int.Parse(s, Inv)); }
        public static uint GetUInt(Hashtable data, string name, uint Default = 0) { return Get(data, name, Default, s => uint.Parse(s, Inv)); }
        public static long GetLong(Hashtable data, string name, long Default = 0) { return Get(data, name, Default, s => long.Parse(s, Inv)); }
        public static ulong GetULong(Hashtable data, string name, ulong Default = 0) { return Get(data, name, Default, s => ulong.Parse(s, Inv)); }
        public static short GetShort(Hashtable data, string name, short Default = 0) { return Get(data, name, Default, s => short.Parse(s, Inv)); }
        public static ushort GetUShort(Hashtable data, string name, ushort Default = 0) { return Get(data, name, Default, s => ushort.Parse(s, Inv)); }
        public static float GetFloat(Hashtable data, string name, float Default = 0) { return Get(data, name, Default, s => float.Parse(s, Inv)); }
        public static byte GetByte(Hashtable data, string name, byte Default = 0) { return Get(data, name, Default, s => byte.Parse(s, Inv)); }
        public static string GetString(Hashtable data, string name, string Default = "")
        {
            string value = data == null ? null : data[name] as string;
            // Unlike the numeric getters, an empty string is returned as is rather than replaced
            // by Default, and the text is not trimmed.
            return value ?? Default;
        }

        public static List<int> GetIntToList(Hashtable data, string name, int nCount) { return GetList(data, name, nCount, (d, n) => GetInt(d, n)); }
        public static List<uint> GetUIntToList(Hashtable data, string name, int nCount) { return GetList(data, name, nCount, (d, n) => GetUInt(d, n)); }
        public static List<long> GetLongToList(Hashtable data, string name, int nCount) { return GetList(data, name, nCount, (d, n) => GetLong(d, n)); }
        public static List<ulong> GetULongToList(Hashtable data, string name, int nCount) { return GetList(data, name, nCount, (d, n) => GetULong(d, n)); }
        public static List<short> GetShortToList(Hashtable data, string name, int nCount) { return GetList(data, name, nCount, (d, n) => GetShort(d, n)); }
        public static List<ushort> GetUShortToList(Hashtable data, string name, int nCount) { return GetList(data, name, nCount, (d, n) => GetUShort(d, n)); }
        public static List<string> GetStringToList(Hashtable data, string name, int nCount) { return GetList(data, name, nCount, (d, n) => GetString(d, n)); }
        public static List<float> GetFloatToList(Hashtable data, string name, int nCount) { return GetList(data, name, nCount, (d, n) => GetFloat(d, n)); }
        public static List<byte> GetByteToList(Hashtable data, string name, int nCount) { return GetList(data, name, nCount, (d, n) => GetByte(d, n)); }

        static bool IsEngOrNum(char c)
        {
            // Accepts ASCII letters and digits only; full-width or accented letters fail.
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9');
        }

        static bool IsChinese(char c)
        {
            // Covers the CJK Unified Ideographs block and Extension A; characters stored as
            // surrogate pairs fall outside both ranges and fail.
            return (c >= '\u4e00' && c <= '\u9fff') || (c >= '\u3400' && c <= '\u4dbf');
        }

        // 換行字元
        public static bool IsWrapWord(string str)
        {
            return str.IndexOfAny(new char[] { '\r', '\n' }) >= 0;
        }

        // 控制字元或英數、底線、減號、點以外的半形符號 (含空白)
        public static bool IsSpecialWord(string str)
        {
            // For example, "a b" gives true because of the space and "ab_-.9" gives false.
            // Non-ASCII text such as Chinese passes unless it contains a control character.
            return str.Any(c => char.IsControl(c) || (c < 128 && !IsEngOrNum(c) && c != '_' && c != '-' && c != '.'));
        }

        // 含有 _FILTERDATA_ 的字 (不分大小寫)
        public static bool IsFilterWord(string str)
        {
            // Empty entries are skipped because IndexOf with an empty string returns 0, which
            // would flag every input.
            return _FILTERDATA_.m_Datas.Values.Any(r => r.pString != string.Empty && str.IndexOf(r.pString, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        // 含有 _RESERVEDDATA_ 的字 (不分大小寫)
        public static bool IsReservedWord(string str)
        {
            return _RESERVEDDATA_.m_Datas.Values.Any(r => r.pString != string.Empty && str.IndexOf(r.pString, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        // 有英數以外的字
        public static bool NotEngOrNum(string str)
        {
            // An empty string gives false, since All over no characters is true.
            return !str.All(IsEngOrNum);
        }

        // 不是英文與數字混合 (有英數以外的字, 或缺英文, 或缺數字)
        public static bool NotEngOrNumMix(string str)
        {
            // Once the first test is false, every character is an ASCII letter or digit, so the
            // other two tests only check that both kinds occur. "abc123" gives false; "abc", "123"
            // and an empty string give true.
            return NotEngOrNum(str) || !str.Any(char.IsLetter) || !str.Any(char.IsDigit);
        }

        // 有英數中文以外的字
        public static bool NotEngOrNumOrChinese(string str)
        {
            // An empty string gives false; a space or any punctuation gives true.
            return !str.All(c => IsEngOrNum(c) || IsChinese(c));
        }
    }
}
