/*
 * Holds a skill's identity, display text and level table, plus float timing fields for cooldown
 * and cast time that change per instance. ref_skill_level is one row of that table. The ref_skill
 * copy constructor builds a new level array and new level objects, so edits to a copy's levels
 * stay off the source, while ids, names and the current timing counters carry over.
 */
namespace Model
{
    //pl_skill과는 달리 스킬 레벨 정보, 설명 등을 포함 시켜서 관리 함
    public class ref_skill
	{

		public int skill_id;         // 스킬 id
		public int skill_type;

		public int image_id;         // 스킬 이미지 id

        //밖으로 조회
        public int max_Skill_lv;
		public int skill_lv;         // 스킬 레벨
        
		public string skill_name;    // 스킬 이름
		
        public string explanation;   // 스킬 설명

        /// <summary>
        /// Only the copy constructor allocates this, at length max_Skill_lv; the default
        /// constructor leaves it null.
        /// </summary>
        public ref_skill_level[] skillLevelInfo;

        // 스킬 내부에서 사용
        public float gl_cool_time;
        public float curCoolTime; 
        public float maxCoolTime;
        public float curSkillCastTime; 
        public float maxSkillCastTime; 
        

        public ref_skill()
        {
        }

        /// <summary>
        /// Needs previousSi.skillLevelInfo to hold at least max_Skill_lv non-null entries, or
        /// indexing throws; with max_Skill_lv 0 the array is empty and the loop is skipped.
        /// </summary>
        public ref_skill(ref_skill previousSi)
        {
            this.skill_id               = previousSi.skill_id; 
            this.skill_type             = previousSi.skill_type;
            this.image_id               = previousSi.image_id; 
            this.skill_lv               = previousSi.skill_lv;
            this.max_Skill_lv           = previousSi.max_Skill_lv;
            this.skill_name             = previousSi.skill_name;
            this.explanation            = previousSi.explanation;
            skillLevelInfo              = new ref_skill_level[previousSi.max_Skill_lv];
            // The bound reads this.max_Skill_lv, already copied above, so it matches the array
            // length: max_Skill_lv 5 fills indices 0 to 4.
            for (int i = 0; i < max_Skill_lv; i++)
            {
                skillLevelInfo[i] = new ref_skill_level();
                skillLevelInfo[i].coolTime      =   previousSi.skillLevelInfo[i].coolTime;
                skillLevelInfo[i].explanation   =   previousSi.skillLevelInfo[i].explanation;
                skillLevelInfo[i].skillId       =   previousSi.skillLevelInfo[i].skillId;
                skillLevelInfo[i].skillLevel    =   previousSi.skillLevelInfo[i].skillLevel;
                skillLevelInfo[i].value1        =   previousSi.skillLevelInfo[i].value1;
                skillLevelInfo[i].value2        =   previousSi.skillLevelInfo[i].value2;
                skillLevelInfo[i].value3        =   previousSi.skillLevelInfo[i].value3;
                skillLevelInfo[i].value4        =   previousSi.skillLevelInfo[i].value4;
            }
            this.gl_cool_time           = previousSi.gl_cool_time;
            this.curCoolTime            = previousSi.curCoolTime;
            this.curSkillCastTime       = previousSi.curSkillCastTime;
        }
        
	}

    public class ref_skill_level
    {
        public int skillId;
        public int skillLevel;
        public int value1;
        public int value2;
        public int value3;
        public int value4;

        public int coolTime;
        public string explanation;
        
        public ref_skill_level()
        {
        }
        
        /// <summary>
        /// Copies each field; explanation shares the string reference, which still keeps the copy
        /// independent because strings are immutable.
        /// </summary>
        public ref_skill_level(ref_skill_level aRefSkillLevel)
        {
            this.skillId = aRefSkillLevel.skillId;
            this.skillLevel = aRefSkillLevel.skillLevel;
            this.value1 = aRefSkillLevel.value1;
            this.value2 = aRefSkillLevel.value2;
            this.value3 = aRefSkillLevel.value3;
            this.value4 = aRefSkillLevel.value4;
            this.coolTime = aRefSkillLevel.coolTime;
            this.explanation = aRefSkillLevel.explanation;
        }
    }
}
