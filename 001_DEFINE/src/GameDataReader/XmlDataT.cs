namespace GameDataReader
{
    /// <summary>
    /// 以 uint 屬性 "id" 為 Key 的表格
    /// </summary>
    public class XmlData<T> : XmlData<uint, T> where T : XmlData<T>, new()
    {
        // 讀取時的 Key, 與存放的 Key 相同
        public readonly uint id = m_Key;

        public static uint KeyFunc()
        {
            return GetUInt("id");
        }

        public static void Reader(string pFileName)
        {
            Reader(pFileName, KeyFunc, Read);
        }

        protected static void Read()
        {
            m_Datas[m_Key] = new T();
        }
    }
}
