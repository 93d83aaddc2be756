/*
 * Builds battle skills from game-data records and runs them. GetSkill picks a Skill subclass by
 * effect type. Each Skill's constructor picks a target finder by camp, and the finder holds a
 * filter chosen by target-selection type and range shape. The public Action gathers candidates
 * through the finder, rolls the cast chance and then calls the subclass's Action(caster, targets,
 * time), which applies the effect and plays the skill picture. A successful cast can chain into a
 * follow-up skill whose cooldown and roll are checked on their own. Cooldown state is held in
 * m_fNextCastTime: GetSkill and RandomCast set it, and IsCountDown and GetCD read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Skill {
	
	/// <summary>
	/// Result of the public Action: CAST when the roll passed and the effect was applied, NO_CAST
	/// when there were enough targets but the roll failed, NO_TARGET when too few targets were
	/// found.
	/// </summary>
	public enum ACTION_STATUS { 
		CAST,
		NO_TARGET,
		NO_CAST
	}
	
	/// <summary>
	/// Earliest time at which IsCountDown reports ready. It is set to the current time plus
	/// m_fCDTime by UpdateNextCastTime.
	/// </summary>
	private float m_fNextCastTime;
	/// <summary>
	/// Cooldown length and cast chance. m_fProb is compared against a roll in RandomCast, so it
	/// acts as a percentage.
	/// </summary>
	private readonly float m_fCDTime, m_fProb;
	/// <summary>
	/// Read only by Damage, which passes it on to caster.Damage.
	/// </summary>
	public readonly bool m_NoDamage;
	/// <summary>
	/// Follow-up skill tried after every successful cast. When its data is missing it is the Empty
	/// skill, not null.
	/// </summary>
	public readonly Skill m_ContinueSkill;
	/// <summary>
	/// Raw effect parameters from the skill record. Each subclass gives the indexes its own
	/// meaning, for example [0] is a duration in most timed effects.
	/// </summary>
	public readonly float[] m_skillEffValues;
	private readonly FindTargetManager m_FindTargetManager;
	/// <summary>
	/// Set to EmptySP rather than null when no picture data exists, so subclasses can call
	/// PlaySkillPic unconditionally.
	/// </summary>
	protected SkillPic m_SkillPic;

	#region 實作
	/// <summary>
	/// Leaves every field at its default value: the finder, the picture and the follow-up skill are
	/// null and the cooldown is zero.
	/// </summary>
	public Skill() { }
	public Skill(GameDataReader._SKILL_ skill) {
		var skill_pic = GameDataReader.XmlData<UInt32, GameDataReader._SKILLPIC_>.GetData(skill.uSkillPic);
		// Picture data is looked up by the record's uSkillPic id. A missing entry gets the
		// do-nothing EmptySP.
		m_SkillPic = (skill_pic != null)
					? new SkillPic(skill_pic)
					: new EmptySP();
		m_skillEffValues = skill.skillEffValues;
		m_fCDTime = skill.fCountdown;
		m_fProb = skill.nProb;
		m_NoDamage = skill.noDamage;
		// The camp decides which lists the candidates come from; an unknown camp stops
		// construction with an exception.
		switch(skill.eCamp){
		case DEFINE.CAMP.FRIENDLY:
			m_FindTargetManager = new Friendly(skill);
			break;
		case DEFINE.CAMP.ENEMY:
			m_FindTargetManager = new Enemy(skill);
			break;
		case DEFINE.CAMP.BOTH:
			m_FindTargetManager = new Both(skill);
			break;
		case DEFINE.CAMP.SELF:
			m_FindTargetManager = new Self(skill);
			break;
		case DEFINE.CAMP.FRIENDLY_HP_NOT_FULL:
			m_FindTargetManager = new FriendlyHpNotFull(skill);
			break;
		case DEFINE.CAMP.ENEMY_HP_NOT_FULL:
			m_FindTargetManager = new EnemyHpNotFull(skill);
			break;
		case DEFINE.CAMP.BOTH_HP_NOT_FULL:
			m_FindTargetManager = new BothHpNotFull(skill);
			break;
		case DEFINE.CAMP.FRIENDLY_NO_SELF:
			m_FindTargetManager = new FriendlyNoSelf(skill);
			break;
		case DEFINE.CAMP.BOTH_NO_SELF:
			m_FindTargetManager = new BothNoSelf(skill);
			break;
		default:
			throw new Exception("Error Skill Camp");
		}
		// Built through GetSkill with battle time 0, so the follow-up's first ready time is its
		// own cooldown length. Its constructor builds its own follow-up in turn.
		m_ContinueSkill = GetSkill(skill.uContinueSkill, 0);
	}
	
	/// <summary>
	/// Finds targets in two stages: a camp subclass chooses the candidate list, then the nested
	/// filter removes ineligible units and trims the list to the target count.
	/// </summary>
	private class FindTargetManager{
		/// <summary>
		/// Base filter shared by every selection type: keeps live, selectable units within range,
		/// and subclasses then cut the result down to m_nGetNum.
		/// </summary>
		private class FilterTargetManager{
			/// <summary>
			/// Maximum number of targets returned once more than this many pass the base filter.
			/// </summary>
			protected readonly int m_nGetNum;
			private readonly float m_CastRange;
			/// <summary>
			/// Range test chosen once from eRangeType, so FilterTargets never branches on the range
			/// shape.
			/// </summary>
			private readonly Func<MechStatus, MechStatus, bool> m_IsInRange;
			public FilterTargetManager(GameDataReader._SKILL_ skill){
				m_nGetNum = skill.nTargetNum;
				m_CastRange = skill.fRange;
				switch(skill.eRangeType){
				case DEFINE.RANGE_TYPE.FRONT:
					m_IsInRange = IsInRangeFront;
					break;
				case DEFINE.RANGE_TYPE.FRONT_BACK:
					m_IsInRange = IsInRangeFrontBack;
					break;
				default:
					throw new Exception("No Define eRangeType");
				}
			}
			public virtual List<MechStatus> FilterTargets(MechStatus caster, List<MechStatus> targets){
				// Returns a new list, so subclasses may sort or slice it without touching the
				// caller's list.
				return targets.Where(tar => (!tar.IsDead) && tar.CouldSelect && m_IsInRange(caster, tar)).ToList();
			}
			/// <summary>
			/// Only targets ahead of the caster count. A caster with m_IsLeft looks toward +x: at x
			/// = 2 with range 5, a target at 6 gives d = 4 and passes, while a target at 1 gives d
			/// = -1 and fails.
			/// </summary>
			private bool IsInRangeFront(MechStatus caster, MechStatus target){
				if(caster.m_IsLeft){
					float d = target.m_Pos.x - caster.m_Pos.x;
					return d <= m_CastRange && d >= 0;
				}else{
					float d = caster.m_Pos.x - target.m_Pos.x;
					return d <= m_CastRange && d >= 0;
				}
			}
			/// <summary>
			/// Facing is ignored, and a target on either side counts if BtV3.DistanceX is within
			/// the range.
			/// </summary>
			private bool IsInRangeFrontBack(MechStatus caster, MechStatus target){
				return BtV3.DistanceX(caster.m_Pos, target.m_Pos) <= m_CastRange;
			}
		}
		/// <summary>
		/// Keeps candidates in the order they arrived. With 5 candidates and m_nGetNum = 3, the
		/// first three are returned.
		/// </summary>
		private class Default : FilterTargetManager{
			public Default(GameDataReader._SKILL_ skill):base(skill){
			}
			public override List<MechStatus> FilterTargets(MechStatus caster, List<MechStatus> targets)
			{
				var l = base.FilterTargets(caster, targets);
				return (l.Count > m_nGetNum) ? l.GetRange(0, m_nGetNum) : l;
			}
		}
		/// <summary>
		/// Picks a random subset through the battle's own random source when there are more
		/// candidates than m_nGetNum.
		/// </summary>
		private class Random : FilterTargetManager{
			public Random(GameDataReader._SKILL_ skill):base(skill){
			}
			public override List<MechStatus> FilterTargets(MechStatus caster, List<MechStatus> targets)
			{
				var l = base.FilterTargets(caster, targets);
				if(l.Count > m_nGetNum){
					// Each candidate gets the same weight of 1 for the index draw.
					var p = new List<int>(l.Count);
					for (int i = 0; i < l.Count; i++) {
						p.Add(1);
					}
					var indexes = BT.Utility.GetRandomIndex(caster.m_BattleCalculate.m_Random, p, false, m_nGetNum);
					var ret = new List<MechStatus>();
					foreach (var index in indexes) {
						// The drawn indexes refer to the filtered list l, not the original targets
						// list.
						ret.Add(l[index]);
					}
					return ret;
				}else{
					return l;
				}
			}
		}
		/// <summary>
		/// Chooses the m_nGetNum candidates with the lowest GetHp.
		/// </summary>
		private class LowHp : FilterTargetManager{
			public LowHp(GameDataReader._SKILL_ skill):base(skill){
			}
			public override List<MechStatus> FilterTargets(MechStatus caster, List<MechStatus> targets)
			{
				var l = base.FilterTargets(caster, targets);
				if(l.Count > m_nGetNum){
					// Sorting happens only when trimming is needed. Equal HP keeps the order of
					// the incoming targets list, so the pick is deterministic.
					l.Sort((x, y) => {
						int c = x.GetHp.CompareTo(y.GetHp);
						return (c != 0) 
						? c 
						: targets.IndexOf(x).CompareTo(targets.IndexOf(y));
					});
					return l.GetRange(0, m_nGetNum);
				}else{
					return l;
				}
			}
		}
		/// <summary>
		/// Chooses the m_nGetNum candidates with the highest GetHp.
		/// </summary>
		private class HightHp : FilterTargetManager{
			public HightHp(GameDataReader._SKILL_ skill):base(skill){
			}
			public override List<MechStatus> FilterTargets(MechStatus caster, List<MechStatus> targets)
			{
				var l = base.FilterTargets(caster, targets);
				if(l.Count > m_nGetNum){
					l.Sort((x, y) => {
						// Negating the comparison sorts HP from high to low. Ties still fall back
						// to the position in targets.
						int c = -x.GetHp.CompareTo(y.GetHp);
						return (c != 0) 
						? c 
						: targets.IndexOf(x).CompareTo(targets.IndexOf(y));
					});
					return l.GetRange(0, m_nGetNum);
				}else{
					return l;
				}
			}
		}
		/// <summary>
		/// Chooses the m_nGetNum candidates closest to the caster along x.
		/// </summary>
		private class Near : FilterTargetManager{
			public Near(GameDataReader._SKILL_ skill):base(skill){
			}
			public override List<MechStatus> FilterTargets(MechStatus caster, List<MechStatus> targets)
			{
				var l = base.FilterTargets(caster, targets);
				if(l.Count > m_nGetNum){
					l.Sort((x, y) => {
						// Distances are recomputed on each comparison; ties are broken by the
						// position in the incoming list.
						int c = BtV3.DistanceX(caster.m_Pos, x.m_Pos).CompareTo(BtV3.DistanceX(caster.m_Pos, y.m_Pos));
						return (c != 0) 
						? c 
						: targets.IndexOf(x).CompareTo(targets.IndexOf(y));
					});
					return l.GetRange(0, m_nGetNum);
				}else{
					return l;
				}
			}
		}
		/// <summary>
		/// Chooses the m_nGetNum candidates farthest from the caster along x, with the distance
		/// comparison negated.
		/// </summary>
		private class Far : FilterTargetManager{
			public Far(GameDataReader._SKILL_ skill):base(skill){
			}
			public override List<MechStatus> FilterTargets(MechStatus caster, List<MechStatus> targets)
			{
				var l = base.FilterTargets(caster, targets);
				if(l.Count > m_nGetNum){
					l.Sort((x, y) => {
						int c = -BtV3.DistanceX(caster.m_Pos, x.m_Pos).CompareTo(BtV3.DistanceX(caster.m_Pos, y.m_Pos));
						return (c != 0) 
						? c 
						: targets.IndexOf(x).CompareTo(targets.IndexOf(y));
					});
					return l.GetRange(0, m_nGetNum);
				}else{
					return l;
				}
			}
		}
		
		private readonly FilterTargetManager m_FilterTargetManager;

		/// <summary>
		/// An unknown eGetTargetType stops construction with an exception.
		/// </summary>
		public FindTargetManager(GameDataReader._SKILL_ skill){
			switch(skill.eGetTargetType){
			case DEFINE.GET_TARGET_TYPE.DEFAULT:
				m_FilterTargetManager = new Default(skill);
				break;
			case DEFINE.GET_TARGET_TYPE.RANDOM:
				m_FilterTargetManager = new Random(skill);
				break;
			case DEFINE.GET_TARGET_TYPE.LOW_HP:
				m_FilterTargetManager = new LowHp(skill);
				break;
			case DEFINE.GET_TARGET_TYPE.HIGHT_HP:
				m_FilterTargetManager = new HightHp(skill);
				break;
			case DEFINE.GET_TARGET_TYPE.NEAR:
				m_FilterTargetManager = new Near(skill);
				break;
			case DEFINE.GET_TARGET_TYPE.FAR:
				m_FilterTargetManager = new Far(skill);
				break;
			default:
				throw new Exception("No Define GetTargetType");
			}
		}
		/// <summary>
		/// Reached only through a camp subclass, and every camp subclass below overrides it.
		/// </summary>
		public virtual List<MechStatus> FindTargets(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys){
			throw new Exception("No Define This Function");
		}
		public List<MechStatus> FilterTargets(MechStatus caster, List<MechStatus> targets){
			return m_FilterTargetManager.FilterTargets(caster, targets);
		}
	}
	
	/// <summary>
	/// Candidates are the friends list only.
	/// </summary>
	private class Friendly : FindTargetManager{
		public Friendly(GameDataReader._SKILL_ skill):base(skill){
		}
		public override List<MechStatus> FindTargets(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys)
		{
			return FilterTargets(caster, friends);
		}
	}
	
	/// <summary>
	/// Candidates are the enemys list only.
	/// </summary>
	private class Enemy : FindTargetManager{
		public Enemy(GameDataReader._SKILL_ skill):base(skill){
		}
		public override List<MechStatus> FindTargets(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys)
		{
			return FilterTargets(caster, enemys);
		}
	}
	
	/// <summary>
	/// Friends are added before enemies, which sets the tie-breaking order in the sorting filters.
	/// </summary>
	private class Both : FindTargetManager{
		public Both(GameDataReader._SKILL_ skill):base(skill){
		}
		public override List<MechStatus> FindTargets(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys)
		{
			var targets = new List<MechStatus>();
			targets.AddRange(friends);
			targets.AddRange(enemys);
			return FilterTargets(caster, targets);
		}
	}
	
	/// <summary>
	/// Returns the caster alone and skips FilterTargets, so range, death, selectability and target
	/// count are not checked.
	/// </summary>
	private class Self : FindTargetManager{
		public Self(GameDataReader._SKILL_ skill):base(skill){
		}
		public override List<MechStatus> FindTargets(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys)
		{
			List<MechStatus> targets = new List<MechStatus>();
			targets.Add(caster);
			return targets;
		}
	}
	
	private class FriendlyHpNotFull : FindTargetManager{
		public FriendlyHpNotFull(GameDataReader._SKILL_ skill):base(skill){
		}
		public override List<MechStatus> FindTargets(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys)
		{
			// Units already at full HP are dropped before the shared filter runs, so they never
			// count toward m_nGetNum.
			var l = friends.Where(tar => {
				return tar.GetHp < tar.GetMaxHp;
			}).ToList();
			return FilterTargets(caster, l);
		}
	}
	
	private class EnemyHpNotFull : FindTargetManager{
		public EnemyHpNotFull(GameDataReader._SKILL_ skill):base(skill){
		}
		public override List<MechStatus> FindTargets(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys)
		{
			var l = enemys.Where(tar => {
				return tar.GetHp < tar.GetMaxHp;
			}).ToList();
			return FilterTargets(caster, l);
		}
	}
	
	private class BothHpNotFull : FindTargetManager{
		public BothHpNotFull(GameDataReader._SKILL_ skill):base(skill){
		}
		public override List<MechStatus> FindTargets(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys)
		{
			// Merges friends before enemies, then keeps only units whose HP is below their
			// maximum.
			var l = new List<MechStatus>();
			l.AddRange(friends);
			l.AddRange(enemys);
			var targets = l.Where(tar => {
				return tar.GetHp < tar.GetMaxHp;
			}).ToList();
			return FilterTargets(caster, targets);
		}
	}
	
	private class FriendlyNoSelf : FindTargetManager{
		public FriendlyNoSelf(GameDataReader._SKILL_ skill):base(skill){
		}
		public override List<MechStatus> FindTargets(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys)
		{
			var l = new List<MechStatus>();
			l.AddRange(friends);
			// List.Remove drops only the first match. If the caster is not in friends, the list is
			// unchanged.
			l.Remove(caster);
			return FilterTargets(caster, l);
		}
	}
	
	private class BothNoSelf : FindTargetManager{
		public BothNoSelf(GameDataReader._SKILL_ skill):base(skill){
		}
		public override List<MechStatus> FindTargets(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys)
		{
			var l = new List<MechStatus>();
			l.AddRange(friends);
			l.AddRange(enemys);
			// Both sides are merged first, so the caster is removed whichever list it was in.
			l.Remove(caster);
			return FilterTargets(caster, l);
		}
	}

	/// <summary>
	/// Ready once the current time reaches m_fNextCastTime, the end of the cooldown included.
	/// </summary>
	public virtual bool IsCountDown(float fNowTime){
		return fNowTime >= m_fNextCastTime;
	}
	
	/// <summary>
	/// Cooldown progress from 0 (just started) to 1 (ready). With m_fCDTime = 10, m_fNextCastTime =
	/// 25 and fNowTime = 20 this gives 1 - 5/10 = 0.5. At fNowTime = 30 the raw 1.5 is clamped to
	/// 1.
	/// </summary>
	public float GetCD(float fNowTime){
		float ret = 1f - (m_fNextCastTime - fNowTime) / m_fCDTime;
		if(ret > 1f){
			ret = 1f;
		}else if(ret < 0f){
			ret = 0f;
		}
		return ret;
	}

	/// <summary>
	/// Restarts the cooldown from fNowTime.
	/// </summary>
	public void UpdateNextCastTime(float fNowTime){
		m_fNextCastTime = fNowTime + m_fCDTime;
	}
	
	/// <summary>
	/// The cooldown restarts before the roll, so a failed roll still costs a full cooldown. The
	/// roll is GetRandomInt(r, 1, 100), which with the battle's BTRandom (both ends inclusive)
	/// gives 1 to 101; it is compared with m_fProb, so 101 or more always passes and 0 or less
	/// always fails.
	/// </summary>
	public virtual bool RandomCast(System.Random r, float fNowTime){
		UpdateNextCastTime(fNowTime);
		return BT.Utility.GetRandomInt(r, 1, 100) <= m_fProb;
	}
	/// <summary>
	/// Factory: looks up the skill record by id and builds the subclass matching eSkillEff. A
	/// missing record or an unlisted effect gives Empty.
	/// </summary>
	public static Skill GetSkill(uint uXid, float fBattleTime){
		var skill = GameDataReader.XmlData<UInt32, GameDataReader._SKILL_>.GetData(uXid);
		if(skill == null){
			return new Empty();
		}
		Skill s = null;
		switch(skill.eSkillEff){
		case DEFINE.SKILL_EFFECT.ADD_DAMAGE_FOR_ARMS:
			s = new AddDamageForArms(skill);
			break;
		case DEFINE.SKILL_EFFECT.ATK_CHANGE:
			s = new AtkChange(skill);
			break;
		case DEFINE.SKILL_EFFECT.CHANGE_ADD_HP_VALUE:
			s = new ChangeAddHpValue(skill);
			break;
		case DEFINE.SKILL_EFFECT.CLEAR_EFF:
			s = new ClearEff(skill);
			break;
		case DEFINE.SKILL_EFFECT.CREATE_MONSTER:
			s = new CreateMonster(skill);
			break;
		case DEFINE.SKILL_EFFECT.DAMAGE:
			s = new Damage(skill);
			break;
		case DEFINE.SKILL_EFFECT.DEF_CHANGE:
			s = new DefChange(skill);
			break;
		case DEFINE.SKILL_EFFECT.KEEP_CHANGE_HP_BY_MAXHP:
			s = new KeepChangeHpByMaxHp(skill);
			break;
		case DEFINE.SKILL_EFFECT.KEEP_CHANGE_HP_BY_NOWHP:
			s = new KeepChangeHpByNowHp(skill);
			break;
		case DEFINE.SKILL_EFFECT.KICK_BACK:
			s = new KickBack(skill);
			break;
		case DEFINE.SKILL_EFFECT.KICK_FLY:
			s = new KickFly(skill);
			break;
		case DEFINE.SKILL_EFFECT.KICK_IDLE:
			s = new KickIdle(skill);
			break;
		case DEFINE.SKILL_EFFECT.MOVE_SPEED_CHANGE:
			s = new MoveSpeedChange(skill);
			break;
		case DEFINE.SKILL_EFFECT.NO_ATTACK:
			s = new NoAttack(skill);
			break;
		case DEFINE.SKILL_EFFECT.NO_NO_ATTACK:
			s = new NoNoAttack(skill);
			break;
		case DEFINE.SKILL_EFFECT.NO_NO_SKILL:
			s = new NoNoSkill(skill);
			break;
		case DEFINE.SKILL_EFFECT.NO_SKILL:
			s = new NoSkill(skill);
			break;
		case DEFINE.SKILL_EFFECT.UN_ANY_KICK:
			s = new UnAnyKick(skill);
			break;
		case DEFINE.SKILL_EFFECT.UN_ANY_STATE:
			s = new UnAnyState(skill);
			break;
		default:
			s = new Empty();
			break;
		}
		// The cooldown starts at the given battle time. With fBattleTime = 3 and a cooldown of 5,
		// the skill is first ready at 8.
		s.UpdateNextCastTime(fBattleTime);
		return s;
	}

	/// <summary>
	/// Caller entry point: find targets, require more than nCastNeedTargetNum of them, roll, apply
	/// the effect, then try the follow-up.
	/// </summary>
	public virtual ACTION_STATUS Action(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys, float fNowTime, int nCastNeedTargetNum = 0){
		var targets = FindTargets(caster, friends, enemys);
		// The default of 0 means at least one target is needed. The cooldown is not restarted when
		// this check fails.
		if(targets.Count > nCastNeedTargetNum){
			// RandomCast restarts the cooldown whether or not the roll passes.
			if(RandomCast(caster.m_BattleCalculate.m_Random, fNowTime)){
				Action(caster, targets, fNowTime);
				// The follow-up checks its own cooldown and collects its own targets from friends
				// and enemys. Its own Action then rolls and restarts its cooldown.
				if(m_ContinueSkill.IsCountDown(fNowTime)){
					m_ContinueSkill.Action(caster, friends, enemys, fNowTime);
				}
				return ACTION_STATUS.CAST;
			}
			return ACTION_STATUS.NO_CAST;
		}else{
			return ACTION_STATUS.NO_TARGET;
		}
	}

	/// <summary>
	/// Applies the effect to targets that have already been chosen. The base version does nothing.
	/// </summary>
	public virtual void Action(MechStatus caster, List<MechStatus> targets, float fNowTime){}

	#region FindTarget、FilterTarget
	public virtual List<MechStatus> FindTargets(MechStatus caster, List<MechStatus> friends, List<MechStatus> enemys)
	{
		return m_FindTargetManager.FindTargets(caster, friends, enemys);
	}
	#endregion
	#region 動畫顯示
	/// <summary>
	/// Holds the picture record and shows it on the caster and on every target.
	/// </summary>
	protected class SkillPic{
		public GameDataReader._SKILLPIC_ m_SkillPic;
		public SkillPic(){}
		public SkillPic(GameDataReader._SKILLPIC_ sp){
			m_SkillPic = sp;
		}
		public virtual void PlaySkillPic(MechStatus caster, List<MechStatus> targets){
			// The caster gets the caster picture. Each target gets the target picture, but placed
			// and faced using the caster's position and side.
			caster.SkillPic(m_SkillPic.m_CasterPicData, caster.m_Pos, caster.m_IsLeft);
			foreach(var t in targets){
				t.SkillPic(m_SkillPic.m_TargetPicData, caster.m_Pos, caster.m_IsLeft);
			}
		}
	}
	/// <summary>
	/// Fallback picture that shows nothing. Its m_SkillPic stays null and is never read.
	/// </summary>
	protected class EmptySP : SkillPic{
		public EmptySP():base(){
		}
		public override void PlaySkillPic(MechStatus caster, List<MechStatus> targets){
		}
	}
	#endregion
	#endregion
}
public class NoNoAttack : Skill {
	public NoNoAttack(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Effect end time is the cast time plus m_skillEffValues[0], in the same units as
		// fNowTime.
		var endTime = fNowTime + m_skillEffValues[0];
		foreach(var t in targets){
			t.NoNoAttack(endTime);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class NoNoSkill : Skill {
	public NoNoSkill(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		var endTime = fNowTime + m_skillEffValues[0];
		foreach(var t in targets){
			t.NoNoSkill(endTime);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class CreateMonster : Skill {
	public CreateMonster(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// [0] is a monster id, truncated from float to uint, and [1] is an HP percentage. Each
		// target is asked to create one on the caster's side.
		var uXID = (uint)m_skillEffValues[0];
		var percentHp = m_skillEffValues[1];
		var left = caster.m_IsLeft;
		foreach (var t in targets) {
			t.CreateMonster(left, uXID, percentHp);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class ClearEff : Skill {
	public ClearEff(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Buffs are cleared first and passives rebuilt after, so whatever BuildPassiveSkill sets
		// up is not removed by the clear.
		foreach (var t in targets) {
			t.ClearBuff();
			t.BuildPassiveSkill();
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class AddDamageForArms : Skill {
	public AddDamageForArms(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Layout: [0] duration, [1] arms type cast to DEFINE.ARMS, [2] percent, [3] flat value.
		var endTime = fNowTime + m_skillEffValues[0];
		var arm = (DEFINE.ARMS)m_skillEffValues[1];
		var percent = m_skillEffValues[2];
		var value = m_skillEffValues[3];
		foreach (var t in targets) {
			t.AddDamageForArms(endTime, arm, percent, value);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class NoAttack : Skill {
	public NoAttack(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Blocks attacking on each target until the end time.
		var endTime = fNowTime + m_skillEffValues[0];
		foreach(var t in targets){
			t.NoAttack(endTime);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class NoSkill : Skill {
	public NoSkill(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Blocks skills on each target until the end time.
		var endTime = fNowTime + m_skillEffValues[0];
		foreach(var t in targets){
			t.NoSkill(endTime);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class ChangeAddHpValue : Skill {
	public ChangeAddHpValue(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Layout: [0] duration, [1] percent, [2] flat value, passed unchanged to each target.
		var endTime = fNowTime + m_skillEffValues[0];
		var percent = m_skillEffValues[1];
		var value = m_skillEffValues[2];
		foreach(var t in targets){
			t.ChangeAddHpValue(endTime, percent, value);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class KeepChangeHpByMaxHp : Skill {
	public KeepChangeHpByMaxHp(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Layout: [0] rate, [1] rateTime, [2] percent of max HP, [3] flat value. Percent and value
		// are folded into one amount per target.
		var rate = m_skillEffValues[0];
		var rateTime = m_skillEffValues[1];
		var percent = m_skillEffValues[2];
		var value = m_skillEffValues[3];
		foreach(var t in targets){
			// For example, with m_fMaxHp = 1000, percent = 0.05 and value = 20, this gives 1000 ×
			// 0.05 + 20 = 70.
			var pbyMaxHp = (t.m_fMaxHp * percent) + value;
			t.KeepChangeHpByMaxHp(fNowTime, rate, rateTime, pbyMaxHp, true);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class KeepChangeHpByNowHp : Skill {
	public KeepChangeHpByNowHp(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Same layout as the max-HP version, but percent and damage are passed separately. The
		// target computes against its current HP.
		var rate = m_skillEffValues[0];
		var rateTime = m_skillEffValues[1];
		var percent = m_skillEffValues[2];
		var damage = m_skillEffValues[3];
		foreach(var t in targets){
			t.KeepChangeHpByNowHp(fNowTime, rate, rateTime, percent, damage, true);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class UnAnyKick : Skill {
	public UnAnyKick(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Each target is made immune to kicks until the end time.
		var endTime = fNowTime + m_skillEffValues[0];
		foreach (var t in targets) {
			t.UnAnyKick(endTime);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class UnAnyState : Skill {
	public UnAnyState(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Each target is made immune to states until the end time.
		var endTime = fNowTime + m_skillEffValues[0];
		foreach(var t in targets){
			t.UnAnyState(endTime);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class KickIdle : Skill {
	public KickIdle(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Each target is held idle until the end time.
		var endTime = fNowTime + m_skillEffValues[0];
		foreach(var t in targets){
			t.KickIdle(endTime);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class KickFly : Skill {
	public KickFly(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		var endTime = fNowTime + m_skillEffValues[0];
		var speedZ = m_skillEffValues[1];
		var speedXAngle = m_skillEffValues[2];
		// The angle is clamped to 0 to 90: -10 becomes 0 and 120 becomes 90.
		speedXAngle = speedXAngle < 0 ? 0 : speedXAngle > 90 ? 90 : speedXAngle;
		foreach(var t in targets){
			t.KickFly(endTime, speedZ, speedXAngle);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class KickBack : Skill {
	public KickBack(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		var endTime = fNowTime + m_skillEffValues[0];
		// [1] is the knock-back speed applied until the end time.
		var backSpeed = m_skillEffValues[1];
		foreach(var t in targets){
			t.KickBack(endTime, backSpeed);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class MoveSpeedChange : Skill {
	public MoveSpeedChange(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Layout: [0] duration, [1] percent, [2] flat value for the movement-speed change.
		var endTime = fNowTime + m_skillEffValues[0];
		var percent = m_skillEffValues[1];
		var value = m_skillEffValues[2];
		foreach(var t in targets){
			t.MoveSpeedChange(endTime, percent, value);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class DefChange : Skill {
	public DefChange(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Layout: [0] duration, [1] percent, [2] flat value for the defence change.
		var endTime = fNowTime + m_skillEffValues[0];
		var percent = m_skillEffValues[1];
		var value = m_skillEffValues[2];
		foreach(var t in targets){
			t.DefChange(endTime, percent, value);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class AtkChange : Skill {
	public AtkChange(GameDataReader._SKILL_ skill):base(skill){
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// Layout: [0] duration, [1] percent, [2] flat value for the attack change.
		var endTime = fNowTime + m_skillEffValues[0];
		var percent = m_skillEffValues[1];
		var value = m_skillEffValues[2];
		foreach(var t in targets){
			t.AtkChange(endTime, percent, value);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
public class Damage : Skill {
	/// <summary>
	/// Keeps the whole record, because caster.Damage takes the skill data as well as the parsed
	/// values.
	/// </summary>
	private GameDataReader._SKILL_ m_SkillData;
	public Damage(GameDataReader._SKILL_ skill):base(skill){
		m_SkillData = skill;
	}
	public override void Action (MechStatus caster, List<MechStatus> targets, float fNowTime)
	{
		// [0] is the damage value and [1] a delay. The caster deals the damage separately to each
		// target, passing m_NoDamage along.
		float value = m_skillEffValues[0], delayTime = m_skillEffValues[1];
		foreach(var t in targets){
			caster.Damage(m_SkillData, value, t, m_NoDamage, delayTime);
		}
		m_SkillPic.PlaySkillPic(caster, targets);
	}
}
