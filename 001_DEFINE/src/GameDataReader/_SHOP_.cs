/*
 * Holds shop rows with a name, price, type, two type values, a purchase cap and a sell flag.
 */
namespace GameDataReader
{
    public class _SHOP_ : XmlData<_SHOP_>
    {
        public readonly string pName = GetString("name");
        public readonly float fPrice = GetFloat("price");
        public readonly DEFINE.SHOP_TYPE eShopType = (DEFINE.SHOP_TYPE)GetInt("type");
        public readonly uint uValue = GetUInt("type_value");
        public readonly uint uValue1 = GetUInt("type_value1");
        public readonly int nMaxBuyNum = GetInt("max_num");
        /// <summary>
        /// True when is_sell is empty or absent, so any text in is_sell makes bSell false.
        /// </summary>
        public readonly bool bSell = GetString("is_sell") == string.Empty;
        /// <summary>
        /// The row's id, which names the product a purchase buys.
        /// </summary>
        public uint Idx { get { return id; } }

        public _SHOP_() { }
    }
} 
