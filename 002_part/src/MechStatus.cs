/*
 * Battle-state model of one unit, kept apart from its Unity view. It holds stats, position and
 * timed effects, and advances in fixed ticks of fixedDeltaTime times
 * m_BattleCalculate.m_TimeSpeed. CalculateBuff fires effect callbacks that are due. kickingAction
 * moves a knocked-back or launched unit and returns true while it does. Action picks among the
 * passive, assembly, soldier, attack and normal skills, or walks. Timed effects live in m_Buff as
 * time-sorted callbacks, and BuffCount and DeBuffCount count the active ones for display. Each
 * visible change is announced through the events that Mech subscribes to.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BT;

public class MechStatus
{
    /// <summary>
    /// Battle seconds per tick. Movement and kick timing multiply it by m_TimeSpeed, so at
    /// m_TimeSpeed 2 a tick advances 0.08.
    /// </summary>
    public const float fixedDeltaTime = 0.04f;
    /// <summary>
    /// Downward acceleration of the launch arc in KickFlying.
    /// </summary>
    protected const float g_GRAVITY = 6000f;
    /// <summary>
    /// Deceleration of a knockback. The knockback lasts speed / 5000, so 1000 gives 0.2 s.
    /// </summary>
    protected const float g_ACC = 5000f;

    //construct
    public readonly uint m_uXID;
    public readonly uint m_uLv;

    //基礎數值
    public readonly DEFINE.ARMS m_eArms;
    protected readonly DEFINE.WEAPON_TYPE m_eWeaponType;
    protected readonly DEFINE.ARMOR_TYPE m_eArmorType;

    protected readonly Skill m_NormalSkill;
    protected readonly Skill m_AttackSkill;
    protected readonly Skill m_PassiveSkill;
    protected readonly Skill m_SoldierSkill;
    /// <summary>
    /// Built either as an Assembly instance or as Empty, never left null by the constructors.
    /// </summary>
    protected readonly Skill m_Assembly;

    public readonly float m_fMaxHp;
    protected readonly float m_fMoveSpeed;
    /// <summary>
    /// Buff fields hold the sums of active boosts. The Get properties add them to the base values,
    /// and each timed boost subtracts exactly its own amount when it ends.
    /// </summary>
    protected float m_BuffMoveSpeed;
    protected readonly float m_fCriticalProb;
    protected readonly float m_fCriticalDamage;
    protected readonly float m_fAtk;
    protected float m_BuffAtk;
    protected readonly float m_fDef;
    protected float m_BuffDef;
    /// <summary>
    /// Incoming damage is multiplied by this. It is recomputed from GetDef whenever defense
    /// changes.
    /// </summary>
    protected float m_ReduceInjury;
    /// <summary>
    /// Distance moved in x per walking tick. See RecaculateMoveSpeed.
    /// </summary>
    protected float m_CalculateMoveSpeed;

    //當前狀態
    public BtV3 m_Pos;
    protected float m_fNowHp;
    protected bool m_KickFlying;
    protected bool m_KickBacking;

    protected float m_AddHpPercentBuff;
    protected float m_AddHpValueBuff;
    /// <summary>
    /// MoveRight for the left side and MoveLeft for the right side, fixed at construction.
    /// </summary>
    protected readonly Action m_Move;

    //其它
    public readonly bool m_IsLeft;
    public readonly string m_pSpineID;
    public readonly string m_pSoldierID;
    public readonly string m_pSoldierSkillName;
    public readonly BattleCalculate m_BattleCalculate;
    public bool m_isAssembly;
    public STATUS m_Status;

    /// <summary>
    /// A queued request, set by TryCastSoldierSkill overrides. It is used by the first Action that
    /// gets past fNextActionTime.
    /// </summary>
    protected bool m_bCastSoldierSkill = false;
    /// <summary>
    /// Set once the soldier skill's cooldown is over. Casting clears it.
    /// </summary>
    protected bool m_bIsSoldierSkillCouldBeCast = false;

    /// <summary>
    /// Extra flat damage against each of the four arms. Damage looks it up by the target's arms, so
    /// only these four arms have entries.
    /// </summary>
    protected Dictionary<DEFINE.ARMS, float> m_ArmyTypeAttackBuff = new Dictionary<DEFINE.ARMS, float>() {
        {DEFINE.ARMS.AND_WEST    ,0},
        {DEFINE.ARMS.RAID        ,0},
        {DEFINE.ARMS.RED_SUN     ,0},
        {DEFINE.ARMS.COALITION_GA,0},
    };

    //Buff,debuff
    public Dictionary<DEFINE.SKILL_EFFECT, SortedList<float, Action>> m_Buff = new Dictionary<DEFINE.SKILL_EFFECT, SortedList<float, Action>>();
    /// <summary>
    /// Active effect counts by type, for display. UpdateBuffCount adds +1 or -1 as effects start
    /// and end. Debuffs are counted separately.
    /// </summary>
    public Dictionary<DEFINE.BUFF_EFFECT, int> BuffCount = new Dictionary<DEFINE.BUFF_EFFECT, int>();
    public Dictionary<DEFINE.BUFF_EFFECT, int> DeBuffCount = new Dictionary<DEFINE.BUFF_EFFECT, int>();

    //技能時間
    public string m_pName = string.Empty;
    /// <summary>
    /// Before this battle time, Action skips the soldier, attack and normal skills and walking.
    /// After each cast it is set to the matching animation duration.
    /// </summary>
    protected float fNextActionTime = 0;
    protected readonly float m_fSkillActionTime;//攻擊技能
    protected readonly float m_fNormalSkillActionTime;//普攻

    //擊退,擊飛
    protected int m_Direction;
    /// <summary>
    /// Length of the current knockback or launch. m_KickDuring is the time passed in it.
    /// </summary>
    protected float m_fKickTime;
    protected float m_KickDuring;
    protected float m_KickVx;
    protected float m_KickVy;
    protected float m_KickStartX;
    protected float m_KickStartY;
    protected float m_KickEndX;
    protected float m_KickEndY;

    //事件
    public event Action<float, float, float> m_MoveAction;
    public event Action m_AttackAction;
    public event Action m_CastSkillAction;
    public event Action m_KickBackAction;
    public event Action m_KickFlyAction;
    public event Action m_CastSoldierSkillAction;
    public event Action<bool> m_SetIsMove;
    public event Action<float, bool, float> m_ShowDamage;
    public event Action<float> m_ShowAddHp;
    public event Action<List<GameDataReader.SkillPicData>, BtV3, bool> m_SkillPic;
    public event Action m_ShowDead;
    public event Action m_SetNotAlive;
    public event Action m_AssemblyAction;
    /// <summary>
    /// Receives current HP as a fraction of max, so 250 of 1000 gives 0.25.
    /// </summary>
    public event Action<float> m_UpdateHp;
    public event Action<float> m_UpdateSoldierSkillCD;

    public event Action<DEFINE.BUFF_EFFECT, DEFINE.BUFF_KIND> m_UpdateBuffAction;
    public event Action<int, BattleCalculate.BATTLE_ACTION, long> m_RecordEvent;

    /// <summary>
    /// Builds a player soldier. Stats are copied unchanged, level and XID are 0, and the assembly
    /// skill is Empty. The soldier skill starts as not castable until Action sees its cooldown end.
    /// </summary>
    public MechStatus(
        SoldierCalculate soldierCalculate,
        BattleCalculate battleCalculate,
        bool isLeft,
        float fX,
        float fY)
    {
        m_pName = soldierCalculate.m_SoldierData.pName;
        m_IsLeft = isLeft;
        if (m_IsLeft) { m_Move = MoveRight; }
        else { m_Move = MoveLeft; }

        m_pSoldierID = soldierCalculate.m_pSoldierPic;
        m_pSpineID = soldierCalculate.m_Spine.pSpine;
        m_BattleCalculate = battleCalculate;
        m_Pos.x = fX;
        m_Pos.y = fY;
        // Depth follows y as z = y - 200, so y 50 gives -150.
        m_Pos.z = (-200f)+m_Pos.y;

        m_uLv = 0;
        m_uXID = 0;
        m_eArms = soldierCalculate.m_Arms;
        m_eWeaponType = soldierCalculate.m_WeaponType;
        m_eArmorType = soldierCalculate.m_ArmorType;
        m_fNowHp = soldierCalculate.m_nHP;
        m_fMaxHp = m_fNowHp;
        m_fMoveSpeed = soldierCalculate.m_nMoveSpeed;
        m_fCriticalProb = soldierCalculate.m_nCriticalProb;//爆擊機率
        m_fCriticalDamage = soldierCalculate.m_nCriticalDamageAddition;//爆擊成長
        m_fAtk = soldierCalculate.m_nAtk;
        m_fDef = soldierCalculate.m_nDef;
        m_NormalSkill = Skill.GetSkill(soldierCalculate.m_NormalSkillID, battleCalculate.m_Battletime);
        m_fNormalSkillActionTime = soldierCalculate.m_Spine.fAttackTime;
        m_AttackSkill = Skill.GetSkill(soldierCalculate.m_AttackSkillID, battleCalculate.m_Battletime);
        m_SoldierSkill = Skill.GetSkill(soldierCalculate.m_SoldierSkillID, battleCalculate.m_Battletime);
        m_fSkillActionTime = soldierCalculate.m_Spine.fSkillTime;
        // Skill data must exist for the soldier skill id, because the lookup result is read
        // without a null check.
        m_pSoldierSkillName = GameDataReader.XmlData<uint, GameDataReader._SKILL_>.GetData(soldierCalculate.m_SoldierSkillID).pName;
        m_PassiveSkill = Skill.GetSkill(soldierCalculate.m_PassiveSkillID, battleCalculate.m_Battletime);
        m_Assembly = new Empty();
        CalculateReduceInjury();//必須在這之後存取
        RecaculateMoveSpeed();//必須在這之後存取
    }
    /// <summary>
    /// Builds a unit from enemy data. Attack is scaled by the terrain rate, then HP, attack and
    /// defense by tech percentages. tech must hold TECH_HP, TECH_ATTACK and TECH_DEF. The soldier
    /// skill uses id 0 and starts as castable.
    /// </summary>
    public MechStatus(
        GameDataReader._SPINE_ spine,
        GameDataReader._ENEMY_ unitData,
        BattleCalculate battleCalculate,
        bool isLeft,
        DEFINE.TERRAIN terrain,
        float fX,
        float fY,
        Dictionary<DEFINE.TECH_TYPE, float> tech,
        bool isAssembly)
    {
        m_pName = unitData.pName;
        m_bIsSoldierSkillCouldBeCast = true;
        m_IsLeft = isLeft;
        if (m_IsLeft) { m_Move = MoveRight; }
        else { m_Move = MoveLeft; }

        m_pSpineID = spine.pSpine;
        m_BattleCalculate = battleCalculate;

        float fTerrainRate = 1;
        GameDataReader._TERRAIN_ terrainData = GameDataReader.XmlData<uint, GameDataReader._TERRAIN_>.GetData(unitData.uTerrain);
        // Without terrain data, or without an entry for this terrain, the rate stays 1.
        if (terrainData != null && terrainData.m_Terrains.ContainsKey(terrain)) { fTerrainRate = terrainData.m_Terrains[terrain]; }
       
        m_Pos.x = fX;
        m_Pos.y = fY;
        m_Pos.z = (-200f)+m_Pos.y;

        // The id carries the level in its last two digits: 10305 gives level 5 and XID 10300.
        m_uLv = unitData.id % 100;
        m_uXID = (unitData.id / 100) * 100;
        m_eArms = unitData.arms;
        m_eWeaponType = unitData.weaponType;
        m_eArmorType = unitData.armorType;
        m_fNowHp = unitData.nHp;
        // nHp 1000 with TECH_HP 20 gives 1200, and the max HP equals this scaled value.
        m_fNowHp = m_fNowHp * ((100f + tech[DEFINE.TECH_TYPE.TECH_HP]) / 100f);
        m_fMaxHp = m_fNowHp;
        m_fMoveSpeed = unitData.nMoveSpeed;
        m_fCriticalProb = unitData.nCriticalProb;//爆擊機率
        m_fCriticalDamage = unitData.nCriticalDamage;//爆擊成長
        // Terrain is applied before tech: nAtk 100, rate 1.5 and TECH_ATTACK 10 give 165.
        m_fAtk = unitData.nAtk * fTerrainRate;
        m_fAtk = m_fAtk * ((100f + tech[DEFINE.TECH_TYPE.TECH_ATTACK]) / 100f);
        m_fDef = unitData.nDef;
        m_fDef = m_fDef * ((100f + tech[DEFINE.TECH_TYPE.TECH_DEF]) / 100f);

        m_NormalSkill = Skill.GetSkill(unitData.uNormalSkill, battleCalculate.m_Battletime);
        m_fNormalSkillActionTime = spine.fAttackTime;
        m_AttackSkill = Skill.GetSkill(unitData.uAttackSkill, battleCalculate.m_Battletime);
        m_SoldierSkill = Skill.GetSkill(0, battleCalculate.m_Battletime);
        m_fSkillActionTime = spine.fSkillTime;
        m_PassiveSkill = Skill.GetSkill(unitData.uPassiveSkill, battleCalculate.m_Battletime);
        m_isAssembly = isAssembly;
        GameDataReader._ASSEMBLY_ assembly = GameDataReader.XmlData<uint, GameDataReader._ASSEMBLY_>.GetData(unitData.uAssembly);
        // Without assembly data, the assembly skill is Empty.
        if (assembly != null) { m_Assembly = new Assembly(assembly); } else { m_Assembly = new Empty(); }
        CalculateReduceInjury();//必須在這之後存取
        RecaculateMoveSpeed();//必須在這之後存取
    }

    //降低傷害公式
    protected void CalculateReduceInjury()
    {
        // Def 1000 gives 1 - (7 + 15)/100 = 0.78, and Def 0 gives 0.85. At about Def 12143 the
        // value reaches 0, and Damage then ignores every hit.
        m_ReduceInjury = 1 - (((GetDef * 0.007f) + 15) / 100);
    }
    /// <summary>
    /// Each list is sorted by time ascending, so the walk over a snapshot stops at the first entry
    /// later than fNowTime. A due entry is removed before its callback runs, so a callback that
    /// schedules its next tick in the same list keeps that tick. Entries added during this pass
    /// wait for a later call. An effect whose list ends up empty is dropped from m_Buff. The
    /// ToArray snapshots let callbacks change m_Buff while it is being walked.
    /// </summary>
    public void CalculateBuff(float fNowTime)
    {
        foreach (DEFINE.SKILL_EFFECT eKey in m_Buff.Keys.ToArray())
        {
            SortedList<float, Action> listAction = m_Buff[eKey];
            foreach (KeyValuePair<float, Action> entry in listAction.ToArray())
            {
                if (entry.Key > fNowTime)
                { break; }
                else
                {
                    listAction.Remove(entry.Key);
                    entry.Value();
                }
            }
            if (listAction.Count == 0)
            { m_Buff.Remove(eKey); }
        }
    }

    //可被選為怪物
    public bool CouldSelect
    {
        get
        {
            // Only units using the skill ball spine can't be chosen.
            if (m_pSpineID == DEFINE.ALL_DEFINE.SKILL_BALL_ID)
            { return false; }
            return true;
        }
    }
    public bool IsKickFlying { get { return m_KickFlying; } set { m_KickFlying = value; } }
    public bool IsKickBacking { get { return m_KickBacking; } set { m_KickBacking = value; } }
    public bool IsDead { get { return GetHp <= 0; } }
    public float GetMaxHp { get { return m_fMaxHp; } }
    public float GetHp { get { return m_fNowHp; } }
    public float GetAtk { get { return m_fAtk + m_BuffAtk; } }
    public float GetDef { get { return m_fDef + m_BuffDef; } }
    public float GetMoveSpeed { get { return m_fMoveSpeed + m_BuffMoveSpeed; } }
    public float GetCriticalProb { get { return m_fCriticalProb; } }
    public float GetCriticalDamage { get { return m_fCriticalDamage; } }

    protected bool CouldBeCastPassiveSkill { get { return true; } }
    protected bool CouldBeCastAttackSkill
    {
        get
        {
            // NO_SKILL blocks only while NO_NO_SKILL is absent. Any knockback, launch or forced
            // idle always blocks.
            if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.NO_SKILL) && !m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.NO_NO_SKILL))
            { return false; }
            if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_BACK))
            { return false; }
            if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_FLY))
            { return false; }
            if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_IDLE))
            { return false; }
            return true;
        }
    }
    protected bool CouldBeCastNormalSkill
    {
        get
        {
            // NO_ATTACK blocks only while NO_NO_ATTACK is absent. Any knockback, launch or forced
            // idle always blocks.
            if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.NO_ATTACK) && !m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.NO_NO_ATTACK))
            { return false; }
            if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_BACK))
            { return false; }
            if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_FLY))
            { return false; }
            if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_IDLE))
            { return false; }
            return true;
        }
    }

    //技能施放時選定搜尋目標
    public virtual void TryCastSoldierSkill()
    {
    }
    /// <summary>
    /// Only records the request with the frame number and arms. The skill itself runs later inside
    /// Action.
    /// </summary>
    protected void CastSoldierSkill()
    {
        if (m_RecordEvent != null)
        { m_RecordEvent(m_BattleCalculate.m_nFrame, BattleCalculate.BATTLE_ACTION.CAST_SKILL, (long)m_eArms); }
    }
    //--------------------------行動
    public virtual bool kickingAction(List<MechStatus> friendly, List<MechStatus> enemy, float fNowTime)
    {
        // A launch is handled before a knockback. Each call advances one tick, moves the unit,
        // ends the effect once its time is up, and reports the position, including the final
        // landing point. It returns true whenever either effect is active.
        if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_FLY))
        {
            if (!KickFlying())
            { EndKickFly(); }
            if (m_MoveAction != null)
            { m_MoveAction(m_Pos.x, m_Pos.y, m_Pos.z); }
            return true;
        }
        if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_BACK))
        {
            if (!KickBacking())
            { EndKickBack(); }
            if (m_MoveAction != null)
            { m_MoveAction(m_Pos.x, m_Pos.y, m_Pos.z); }
            return true;
        }
        return false;
    }
    public virtual void Action(List<MechStatus> friendly, List<MechStatus> enemy, float fNowTime)
    {
        // The passive skill is tried on every tick, before the forced-idle and fNextActionTime
        // checks.
        if (m_PassiveSkill != null && m_PassiveSkill.IsCountDown(fNowTime) && CouldBeCastPassiveSkill)
        { m_PassiveSkill.Action(this, friendly, enemy, fNowTime, 0); }
        if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_IDLE))
        { return; }

        Skill.ACTION_STATUS action;
        // The assembly skill is also tried on every tick. Any result other than NO_TARGET ends the
        // tick.
        action = m_Assembly.Action(this, friendly, enemy, fNowTime, 0);
        if (action != Skill.ACTION_STATUS.NO_TARGET)
        { return; }

                
        // Skills and walking wait here until the previous action's animation time has passed.
        if (fNowTime < fNextActionTime)
        {
            return;
        }

        // A queued soldier skill casts whatever it returns. Both flags are then cleared, so the
        // next cast needs a new cooldown and a new request.
        if (m_bCastSoldierSkill)
        {
            Skill.ACTION_STATUS soldierSkill;
            soldierSkill = m_SoldierSkill.Action(this, friendly, enemy, fNowTime, -1);
            fNextActionTime = fNowTime + m_fSkillActionTime;
            if (m_SetIsMove != null)
                { m_SetIsMove(false); }
            if (m_CastSkillAction != null)
            { m_CastSkillAction(); }
            if (m_CastSoldierSkillAction != null)
            { m_CastSoldierSkillAction(); }

            m_bCastSoldierSkill = false;
            m_bIsSoldierSkillCouldBeCast = false;
            return;
        }
        else
        {
            if (!m_bIsSoldierSkillCouldBeCast)
            {
                // While the skill is not ready, the cooldown is polled and reported on every tick
                // that gets here.
                m_bIsSoldierSkillCouldBeCast = m_SoldierSkill.IsCountDown(fNowTime);
                if (m_UpdateSoldierSkillCD != null)
                { m_UpdateSoldierSkillCD(m_SoldierSkill.GetCD(fNowTime)); }
            }
        }
        // Only a CAST result locks the unit for the skill time. NO_CAST and NO_TARGET fall through
        // to the normal attack.
        if (m_AttackSkill.IsCountDown(fNowTime) && CouldBeCastAttackSkill)
        {
            Skill.ACTION_STATUS attack;
            attack = m_AttackSkill.Action(this, friendly, enemy, fNowTime, 0);
            switch (attack)
            {
                case Skill.ACTION_STATUS.CAST:
                    fNextActionTime = fNowTime + m_fSkillActionTime;
                    if (m_SetIsMove != null)
                    { m_SetIsMove(false); }
                    if (m_CastSkillAction != null)
                    { m_CastSkillAction(); }
                    return;
                case Skill.ACTION_STATUS.NO_CAST:
                    break;
                case Skill.ACTION_STATUS.NO_TARGET:
                    break;
                default:
                    break;
            }
        }
        List<MechStatus> normalSkillTargets = m_NormalSkill.FindTargets(this, friendly, enemy);
        // When targets are in range the unit stops walking, even if it may not attack now or the
        // cooldown or random roll fails.
        if (normalSkillTargets.Count > 0)
        {
            if (m_SetIsMove != null)
            { m_SetIsMove(false); }
            if (!CouldBeCastNormalSkill)
            { return; }
            if (m_NormalSkill.IsCountDown(fNowTime) && m_NormalSkill.RandomCast(m_BattleCalculate.m_Random, fNowTime))
            {
                fNextActionTime = fNowTime + m_fNormalSkillActionTime;
                if (m_AttackAction != null)
                { m_AttackAction(); }
                m_NormalSkill.Action(this, normalSkillTargets, fNowTime);
                // The continue skill is tried right after a successful normal attack.
                if (m_NormalSkill.m_ContinueSkill.IsCountDown(fNowTime))
                { m_NormalSkill.m_ContinueSkill.Action(this, friendly, enemy, fNowTime, 0); }
            }
        }
        else
        {
            // With no normal-attack target, the unit walks one tick in its direction.
            if (m_SetIsMove != null)
            { m_SetIsMove(true); }
            m_Move();
            if (m_MoveAction != null)
            { m_MoveAction(m_Pos.x, m_Pos.y, m_Pos.z); }
        }
    }
    //--------------------------行動
    //計算xyz移動數值
    public void RecaculateMoveSpeed()
    {
        // Speed 100 at m_TimeSpeed 1 gives 100 x 0.04 = 4 units per tick. This must be recomputed
        // whenever speed or time speed changes.
        m_CalculateMoveSpeed = GetMoveSpeed * fixedDeltaTime * m_BattleCalculate.m_TimeSpeed;
    }
    //顯示用,TimeScale==1 則使用
    public void WhenTimeScaleChange()
    {
        RecaculateMoveSpeed();
    }
    //--移動
    protected void MoveLeft()
    {
        m_Pos.x -= m_CalculateMoveSpeed;
        // x is clamped into the battle's min and max range on both sides.
        if(m_Pos.x > m_BattleCalculate.m_fMaxX)
        { m_Pos.x = m_BattleCalculate.m_fMaxX; }
        else if (m_Pos.x < m_BattleCalculate.m_fMinX)
        { m_Pos.x = m_BattleCalculate.m_fMinX; }
    }
    protected void MoveRight() 
    {
        m_Pos.x += m_CalculateMoveSpeed;
        if (m_Pos.x > m_BattleCalculate.m_fMaxX)
        { m_Pos.x = m_BattleCalculate.m_fMaxX; }
        else if (m_Pos.x < m_BattleCalculate.m_fMinX)
        { m_Pos.x = m_BattleCalculate.m_fMinX; }
    }

    public void Damage(GameDataReader._SKILL_ skill, float fValue, MechStatus target, bool noNum, float fDelayTime)
    {
        // Atk 200, fValue 1.5, restriction 1 and no arms bonus give 300. A critical hit with
        // GetCriticalDamage 50 makes that 450.
        float tmpAtkValue = GetAtk * fValue * DEFINE.ALL_DEFINE.GetRestriction(m_eWeaponType, target.m_eArmorType) + m_ArmyTypeAttackBuff[target.m_eArms];
        // A hit is critical when the roll is at most GetCriticalProb, so 0 means never critical.
        bool bCritical = BT.Utility.GetRandomInt(m_BattleCalculate.m_Random, 1, 100) <= GetCriticalProb;
        if (bCritical)
        { tmpAtkValue *= 1 + (GetCriticalDamage / 100); }
        target.Damage(tmpAtkValue, bCritical, noNum, fDelayTime);
    }
    public void Damage(float fValue, bool bCritical, bool noNum, float fDelaytime = 0)
    {
        if (IsDead) { return; }
        // With a reduction of 0.78, 450 becomes 351. Results of 0 or below do nothing, and
        // positive results below 1 deal 1.
        fValue *= m_ReduceInjury;
        if (fValue <= 0)
        { return; }
        if (fValue < 1)
        { fValue = 1; }
        m_fNowHp -= fValue;
        if (m_UpdateHp != null)
        { m_UpdateHp(GetHp / m_fMaxHp); }
        if ((m_ShowDamage != null) && !noNum) { m_ShowDamage(fValue, bCritical, fDelaytime); }
        // m_SetNotAlive fires only once, because later calls stop at IsDead.
        if (m_fNowHp <= 0)
        {
            if (m_SetNotAlive != null) { m_SetNotAlive(); }
        }
    }
    public void AddHp(float fValue)
    {
        if (IsDead) { return; }
        // HP is capped at max, but m_ShowAddHp receives fValue as given.
        m_fNowHp += fValue;
        if (m_fNowHp > m_fMaxHp) { m_fNowHp = m_fMaxHp; }

         if (m_ShowAddHp != null) { m_ShowAddHp(fValue); }
       
            if (m_UpdateHp != null)
        { m_UpdateHp(GetHp / m_fMaxHp); }
    }
    public void SkillPic(List<GameDataReader.SkillPicData> sps, BtV3 casterPos, bool bInver)
    {
        if (m_SkillPic != null)
        { m_SkillPic(sps, casterPos, bInver); }
    }
    protected bool KickFlying()
    {
        // Each call is one tick. Past m_fKickTime the unit snaps to the end point, which is back
        // at the start height.
        m_KickDuring += fixedDeltaTime * m_BattleCalculate.m_TimeSpeed;
        bool inTime = m_KickDuring <= m_fKickTime;
        if (!inTime)
        {
            m_Pos.x = m_KickEndX;
            m_Pos.y = m_KickEndY;
        }
        else
        {
            m_Pos.x = m_KickStartX + (m_KickVx * m_KickDuring);
            // y follows a parabola. With vy 1500 at t 0.25, y rises by 375 - 187.5 = 187.5.
            m_Pos.y = m_KickStartY + (m_KickVy * m_KickDuring) - (0.5f * g_GRAVITY * (float)Math.Pow(m_KickDuring, 2));
        }
        if (m_Pos.x > m_BattleCalculate.m_fMaxX)
        { m_Pos.x = m_BattleCalculate.m_fMaxX; }
        else if (m_Pos.x < m_BattleCalculate.m_fMinX)
        { m_Pos.x = m_BattleCalculate.m_fMinX; }
        return inTime;
    }
    public bool KickBacking()
    {
        m_KickDuring += fixedDeltaTime * m_BattleCalculate.m_TimeSpeed;
        bool inTime = m_KickDuring <= m_fKickTime;
        if (!inTime)
        { m_Pos.x = m_KickEndX; }
        else
        { m_Pos.x = m_KickStartX + (m_KickVx * m_KickDuring) - ((m_Direction * 0.5f) * g_ACC * (float)Math.Pow(m_KickDuring, 2)); }

        if (m_Pos.x > m_BattleCalculate.m_fMaxX)
        { m_Pos.x = m_BattleCalculate.m_fMaxX; }
        else if (m_Pos.x < m_BattleCalculate.m_fMinX)
        { m_Pos.x = m_BattleCalculate.m_fMinX; }
        return inTime;
    }

    //buff,debuff
    //期間免疫禁止攻擊
    public void NoNoAttack(float fFinishTime)
    {
        // This effect keeps a single entry. A new call replaces it only when it ends at the same
        // time or later: with 10 stored, 8 is ignored and 12 replaces it.
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.NO_NO_ATTACK))
        {
            m_Buff[DEFINE.SKILL_EFFECT.NO_NO_ATTACK] = new SortedList<float, Action>();
            m_Buff[DEFINE.SKILL_EFFECT.NO_NO_ATTACK][fFinishTime] = EndNoNoAttack;
        }
        else
        {
            if (m_Buff[DEFINE.SKILL_EFFECT.NO_NO_ATTACK].ElementAt(0).Key <= fFinishTime)
            {
                m_Buff[DEFINE.SKILL_EFFECT.NO_NO_ATTACK].Clear();
                m_Buff[DEFINE.SKILL_EFFECT.NO_NO_ATTACK].Add(fFinishTime, EndNoNoAttack);
            }
        }
    }
    public void EndNoNoAttack()
    {
        m_Buff.Remove(DEFINE.SKILL_EFFECT.NO_NO_ATTACK);
    }
    //期間禁止攻擊
    public void NoAttack(float fFinishTime)
    {
        // UN_ANY_STATE blocks new applications but leaves running effects alone.
        if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_STATE)) { return; }
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.NO_ATTACK))
        {
            m_Buff[DEFINE.SKILL_EFFECT.NO_ATTACK] = new SortedList<float, Action>();
            m_Buff[DEFINE.SKILL_EFFECT.NO_ATTACK][fFinishTime] = EndNoAttack;
            // The count rises only on the first application. Extending the effect doesn't add to
            // it.
            UpdateBuffCount(DEFINE.BUFF_EFFECT.NO_ATTACK, true, 1);
        }
        else
        {
            if (m_Buff[DEFINE.SKILL_EFFECT.NO_ATTACK].ElementAt(0).Key <= fFinishTime)
            {
                m_Buff[DEFINE.SKILL_EFFECT.NO_ATTACK].Clear();
                m_Buff[DEFINE.SKILL_EFFECT.NO_ATTACK].Add(fFinishTime, EndNoAttack);
            }
        }
    }
    public void EndNoAttack()
    {
        UpdateBuffCount(DEFINE.BUFF_EFFECT.NO_ATTACK, true, -1);
        m_Buff.Remove(DEFINE.SKILL_EFFECT.NO_ATTACK);
    }
    //期間對抗兵種增減
    public void AddDamageForArms(float fFinishTime, DEFINE.ARMS arms, float fPercent, float fValue)
    {
        // Arms outside the four table entries are ignored.
        if (!m_ArmyTypeAttackBuff.ContainsKey(arms))
        { return; }
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.ADD_DAMAGE_FOR_ARMS))
        { m_Buff[DEFINE.SKILL_EFFECT.ADD_DAMAGE_FOR_ARMS] = new SortedList<float, Action>(); }

        // The amount comes from GetAtk, so current boosts count. It is captured for the matching
        // removal.
        float addValue = (GetAtk * fPercent) + fValue;

        m_ArmyTypeAttackBuff[arms] += addValue;
        if (!m_Buff[DEFINE.SKILL_EFFECT.ADD_DAMAGE_FOR_ARMS].ContainsKey(fFinishTime))
        { m_Buff[DEFINE.SKILL_EFFECT.ADD_DAMAGE_FOR_ARMS][fFinishTime] = () => { }; }
        // Several boosts ending at the same time share one delegate. It starts as an empty lambda
        // so that += has something to add to.
        m_Buff[DEFINE.SKILL_EFFECT.ADD_DAMAGE_FOR_ARMS][fFinishTime] += () => { EndAddDamageForArms(arms, addValue); };

    }
    public void EndAddDamageForArms(DEFINE.ARMS arms, float fValue)
    { m_ArmyTypeAttackBuff[arms] -= fValue; }

    //期間增減血量
    public void ChangeAddHpValue(float fFinishTime, float fPercent, float fValue)
    {
        if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_STATE)) { return; }
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.CHANGE_ADD_HP_VALUE))
        { m_Buff[DEFINE.SKILL_EFFECT.CHANGE_ADD_HP_VALUE] = new SortedList<float, Action>(); }

        // Unlike the other boosts, this one changes no buff count.
        m_AddHpPercentBuff += fPercent;
        m_AddHpValueBuff += fValue;
        if (!m_Buff[DEFINE.SKILL_EFFECT.CHANGE_ADD_HP_VALUE].ContainsKey(fFinishTime))
        { m_Buff[DEFINE.SKILL_EFFECT.CHANGE_ADD_HP_VALUE][fFinishTime] = () => { }; }
        m_Buff[DEFINE.SKILL_EFFECT.CHANGE_ADD_HP_VALUE][fFinishTime] += () => { EndChangeAddHpValue(fPercent, fValue); };
    }
    public void EndChangeAddHpValue(float fPercent, float fValue)
    {
        m_AddHpPercentBuff -= fPercent;
        m_AddHpValueBuff -= fValue;
    }

    //持續對嵌減血
    public void KeepChangeHpByMaxHp(float fActionTime, float fTimeScale, float fTimes, float fValue, bool First = false)
    {
        // Schedules one tick at fActionTime. Each tick re-schedules itself fTimeScale later with
        // fTimes reduced by one, giving a periodic heal when fValue is positive or damage when it
        // is negative. First adds one POISONING count, on the debuff side when fValue is negative.
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KEEP_CHANGE_HP_BY_MAX_HP))
        { m_Buff[DEFINE.SKILL_EFFECT.KEEP_CHANGE_HP_BY_MAX_HP] = new SortedList<float, Action>(); }

        if (!m_Buff[DEFINE.SKILL_EFFECT.KEEP_CHANGE_HP_BY_MAX_HP].ContainsKey(fActionTime)) { m_Buff[DEFINE.SKILL_EFFECT.KEEP_CHANGE_HP_BY_MAX_HP][fActionTime] = () => { }; }
        m_Buff[DEFINE.SKILL_EFFECT.KEEP_CHANGE_HP_BY_MAX_HP][fActionTime] += () => { EndKeepChangeHpByMaxHp(fActionTime, fTimeScale, fTimes, fValue); };
        if (First) { UpdateBuffCount(DEFINE.BUFF_EFFECT.POISONING, fValue < 0, 1); }
    }
    public void EndKeepChangeHpByMaxHp(float fActionTime, float fTimeScale, float fTimes, float fValue)
    {
        // The flat fValue is applied. Damage goes through Damage, so reduction applies, it is
        // never critical, and it is skipped once the unit is dead.
        if (fValue > 0)
        { AddHp(fValue); }
        else if (fValue < 0)
        { Damage(-fValue, false, false); }
        fTimes--;
        // Ticks stop once fewer than 1 remain, so a fractional count is rounded down, with a
        // minimum of one tick: fTimes 3 applies on three ticks, 2.5 on two, 0.5 on one.
        if (fTimes < 1)
        {
            UpdateBuffCount(DEFINE.BUFF_EFFECT.POISONING, fValue < 0, -1);
            return;
        }
        KeepChangeHpByMaxHp(fActionTime + fTimeScale, fTimeScale, fTimes, fValue);
    }
    public void KeepChangeHpByNowHp(float fActionTime, float fTimeScale, float fTimes, float fPercent, float fValue, bool First = false)
    {
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KEEP_CHANGE_HP_BY_NOW_HP))
        { m_Buff[DEFINE.SKILL_EFFECT.KEEP_CHANGE_HP_BY_NOW_HP] = new SortedList<float, Action>(); }

        if (!m_Buff[DEFINE.SKILL_EFFECT.KEEP_CHANGE_HP_BY_NOW_HP].ContainsKey(fActionTime))
        { m_Buff[DEFINE.SKILL_EFFECT.KEEP_CHANGE_HP_BY_NOW_HP][fActionTime] = () => { }; }
        m_Buff[DEFINE.SKILL_EFFECT.KEEP_CHANGE_HP_BY_NOW_HP][fActionTime] += () => { EndKeepChangeHpByNowHp(fActionTime, fTimeScale, fTimes, fPercent, fValue); };
        if (First) { UpdateBuffCount(DEFINE.BUFF_EFFECT.POISONING, fValue < 0, 1); }
    }
    public void EndKeepChangeHpByNowHp(float fActionTime, float fTimeScale, float fTimes, float fPercent, float fValue)
    {
        // With HP 800, fPercent -0.1 and fValue 0, the tick deals 80 before the damage reduction.
        float addHp = (GetHp * fPercent) + fValue;
        if (addHp > 0)
        { AddHp(addHp); }
        else if (addHp < 0)
        { Damage(-addHp, false, false); }
        fTimes--;

        if (fTimes < 1)
        {
            UpdateBuffCount(DEFINE.BUFF_EFFECT.POISONING, fValue < 0, -1);
            return;
        }
        KeepChangeHpByNowHp(fActionTime + fTimeScale, fTimeScale, fTimes, fPercent, fValue);
    }

    //期間禁止釋放技能(有buff無視)
    public void NoSkill(float fFinishTime)
    {
        // A blocked or extended application adds no count. Only the first one does.
        if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_STATE)) { return; }
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.NO_SKILL))
        {
            m_Buff[DEFINE.SKILL_EFFECT.NO_SKILL] = new SortedList<float, Action>();
            m_Buff[DEFINE.SKILL_EFFECT.NO_SKILL][fFinishTime] = EndNoSkill;
            UpdateBuffCount(DEFINE.BUFF_EFFECT.NO_SKILL, true, 1);
        }
        else
        {
            if (m_Buff[DEFINE.SKILL_EFFECT.NO_SKILL].ElementAt(0).Key <= fFinishTime)
            {
                m_Buff[DEFINE.SKILL_EFFECT.NO_SKILL].Clear();
                m_Buff[DEFINE.SKILL_EFFECT.NO_SKILL].Add(fFinishTime, EndNoSkill);
            }
        }
    }
    public void EndNoSkill()
    {
        m_Buff.Remove(DEFINE.SKILL_EFFECT.NO_SKILL);
        UpdateBuffCount(DEFINE.BUFF_EFFECT.NO_SKILL, true, -1);
    }
    //期間免疫禁止施放技能
    public void NoNoSkill(float fFinishTime)
    {
        // This effect keeps a single entry, replaced only by an equal or later finish time.
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.NO_NO_SKILL))
        {
            m_Buff[DEFINE.SKILL_EFFECT.NO_NO_SKILL] = new SortedList<float, Action>();
            m_Buff[DEFINE.SKILL_EFFECT.NO_NO_SKILL][fFinishTime] = EndNoNoSkill;
        }
        else
        {
            if (m_Buff[DEFINE.SKILL_EFFECT.NO_NO_SKILL].ElementAt(0).Key <= fFinishTime)
            {
                m_Buff[DEFINE.SKILL_EFFECT.NO_NO_SKILL].Clear();
                m_Buff[DEFINE.SKILL_EFFECT.NO_NO_SKILL].Add(fFinishTime, EndNoNoSkill);
            }
        }
    }
    public void EndNoNoSkill()
    {
        m_Buff.Remove(DEFINE.SKILL_EFFECT.NO_NO_SKILL);
    }
    //擊退
    /// <param name="fActionTime">時間</param>
    /// <param name="fSpeed">速度</param>
    public void KickBack(float fActionTime, float fSpeed)
    {
        // Replaces any pending start, so a second KickBack or KickFly before the first fires wins.
        // Its conditions are checked when it fires, not when it is scheduled.
        m_Buff[DEFINE.SKILL_EFFECT.__BUFF_START] = new SortedList<float, Action>();
        m_Buff[DEFINE.SKILL_EFFECT.__BUFF_START][fActionTime] = () =>
        {
            if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_BACK)
               && !m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_KICK)
               && !m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_FLY)
               && !m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_STATE))
            {
                m_Buff[DEFINE.SKILL_EFFECT.KICK_BACK] = new SortedList<float, Action>();
                // The end time float.MaxValue means CalculateBuff never ends it. kickingAction
                // calls EndKickBack when the motion is done.
                m_Buff[DEFINE.SKILL_EFFECT.KICK_BACK][float.MaxValue] = EndKickBack;
                // A left-side unit is pushed toward -x and a right-side unit toward +x.
                m_Direction = m_IsLeft ? -1 : 1;
                m_KickDuring = 0;
                m_fKickTime = Math.Abs(fSpeed / g_ACC);
                m_KickVx = m_Direction * fSpeed;
                m_KickStartX = m_Pos.x;
                m_KickEndX = m_KickStartX + (m_KickVx * m_fKickTime) - ((m_Direction * 0.5f) * g_ACC * (float)Math.Pow(m_fKickTime, 2));
                IsKickBacking = true;
                if (m_KickBackAction != null)
                { m_KickBackAction(); }
            }
        };
    }
    public void EndKickBack()
    {
        m_Buff.Remove(DEFINE.SKILL_EFFECT.KICK_BACK);
        IsKickBacking = false;
    }
    /// <param name="fActionTime">時間</param>
    /// <param name="fSpeed">速度</param>
    /// <param name="fAngle">角度</param>
    public void KickFly(float fActionTime, float fSpeed, float fAngle)
    {
        // Shares the same pending-start slot as KickBack, so the later call replaces the earlier
        // one.
        m_Buff[DEFINE.SKILL_EFFECT.__BUFF_START] = new SortedList<float, Action>();
        m_Buff[DEFINE.SKILL_EFFECT.__BUFF_START][fActionTime] = () =>
        {
            if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_FLY)
            && !m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_KICK)
            && !m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_BACK)
            && !m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_STATE))
            {
                m_Buff[DEFINE.SKILL_EFFECT.KICK_FLY] = new SortedList<float, Action>();
                m_Buff[DEFINE.SKILL_EFFECT.KICK_FLY][float.MaxValue] = () => { EndKickFly(); };
                m_Direction = m_IsLeft ? -1 : 1;
                m_KickDuring = 0;
                // Math.Cos and Math.Sin take radians, so fAngle is converted from degrees.
                m_KickVx = m_Direction * fSpeed * (float)Math.Cos(0.017453292519943295 * fAngle);
                m_KickVy = Math.Abs(fSpeed * (float)Math.Sin(0.017453292519943295 * fAngle));
                // Speed 3000 at 30 degrees gives vx about 2598 in m_Direction, vy 1500, flight
                // time 0.5 s and an end x about 1299 from the start.
                m_fKickTime = Math.Abs(m_KickVy / g_GRAVITY * 2f);

                m_KickStartX = m_Pos.x;
                m_KickStartY = m_Pos.y;

                m_KickEndX = m_KickStartX + (m_KickVx * m_fKickTime);
                m_KickEndY = m_KickStartY;

                IsKickFlying = true;
                if (m_KickFlyAction != null)
                { m_KickFlyAction(); }
            }
        };
    }
    public void EndKickFly()
    {
        m_Buff.Remove(DEFINE.SKILL_EFFECT.KICK_FLY);
        IsKickFlying = false;
    }
    //期間禁止踢飛相關,擊退,手動站立
    public void KickIdle(float fFinishTime)
    {
        // Unlike NoAttack, an active forced idle is not extended by a second call.
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.KICK_IDLE)
                 && !m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_KICK)
                 && !m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_STATE))
        {
            m_Buff[DEFINE.SKILL_EFFECT.KICK_IDLE] = new SortedList<float, Action>();
            m_Buff[DEFINE.SKILL_EFFECT.KICK_IDLE][fFinishTime] = EndKickIdle;
            UpdateBuffCount(DEFINE.BUFF_EFFECT.NO_ACTION, true, 1);
        }
    }
    public void EndKickIdle()
    {
        UpdateBuffCount(DEFINE.BUFF_EFFECT.NO_ACTION, true, -1);
        m_Buff.Remove(DEFINE.SKILL_EFFECT.KICK_IDLE);
    }
    //期間禁止位移攻擊
    public void UnAnyKick(float fFinishTime)
    {
        // While active, KickBack, KickFly and KickIdle do nothing when their start comes due.
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_KICK))
        {
            m_Buff[DEFINE.SKILL_EFFECT.UN_ANY_KICK] = new SortedList<float, Action>();
            m_Buff[DEFINE.SKILL_EFFECT.UN_ANY_KICK][fFinishTime] = EndUnAnyKick;
        }
        else
        {
            if (m_Buff[DEFINE.SKILL_EFFECT.UN_ANY_KICK].ElementAt(0).Key <= fFinishTime)
            {
                m_Buff[DEFINE.SKILL_EFFECT.UN_ANY_KICK].Clear();
                m_Buff[DEFINE.SKILL_EFFECT.UN_ANY_KICK].Add(fFinishTime, EndUnAnyKick);
            }
        }
    }
    public void EndUnAnyKick()
    {
        m_Buff.Remove(DEFINE.SKILL_EFFECT.UN_ANY_KICK);
    }
    //期間免疫各式技能影響
    public void UnAnyState(float fFinishTime)
    {
        // While active, new NoAttack, NoSkill, HP-rate, attack, defense and speed changes, kicks
        // and forced idle are ignored.
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_STATE))
        {
            m_Buff[DEFINE.SKILL_EFFECT.UN_ANY_STATE] = new SortedList<float, Action>();
            m_Buff[DEFINE.SKILL_EFFECT.UN_ANY_STATE][fFinishTime] = EndUnAnyState;
        }
        else
        {
            if (m_Buff[DEFINE.SKILL_EFFECT.UN_ANY_STATE].ElementAt(0).Key <= fFinishTime)
            {
                m_Buff[DEFINE.SKILL_EFFECT.UN_ANY_STATE].Clear();
                m_Buff[DEFINE.SKILL_EFFECT.UN_ANY_STATE].Add(fFinishTime, EndUnAnyState);
            }
        }
    }
    public void EndUnAnyState()
    {
        m_Buff.Remove(DEFINE.SKILL_EFFECT.UN_ANY_STATE);
    }
    //更進Atk效果
    //fPercent:目標現有Atk, fValue:指定點數
    public void AtkChange(float fFinishTime, float fPercent, float fValue)
    {
        if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_STATE)) { return; }
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.ATK_CHANGE))
        { m_Buff[DEFINE.SKILL_EFFECT.ATK_CHANGE] = new SortedList<float, Action>(); }

        // The amount is based on base attack only: m_fAtk 100, fPercent 0.2 and fValue 10 give
        // +30. A negative amount counts as a debuff.
        float AddValue = (m_fAtk * fPercent) + fValue;
        m_BuffAtk += AddValue;
        UpdateBuffCount(DEFINE.BUFF_EFFECT.ATK_CHANGE, AddValue < 0, 1);
        if (!m_Buff[DEFINE.SKILL_EFFECT.ATK_CHANGE].ContainsKey(fFinishTime))
        { m_Buff[DEFINE.SKILL_EFFECT.ATK_CHANGE][fFinishTime] = () => { }; }
        m_Buff[DEFINE.SKILL_EFFECT.ATK_CHANGE][fFinishTime] += () => { EndAtkChange(AddValue); };
    }
    public void EndAtkChange(float fValue)
    {
        UpdateBuffCount(DEFINE.BUFF_EFFECT.ATK_CHANGE, fValue < 0, -1);
        m_BuffAtk -= fValue;
    }
    //DefBuff
    public void DefChange(float fFinishTime, float fPercent, float fValue)
    {
        if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_STATE)) { return; }
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.DEF_CHANGE))
        { m_Buff[DEFINE.SKILL_EFFECT.DEF_CHANGE] = new SortedList<float, Action>(); }

        float AddValue = (m_fDef * fPercent) + fValue;
        m_BuffDef += AddValue;
        UpdateBuffCount(DEFINE.BUFF_EFFECT.DEF_CHANGE, AddValue < 0, 1);
        // Defense changes recompute the damage reduction right away.
        CalculateReduceInjury();
        if (!m_Buff[DEFINE.SKILL_EFFECT.DEF_CHANGE].ContainsKey(fFinishTime))
        { m_Buff[DEFINE.SKILL_EFFECT.DEF_CHANGE][fFinishTime] = () => { }; }
        m_Buff[DEFINE.SKILL_EFFECT.DEF_CHANGE][fFinishTime] += () => { EndDefChange(AddValue); };
    }
    public void EndDefChange(float fValue)
    {
        UpdateBuffCount(DEFINE.BUFF_EFFECT.DEF_CHANGE, fValue < 0, -1);
        m_BuffDef -= fValue;
        CalculateReduceInjury();
    }
    //MoveSpeedBuff
    public void MoveSpeedChange(float fFinishTime, float fPercent, float fValue)
    {
        if (m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.UN_ANY_STATE)) { return; }
        if (!m_Buff.ContainsKey(DEFINE.SKILL_EFFECT.MOVE_SPEED_CHANGE))
        { m_Buff[DEFINE.SKILL_EFFECT.MOVE_SPEED_CHANGE] = new SortedList<float, Action>(); }

        float AddValue = (m_fMoveSpeed * fPercent) + fValue;
        m_BuffMoveSpeed += AddValue;
        UpdateBuffCount(DEFINE.BUFF_EFFECT.MOVE_SPEED_CHANGE, AddValue < 0, 1);
        if (!m_Buff[DEFINE.SKILL_EFFECT.MOVE_SPEED_CHANGE].ContainsKey(fFinishTime))
        { m_Buff[DEFINE.SKILL_EFFECT.MOVE_SPEED_CHANGE][fFinishTime] = () => { }; }
        m_Buff[DEFINE.SKILL_EFFECT.MOVE_SPEED_CHANGE][fFinishTime] += () => { EndMoveSpeedChange(AddValue); };

        // Speed changes take effect on the next walking tick.
        RecaculateMoveSpeed();
    }
    public void EndMoveSpeedChange(float fValue)
    {
        UpdateBuffCount(DEFINE.BUFF_EFFECT.MOVE_SPEED_CHANGE, fValue < 0, -1);
        m_BuffMoveSpeed -= fValue;
        RecaculateMoveSpeed();
    }


    //--buff
    //改變buff數量
    public void UpdateBuffCount(DEFINE.BUFF_EFFECT type, bool isDebuff, int ChangeValue)
    {
        // A missing type is created with ChangeValue itself, so a -1 first seen here starts at -1.
        if (isDebuff)
        {
            if (DeBuffCount.ContainsKey(type))
            { DeBuffCount[type] += ChangeValue; }
            else
            { DeBuffCount.Add(type, ChangeValue); }
            if (m_UpdateBuffAction != null) { m_UpdateBuffAction(type, DEFINE.BUFF_KIND.DEBUFF); }
        }
        else
        {
            if (BuffCount.ContainsKey(type))
            { BuffCount[type] += ChangeValue; }
            else
            { BuffCount.Add(type, ChangeValue); }
            if (m_UpdateBuffAction != null) { m_UpdateBuffAction(type, DEFINE.BUFF_KIND.BUFF); }
        }
    }
    public void SetBuffAction(Action<DEFINE.BUFF_EFFECT, DEFINE.BUFF_KIND> del)
    {
        // Assigning replaces any handler added earlier with +=.
        m_UpdateBuffAction = del;
    }
    //清除 buff
    public void ClearBuff()
    {
        m_BuffAtk = 0;
        m_BuffDef = 0;
        m_BuffMoveSpeed = 0;
        m_AddHpPercentBuff = 0;
        m_AddHpValueBuff = 0;
        foreach (DEFINE.ARMS e in m_ArmyTypeAttackBuff.Keys.ToArray())
        {
            m_ArmyTypeAttackBuff[e] = 0;
        }
        // Every effect is removed except the pending knockback or launch start, and end callbacks
        // are not run. The boost totals are reset directly and do not pass through the End
        // methods, so BuffCount and DeBuffCount keep their counts.
        List<KeyValuePair<DEFINE.SKILL_EFFECT, SortedList<float, Action>>> tmpList = m_Buff.ToList();
        tmpList.RemoveAll(r => r.Key != DEFINE.SKILL_EFFECT.__BUFF_START);
        m_Buff = tmpList.ToDictionary(r => r.Key, r => r.Value);
        // Derived values are recomputed from the reset boosts.
        CalculateReduceInjury();
        RecaculateMoveSpeed();
    }
    public void BuildPassiveSkill()
    {
        RecaculateMoveSpeed();
    }
    public void CreateMonster(bool bLeft, uint uXid, float fx)
    {
        // Spawns fx ahead in the direction this unit walks: x 500, fx 100 gives 600 for a
        // left-side unit and 400 for a right-side one.
        m_BattleCalculate.CreateMech(GameDataReader.XmlData<uint, GameDataReader._ENEMY_>.GetData(uXid), m_Pos.x + (m_IsLeft ? fx : -fx), bLeft, false);
    }
    public void Assembly(bool bLeft, uint uXid, float fx)
    {
        // Unlike CreateMonster, this passes this unit's y and a final true.
        m_BattleCalculate.CreateMech(GameDataReader.XmlData<uint, GameDataReader._ENEMY_>.GetData(uXid), m_Pos.x + (m_IsLeft ? fx : -fx), m_Pos.y, bLeft, false, true);
    }

    public void Assembly()
    {
        // Zero HP makes IsDead true, so later Damage and AddHp calls do nothing. Mech destroys its
        // object on m_AssemblyAction.
        m_fNowHp = 0;
        if (m_AssemblyAction != null)
        { m_AssemblyAction(); }
    }
    public void ShowDead()
    {
        // Raised by Mech's CheckDead once the unit is dead and no longer knocked back or launched.
        m_ShowDead();
    }
    public enum STATUS
    {
        MOVE,
        IDLE,
        ATTACK
    }
}
