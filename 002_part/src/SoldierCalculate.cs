using System.Collections.Generic;
using GameDataReader;
using SYRIVO.Network.Protocols;
using DEFINE;

/// <summary>
/// A soldier's battle sheet. The soldier's own stats (power to attack, judgement to HP, speed to
/// move speed; rank-ups are already in them) are added to the equipment of the five seats summed
/// through EquipCalculate; then the hero tech bonuses (percent) and the terrain rate apply. The
/// AFS gives the mech (spine), its normal, attack and passive skills (value, value2, value3) and
/// its terrain row (_TERRAIN_ keyed by the AFS id); the weapon gives WEAPON_TYPE (value), the
/// armor ARMOR_TYPE (value). A missing soldier or equipment adds nothing.
/// </summary>
public class SoldierCalculate
{
    public long m_lKey;
    public float m_fX;
    public _SPINE_ m_Spine;
    public _SOLDIERDATA_ m_SoldierData;
    public string m_pSoldierPic = string.Empty;
    public ARMS m_Arms;
    public WEAPON_TYPE m_WeaponType;
    public ARMOR_TYPE m_ArmorType;

    public int m_nAtk;
    public int m_nDef;
    public int m_nHP;
    public int m_nMoveSpeed;
    public int m_nCriticalProb;
    public int m_nCriticalDamageAddition;
    public int m_nCriticalProbPoint;
    public int m_nCriticalDamageAdditionPoint;

    public uint m_NormalSkillID;
    public uint m_AttackSkillID;
    public uint m_SoldierSkillID;
    public uint m_PassiveSkillID;

    private uint m_uAFSXid;

    public SoldierCalculate(PlayerDataCache aPlayerData, long lSoldierUID, long lAFSUID, long lSystemUID, long lEngineUID,
        long lWeaponUID, long lArmorUID, Dictionary<TECH_TYPE, float> techEff, TERRAIN terrain = TERRAIN.NONE)
    {
        foreach (long lUID in new long[] { lAFSUID, lSystemUID, lEngineUID, lWeaponUID, lArmorUID })
        {
            DB_EQUIP_DATA equip = aPlayerData.GetEquip(lUID);
            if (equip == null)
                continue;
            _EQUIP_ xml = XmlData<uint, _EQUIP_>.GetData(equip.uXID);
            if (xml != null)
                AddEquip(xml, new EquipCalculate(equip));
        }
        SetSoldier(aPlayerData, lSoldierUID, techEff, terrain);
    }

    /// <summary>
    /// The tutorial battle's fixed equipment: equipment ids of any seats, at their table level.
    /// </summary>
    public SoldierCalculate(PlayerDataCache aPlayerData, long lSoldierUID, uint[] uEquipXids)
    {
        foreach (uint uXid in uEquipXids)
        {
            _EQUIP_ xml = XmlData<uint, _EQUIP_>.GetData(uXid);
            if (xml != null)
                AddEquip(xml, new EquipCalculate(xml));
        }
        SetSoldier(aPlayerData, lSoldierUID, new Dictionary<TECH_TYPE, float>(), TERRAIN.NONE);
    }

    private void AddEquip(_EQUIP_ xml, EquipCalculate calculate)
    {
        m_nAtk += calculate.nAtk;
        m_nDef += calculate.nDef;
        m_nHP += calculate.nHp;
        m_nMoveSpeed += calculate.nMoveSpeed;
        m_nCriticalProb += calculate.nCriticalProb;
        m_nCriticalDamageAddition += calculate.nCriticalDamage;
        m_nCriticalProbPoint += calculate.nCriticalProbPoint;
        m_nCriticalDamageAdditionPoint += calculate.nCriticalDamagePoint;

        switch (xml.seat)
        {
            case SEAT_TYPE.AFS:
                m_uAFSXid = xml.id;
                m_Spine = XmlData<uint, _SPINE_>.GetData(xml.uSpineID);
                m_NormalSkillID = xml.uValue;
                m_AttackSkillID = xml.uValue2;
                m_PassiveSkillID = xml.uValue3;
                break;
            case SEAT_TYPE.WEAPON:
                m_WeaponType = (WEAPON_TYPE)xml.uValue;
                break;
            case SEAT_TYPE.ARMOR:
                m_ArmorType = (ARMOR_TYPE)xml.uValue;
                break;
        }
    }

    private void SetSoldier(PlayerDataCache aPlayerData, long lSoldierUID, Dictionary<TECH_TYPE, float> techEff, TERRAIN terrain)
    {
        m_lKey = lSoldierUID;
        DB_SOLDIER_DATA soldier = aPlayerData.GetSoldier(lSoldierUID);
        if (soldier != null)
        {
            m_nAtk += soldier.nPower;
            m_nHP += soldier.nJudgement;
            m_nMoveSpeed += soldier.nSpeed;

            m_SoldierData = XmlData<uint, _SOLDIERDATA_>.GetData(soldier.uXID);
            if (m_SoldierData != null)
            {
                m_pSoldierPic = m_SoldierData.pPicID;
                m_Arms = m_SoldierData.aArms;
                // One skill per rank, counted from the soldier's base skill.
                m_SoldierSkillID = m_SoldierData.uSkill + soldier.cRank;
            }
        }
        // Front to back: the first arms starts furthest forward.
        m_fX = 100f * (4 - (int)m_Arms);

        float fTerrainRate = 1;
        _TERRAIN_ terrainData = XmlData<uint, _TERRAIN_>.GetData(m_uAFSXid);
        if (terrainData != null && terrainData.m_Terrains.ContainsKey(terrain))
            fTerrainRate = terrainData.m_Terrains[terrain];

        m_nAtk = (int)(m_nAtk * fTerrainRate * (100f + GetTech(techEff, TECH_TYPE.ADD_HERO_ATK)) / 100f);
        m_nHP = (int)(m_nHP * (100f + GetTech(techEff, TECH_TYPE.ADD_HERO_HP)) / 100f);
        m_nCriticalProb += (int)GetTech(techEff, TECH_TYPE.ADD_HERO_CRITICAL_PROB);
        m_nCriticalDamageAddition += (int)GetTech(techEff, TECH_TYPE.ADD_HERO_CRITICAL_DAMAGE);
    }

    private static float GetTech(Dictionary<TECH_TYPE, float> techEff, TECH_TYPE type)
    {
        float fValue;
        return techEff.TryGetValue(type, out fValue) ? fValue : 0;
    }
}
