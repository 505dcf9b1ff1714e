using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Skill that raises the attack of every living ally, the caster included.
/// </summary>
public class SkilId_221086 : I_SkillInfo {
	
	public SkilId_221086()
	{
		
	}
	
	/// <summary>
	/// Returns living units on the caster's team. Returns null, not an empty list, when the caster
	/// has no BattleUnitCtr.
	/// </summary>
	public override List<GameObject> GetTarget(GameObject go)
	{
		BattleUnitCtr me = go.GetComponent<BattleUnitCtr>();
		
		if(me == null)
		{
			print("battleUnitCtr == null");
			return null;
		}
		
		List<GameObject> tempGoList = new List<GameObject>();
		
		
		for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject unit = BattleDataManager.Ins.all_Unit_List[i];
			
			BattleUnitCtr tbuc = unit.GetComponent<BattleUnitCtr>();
			
			//自分と同じチームは
			if(tbuc.unitTeam == me.unitTeam)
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
	/// 전체 우리 편 유닛에게 공격력 증가 - 데미지 증가!!!!!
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

		// One effect object is created per target. The loop below waits for all of them.
		List<GameObject> effectList = new List<GameObject>();
		
		// 아군 버프 이펙트 루프
		for (int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			
			GameObject goO = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221086) as GameObject;
			
			goO.transform.parent = go_Target.transform;
			goO.transform.localPosition = Vector3.zero;
			goO.transform.localScale = Vector3.one;
			
			
			effectList.Add(goO);
			
			
			AttackObjectInfo attackInfo = new AttackObjectInfo();

			attackInfo.heal = 0;
			// BUFF-type info with heal 0. It carries no damage and only drives the hit animation.
			attackInfo.shot_cnt = 1;
			
			attackInfo.attackType = State.ATTACK_TYPE.BUFF;
			
			attackInfo.tfAttackRandPos = Vector3.zero;
			
			
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			
			attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;


			attackInfo.skillInfo = aSkillInfo;

			Skill_A_O_221086 sa = goO.AddComponent<Skill_A_O_221086>();
			sa.attackObjectInfo = attackInfo;

		}
		
		// 다음으로 넘어가기전 이펙트 종료 체크 루프
		int cnt = 0;
		
		// Ends only when every effect object has been destroyed. cnt is reset each frame, so a
		// partial count never carries over.
		while(true)
		{
			for (int i = 0; i < effectList.Count; i++)
			{
				GameObject effect = effectList[i];
				
				if(effect == null)
				{
					cnt += 1;
				}
			}

			if(cnt == effectList.Count)
			{
				break;
			}

			// 루프가 끝나고 초기화
			cnt = 0;
			
			yield return null;
		}
	}


	/// <summary>
	/// 전체 유닛에게 공격력 증가(3) - 데미지 증가!!!!!
	/// 2102021 공격력 증가: 해당 카드의 공격력이 설정 수치에 따라 증가하고, 해당 데미지의 각종 요소에 영향을 미친다.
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

		// The buff is applied to every target with no immunity or death check.
		for (int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];

			// 공격력 버프 객체 생성
			BuffAndStaters tBuff = new BuffAndStaters();
			
			tBuff.buffType = State.BUFF_TYPE.ATTACK_UP;
			
			// 공격력 버프
			tBuff.attackPercentage = (aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value2) * 0.01f;
			
			// 버프 시간
			tBuff.buffCount = (aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value1);
			
			
			// 룬의 효과가 정의된 스킬의 데이터
			tBuff.originSkill = aSkillInfo._skillInfo;
			
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			
			// 버프 enum 과 버프 값 전달
			buc.ShowBuffMessage(tBuff.buffType);
			buc.GetBuff(tBuff);
		}
	}
}
