/*
 * Defines a plain x/y/z position, a boss unit, and a soldier unit with a player-triggered skill,
 * both built on MechStatus. A boss stays idle until provoked, then triggers a talk and a cut-in.
 * AFS queues its soldier skill for MechStatus.Action to cast.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public struct BtV3
{
	public float x,y,z;
	public static float DistanceX(BtV3 a, BtV3 b)
	{
		// Only x counts, so (100,0,0) and (40,50,9) are 60 apart.
		return System.Math.Abs(a.x-b.x);
	}
}


public class Boss : MechStatus
{
	bool m_bStartAction = false;

	public Boss(GameDataReader._SPINE_ spine, GameDataReader._ENEMY_ unitData, BattleCalculate battleCalculate, bool isLeft , DEFINE.TERRAIN terrain, float fX, float fY, Dictionary<DEFINE.TECH_TYPE, float> tech , bool isAssembly) : base(spine, unitData, battleCalculate, isLeft, terrain, fX, fY, tech, isAssembly)
	{

	}

	public override void Action(List<MechStatus> friendly, List<MechStatus> enemy , float fNowTime)
	{
		if(m_bStartAction)
		{
			base.Action(friendly, enemy , fNowTime);
		}
		else
		{
			// A boss stays idle until its attack skill finds a target or it has lost HP. That
			// first tick only sets the flag and asks for the boss talk, whose callback shows the
			// cut-in, and actions start on the next tick.
			if(m_AttackSkill.FindTargets(this, friendly, enemy).Count() > 0 || GetHp < GetMaxHp )
			{
				m_bStartAction = true;

				if(GeneralWnd<BattleWnd>.g_Self!=null)
				{
					System.Action u = delegate() {
						BossCutInEff boss = BossCutInEff.Create(GeneralWnd<BattleWnd>.g_Self.m_CutInTrasform);
						boss.ObjShow(true);
					};
					GeneralWnd<BattleWnd>.g_Self.CheckTalk(DEFINE.BATTLE_TALK.BOSS, u);
				}
			}
		}
	}
}
	
public class AFS : MechStatus
{
	public AFS(SoldierCalculate soldierCalculate, BattleCalculate battleCalculate, bool isLeft, float fX, float fY) 
		: base(soldierCalculate, battleCalculate, isLeft, fX, fY)
	{
	}
	public override void TryCastSoldierSkill()
	{
		// The request is dropped unless the cooldown is over and no cast is already queued. Action
		// casts it later.
		if(m_bIsSoldierSkillCouldBeCast == false)
			return;
		if(m_bCastSoldierSkill == true)
			return;

		CastSoldierSkill();
		
		m_bCastSoldierSkill = true;
	}
}
