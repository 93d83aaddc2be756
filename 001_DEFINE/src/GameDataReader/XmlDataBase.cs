/*
 * Reloads every table the client uses in one pass. It first empties eight tables through their own
 * ClearData, then reads all tables by file name in a fixed order. GetXmlTextReader is a static
 * hook that stays null until the loading side assigns it.
 */
using System;
using System.Xml;

namespace GameDataReader
{
    /// <summary>
    /// 所有表格的共同基底
    /// GetXmlTextReader 由載入端指定 (檔名 -> XmlTextReader)
    /// ReadXmlData 讀取用戶端使用的每一張表, 每個檔案的紀錄元素與檔名相同
    /// </summary>
    public class XmlData
    {
        public static Func<string, XmlTextReader> GetXmlTextReader;

        /// <summary>
        /// Can be called again to reload; the ClearData calls run before any read, so the extra
        /// lists start empty for the new load.
        /// </summary>
        public static void ReadXmlData()
        {
            // 這些表自己的 ClearData 會清掉額外的清單, Reader 只清 m_Datas
            _ITEM_.ClearData();
            _ACTIVITY_.ClearData();
            _ANNOUNCEMENT_.ClearData();
            _DRAW_.ClearData();
            _QUEST_.ClearData();
            _MAPSET_.ClearData();
            _TALK_.ClearData();
            _GASHAPON_.ClearData();

            // The filterdata and reserveddata reads below fill the m_Datas that
            // FuncClass.IsFilterWord and IsReservedWord search.
            _STRINGDATA_.Reader("stringdata");
            _RULE_.Reader("rule");
            _FILTERDATA_.Reader("filterdata");
            _RESERVEDDATA_.Reader("reserveddata");
            _ANNOUNCEMENT_.Reader("announcement");
            _ITEM_.Reader("item");
            _EQUIPLV_.Reader("equiplv");
            _EQUIPSET_.Reader("equipset");
            _EQUIP_.Reader("equip");
            _SPINE_.Reader("spine");
            _SKILLPIC_.Reader("skillpic");
            _SKILL_.Reader("skill");
            _ASSEMBLY_.Reader("assembly");
            _TERRAIN_.Reader("terrain");
            _ENEMY_.Reader("enemy");
            _PO_.Reader("po");
            _SOLDIERDATA_.Reader("soldierdata");
            _BODY_TRANSFORM_.Reader("body_transform");
            _TECH_.Reader("tech");
            _COMPOSE_.Reader("compose");
            _OPENBOX_.Reader("openbox");
            _EXCHANGE_.Reader("exchange");
            _SHOP_.Reader("shop");
            _DAILY_GIFT_.Reader("daily_gift");
            _ONLINE_GIFT_.Reader("online_gift");
            _DRAW_.Reader("draw");
            _GASHAPON_.Reader("gashapon");
            _ACTIVITY_.Reader("activity");
            _TALK_.Reader("talk");
            _QUEST_.Reader("quest");
            _STAGE_.Reader("stage");
            _MAPSET_.Reader("mapset");
        }
    }
}
