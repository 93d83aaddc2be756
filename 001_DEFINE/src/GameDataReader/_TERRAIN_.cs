/*
 * Reads up to ten terrain/value pairs into a map for each record. The first zero value ends the
 * scan, and a repeated terrain overwrites the earlier value.
 */
using System.Collections.Generic;
using YH;

namespace GameDataReader
{
    public class _TERRAIN_ : XmlData<_TERRAIN_>
    {
        public readonly Dictionary<DEFINE.TERRAIN, float> m_Terrains = new Dictionary<DEFINE.TERRAIN, float>();

        public _TERRAIN_()
        {
            for (int i = 1; i <= 10; i++)
            {
                float fValue = GetFloat("value" + i);
                if (fValue == 0)
                    break;

                m_Terrains[(DEFINE.TERRAIN)GetByte("terrain" + i)] = fValue;
            }
        }
    }
}
