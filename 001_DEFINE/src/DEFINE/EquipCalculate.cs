using GameDataReader;
using SYRIVO.Network.Protocols;

namespace DEFINE
{
    /// <summary>
    /// One equipment's stats. The table values (_EQUIP_ hp to def) hold at the equipment's base
    /// level, and each level above it adds a tenth of them; a critical point is one percent.
    /// nAllPoint, the sum of the stats, ranks equipment of one seat. No equipment (an empty slot)
    /// or no table row gives zeros.
    /// </summary>
    public class EquipCalculate
    {
        public int nAllPoint;
        public int nAtk;
        public int nDef;
        public int nHp;
        public int nMoveSpeed;
        public int nCriticalProb;
        public int nCriticalDamage;
        public int nCriticalProbPoint;
        public int nCriticalDamagePoint;

        public EquipCalculate(DB_EQUIP_DATA aEquip)
        {
            if (aEquip != null)
                Calculate(_EQUIP_.GetData(aEquip.uXID), aEquip.nLv);
        }

        /// <summary>
        /// The equipment at its base level.
        /// </summary>
        public EquipCalculate(_EQUIP_ aXml)
        {
            if (aXml != null)
                Calculate(aXml, aXml.nBaseLv);
        }

        private void Calculate(_EQUIP_ aXml, int nLv)
        {
            if (aXml == null)
                return;
            int nRate = 10 + nLv - aXml.nBaseLv;
            nAtk = (int)(aXml.fAtk * nRate / 10f);
            nDef = (int)(aXml.fDef * nRate / 10f);
            nHp = (int)(aXml.fHp * nRate / 10f);
            nMoveSpeed = (int)(aXml.fMoveSpeed * nRate / 10f);
            nCriticalProbPoint = (int)(aXml.fCriticalProb * nRate / 10f);
            nCriticalDamagePoint = (int)(aXml.fCriticalDamage * nRate / 10f);
            nCriticalProb = nCriticalProbPoint;
            nCriticalDamage = nCriticalDamagePoint;
            nAllPoint = nAtk + nDef + nHp + nMoveSpeed + nCriticalProbPoint + nCriticalDamagePoint;
        }
    }
}
