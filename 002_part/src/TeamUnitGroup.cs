/*
 * Builds the three TeamUnit seats of one team, lays them out left, centre and right, and saves the
 * team when destroyed. SetData creates a unit per seat index from the DB_TEAM_DATA arrays and
 * wires each to a click handler. A click slides the chosen unit to the selection spot and pushes
 * the others off screen. When that slide ends, the handler raises m_ShowEquip and installs a
 * return-button callback that slides everything back and rescores the team. Ini stores the
 * instance in the static g_self so TeamUnit and other code can reach it. DestroySelf copies the
 * units' current UIDs into a C2B_SetTeam request, checks it locally and sends it only if the check
 * succeeds.
 */
using SYRIVO.Network.Protocols;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamUnitGroup : GeneralObj {

    #region Private Property

    /// <summary>
    /// Local x offsets in the group's space. The three visible slots are 275 apart, the off-screen
    /// spots sit at plus and minus 650, and the selection spot is at -179.
    /// </summary>
    static private readonly Vector3 m_LeftPos = new Vector3(-275, 0, 0);
    static private readonly Vector3 m_CenterPos = new Vector3(0, 0, 0);
    static private readonly Vector3 m_RightPos = new Vector3(275, 0, 0);
    static private Vector3 m_RightOutPos = new Vector3(650, 0, 0);
    static private Vector3 m_LeftOutPos = new Vector3(-650, 0, 0);
    static private Vector3 m_SelectTargetPos = new Vector3(-179,0,0);

    /// <summary>
    /// The m_ team unit col.
    /// </summary>
    private Dictionary<int, TeamUnit> m_TeamUnitCol = new Dictionary<int, TeamUnit>();
    /// <summary>
    /// Duration in seconds of every slide in the click and return animations.
    /// </summary>
    private float m_fMoveToSelectPosTime = 0.2f;

    #endregion

    #region Public Property
	
	/// <summary>
	/// Written by TeamUnit.RefreshSoldier and by the click and return handlers. Returning from the
	/// centre seat sets it to -1.
	/// </summary>
	private long CurrentSoldierlUID;
	
	/// <summary>
    /// The g_self.
    /// </summary>
    public static TeamUnitGroup g_self;

    /// <summary>
    /// The m_ show equip.
    /// </summary>
    public event Action<TeamUnit> m_ShowEquip;

    /// <summary>
    /// Kept from SetData so DestroySelf can reuse its lUID and cTeamID, which means SetData has to
    /// run before DestroySelf.
    /// </summary>
    private DB_TEAM_DATA m_TeamData;

    /// <summary>
    /// Sent as bBeginer in the save request. Only SetBeginer turns it on.
    /// </summary>
    private bool m_Beginer = false;

    #endregion

    #region Public Method

    /// <summary>
    /// Sets the beginer.
    /// </summary>
    public void SetBeginer()
    {
        m_Beginer = true;
    }

    /// <summary>
    /// Gets the current soldier U.
    /// </summary>
    /// <returns>The current soldier U.</returns>
    public long GetCurrentSoldierUID()
    {
        return CurrentSoldierlUID;
    }

    /// <summary>
    /// Sets the current soldier U.
    /// </summary>
    /// <param name="lUID">Uid.</param>
    public void SetCurrentSoldierUID(long lUID)
    {
        CurrentSoldierlUID = lUID;
    }

    /// <summary>
    /// Destroys the self.
    /// </summary>
    public override void DestroySelf()
    {
        // Starts from a fresh record, not m_TeamData. Only the account id, team UID and team id
        // are copied, and every per-seat id comes from the live units at index seat key 0 to 2.
        DB_TEAM_DATA team = new DB_TEAM_DATA();
        team.lAid = GData.g_PlayerData.m_AccountData.lAID;
        team.lUID = m_TeamData.lUID;
        team.cTeamID = m_TeamData.cTeamID;
        foreach (var iter in m_TeamUnitCol)
        {
            team.lSoldierID[iter.Key] = iter.Value.SoldierUID;
            team.lAFSID[iter.Key] = iter.Value.AFSUID;
            team.lSystemID[iter.Key] = iter.Value.SystemUID;
            team.lEngineID[iter.Key] = iter.Value.EngineUID;
            team.lWeaponID[iter.Key] = iter.Value.WeaponUID;
            team.lArmorID[iter.Key] = iter.Value.ArmorUID;
        }

        C2B_SetTeam req = new C2B_SetTeam();
        req.team = team;
        req.bBeginer = m_Beginer;
        // On success the request is sent. Any other result except STRING_NONGAMETOOHIGH is shown
        // as a note, and that one result is dropped silently. base.DestroySelf runs in every case,
        // so the view closes even when the save is rejected.
        DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, req);
		if(result == DEFINE.RESULT.RESULT_Success)
        {
            TalvoviaTool.Send(req);
        }
		else if(result != DEFINE.RESULT.STRING_NONGAMETOOHIGH)
		{
            TalvoviaTool.SendNote(result);
        }

        ZHJTest.Log(result);
        base.DestroySelf();
    }

    /// <summary>
    /// Ini this instance.
    /// </summary>
    protected override void Ini()
    {
        base.Ini();
        // Registers this instance as the shared group, replacing any earlier one.
        g_self = this;
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="team">Team.</param>
    public void SetData(DB_TEAM_DATA team)
    {
        m_TeamData = team;

        m_TeamUnitCol.Clear();
        // seat maps layout order to seat index: left shows seat 2, centre shows seat 0 and right
        // shows seat 1. Each unit's arms is its seat index plus one, so seat 0 gets arms value 1.
        // The handler and position arrays follow layout order, so seat 2 gets ClickLeft and
        // m_LeftPos.
        int[] seat = new int[] { 2, 0, 1 };
        Action<TeamUnit>[] action = new Action<TeamUnit>[] { ClickLeft, ClickCenter, ClickRight };
        Vector3[] pos = new Vector3[] { m_LeftPos, m_CenterPos, m_RightPos };
        for (int i = 0; i < seat.Length; i++)
        {
            int index = seat[i];
            var teamunit = GeneralObj.CreateObj<TeamUnit>(this.transform, ObjectReferences.g_TeamUnit);
            teamunit.SetData((DEFINE.ARMS)(index + 1), team.lSoldierID[index], team.lAFSID[index], team.lSystemID[index], team.lEngineID[index], team.lWeaponID[index], team.lArmorID[index]);
            teamunit.transform.localPosition = pos[i];
            teamunit.ObjShow(true);
            teamunit.AddListener(action[i]);
            // Units are stored by seat index, not loop position, which is why the handlers address
            // the left unit as m_TeamUnitCol[2].
            m_TeamUnitCol[index] = teamunit;
        }
        // The score is pushed to EquipWnd only after all three units exist, because GetEquipScore
        // reads every stored unit.
        GeneralWnd<EquipWnd>.g_Self.SetCurrentScore(GetEquipScore());
    }

    /// <summary>
    /// Gets the equip score.
    /// </summary>
    /// <returns>The equip score.</returns>
    public int GetEquipScore()
    {
        int[] arr = DEFINE.ALL_DEFINE.EQUIP_RANK_SOCRE_OF_SOILDER_RANK_LV;
        long[] AFS = new long[3];
        long[] Weapon = new long[3];
        long[] Engine = new long[3];
        long[] Armor = new long[3];
        long[] SystemUIDs = new long[3];
        long[] Soldier = new long[3];
        // The keys are copied so each unit fills the same position in six parallel arrays, in
        // dictionary enumeration order. The arrays hold three entries, matching the three seats
        // SetData creates.
        List<int> seat = new List<int>(this.m_TeamUnitCol.Keys);
        for (int i = 0; i < seat.Count; i++)
        {
            AFS[i] = m_TeamUnitCol[seat[i]].AFSUID;
            Weapon[i] = m_TeamUnitCol[seat[i]].WeaponUID;
            Engine[i] = m_TeamUnitCol[seat[i]].EngineUID;
            Armor[i] = m_TeamUnitCol[seat[i]].ArmorUID;
            SystemUIDs[i] = m_TeamUnitCol[seat[i]].SystemUID;
            Soldier[i] = m_TeamUnitCol[seat[i]].SoldierUID;
        }
        return GData.g_PlayerData.GetEquipRankScore(AFS, Weapon, Engine, Armor, SystemUIDs, Soldier);
    }

    /// <summary>
    /// Checks all team unit red point.
    /// </summary>
    public void CheckAllTeamUnitRedPoint()
    {
        // Refreshes the group badge on every unit, for example after the best-equipment table
        // changes.
        foreach (var item in m_TeamUnitCol.Values)
        {
            item.CheckRedPoint_TeamUnit();
        }
    }

    /// <summary>
    /// Gets the using equip.
    /// </summary>
    /// <returns>The using equip.</returns>
    public List<long> GetUsingEquip()
    {
        // Collects five UIDs per seat, for seats 0, 1 and 2 in the order system, engine, armor,
        // AFS, weapon, giving 15 entries. seat[nSeat] equals nSeat because seat holds 0, 1 and 2.
        // The lookups go through the static g_self rather than this.
        int[] seat = new int[] { 0, 1, 2 };
        List<long> equipUIDs = new List<long>();
        foreach (var nSeat in seat)
        {
            equipUIDs.Add(g_self.GetTeamUnitCol(seat[nSeat]).SystemUID);
            equipUIDs.Add(g_self.GetTeamUnitCol(seat[nSeat]).EngineUID);
            equipUIDs.Add(g_self.GetTeamUnitCol(seat[nSeat]).ArmorUID);
            equipUIDs.Add(g_self.GetTeamUnitCol(seat[nSeat]).AFSUID);
            equipUIDs.Add(g_self.GetTeamUnitCol(seat[nSeat]).WeaponUID);
        }
        return equipUIDs;

    }

    /// <summary>
    /// Clicks the left.
    /// </summary>
    /// <param name="teamUnit">Team unit.</param>
    private void ClickLeft(TeamUnit teamUnit)
    {
        // A unit that is already open ignores the click, so repeated taps during the slide do not
        // restart it.
        if (teamUnit.m_IsSelect == true)
            return;
        //读取该还有军团设置的最优机甲
        teamUnit.m_RedPointTeamUnit.SetActive(GeneralWnd<EquipWnd>.g_Self.CheckAFSRedPoint(teamUnit.AFSUID, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int)teamUnit.Arms][(int)DEFINE.SEAT_TYPE.AFS]));
        teamUnit.m_RedPointTeamUnitGroup.SetActive(false);
        GeneralWnd<AudioManager>.g_Self.PlaySound("speed");
        teamUnit.m_IsSelect = true;
		SetCurrentSoldierUID(teamUnit.SoldierUID);
        GeneralWnd<EquipWnd>.g_Self.HideScore();
        m_TeamUnitCol[2].NameDown();
        // The left unit, seat 2, slides to the selection spot. Only when that tween completes are
        // the return callback installed and m_ShowEquip raised.
        m_TeamUnitCol[2].m_Tween.SetByTime(m_LeftPos, m_SelectTargetPos, m_fMoveToSelectPosTime, delegate()
        {
            // On return, the score is recomputed and shown and the units slide back to their
            // slots. Each unit's m_IsSelect is cleared when its own tween finishes. SetEquipWnd is
            // closed and the callback removes itself from the return button, so a second press has
            // no effect here.
            GeneralWnd<ReturnBtn>.g_Self.onReturn = delegate()
            {
                GeneralWnd<EquipWnd>.g_Self.SetCurrentScore(GetEquipScore());
                GeneralWnd<EquipWnd>.g_Self.ShowScore();
                m_TeamUnitCol[2].NameUp();
                SetCurrentSoldierUID(teamUnit.SoldierUID);
                GeneralWnd<AudioManager>.g_Self.PlaySound("speed");
                m_TeamUnitCol[2].m_Tween.SetByTime(m_SelectTargetPos, m_LeftPos, m_fMoveToSelectPosTime, delegate()
                {
                    m_TeamUnitCol[2].m_IsSelect = false;
                });
                m_TeamUnitCol[0].m_Tween.SetByTime(m_RightOutPos, m_CenterPos, m_fMoveToSelectPosTime, delegate()
                {
                    m_TeamUnitCol[0].m_IsSelect = false;
                });
                m_TeamUnitCol[1].m_Tween.SetByTime(m_RightOutPos, m_RightPos, m_fMoveToSelectPosTime, delegate()
                {
                    m_TeamUnitCol[1].m_IsSelect = false;
                });
                
                GeneralWnd<SetEquipWnd>.DestroyWnd();
                GeneralWnd<ReturnBtn>.g_Self.onReturn = null;
                teamUnit.CheckRedPoint_TeamUnit();
                GetEquipRankScore();
            };
            if (null != m_ShowEquip)
            {
                m_ShowEquip(teamUnit);
            }
        });
        // Seats 0 and 1 leave to the right while the selected unit moves, and they come back from
        // the right on return.
        m_TeamUnitCol[0].m_Tween.SetByTime(m_CenterPos, m_RightOutPos, m_fMoveToSelectPosTime);
        m_TeamUnitCol[1].m_Tween.SetByTime(m_RightPos, m_RightOutPos, m_fMoveToSelectPosTime);
    }

    /// <summary>
    /// Clicks the center.
    /// </summary>
    /// <param name="teamUnit">Team unit.</param>
    private void ClickCenter(TeamUnit teamUnit)
    {
        if (teamUnit.m_IsSelect == true)
            return;
        //读取该还有军团设置的最优机甲
        teamUnit.m_RedPointTeamUnit.SetActive(GeneralWnd<EquipWnd>.g_Self.CheckAFSRedPoint(teamUnit.AFSUID, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int)teamUnit.Arms][(int)DEFINE.SEAT_TYPE.AFS]));
        teamUnit.m_RedPointTeamUnitGroup.SetActive(false);
        GeneralWnd<AudioManager>.g_Self.PlaySound("speed");
        teamUnit.m_IsSelect = true;
		SetCurrentSoldierUID(teamUnit.SoldierUID);
        GeneralWnd<EquipWnd>.g_Self.HideScore();
        m_TeamUnitCol[0].NameDown();
        // Same sequence as ClickLeft with seat 0 selected. Its neighbours leave in opposite
        // directions, seat 2 to the left and seat 1 to the right, and return from those sides.
        m_TeamUnitCol[0].m_Tween.SetByTime(m_CenterPos, m_SelectTargetPos, m_fMoveToSelectPosTime, delegate()
        {
            GeneralWnd<ReturnBtn>.g_Self.onReturn = delegate()
            {
                GeneralWnd<EquipWnd>.g_Self.SetCurrentScore(GetEquipScore());
                GeneralWnd<EquipWnd>.g_Self.ShowScore();
                m_TeamUnitCol[0].NameUp();
                // Returning from the centre clears the current soldier to -1. The other two return
                // paths set it to the clicked unit's soldier instead.
                SetCurrentSoldierUID(-1);
                GeneralWnd<AudioManager>.g_Self.PlaySound("speed");
                m_TeamUnitCol[2].m_Tween.SetByTime(m_LeftOutPos, m_LeftPos, m_fMoveToSelectPosTime, delegate()
                {
                    m_TeamUnitCol[2].m_IsSelect = false;
                });
                m_TeamUnitCol[0].m_Tween.SetByTime(m_SelectTargetPos, m_CenterPos, m_fMoveToSelectPosTime, delegate()
                {
                    m_TeamUnitCol[0].m_IsSelect = false;
                });
                m_TeamUnitCol[1].m_Tween.SetByTime(m_RightOutPos, m_RightPos, m_fMoveToSelectPosTime, delegate()
                {
                    m_TeamUnitCol[1].m_IsSelect = false;
                });
           
                GeneralWnd<SetEquipWnd>.DestroyWnd();
                GeneralWnd<ReturnBtn>.g_Self.onReturn = null;
                teamUnit.CheckRedPoint_TeamUnit();
                GetEquipRankScore();
            };
            if (null != m_ShowEquip)
            {
                m_ShowEquip(teamUnit);
            }
        });
        m_TeamUnitCol[2].m_Tween.SetByTime(m_LeftPos, m_LeftOutPos, m_fMoveToSelectPosTime);
        m_TeamUnitCol[1].m_Tween.SetByTime(m_RightPos, m_RightOutPos, m_fMoveToSelectPosTime);
    }

    /// <summary>
    /// Clicks the right.
    /// </summary>
    /// <param name="teamUnit">Team unit.</param>
    private void ClickRight(TeamUnit teamUnit)
    {
        if (teamUnit.m_IsSelect == true)
            return;
        //读取该还有军团设置的最优机甲
        teamUnit.m_RedPointTeamUnit.SetActive(GeneralWnd<EquipWnd>.g_Self.CheckAFSRedPoint(teamUnit.AFSUID, GeneralWnd<EquipWnd>.g_Self.BestEquips[(int)teamUnit.Arms][(int)DEFINE.SEAT_TYPE.AFS]));
        teamUnit.m_RedPointTeamUnitGroup.SetActive(false);
        GeneralWnd<AudioManager>.g_Self.PlaySound("speed");
        teamUnit.m_IsSelect = true;
		// Writes the field directly, which has the same effect as SetCurrentSoldierUID.
		CurrentSoldierlUID = teamUnit.SoldierUID;
        GeneralWnd<EquipWnd>.g_Self.HideScore();
        m_TeamUnitCol[1].NameDown();
        m_TeamUnitCol[1].m_Tween.SetByTime(m_RightPos, m_SelectTargetPos, m_fMoveToSelectPosTime, delegate()
        {
            GeneralWnd<ReturnBtn>.g_Self.onReturn = delegate()
            {
                GeneralWnd<EquipWnd>.g_Self.SetCurrentScore(GetEquipScore());
                GeneralWnd<EquipWnd>.g_Self.ShowScore();
                m_TeamUnitCol[1].NameUp();
                SetCurrentSoldierUID(teamUnit.SoldierUID);
                GeneralWnd<AudioManager>.g_Self.PlaySound("speed");
                m_TeamUnitCol[2].m_Tween.SetByTime(m_LeftOutPos, m_LeftPos, m_fMoveToSelectPosTime, delegate()
                {
                    m_TeamUnitCol[2].m_IsSelect = false;
                });
                m_TeamUnitCol[0].m_Tween.SetByTime(m_LeftOutPos, m_CenterPos, m_fMoveToSelectPosTime, delegate()
                {
                    m_TeamUnitCol[0].m_IsSelect = false;
                });
                m_TeamUnitCol[1].m_Tween.SetByTime(m_SelectTargetPos, m_RightPos, m_fMoveToSelectPosTime, delegate()
                {
                    m_TeamUnitCol[1].m_IsSelect = false;
                });
                
                GeneralWnd<SetEquipWnd>.DestroyWnd();
                GeneralWnd<ReturnBtn>.g_Self.onReturn = null;
                teamUnit.CheckRedPoint_TeamUnit();
                GetEquipRankScore();
            };
            if (null != m_ShowEquip)
            {
                m_ShowEquip(teamUnit);
            }
        });
        // Both other seats leave to the left, so on return they come back from the left off-screen
        // spot.
        m_TeamUnitCol[0].m_Tween.SetByTime(m_CenterPos, m_LeftOutPos, m_fMoveToSelectPosTime);
        m_TeamUnitCol[2].m_Tween.SetByTime(m_LeftPos, m_LeftOutPos, m_fMoveToSelectPosTime);
    }

    /// <summary>
    /// Gets the team unit col.
    /// </summary>
    /// <returns>The team unit col.</returns>
    /// <param name="num">Number.</param>
    public TeamUnit GetTeamUnitCol(int num)
    {
        // Looks up by seat index. The Dictionary indexer throws KeyNotFoundException for a seat
        // that SetData did not create.
        return this.m_TeamUnitCol[num];
    }

    public Dictionary<int, TeamUnit> GetAllTeamUnitCol()
    {
        // Returns the live dictionary itself, so changes a caller makes affect the group.
        return this.m_TeamUnitCol;
    }

    /// <summary>
    /// Gets the equip rank score.
    /// </summary>
    /// <returns>The equip rank score.</returns>
    public int GetEquipRankScore()
    {
        // Weighted sum over all units: AFS level times 10, weapon times 5, engine, armor and
        // system times 3 each, plus the soldier score. For example, AFS level 4, weapon 2, the
        // other three at 1 and soldier score 20 give 40 + 10 + 3 + 3 + 3 + 20 = 79.
        int _Score = 0;
        foreach (TeamUnit teamUnit in m_TeamUnitCol.Values)
        {
            _Score += EquipWnd.GetEquipLV(teamUnit.AFSUID) * 10;
            _Score += EquipWnd.GetEquipLV(teamUnit.WeaponUID) * 5;
            _Score += EquipWnd.GetEquipLV(teamUnit.EngineUID) * 3;
            _Score += EquipWnd.GetEquipLV(teamUnit.ArmorUID) * 3;
            _Score += EquipWnd.GetEquipLV(teamUnit.SystemUID) * 3;
            _Score += EquipWnd.GetSoldierScore(GData.g_PlayerData.GetSoldier(teamUnit.SoldierUID));
        }
        return _Score;
    }

    #endregion
}
