/*
 * Runs a seeded, fixed-step battle between a left side (the starting AFS units plus units bought
 * from five slots) and a right side (stage enemies). Update collects frame time and runs at most
 * one 0.04-second tick per call. A tick spends and refills the Go resource, moves assembled mechs
 * into play, applies buffs and spawns scheduled enemies. The right side then acts, followed by the
 * left, with lose, win and time-out checks between the steps. New mechs wait in a queue keyed by
 * their assembly-finish time. EnemyCreateData and UnitCreateData reach back into the battle
 * through events for time, Go, spending and creation. IniData must run after the constructor and
 * before Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BT;
using DEFINE;
using GameDataReader;

public class BattleCalculate
{
    public enum BATTLE_ACTION { CREATE_MECH, CAST_SKILL, LV_UP_GO }

    /// <summary>
    /// Each tick adds exactly this much to m_Battletime, whatever the frame's delta, so the
    /// simulated step does not depend on frame rate.
    /// </summary>
    public const float fixedDeltaTime = 0.04f;
    private const int m_GOMaxLv = 6;
    /// <summary>
    /// Go per level: max Go is level × 1200 plus the max buff, and levelling up costs four fifths
    /// of level × 1200.
    /// </summary>
    private const float m_GOValue = 1200;

    public float m_fMinX;
    public float m_fMaxX;
    public float m_Battletime;
    public float m_TimeSpeed;
    public int m_nFrame;

    /// <summary>
    /// Real time handed to Update while not paused. A tick runs whenever battle time has not yet
    /// passed it.
    /// </summary>
    float m_fNextRoundTime = 0;
    float m_fNextGCTime = 0;
    float m_BattleEndTime;
    /// <summary>
    /// Units currently in play. AddStatus fills these lists once assembly time is reached, and
    /// MechAction drops the dead from them.
    /// </summary>
    readonly List<MechStatus> m_RightStatus = new List<MechStatus>();
    readonly List<MechStatus> m_LeftStatus = new List<MechStatus>();
    List<EnemyCreateData> m_EnemyCreateDatas = new List<EnemyCreateData>();
    List<UnitCreateData> m_UnitCreateDatas = new List<UnitCreateData>();
    /// <summary>
    /// Mechs still assembling, keyed by the battle time at which they enter play. The ascending key
    /// order lets AddStatus stop at the first future key. Mechs with exactly equal float times
    /// share one list.
    /// </summary>
    readonly SortedList<float, List<MechStatus>> m_TempStatus = new SortedList<float, List<MechStatus>>();
    /// <summary>
    /// Starting left units, assigned in IniData and used by GetMechPosX as the anchor for new unit
    /// positions.
    /// </summary>
    List<MechStatus> AFSCol = new List<MechStatus>();

    /// <summary>
    /// Tech bonuses per side, holding ATK, DEF and HP. The right side stays at zero, and the left
    /// side is copied from the constructor argument.
    /// </summary>
    Dictionary<TECH_TYPE, float> m_RightTech;
    Dictionary<TECH_TYPE, float> m_LeftTech;

    /// <summary>
    /// Go state: level (starts at 1), cap, cap buff, current amount, gain per tick and gain buff.
    /// </summary>
    float m_fGoLv = 1;
    float m_fMaxGo = 0;
    float m_fMaxGoBuff = 0;
    float m_fGo = 0;
    float m_fAddGo = 0;
    float m_fAddGoBuff = 0;

    private bool m_IsAuto = false;
    private bool m_IsPause;
    private bool m_IsBattleFinish;

    GameDataReader._STAGE_ m_StageData;

    WinWinLoseCondition m_WinWinLoseCondition;

    /// <summary>
    /// When false, the win, lose and time-out checks in Update never fire, so the battle keeps
    /// ticking.
    /// </summary>
    bool m_bCheckIsFinishBattle;

    /// <summary>
    /// The single seeded generator shared by AFS and enemy Y placement and by the enemy-table
    /// picks. The order of draws therefore decides every random outcome.
    /// </summary>
    public readonly System.Random m_Random = null;

    public BattleCalculate(uint uStageID, int nSeedA, int nSeedB, bool CheckIsFinishBattle, Dictionary<DEFINE.TECH_TYPE, float> leftTech)
    {
        m_RightTech = new Dictionary<TECH_TYPE, float> { { TECH_TYPE.ATK, 0 }, { TECH_TYPE.DEF, 0 }, { TECH_TYPE.HP, 0 } };
        m_LeftTech = new Dictionary<TECH_TYPE, float> { { TECH_TYPE.ATK, 0 }, { TECH_TYPE.DEF, 0 }, { TECH_TYPE.HP, 0 } };

        m_IsAuto = false;
        m_Random = new BTRandom(nSeedA, nSeedB);
        m_StageData = GameDataReader.XmlData<uint, GameDataReader._STAGE_>.GetData(uStageID);
        m_bCheckIsFinishBattle = CheckIsFinishBattle;

        // The keys are copied first so that writing values while looping does not disturb the key
        // enumeration. leftTech must contain all three keys, or the indexer throws.
        foreach (var eTech in m_LeftTech.Keys.ToArray())
        {
            m_LeftTech[eTech] = leftTech[eTech];
        }
    }

    /// <summary>
    /// Resets the per-battle state and builds the stage. The order matters: the range must exist
    /// before enemies spawn at m_fMaxX, and max Go must be computed before WhenTimeScaleChange
    /// derives the gain rate from it.
    /// </summary>
    public void IniData(uint[] ids, List<SoldierCalculate> soldierCalculates, float fCDBuff, float fBaseGo, float fMaxGo, float fAddGo)
    {
        m_TimeSpeed = 1;
        m_Battletime = 0;
        m_fGoLv = 1;
        m_fMaxGo = 0;
        m_fMaxGoBuff = fMaxGo;
        m_fGo = fBaseGo;
        m_fAddGoBuff = fAddGo;
        m_fAddGo = 0;
        m_nFrame = 0;

        IniRange();
        IniEnemyCreateDatas();

        List<MechStatus> left = CreateDefaultAFS(soldierCalculates);
        List<MechStatus> right = CreateDefaultEnemy();

        CalculateMaxGo();
        IniBattleTime();
        IniUnits(ids, fCDBuff);
        SetWinLoseFunc(left, right);

        AFSCol = left;

        WhenTimeScaleChange();

        m_IsPreLvUpGo = false;
    }

    /// <summary>
    /// Base keeps references to the two lists it is given, not to the live side lists. Win
    /// therefore means the boss (the only mech CreateDefaultEnemy returns) is dead, and lose means
    /// every starting AFS is dead.
    /// </summary>
    private void SetWinLoseFunc(List<MechStatus> left, List<MechStatus> right)
    {
        m_WinWinLoseCondition = new Base(left, right);
    }

    /// <summary>
    /// Returns the X of the first living starting unit, preferring INDIRECT_FIRE1, then
    /// DIRECT_FIRE, then MANEUVER. It falls back to the left edge when none qualify.
    /// </summary>
    private float GetMechPosX()
    {
        MechStatus mechStatus = AFSCol.Find(r => r.m_eArms == ARMS.INDIRECT_FIRE1 && !r.IsDead);

        if (mechStatus == null)
        {
            mechStatus = AFSCol.Find(r => r.m_eArms == ARMS.DIRECT_FIRE && !r.IsDead);

            if (mechStatus == null)
                mechStatus = AFSCol.Find(r => r.m_eArms == ARMS.MANEUVER && !r.IsDead);

            if (mechStatus == null)
                return m_fMinX;
        }
        return mechStatus.m_Pos.x;
    }

    public float GetGOValue() { return m_GOValue; }
    public event Action<float, float> m_UpdateGoEvent;
    public event Action<float, float> m_UpdateMaxGoEvent;
    private void CalculateMaxGo()
    {
        // Example: at level 2 with a max buff of 300, the cap is 2 × 1200 + 300 = 2700.
        m_fMaxGo = (m_fGoLv * m_GOValue) + m_fMaxGoBuff;
        if (m_UpdateMaxGoEvent != null)
            m_UpdateMaxGoEvent(m_fGoLv, m_fMaxGo);
    }

    public event Action m_GCEvent;
    public event Action<float> m_CountDownEvent;
    private void IniBattleTime()
    {
        m_BattleEndTime = m_StageData.fBattleTime;
    }
    private void IniUnits(uint[] ids, float fCDBuff)
    {

        // Always builds five slots. Positions past the end of ids get a null enemy and become
        // empty slots that every UnitCreateData method ignores.
        for (int i = 0; i < 5; i++)
        {
            _ENEMY_ enemy = null;

            if (i < ids.Length)
            {
                enemy = GameDataReader.XmlData<uint, GameDataReader._ENEMY_>.GetData(ids[i]);
            }

            UnitCreateData unitCreateData = new UnitCreateData(enemy, fCDBuff);
            // Wires the slot to this battle, so the slot can read time and Go and can ask for
            // spending and creation.
            unitCreateData.m_CreateUnitEvent += CreateUnit;
            unitCreateData.m_PreCreateEvent += PreCreateUnit;
            unitCreateData.m_GetBattleGo += GetBattleGo;
            unitCreateData.m_GetBattleTime += GetBattleTime;
            m_UnitCreateDatas.Add(unitCreateData);
            if (m_IniUnitEvent != null)
                m_IniUnitEvent(unitCreateData);
        }
    }

    private float GetBattleTime()
    {
        return m_Battletime;
    }

    private float GetBattleGo()
    {
        return m_fGo;
    }

    private void IniRange()
    {
        m_fMinX = 0;
        // The first background picture is 1024 wide and each further one adds 1023; for example,
        // three pictures give 2 × 1023 + 1024 = 3070.
        m_fMaxX = (m_StageData.pPics.Count - 1) * 1023 + 1024;

        if (m_IniBgEvent != null)
            m_IniBgEvent(m_StageData);
    }

    public event Action<MechStatus, GameDataReader._SPINE_, long> m_CreateMechEvent;
    public event Action<MechStatus> m_CreateDefaultAFS;
    public event Action<GameDataReader._STAGE_> m_IniBgEvent;
    public event Action<UnitCreateData> m_IniUnitEvent;
    public event Action<bool> m_PauseEvent;
    public event Action<bool> m_AutoEvent;
    public event Action<bool> m_FinishBattleEvent;
    public event Action<int, BATTLE_ACTION, long> m_RecordEvent;


    private List<MechStatus> CreateDefaultAFS(List<SoldierCalculate> soldierCalculates)
    {
        List<MechStatus> left = new List<MechStatus>();

        foreach (var soldierCalculate in soldierCalculates)
        {
            // Y is drawn from the shared generator between -144 and 8, so these draws come before
            // any later random use.
            MechStatus afsStatus = CreateMech(soldierCalculate, soldierCalculate.m_fX, (float)Utility.GetRandomInt(m_Random, -144, 8), true, true);
            left.Add(afsStatus);
            if (m_CreateDefaultAFS != null)
                m_CreateDefaultAFS(afsStatus);
        }
        return left;
    }

    public MechStatus CreateMech(SoldierCalculate soldierCalculate, float fX, float fY, bool bIsLeft, bool isAFS = false)
    {
        MechStatus status = isAFS ? new AFS(soldierCalculate, this, bIsLeft, fX, fY) : new MechStatus(soldierCalculate, this, bIsLeft, fX, fY);

        // AFS units take 2 extra seconds. Example: at battle time 10 with an assembly time of 1.5,
        // an AFS enters play at 13.5.
        float assemblyTime = m_Battletime + soldierCalculate.m_Spine.fAssemblyTime + (isAFS ? 2 : 0);

        if (!m_TempStatus.ContainsKey(assemblyTime))
            m_TempStatus.Add(assemblyTime, new List<MechStatus>());

        m_TempStatus[assemblyTime].Add(status);
        if (m_CreateMechEvent != null)
        {
            m_CreateMechEvent(status, soldierCalculate.m_Spine, soldierCalculate.m_lKey);
        }

        return status;
    }

    private List<MechStatus> CreateDefaultEnemy()
    {
        List<MechStatus> right = new List<MechStatus>();

        foreach (var monsterSet in m_StageData.monsterSets)
        {
            _ENEMY_ monster = GameDataReader.XmlData<uint, GameDataReader._ENEMY_>.GetData(monsterSet.m_uMonsterID);

            // Only the first monster set becomes the boss and is returned for the win check. The
            // others are queued but do not count toward winning.
            if (right.Count() == 0)
            {
                right.Add(CreateMech(monster, monsterSet.m_fX, monsterSet.m_fY, false, true, false));
            }
            else
            {
                CreateMech(monster, monsterSet.m_fX, monsterSet.m_fY, false, false, false);
            }

        }

        return right;
    }

    private void IniEnemyCreateDatas()
    {
        m_EnemyCreateDatas = m_StageData.monsterTableIDs.Select(tar => new EnemyCreateData(GameDataReader.XmlData<uint, _PO_>.GetData(tar), m_Random)).ToList();
    }

    public MechStatus CreateMech(_ENEMY_ enemy, float fX, float fY, bool bIsLeft, bool bIsBoss = false, bool isAssembly = false)
    {
        _SPINE_ pSpine = GameDataReader.XmlData<uint, GameDataReader._SPINE_>.GetData(enemy.uSpineID);

        var currentBattleTech = bIsLeft ? m_LeftTech : m_RightTech;

        MechStatus status = bIsBoss
            ? new Boss(pSpine, enemy, this, bIsLeft, m_StageData.eTerrain, fX, fY, currentBattleTech, isAssembly)
            : new MechStatus(pSpine, enemy, this, bIsLeft, m_StageData.eTerrain, fX, fY, currentBattleTech, isAssembly);

        // Hands the boss to the battle window's boss HP display.
        if (bIsBoss)
        {
            BattleWnd.g_Self.bossHPObj.SetBoss(status);
        }

        // Enemies use the spine assembly time with no AFS extra.
        float assemblyTime = m_Battletime + pSpine.fAssemblyTime;

        if (!m_TempStatus.ContainsKey(assemblyTime))
            m_TempStatus.Add(assemblyTime, new List<MechStatus>());

        m_TempStatus[assemblyTime].Add(status);

        if (m_CreateMechEvent != null)
        {
            m_CreateMechEvent(status, pSpine, 0);
        }

        return status;
    }

    /// <summary>
    /// Draws a random Y between -144 and 8 from the shared generator, then creates the mech as a
    /// non-assembly one.
    /// </summary>
    public MechStatus CreateMech(_ENEMY_ enemy, float fX, bool bIsLeft, bool bIsBoss = false)
    {
        return CreateMech(enemy, fX, (float)Utility.GetRandomInt(m_Random, -144, 8), bIsLeft, bIsBoss);
    }

    private void AddStatus()
    {
        // Iterates over a copy of the keys because entries are removed inside the loop. Since keys
        // ascend, the first key past the current battle time ends the scan.
        foreach (var key in m_TempStatus.Keys.ToArray())
        {
            if (key > m_Battletime)
                break;

            List<MechStatus> mechStatuss = null;
            m_TempStatus.TryGetValue(key, out mechStatuss);

            foreach (MechStatus status in mechStatuss)
            {
                if (status.m_IsLeft)
                    m_LeftStatus.Add(status);
                else
                    m_RightStatus.Add(status);
            }
            m_TempStatus.Remove(key);
        }
    }

    /// <summary>
    /// Gain rate and per-mech timing are recomputed only when the speed actually changes.
    /// </summary>
    public void ChangeTimeSpeed(float fTimeSpeed)
    {
        if (m_TimeSpeed != fTimeSpeed)
        {
            m_TimeSpeed = fTimeSpeed;
            WhenTimeScaleChange();
        }
    }

    private void WhenTimeScaleChange()
    {
        CalculateAddGo();

        foreach (MechStatus status in m_RightStatus)
        {
            status.WhenTimeScaleChange();
        }

        foreach (MechStatus status in m_LeftStatus)
        {
            status.WhenTimeScaleChange();
        }
    }

    private void CalculateAddGo()
    {
        // Base gain per second is a tenth of the level's cap without the buff. Example: level 1,
        // max buff 300, add buff 5, speed 1 gives (1500 − 300) / 10 + 5 = 125 per second, or 5 per
        // 0.04 tick.
        m_fAddGo = ((m_fMaxGo - m_fMaxGoBuff) / (10) + m_fAddGoBuff) * (fixedDeltaTime * m_TimeSpeed);
    }

    public void Pause()
    {
        m_IsPause = !m_IsPause;
        if (m_PauseEvent != null)
            m_PauseEvent(m_IsPause);
    }

    public void Auto()
    {
        m_IsAuto = !m_IsAuto;
        if (m_AutoEvent != null)
        {
            m_AutoEvent(m_IsAuto);
        }
    }

    public void Update(float fdeltaTime)
    {
        if (m_IsBattleFinish)
            return;

        // While paused, m_fNextRoundTime does not advance, so pausing delays ticks instead of
        // causing catch-up ticks later.
        if (m_IsPause)
        {
            m_fNextGCTime += fdeltaTime;
            return;
        }

        m_fNextRoundTime += fdeltaTime;
        // An if and not a loop: a frame longer than 0.04 s still runs only one tick.
        if (m_Battletime <= m_fNextRoundTime)
        {
            // In auto mode a level-up is reserved and then applied on the same tick. A manual
            // PreLvUpGo made between ticks is applied at the start of the next tick.
            if (m_IsAuto)
                PreLvUpGo();

            if (m_IsPreLvUpGo)
                LvUpGo();

            m_nFrame++;
            UpdateUnitObjs();
            UpdateGo();
            AddStatus();
            CalculateBuff();
            CreateEnemy();
            // The right side acts first, and the lose check follows immediately, so if the last
            // AFS dies here the left side does not act this tick.
            MechAction(m_RightStatus, m_LeftStatus);
            if (m_WinWinLoseCondition.IsLose() && m_bCheckIsFinishBattle)
            {
                m_FinishBattleEvent(false);
                m_IsBattleFinish = true;
                return;
            }
            MechAction(m_LeftStatus, m_RightStatus);
            if (m_WinWinLoseCondition.IsWin() && m_bCheckIsFinishBattle)
            {
                m_FinishBattleEvent(true);
                m_IsBattleFinish = true;
                return;
            }
            // Battle time advances only after both sides have acted, so every action in a tick
            // sees the same time.
            m_Battletime += fixedDeltaTime;  //战斗时间
            if (m_Battletime >= m_BattleEndTime && m_bCheckIsFinishBattle)
            {
                m_FinishBattleEvent(false);
                m_IsBattleFinish = true;
                return;
            }

            if (m_CountDownEvent != null)
                m_CountDownEvent(m_BattleEndTime - m_Battletime);
        }
    }

    /// <summary>
    /// Each table is checked once per tick. Because Get pushes its next time forward, a table
    /// spawns at most once per tick, at the right edge.
    /// </summary>
    private void CreateEnemy()
    {
        foreach (var enemyCreateData in m_EnemyCreateDatas)
        {
            if (enemyCreateData.CanGet(m_Battletime))
            {
                _ENEMY_ enemy = GameDataReader.XmlData<uint, GameDataReader._ENEMY_>.GetData(enemyCreateData.Get());
                CreateMech(enemy, m_fMaxX, false, false);
            }
        }
    }
    private void UpdateUnitObjs()
    {
        foreach (var unitCreateData in m_UnitCreateDatas)
        {
            if (unitCreateData.m_bIsEmpty) continue;
            // CreateUnit runs before the auto PreCreateUnit, so a unit reserved this tick appears
            // on the next tick.
            unitCreateData.CreateUnit();
            unitCreateData.Update();

            if (m_IsAuto)
                unitCreateData.PreCreateUnit();
        }
    }

    private void UpdateGo()
    {
        m_fGo += m_fAddGo;
        // Go is clamped to the current cap.
        if (m_fGo >= m_fMaxGo)
            m_fGo = m_fMaxGo;
        if (m_UpdateGoEvent != null)
            m_UpdateGoEvent(m_fGo, m_fMaxGo);
    }

    private void MechAction(List<MechStatus> attackers, List<MechStatus> defenders)
    {
        // Iterates over a copy because actions can create or kill mechs. kickingAction returning
        // true skips the mech's normal action for this tick.
        foreach (var attacker in attackers.ToArray())
        {
            if (attacker.kickingAction(attackers, defenders, m_Battletime))
                continue;
            if (attacker.IsDead) continue;
            attacker.Action(attackers, defenders, m_Battletime);

            if (m_IsAuto)
            {
                attacker.TryCastSoldierSkill();
            }
        }
        // Dead mechs stay listed while IsKickFlying or IsKickBacking is set and are removed on a
        // later tick.
        attackers.RemoveAll(r => r.IsDead && !r.IsKickFlying && !r.IsKickBacking);
        defenders.RemoveAll(r => r.IsDead && !r.IsKickFlying && !r.IsKickBacking);

    }

    private void CalculateBuff()
    {
        foreach (MechStatus status in m_RightStatus)
        {
            status.CalculateBuff(m_Battletime);
        }
        foreach (MechStatus status in m_LeftStatus)
        {
            status.CalculateBuff(m_Battletime);
        }
    }

    bool m_IsPreLvUpGo = false;
    public void PreLvUpGo()
    {
        if (m_IsPreLvUpGo)
            return;
        if (!PreLvUpGoCheck())
            return;

        if (m_RecordEvent != null)
            m_RecordEvent(m_nFrame, BATTLE_ACTION.LV_UP_GO, 0);

        // The cost is taken at reservation time. Example: at level 1 it costs 1200 × 0.8 = 960,
        // while the level itself rises only in LvUpGo. m_IsPreLvUpGo prevents a second reservation
        // from being charged.
        m_fGo -= m_fGoLv * m_GOValue * (4.0f / 5.0f);
        m_IsPreLvUpGo = true;
    }

    public bool PreLvUpGoCheck()
    {
        if (m_IsPause) return false;
        // The level is a float compared against 6, so no level-up is possible at level 6 or above.
        if (m_fGoLv >= m_GOMaxLv) return false;
        if (m_fGo < m_fGoLv * m_GOValue * (4.0f / 5.0f)) return false;
        return true;
    }

    /// <summary>
    /// The cap is recomputed before the gain rate because CalculateAddGo reads m_fMaxGo.
    /// </summary>
    public void LvUpGo()
    {
        m_IsPreLvUpGo = false;
        m_fGoLv++;
        CalculateMaxGo();
        CalculateAddGo();
    }
    private void PreCreateUnit(UnitCreateData unitCreateData)
    {
        if (m_RecordEvent != null)
            m_RecordEvent(m_nFrame, BATTLE_ACTION.CREATE_MECH, unitCreateData.m_UnitData.id);

        // Starts the slot cooldown from the current battle time and pays the Go cost. The unit
        // itself appears on the slot's next CreateUnit.
        unitCreateData.m_EndCDTime = m_Battletime + unitCreateData.m_CDTime;
        m_fGo -= unitCreateData.m_fNeedGo;
    }
    private void CreateUnit(UnitCreateData unitCreateData)
    {
        // A zero fPosX places the unit at the left edge. Otherwise it is offset behind the anchor;
        // for example, an anchor at 800 with fPosX 150 gives 650.
        CreateMech(unitCreateData.m_UnitData, unitCreateData.m_UnitData.fPosX == 0 ? m_fMinX : GetMechPosX() - unitCreateData.m_UnitData.fPosX, true, false);
    }

    public interface WinWinLoseCondition
    {
        bool IsWin();
        bool IsLose();
    }

    private class Base : WinWinLoseCondition
    {
        readonly List<MechStatus> m_Left;
        readonly List<MechStatus> m_Right;

        public Base(List<MechStatus> left, List<MechStatus> right)
        {
            m_Left = left;
            m_Right = right;
        }

        /// <summary>
        /// A side counts as defeated once every member of its list reports IsDead.
        /// </summary>
        public bool IsWin()
        {
            return m_Right.Count(r => !r.IsDead) == 0;
        }

        public bool IsLose()
        {
            return m_Left.Count(r => !r.IsDead) == 0;
        }
    }
}

/// <summary>
/// Spawn schedule for one enemy table. The first spawn is at the countdown and each later one a
/// countdown apart; for example, 5 gives 5, 10, 15. A zero countdown allows a spawn on every tick.
/// </summary>
public class EnemyCreateData
{
    public float m_fNextCreateTime;
    public readonly float m_fCountdownTime;

    readonly _PO_ m_Po;
    readonly System.Random m_Random;

    public EnemyCreateData(GameDataReader._PO_ po, System.Random random)
    {
        m_Po = po;
        m_fCountdownTime = po.fCountdown;
        m_fNextCreateTime = m_fCountdownTime;
        m_Random = random;
    }

    public uint Get()
    {
        // The schedule is advanced before the pick, which uses the shared battle generator.
        m_fNextCreateTime += m_fCountdownTime;
        return m_Po.GetID(m_Random);
    }

    public bool CanGet(float fTime)
    {
        return fTime >= m_fNextCreateTime;
    }
}

/// <summary>
/// One player unit slot, used in two phases: PreCreateUnit checks cooldown and Go and reserves the
/// unit, and the next CreateUnit call spawns it.
/// </summary>
public class UnitCreateData
{
    public readonly bool m_bIsEmpty;
    public float m_fNeedGo;
    public float m_CDTime;
    public float m_EndCDTime;

    public readonly GameDataReader._ENEMY_ m_UnitData = null;
    /// <summary>
    /// Set by PreCreateUnit and cleared by CreateUnit, so each reservation produces one unit.
    /// </summary>
    private bool m_IsPreCreate = false;

    public event Action<float, bool> m_Update;
    public event Action<UnitCreateData> m_CreateUnitEvent;
    public event Action<UnitCreateData> m_PreCreateEvent;
    public event Func<float> m_GetBattleTime;
    public event Func<float> m_GetBattleGo;

    public UnitCreateData(GameDataReader._ENEMY_ unitData, float fCDBuff)
    {
        m_bIsEmpty = unitData == null;
        m_UnitData = unitData;
        if (m_bIsEmpty)
            return;
        m_CDTime = unitData.nCountdown;
        // Example: a countdown of 10 with a CD buff of -20 gives 10 × 80 / 100 = 8.
        m_CDTime *= (100 + fCDBuff) / 100;
        m_fNeedGo = unitData.nCostGo;
        // Zero means the slot is usable from the first tick.
        m_EndCDTime = 0;
    }

    public void Update()
    {
        if (m_bIsEmpty)
            return;
        if (m_Update != null)
            m_Update((m_EndCDTime - m_GetBattleTime()) / m_CDTime, m_GetBattleGo() > m_fNeedGo);
    }

    public void PreCreateUnit()
    {
        if (m_bIsEmpty)
            return;
        // Refuses while the cooldown runs, when Go is below the cost, or when a reservation is
        // already pending.
        if (m_EndCDTime > m_GetBattleTime())
            return;
        if (m_fNeedGo > m_GetBattleGo())
            return;
        if (m_IsPreCreate)
            return;
        m_IsPreCreate = true;
        if (m_PreCreateEvent != null)
        {
            m_PreCreateEvent(this);
        }
    }

    public void CreateUnit()
    {
        if (m_bIsEmpty)
            return;
        if (!m_IsPreCreate)
            return;
        m_IsPreCreate = false;
        if (m_CreateUnitEvent != null)
        {
            m_CreateUnitEvent(this);
        }
    }
}
