/*
 * Immutable reward entry that pairs a box type and item ID with a quantity and a probability
 * weight; _ACTIVITY_ builds one for each filled reward slot.
 */
using System;
using GameDataReader;
using FData;

// 가챠아이템의 정보
namespace GameDataReader
{
    public class BoxData
    {
        public readonly DEFINE.BOX_TYPE m_ItemType;
        public readonly uint m_uXID;
        public readonly int m_nNum;
        public readonly int m_nProb; // 확률

        public BoxData(DEFINE.BOX_TYPE ItemType, uint uXID, int nNum, int nProb)
        {
            m_ItemType = ItemType;
            m_uXID = uXID;
            m_nNum = nNum;
            m_nProb = nProb;
        }

        public override string ToString()
        {
            // The probability is not part of the text form.
            return String.Format("Type : {0}, ID : {1}, Num : {2}", m_ItemType, m_uXID, m_nNum);
        }
    }
}
