namespace GameDataReader
{
    /// <summary>
    /// DescSkill.xml
    /// 스킬 정보
    /// </summary>
    public class _SKILL_ : XmlData<_SKILL_>
    {
        /// <summary>
        /// Each field maps to one column of the skill table; a missing numeric column reads as
        /// whatever GetInt or GetFloat returns for it.
        /// </summary>
        public readonly uint uContinueSkill = GetUInt("continue_skill");	// 연계이펙트가 적용될 경우 발동되는 연계 기술
        public readonly string pName = GetString("name");	// 스킬명
        public readonly string pIcon = GetString("icon");	// 스킬 아이콘
        public readonly int nProb = GetInt("prob");	// (%) 확률
        public readonly float fCountdown = GetFloat("countdown");	// 쿨타임
        public readonly DEFINE.RANGE_TYPE eRangeType = (DEFINE.RANGE_TYPE)(GetInt("range_type"));	// 적용 범위에 대한 상수값
        public readonly float fRange = GetFloat("range");	// 영향을 받는 최대 거리
        public readonly DEFINE.SKILL_EFFECT eSkillEff = (DEFINE.SKILL_EFFECT)(GetInt("effect"));	// 스킬 효과
        /// <summary>
        /// Any non-zero value in no_damage counts as true.
        /// </summary>
        public readonly bool noDamage= GetInt("no_damage")==0? false : true ;	// 데미지 없음 여부
        /// <summary>
        /// Four generic effect parameters; what each means depends on eSkillEff.
        /// </summary>
        public readonly float[] skillEffValues = new float[] {  GetFloat("value1")
                                                                    ,GetFloat("value2")
                                                                    ,GetFloat("value3")
                                                                    ,GetFloat("value4") };
        public readonly DEFINE.CAMP eCamp = (DEFINE.CAMP)(GetInt("camp"));	// 배틀에 영향을 받을 진영
        public readonly DEFINE.ACTION_TYPE eActionType = (DEFINE.ACTION_TYPE)(GetInt("action_type"));	// 기술 사용시 어떤 방식으로 작용을 할지에 대한 개체별 적용 방식에 대한 상수
        public readonly float[] fActionTypeValues = new float[] {  GetFloat("action_type_value1")
                                                                    ,GetFloat("action_type_value2") };
        public readonly DEFINE.GET_TARGET_TYPE eGetTargetType = (DEFINE.GET_TARGET_TYPE)(GetInt("get_target"));	// 범위의 영향을 어떤식으로 받을 지에 대한 분류
        public readonly int nTargetNum = GetInt("target_num");	// 타겟 제한 수
        public readonly uint uSkillPic = GetUInt("skill_pic");	// uint(연출내용)
        public readonly string pComment = GetString("comment");	// 설명내용

        public _SKILL_()
        {

        }
    }
}
