/*
 * Defines two Skill types. One never acts or finds targets. The other is a combined attack that
 * needs live allies with listed IDs within an x range, then merges them with the caster and shows
 * a cut-in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ENUM;
using GameDataWithPlay;

/// <summary>
/// Never counts down, acts on nothing and always reports NO_TARGET.
/// </summary>
public class Empty : Skill
{
    public Empty()
    {
    }

    public override bool IsCountDown(float fNowTime)
    {
        return false;
    }

    public override void Action(MechStatus caster, List<MechStatus> targets, float fNowTime)
    {
        
    }

    public override ACTION_STATUS Action(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys, float fNowTime,int nCastNeedTargetNum = 0)
    {
        return ACTION_STATUS.NO_TARGET;
    }

    public override List<MechStatus> FindTargets(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys)
    {
        return new List<MechStatus>();
    }
}

public class Assembly : Skill
{
    private readonly float m_CastRange = 0f;
    private readonly uint uXID;
    private readonly List<uint> m_NeedIDs; 

    public Assembly(GameDataReader._ASSEMBLY_ assembly)
    {
        m_CastRange = assembly.fRange;
        m_NeedIDs = assembly.NeedIDs;
        uXID = assembly.uXID;
    }

    public override ACTION_STATUS Action(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys, float fNowTime, int nCastNeedTargetNum = 0)
    {
        // Copied so matches can be removed without changing m_NeedIDs between casts.
        var remainingNeedIDs = new List<uint>();
        foreach (var uNeedID in m_NeedIDs)
        {
            remainingNeedIDs.Add(uNeedID);
        }

        var partners = new List<MechStatus>();
        var uLv = caster.m_uLv;
        foreach (var mechStatus in friends)
        {
            if (IsInRangeFrontBack(caster, mechStatus) && remainingNeedIDs.Contains(mechStatus.m_uXID) && !mechStatus.IsDead)
            {
                // This is a running average, so partner order matters: caster level 2 with
                // partners 6 then 8 gives (2+6)/2=4, then (4+8)/2=6, not the mean of all three.
                uLv = (uLv + mechStatus.m_uLv) / 2;
                // Removes one occurrence, so an ID listed twice needs two matching allies.
                remainingNeedIDs.Remove(mechStatus.m_uXID);
                partners.Add(mechStatus);
                if (remainingNeedIDs.Count < 1)
                    break;
            }
        }

        // No unit has been modified yet when this returns.
        if (remainingNeedIDs.Count > 0)
            return ACTION_STATUS.NO_TARGET;

        foreach (var mechStatus in partners)
            mechStatus.Assembly();

        caster.Assembly();
        // The merged unit's ID is uXID plus the averaged level.
        caster.Assembly(caster.m_IsLeft, uXID + uLv, 0f);
        var assemblyCutInEff = AssemblyCutInEff.Create(GeneralWnd<BattleWnd>.g_Self.m_CutInTrasform, caster.m_uXID + caster.m_uLv, partners[0].m_uXID + partners[0].m_uLv, uXID + uLv);
        assemblyCutInEff.ObjShow(true);

        return ACTION_STATUS.CAST;
    }

    private bool IsInRangeFrontBack(MechStatus caster, MechStatus target)
    {
        // Only x distance counts, and the range is inclusive.
        return BtV3.DistanceX(caster.m_Pos, target.m_Pos) <= m_CastRange;
    }
}
