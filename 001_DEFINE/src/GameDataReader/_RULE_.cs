/*
 * Joins the content column of every loaded rule record into one string, each followed by a
 * newline, so with no records the result is empty.
 */
namespace GameDataReader
{
    public class _RULE_ : XmlData<_RULE_>
    {
        public readonly string m_content = GetString("content");

        public _RULE_()
        {
        }

        static public string GetRule()
        {
            string rule = string.Empty;
            foreach (var data in m_Datas.Values)
                rule += data.m_content + "\n";

            return rule;
        }
    }
}
