/*
 * Deals a single-hit skill attack to every living enemy, then slows each target. GetTarget gathers
 * units from all_Unit_List that are on another team and not DEAD. ActiveEffectA builds one
 * AttackObjectInfo per living target, gives the list to a Skill_A_221085 component on a prefab
 * attached to the attacker, and waits for that prefab to be destroyed. ActiveEffectB gives each
 * target a SPEED_DOWN buff, or shows a cancel effect if the target is immune to debuffs. Both
 * effects exit at once unless the battle state is GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221085 : I_SkillInfo {

	public SkilId_221085()
	{

	}

	/// <summary>
	/// The result follows all_Unit_List order and may be empty, which makes both effects return
	/// immediately.
	/// </summary>
	public override List<GameObject> GetTarget(GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		
		if(battleUnitCtr == null)
		{
			Debug.LogError("스킬 진형파괴 사용자 BattleUnitCtr이 없습니다.");
		}
		
		List<GameObject> tempGoList = new List<GameObject>();
		
		
		for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject unit = BattleDataManager.Ins.all_Unit_List[i];
			
			BattleUnitCtr tbuc = unit.GetComponent<BattleUnitCtr>();
			
			// 攻撃者自分と違うチームは
			if(tbuc.unitTeam != battleUnitCtr.unitTeam)
			{
				
				if(tbuc.unitLife != State.UNIT_LIFE.DEAD)
				{
					tempGoList.Add(unit);
				}
			}
			
			
		}
		
		
		return tempGoList;
	}


	/// <summary>
	/// 살아있는 적 전체에게 스킬 공격
	/// </summary>
	/// <returns>The effect A.</returns>
	public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		
		
		
		
		// 결과창으로 넘어가면 빠져나감
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			yield break;
		}
		
		// 예외 처리
		if(go_Attacker == null || go_Target_List.Count == 0)
		{
			yield break;
		}
		

		// 공격 정보 리스트
		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();

		// The level is used 1-based, so skillLevelInfo[skillLevel - 1] for level 1 is entry 0.
		int skillLevel = (int)aSkillInfo._skillInfo.skill_lv;

		for (int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];

			if(go_Target == null)
			{
				continue;
			}

			BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();

			// 체크, 타겟유닛이 이미 죽어있다면 1차 공격루프스킵
			if(targetBuc.unitLife == State.UNIT_LIFE.DEAD)
			{
				continue;
			}
			
			AttackObjectInfo attackInfo = new AttackObjectInfo();
			
			float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
			// For example, atk 800 with value1 200 gives 1600, and a caster attack buff of 0.1 on
			// the next line makes it 1760.
			attackInfo.atk = atk * ((aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value1) * 0.01f);
			// 데미지 버프 적용
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;

			
			attackInfo.cri = 0;
			// Each target takes one shot and crit is fixed at 0.
			attackInfo.shot_cnt = 1;
			
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			
			attackInfo.tfAttackRandPos = Vector3.zero;
			
			
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.skillInfo = aSkillInfo;
			
			attackInfoList.Add(attackInfo);

		}


        GameObject instantiateObject = Instantiate(PrefabManager.Ins.PF_Skill_A_221085) as GameObject;
        // The effect sits at the attacker's origin with unit scale.
        instantiateObject.transform.parent = go_Attacker.transform;
		instantiateObject.transform.localPosition = Vector3.zero;
		instantiateObject.transform.localScale = Vector3.one;
        Skill_A_221085 sa = instantiateObject.AddComponent<Skill_A_221085>();
        sa.attackObjectInfoList = attackInfoList;


		// Unity's destroyed-object null check ends this loop, so the coroutine finishes only once
		// the effect object is gone.
		while(instantiateObject != null)
		{
			yield return null;
		}

	}

	/// <summary>
	/// 대상 전체에게 속도감소 적용 (디버프 면역이면 취소 이펙트)
	/// 3111021 속도 감소: 해당 카드의 속도가 설정 수치에 따라 감소한다. (다른 수치의 속도 감소 효과가 중첩될 경우 더 낮게 적용)
	/// </summary>
	/// <returns>The effect B.</returns>
	public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		// 결과창으로 넘어가면 빠져나감
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			yield break;
		}
		
		// 예외 처리
		if(go_Attacker == null || go_Target_List.Count == 0)
		{
			yield break;
		}
		
		int skillLevel = (int)aSkillInfo._skillInfo.skill_lv;
		
		for (int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];

			BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();

			// Immune targets skip the slow. The cancel coroutine is started, not awaited.
			if(targetBuc.NotifyDebuffImunity())
            {
                StartCoroutine(ShowBuffCancelEffect(go_Target));
            }
            else
            {
				
				// 속도버프 객체 생성
				BuffAndStaters tBuff = new BuffAndStaters();
				
				tBuff.buffType = State.BUFF_TYPE.SPEED_DOWN;
				
				// 속도감소값 (-) 처리
				tBuff.speedPercentage = (aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value3) * (-0.01f);
				
				// 감소지속시간 비율 적용 count로
				tBuff.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value2;
				
				
				// 룬의 효과가 정의된 스킬의 데이터
				tBuff.originSkill = aSkillInfo._skillInfo;
				
				

				
				// 버프 enum 과 버프 값 전달
				targetBuc.ShowBuffMessage(tBuff.buffType);
				targetBuc.GetBuff(tBuff);
            }
		}
	}

        /// <summary>
        /// Shows the buff-show prefab on the target, waits until its Sub child is destroyed, then
        /// shows the IRON_CURTAIN message.
        /// </summary>
        private IEnumerator ShowBuffCancelEffect(GameObject go_Target)
        {
            BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
            GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
            GameObject goExplosion = go.transform.FindChild("Sub").gameObject;

            go.transform.parent = go_Target.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            while (goExplosion != null)
            {
                yield return null;
            }

            targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
        }
}
