using UnityEngine;

namespace Model
{
	// 버프 집합
	public class BuffAndStaters
	{
		/// <summary>
		/// Skill that created this buff. It is kept so the buff can be traced back to its source.
		/// </summary>
		public ref_skill originSkill;
		// 버프 타입
		public State.BUFF_TYPE buffType;

		// 데미지 반사 스테이터스  
		public float damageReflection;

		// 쿨타임 감소
		public float skillCoolTimeRatio;

		// 공격력 상승 스테이터스
		public float attackPercentage;

		// 방어력 상승 스테이터스
		public float deffencePercentage;

		// 속도 증가 스테이터스
        public float speedPercentage;
       
		// 배리어 스테이터스
		public float barrier;

		// 스턴 스테이터스
		public bool isStun;

		// 도발 스테이터스
		public bool isTaunt;

		// 타겟팅 실드 스테이터스
		public bool isTargetting;

		// 버프 횟수			// 0 이면 무제한 , 이외에는 카운트 한다
		public float buffCount;

        // 도트 데미지 수치
        // 누적 방식으로서 중첩해서 돌릴 경우 이 값을 더해서 돌려야 한다
        public int damageOverTime;

        // 도트 힐   수치    
        // 누적 방식으로서 중첩해서 돌릴 경우 이 값을 더해서 돌려야 한다
        public int healOverTime;

        /// <summary>
        /// Share of the target's defence that is ignored while the buff lasts.
        /// </summary>
        public float deffencePierce;

		// 도발(Taunt) 대상이 된 유닛
		public GameObject tauntUnit;

    }
}
