/*
 * Reads the daily gift table: a final gift, plus, for days 1 through 28, a pair of that day's gift
 * value and its count, keyed by day number.
 */
using System.Collections.Generic;

namespace GameDataReader
{
  public class _DAILY_GIFT_ : XmlData<_DAILY_GIFT_>
  {
    public readonly uint uFinalGift = XmlData<uint, _DAILY_GIFT_>.GetUInt("finalGift");
    public readonly Dictionary<int, KeyValuePair<uint, int>> g_DayGift = new Dictionary<int, KeyValuePair<uint, int>>();

    public _DAILY_GIFT_()
    {
      for (int key = 1; key <= 28; ++key)
        this.g_DayGift[key] = new KeyValuePair<uint, int>(XmlData<uint, _DAILY_GIFT_>.GetUInt("day" + key), XmlData<uint, _DAILY_GIFT_>.GetInt("count" + key));
    }
  }
}
