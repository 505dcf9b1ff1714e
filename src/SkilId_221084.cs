/*
 * Runs an attack on every living enemy, then tries to stun each one. GetTarget picks every unit in
 * BattleDataManager's all_Unit_List that is on another team and is not DEAD. ActiveEffectA turns
 * each target into an AttackObjectInfo, gives the whole list to a Skill_A_221084 component on a
 * spawned prefab, and waits until that prefab is destroyed. ActiveEffectB rolls a stun for each
 * target using the level table, pulls that unit's queued skills out of its team's skill stack,
 * then applies the stun buff. Both effects stop at once unless the battle state is GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221084 : I_SkillInfo {

	public SkilId_221084()
	{

	}

	/// <summary>
	/// Targets follow the order of all_Unit_List. The list can come back empty, and both effects
	/// then return at once.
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

			// 攻擊者自分と違うチームは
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
		
		BattleUnitCtr attackBuc = go_Attacker.GetComponent<BattleUnitCtr>();
		


		// skill_lv is a 1-based index into skillLevelInfo below, so level 1 reads entry 0.
		int skillLevel = (int)aSkillInfo._skillInfo.skill_lv;
		
		// 공격 정보 리스트
		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();
		
		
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
			// value1 is a percent of the caster's card attack. With atk 1000 and value1 150 this
			// gives 1500, and an attack buff of 0.2 on the next line raises it to 1800.
			attackInfo.atk = atk * ((aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value1) * 0.01f);
			// 데미지 버프 적용
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			
			attackInfo.cri = 0;
			// Each target takes three shots with crit set to 0.
			attackInfo.shot_cnt = 3;
			
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			
			attackInfo.tfAttackRandPos = Vector3.zero;
			
			
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.skillInfo = aSkillInfo;
			
			attackInfoList.Add(attackInfo);
			
		}
		
		
		GameObject instantiateObject = Instantiate(PrefabManager.Ins.PF_Skill_A_221084) as GameObject;
		
			// Both branches parent the effect to slot 4 of p1_Position. A P2 caster gets it 330
			// units up, and any other caster also has it shifted 100 units right.
			if(attackBuc.unitTeam == State.UNIT_TEAM.P2)
			{

				instantiateObject.transform.parent = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[4].transform;
				instantiateObject.transform.localScale = Vector3.one;
				
				instantiateObject.transform.localPosition = Vector3.up * 330;
			}
			else
			{

				instantiateObject.transform.parent = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[4].transform;
				instantiateObject.transform.localScale = Vector3.one;

				instantiateObject.transform.localPosition = 330 * Vector3.up + 100 * Vector3.right;
			}


		Skill_A_221084 sa = instantiateObject.AddComponent<Skill_A_221084>();
		
		// isUsePlayer tells the spawned component whether the caster is on team P1.
		if(attackBuc.unitTeam == State.UNIT_TEAM.P1)
		{
			sa.isUsePlayer = true;
		}
		else
		{
			sa.isUsePlayer = false;
		}
		
		sa.attackObjectInfoList = attackInfoList;

		// Unity's overloaded null check turns true once the object is destroyed, so this coroutine
		// polls every frame and ends only after the effect is gone.
		while(instantiateObject != null)
		{
			yield return null;
		}

	}
	

	/// <summary>
	/// 적 유닛에게 확률로 스턴 적용 (디버프 면역이면 취소 이펙트)
	/// </summary>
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
			
			// 이펙트 스킵 조건 : 死亡 유닛에게는 이펙트 스킵
			if(targetBuc.unitLife == State.UNIT_LIFE.DEAD)
			{
				continue;
			}
			


			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

			// An immune target gets only the cancel effect. BuffCancel is started but not awaited,
			// so the loop moves on to the next target at once.
			if(buc.NotifyDebuffImunity()) // 害免疫判定 有ブロック致命技防御貼り
			{
				StartCoroutine(BuffCancel(go_Target));
			}
			else
			{
				// 스턴 확률 계산
				int stunPer = Random.Range(0, 100);
				
				// 확률스턴만 판정
				if(aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value2 < stunPer)
				{
					// stunPer is 0 to 99, and the target is spared only when value2 is below it.
					// So value2 30 stuns on 31 of 100 rolls, and 99 or more always stuns.
					continue;
				}

				float shockTime = aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value3;

				// 보스에게는 스턴 시간 절반
				if(buc.unitType == State.UNIT_TYPE.RAID_BOSS)
				{
					// value3 is the stun time, and raid bosses get half of it, so 4 becomes 2.
					buc.ShowBuffMessage(State.BUFF_TYPE.TIME_REMAIN_DOWN);
					shockTime *= 0.5f;
				}
				
				
				
				// 스턴 버프 객체 생성
				BuffAndStaters tBuff = new BuffAndStaters();
				
				tBuff.buffType = State.BUFF_TYPE.STUN;
				tBuff.isStun = true;
				
				// 스턴 시간 적용
				tBuff.buffCount = shockTime;
				
				
				// 룬의 효과가 정의된 스킬의 데이터
				tBuff.originSkill = aSkillInfo._skillInfo;
				
				
				// 빙결 스킬의 라인정보를 가져올때 사용클래스 분리함
				List<GameObject> skillList;
				
				if(buc.unitTeam == State.UNIT_TEAM.P1)
				{
					// The list is the active-skill list of the stunned unit's own team, and only
					// skills whose _battleUnitCtr is that unit are touched.
					skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP1;
				}
				else
				{
					skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP2;
				}
				
				
				for (int j = 0; j < skillList.Count; j++)
				{
					GameObject tmp = skillList[j];
					
					if(tmp == null)
					{
						continue;
					}
					
					A_SkillInfo tagetASI = tmp.GetComponent<A_SkillInfo>();
					
					if(tagetASI._battleUnitCtr == buc)
					{
						
						if(tagetASI.stateSkillCast != State.SKILL_STATE.STUN)
						{
							tagetASI.SetStun();
						}
						
						
						if(tagetASI._battleUnitCtr.unitTeam == State.UNIT_TEAM.P1)
						{
							// For P1, the icon animation, the removal from the stack, the IDLE
							// reset and the stack refresh run in order. Each yield holds
							// ActiveEffectB, so later targets wait until this finishes.
							yield return StartCoroutine(tagetASI.skillIconBattleCtr.UseSkillIconAni());
							
							BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP1SkillInStack(tagetASI);
							tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
							
							yield return StartCoroutine(BattleDataManager.Ins.battleManager.battleSkillControl.UpdateSkillStackP1());
						}
						else 
						{
							// P2의 경우 Stun으로 인해 소멸되지 않는 보스류 카드들이 있을 수 있어 소멸시킬 수 있는 number 판정 조건 넣음
							if(buc.unitType != State.UNIT_TYPE.RAID_BOSS)
							{
								// Raid bosses on P2 keep their stacked skills. Other P2 skills are
								// removed without any waiting.
								BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP2SkillInStack(tagetASI);
								tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
							}
							
						}
					}
				}
				

				
				// 버프 enum 과 버프 값 전달
				buc.ShowBuffMessage(tBuff.buffType);
				// The stun buff is applied only after the unit's queued skills have been handled.
				buc.GetBuff(tBuff);
			}
		}
	}


		/// <summary>
		/// Puts the buff-show prefab on the target, waits until its child named Sub is destroyed,
		/// then shows the IRON_CURTAIN message.
		/// </summary>
		private IEnumerator BuffCancel(GameObject goTarget)
		{
			BattleUnitCtr buc = goTarget.GetComponent<BattleUnitCtr>();
			
			
			GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
				GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
			go.transform.parent = goTarget.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			
			while(goExplosion != null)
			{
				yield return null;
			}
			
			buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
		}
}
