/*
 * Collects announcement rows, each with a title, link fields and up to four content lines, into
 * allData in the order the rows are built.
 */
using System.Collections.Generic;

namespace GameDataReader
{
    public class _ANNOUNCEMENT_ : XmlData<_ANNOUNCEMENT_>
    {
        static public List<_ANNOUNCEMENT_> allData = new List<_ANNOUNCEMENT_>();

        public readonly string Title = GetString("title");
        public readonly string Web = GetString("web");
        public readonly string WebString = GetString("web_string");
        public readonly string ContentTitle = GetString("content_title");
        public readonly List<string> Content = new List<string>();

        public _ANNOUNCEMENT_()
        {
            // Reads content1 to content4 and stops at the first empty one. For example, with
            // content2 empty, content3 and content4 are ignored even if set.
            for (int i = 1; i <= 4; ++i)
            {
                string tmp = GetString("content" + i);
                if (tmp.Length > 0)
                {
                    Content.Add(tmp);
                }
                else
                {
                    break;
                }
            }

            allData.Add(this);
        }

        static public void ClearData() { allData.Clear(); }
    }
}
