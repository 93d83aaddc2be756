/*
 * Maps string ids to version numbers read from android_version, loaded through the string-keyed
 * Reader.
 */
namespace GameDataReader
{
    public class _VERSION_ : XmlData<string, _VERSION_>
    {
        static public void Reader(string pFileName)
        {
            XmlData<string, _VERSION_>.Reader(pFileName, KeyFunc, Read);
        }
        protected static void Read()
        {
            // Dictionary.Add throws if two rows share an id.
            XmlData<string, _VERSION_>.m_Datas.Add(m_Key, new _VERSION_());
        }

        /// <summary>
        /// Reads id again from the current row, so it matches m_Key.
        /// </summary>
        public readonly string id = KeyFunc();
        public int nVer { get; private set; }

        public _VERSION_()
        { 
            nVer = GetInt("android_version");
        }

        public static string KeyFunc()
        {
            return GetString("id");
        }

        /// <summary>
        /// Returns 0 when no row has pID.
        /// </summary>
        static public int GetVer(string pID)
        {
            int ret = 0;
            _VERSION_ data = GetData(pID);

            if (data != null)
                ret = data.nVer;

            return ret;
        }
    }
}
