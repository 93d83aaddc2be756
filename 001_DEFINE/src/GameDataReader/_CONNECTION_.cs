/*
 * Describes server connection rows with a name, address, port and load state, keyed by KeyFunc
 * when loaded through Reader.
 */
using System;

namespace GameDataReader
{
    public class _CONNECTION_ : XmlData<_CONNECTION_>
    {
        public readonly bool bTop = (GetInt("top") == 1);
        public readonly string pName = GetString("name");
        public readonly string pIP = GetString("ip");
        public readonly int nPort = GetInt("port");
        public readonly STATE eState = (STATE)GetInt("state");

        public enum STATE
        {
            NORMAL,
            GOOD,
            FULL,

            /// <summary>
            /// The aliases share values: FREE is GOOD (1), BUSY is NORMAL (0) and FULL is FULL (2),
            /// so a state compares equal under either name.
            /// </summary>
            SERVER_STATE_FREE = GOOD,
            SERVER_STATE_BUSY = NORMAL,
            SERVER_STATE_FULL = FULL,
        }

        public _CONNECTION_()
        { }

        public override string ToString()
        {
            return pName;
        }

        static public uint KeyFunc()
        {
            // Every row whose android attribute reads 0 gets key 0, and the rest are keyed by
            // their id.
            if (FuncClass.GetInt(m_Data, "android") == 0)
                return 0;

            return FuncClass.GetUInt(m_Data, "id");
        }

        static public void Reader(string pFileName)
        {
            System.Console.WriteLine("Read : {0}", pFileName);
            XmlData<uint, _CONNECTION_>.Reader(pFileName, KeyFunc, Read);
        }
    }
}
