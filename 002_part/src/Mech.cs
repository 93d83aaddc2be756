/*
 * Unity view for one battle unit. SetStatus subscribes it to a MechStatus's events, so moves,
 * attacks, hits, heals, buffs and death drive a Spine skeleton, a map marker and particle effects.
 * Update runs each frame to flash red after a hit, hide the shadow while the unit is launched,
 * start the death sequence once the unit can land, and rotate the buff icons on the battle clock.
 * When a non-death animation completes, EndEvent goes back to the move or idle loop. When D_01
 * completes, the object is destroyed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class Mech : GeneralObj {

	public SkeletonAnimation m_SkeletonAnimation;
	/// <summary>
	/// This is the skeleton slot named shadow. It is null when the asset has no such slot, and
	/// CheckFly then does nothing.
	/// </summary>
	private Slot m_Shadow;
	public Transform m_MechObj;
	private bool m_IsLeft;
	private bool m_IsAlive = true;
	public MechStatus m_MechStatus;
	private float m_MoveSpeed;
	private bool m_IsMove;
	private bool m_IsKick;
	private MapBall m_MapBall;
	private GameDataReader._SPINE_ m_Spine;
	private Transform m_MoveEffTransform;

	/// <summary>
	/// Flash state. Each segment lerps from m_From to m_To over 0.05 s, starting at m_fTime.
	/// m_nShineTimes counts the swaps still left.
	/// </summary>
	private bool m_IsShine = false;
	private int m_nShineTimes = 0;
	private float m_fTime = 0f;
	/// <summary>
	/// Set once ShowDead has been raised, so CheckDead raises it only once.
	/// </summary>
	private bool m_CheckOnce = false;
	private Color m_From = Color.white;
	private Color m_To = Color.red;
	/// <summary>
	/// Offset added to the unit's world position where damage and heal numbers appear.
	/// </summary>
	private static Vector3 g_DamageV3 = new Vector3(0f , 100f, -300f);

	protected override void Update()
	{
		base.Update();
		Shine();
		CheckFly();
		CheckDead();
		BuffIconChange();
	}
	private void CheckFly()
	{
		if(m_Shadow==null)
			return;
		
		// While launched, the shadow's alpha is 0. Only an alpha of exactly 0 is put back to 1 on
		// landing.
		if(m_MechStatus.IsKickFlying)
		{		
			m_Shadow.A = 0f;
		}
		else
		{
			if(m_Shadow.A == 0f)
				m_Shadow.A =1f;
		}
	}
	private void CheckDead()
	{
		if(!m_IsAlive)
		{
			if(m_CheckOnce) return;
			// Death waits until any launch or knockback has finished, so the death animation
			// starts where the unit lands.
			if(m_MechStatus.IsKickFlying)return;
			if(m_MechStatus.IsKickBacking)return;
			m_MechStatus.ShowDead();
			m_CheckOnce = true;
		}
	}
	private void Shine()
	{
		if(m_IsShine)
		{
			float now = Time.time;
			float delta = now - m_fTime;
			// One segment lasts 0.05 s. Color.Lerp clamps f1, so a late frame still gives the end
			// colour.
			float f1 = delta/0.05f;
			
			
			Color c = Color.Lerp(m_From, m_To , f1);
			
			if(f1 >= 1f)
			{
				
				// Starting from 2, segments run white to red, red to white, then white to red. The
				// third completion takes the count to -1, which resets the colour to white, about
				// 0.15 s in all.
				m_nShineTimes--;
				if(m_nShineTimes < 0) 
				{
					m_IsShine = false;
					m_SkeletonAnimation.Skeleton.SetColor(Color.white);
					m_From = Color.white;
					m_To = Color.red;
					return;
				}
				Color tmp = m_To;
				m_To = m_From;
				m_From = tmp;
				
				m_fTime = now;
			}
			m_SkeletonAnimation.Skeleton.SetColor(c);
		}
	}
	
	protected override void IniTransform()
	{
		transform.localPosition = Vector3.zero;
		// Left-side units are mirrored on x.
		m_MechObj.localScale = m_IsLeft?new Vector3(-1,1,1):new Vector3(1,1,1);
		transform.localEulerAngles = Vector3.zero;
	}
	
	public void UpdateBuff(DEFINE.BUFF_EFFECT type , DEFINE.BUFF_KIND kind)
	{
		// Only these seven effect types show an icon. Any other type is ignored.
		if(type != DEFINE.BUFF_EFFECT.ATTACK_UP && type != DEFINE.BUFF_EFFECT.ATTACK_DROP && type != DEFINE.BUFF_EFFECT.DEFENSE_UP && type != DEFINE.BUFF_EFFECT.DEFENSE_DROP && type != DEFINE.BUFF_EFFECT.SPEED_UP && type != DEFINE.BUFF_EFFECT.SPEED_DROP && type != DEFINE.BUFF_EFFECT.AD_DODGE_UP)
			return;

		// A kind other than the two battle-skill kinds leaves this map empty.
		Dictionary<DEFINE.BUFF_EFFECT, int> buff = new Dictionary<DEFINE.BUFF_EFFECT, int>();
		
		if(kind == DEFINE.BUFF_KIND.BUFF_BATTLE_SKILL)
		{
			buff = m_MechStatus.BuffCount;
		}
		else if(kind ==DEFINE.BUFF_KIND.DEBUFF_BATTLE_SKILL)
		{
			buff = m_MechStatus.DeBuffCount;
		}
		
		string spriteID = GetBuffSpriteID(type , kind);
		// The icon list holds each sprite id at most once. It is added while its count is non-zero
		// and removed when the count drops to zero.
		int index = m_CurrentBuffIconID.IndexOf(spriteID);
		if(buff[type] != 0)
		{		
			if(index == -1)
			{
				m_CurrentBuffIconID.Add(spriteID);
			}

			// The newest effect is shown at once, and the rotation timer restarts from zero.
			m_BuffIconChangeTime = 0;
			m_BuffIcon.LoadIcon("ResDATA/ICON/", "icon" , spriteID , true);
		}
		else
		{
			if(index != -1)
			{
				m_CurrentBuffIconID.RemoveAt(index);
			}
		}
		
		if(m_CurrentBuffIconID.Count > 0)
		{
			// The rotation base is reset to the current battle time, so BuffIconChange counts from
			// this update.
			m_UpdateBuffIconTime = m_MechStatus.m_BattleCalculate.m_Battletime;
		}
		m_BuffIcon.gameObject.SetActive(m_CurrentBuffIconID.Count>0);
	}
	public UISprite m_BuffIcon;
	private float m_BuffIconChangeTime = 0f;
	private List<string> m_CurrentBuffIconID = new List<string>();
	private int m_CurrentBuffIconID_Index = 0;
	private float m_UpdateBuffIconTime = 0f;
	public void BuffIconChange()
	{
		if(m_CurrentBuffIconID.Count <= 0)
			return;
		
		// Adds the battle time passed since the previous call, so rotation follows the battle
		// clock rather than frame time.
		m_BuffIconChangeTime += m_MechStatus.m_BattleCalculate.m_Battletime - m_UpdateBuffIconTime;
		if(m_BuffIconChangeTime >= 0.5f)
		{
			// With two icons, index 1 moves to 2 and wraps to 0.
			m_CurrentBuffIconID_Index++;
			if(m_CurrentBuffIconID_Index >= m_CurrentBuffIconID.Count)
				m_CurrentBuffIconID_Index = 0;
			
			m_BuffIconChangeTime = 0f;
			m_BuffIcon.LoadIcon("ResDATA/ICON/", "icon" , m_CurrentBuffIconID[m_CurrentBuffIconID_Index] , true);
		}
		m_UpdateBuffIconTime = m_MechStatus.m_BattleCalculate.m_Battletime;
	}
	public string GetBuffSpriteID(DEFINE.BUFF_EFFECT type, DEFINE.BUFF_KIND kind)
	{
		// Pairs without a case return string.Empty.
		string spriteID = string.Empty;
		
		if(kind == DEFINE.BUFF_KIND.BUFF_BATTLE_SKILL)
		{
			switch(type)
			{
			case DEFINE.BUFF_EFFECT.ATTACK_UP:
				spriteID = "buff003";
				break;
			case DEFINE.BUFF_EFFECT.ATTACK_DROP:
				spriteID = "buff001";
				break;
			case DEFINE.BUFF_EFFECT.DEFENSE_UP:
				spriteID = "buff007";
				break;
			case DEFINE.BUFF_EFFECT.AD_DODGE_UP:
				spriteID = "buff009";
				break;
			}
		}
		else if(kind == DEFINE.BUFF_KIND.DEBUFF_BATTLE_SKILL)
		{
			switch(type)
			{
			case DEFINE.BUFF_EFFECT.ATTACK_UP:
				spriteID = "buff004";
				break;
			case DEFINE.BUFF_EFFECT.ATTACK_DROP:
				spriteID = "buff002";
				break;
			case DEFINE.BUFF_EFFECT.DEFENSE_UP:
				spriteID = "buff008";
				break;
			case DEFINE.BUFF_EFFECT.DEFENSE_DROP:
				spriteID = "buff011";
				break;
			case DEFINE.BUFF_EFFECT.SPEED_UP:
				spriteID = "buff006";
				break;
			case DEFINE.BUFF_EFFECT.SPEED_DROP:
				spriteID = "buff005";
				break;
			case DEFINE.BUFF_EFFECT.AD_DODGE_UP:
				spriteID = "buff010";
				break;
			}
		}
		
		return spriteID;
	}

	public void SetStatus(MechStatus mechStatus, GameDataReader._SPINE_ mech , long  lSoldier)
	{
		m_IsLeft = mechStatus.m_IsLeft;
		// The map marker is created before UpdateLocalPos is attached, because that handler moves
		// it.
		m_MapBall = MapBall.Create(m_IsLeft);

		m_MechStatus = mechStatus;
		// SetBuffAction replaces any earlier buff handler instead of adding to it.
		m_MechStatus.SetBuffAction(UpdateBuff);
		mechStatus.m_MoveAction += UpdateLocalPos;
		mechStatus.m_AttackAction += Attack;
		mechStatus.m_SetIsMove += SetIsMove;
		mechStatus.m_ShowDamage += ShowDamage;
		mechStatus.m_ShowAddHp += ShowAddHp;
		mechStatus.m_SetNotAlive += SetNotAlive;

		mechStatus.m_ShowDead += () =>
		{
			// A soldier id of 0 plays no death sound.
			if(lSoldier != 0)
			{
				PlayDeadSound( GData.g_PlayerData.GetSoldier(lSoldier).uXID );
			}
			ShowDead();
		};
		mechStatus.m_AssemblyAction += DestroySelf;
		mechStatus.m_KickBackAction += KickBackAction;
		mechStatus.m_KickFlyAction += KickFlyAction;
		mechStatus.m_SkillPic += SkillPic;
		mechStatus.m_CastSkillAction += SetCast;

		// The sprite is loaded last, and it starts the show or idle animation.
		SetSprite(mech , mechStatus.m_isAssembly);
	}

	public void SkillPic(List<GameDataReader.SkillPicData> sps , BtV3 casterPos , bool bInver)
	{
		// The effect is played from the caster's position toward this unit's local position.
		ParticlePlayer.PlayEff(GeneralWnd<BattleWnd>.g_Self, GeneralWnd<BattleWnd>.g_Self.m_ParticalTransform,sps , bInver,new Vector3(casterPos.x ,	casterPos.y ,casterPos.z) , transform.localPosition);
	}
	
	private void KickBackAction()
	{
		// Knockback and launch both stop the walk, hide the move effect and play the hurt
		// animation.
		m_IsMove = false;
		m_MoveEffTransform.gameObject.SetActive(false);
		SetHurt();
	}
	public override void DestroySelf()
	{
		// The map marker is destroyed together with the unit.
		m_MapBall.DestroySelf();
		base.DestroySelf();
	}
	private void KickFlyAction()
	{
		m_IsMove = false;
		m_MoveEffTransform.gameObject.SetActive(false);
		SetHurt();
	}
	public void SetNotAlive()
	{
		m_IsAlive = false;	
	}

	private void ShowDead()
	{
		SetDead();
	}
	private void ShowDamage(float fValue ,bool isCritical, float fDelayTime)
	{
		// The flash and the number wait fDelayTime.
		Countdown.Set(gameObject, fDelayTime , delegate() {

			// A hit during a flash does not restart it.
			if(!m_IsShine)
			{
				m_nShineTimes = 2;
				m_IsShine = true;
				m_From = Color.white;
				m_To = Color.red;
				m_fTime = Time.time;
			}

			GeneralWnd<BattleWnd>.g_Self.StartCoroutine(EffectPlayer.DamageEff((int)fValue , GeneralWnd<BattleWnd>.g_Self.m_DamageTrasform, transform.position + g_DamageV3 , isCritical,m_IsLeft));
		});
	}

	private void ShowAddHp(float fValue)
	{
		GeneralWnd<BattleWnd>.g_Self.StartCoroutine(EffectPlayer.AddHp((int)fValue , GeneralWnd<BattleWnd>.g_Self.m_DamageTrasform, transform.position + g_DamageV3 , m_IsLeft));
	}

	public void SetSprite(  GameDataReader._SPINE_ mech , bool isAssembly)
	{
		m_Spine= mech;
		SetEvent();
		m_SkeletonAnimation.LoadAsset("ResDATA/MECH/" , m_Spine.pSpine);
		// The buff icon sits at the height that the spine data gives.
		m_BuffIcon.transform.localPosition= new Vector3(0,m_Spine.fBuffHeight,-1);
		m_SkeletonAnimation.loop =false;
		// An empty GameObject, placed as a sibling of the skeleton, holds the move particles. The
		// state setters switch it on and off.
		m_MoveEffTransform = new GameObject().transform;
		m_MoveEffTransform.parent = m_SkeletonAnimation.transform.parent;
		m_MoveEffTransform.localPosition = Vector3.zero;
		m_MoveEffTransform.gameObject.SetActive(true);
		m_MoveEffTransform.parent = m_SkeletonAnimation.transform.parent;
		m_Shadow = m_SkeletonAnimation.Skeleton.FindSlot("shadow");
		// Assembly units open with the show animation, and the others open with idle.
		if(isAssembly)
			this.SetShow();
		else
			this.SetIdle();
	}

	private void SetEvent()
	{
		m_SkeletonAnimation.m_Event += MechEvent;
		m_SkeletonAnimation.m_Complete += MechEndEvent;
		m_SkeletonAnimation.m_Start += MechStartEvent;
	}

	protected override void Ini()
	{
		IniTransform();
	}

	private void EndEvent(string p)
	{
		// The state's string is compared with animation names. The end of the death animation
		// removes the unit.
		if(p == "D_01")
		{
			DestroySelf();
			return;
		}
		if(m_IsKick) return;

		// After attack, hurt, cast, show or idle ends, the unit loops walk if it is moving and
		// idle otherwise.
		if(m_IsMove)
		{
			SetMove();
		}
		else
		{
			SetIdle();
		}
	}
	private void StartEvent(string p)
	{

	}
	private void MechEvent(string p)
	{
		// A dead event in the animation re-enables the effect holder and plays the spine's death
		// effect at the status position.
		if(p == "dead")
		{
			m_MoveEffTransform.gameObject.SetActive(true);
			BtV3 pos = m_MechStatus.m_Pos;
			GameDataReader._SKILLPIC_ sp = GameDataReader.XmlData<uint, GameDataReader._SKILLPIC_>.GetData(m_Spine.pDeadEff);
			if(sp!=null)
				ParticlePlayer.PlayEff(GeneralWnd<BattleWnd>.g_Self, GeneralWnd<BattleWnd>.g_Self.m_ParticalTransform,sp.m_TargetPicData , m_IsLeft,new Vector3( pos.x ,	pos.y ,	pos.z), new Vector3( pos.x ,	pos.y ,	pos.z ));
		}
	}
	public void SetDead()
	{
		// Unlike the other setters, this ignores m_IsAlive, so the death animation plays after
		// SetNotAlive.
		m_SkeletonAnimation.AnimationName = "D_01";
	}
	public void PlayDeadSound(uint uXid)
	{
		GameDataReader._SOLDIERDATA_ sd = GameDataReader.XmlData<uint, GameDataReader._SOLDIERDATA_>.GetData(uXid);
		if(sd!=null)
			GeneralWnd<AudioManager>.g_Self.PlaySound(sd.pDeadSound);
	}
	public void SetIdle()
	{
		m_MoveEffTransform.gameObject.SetActive(false);
		// Dead units keep their current animation.
		if(m_IsAlive)
			m_SkeletonAnimation.AnimationName = "I_01";
	}
	bool bMoveEff = false;
	public void SetMove()
	{
		if(m_IsAlive)
			m_SkeletonAnimation.AnimationName = "M_01";
		// The move particles and sound start again only after the previous effect's callback
		// clears bMoveEff.
		if(!bMoveEff)
		{
			m_MoveEffTransform.gameObject.SetActive(true);
			bMoveEff = true;
			GeneralWnd<BattleWnd>.g_Self.StartCoroutine(ParticlePlayer.PlayEff( m_Spine.pMoveEff  , m_MoveEffTransform , Vector3.zero, true, ()=>{
				
				bMoveEff = false;

			} , m_IsLeft));
			GeneralWnd<AudioManager>.g_Self.PlaySound(m_Spine.pMoveSound);
		}
	}
	public void SetCast()
	{
		m_MoveEffTransform.gameObject.SetActive(false);
		if(m_IsAlive)
			m_SkeletonAnimation.AnimationName = "A_02";
	}
	public void SetAttack()
	{
		m_MoveEffTransform.gameObject.SetActive(false);
		if(m_IsAlive)
			m_SkeletonAnimation.AnimationName = "A_01";
	}
	public void SetHurt()
	{
		m_MoveEffTransform.gameObject.SetActive(false);
		if(m_IsAlive)
			m_SkeletonAnimation.AnimationName = "H_01";
	}
	public void SetShow()
	{
		if(m_IsAlive)
			m_SkeletonAnimation.AnimationName = "S_01";
	}

	private void MechEvent (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		MechEvent(e.ToString());
	}
	private void MechStartEvent(Spine.AnimationState state, int trackIndex)
	{
		StartEvent(state.ToString());
	}
	private void MechEndEvent (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Only the first completion counts.
		if (loopCount == 1)
			EndEvent(state.ToString());
	}
	public void SetPos(float x , float y , float z)
	{

		// Moves the unit and its map marker together.
		UpdateLocalPos(x , y , z);
		UpdateMpaBallPos();
	}
	private void UpdateMpaBallPos()
	{
		UpdateMpaBallPos(transform.localPosition);
	}
	private void UpdateMpaBallPos(Vector3 v)
	{
		m_MapBall.UpdatePos(v);
	}

	private void UpdateLocalPos(float x , float y , float z)
	{
		Vector3 v = new Vector3(x , y ,z );
		transform.localPosition = v;
		UpdateMpaBallPos(v);
	}

	private void Attack()
	{
		SetAttack();
	}
	
	private void SetIsMove(bool b)
	{
		// Repeated values are ignored.
		if(m_IsMove == b) return;

		m_IsMove = b;

		if(!b)
		{
			m_MoveEffTransform.gameObject.SetActive(!b);
		}
		else
		{	
			// The walk animation is not restarted while it is already playing.
			if(m_SkeletonAnimation.AnimationName!="M_01")
				SetMove();
		}
		
	}
}
