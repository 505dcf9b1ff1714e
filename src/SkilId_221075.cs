/*
 * Defines a skill that hits every living enemy five times and may stun each one. GetTarget gathers
 * non-DEAD units of the other team. ActiveEffectA builds the attack records, hands them to a
 * spawned effect and waits until that effect is destroyed. ActiveEffectB rolls a stun per target,
 * applies a STUN buff and also pulls that unit's queued skills out of its team's skill stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221075 : I_SkillInfo {

	public override List<GameObject> GetTarget(GameObject go)
	{
		BattleUnitCtr attBUC = go.GetComponent<BattleUnitCtr>();
		if(attBUC == null)
		{
			Debug.LogError("스킬 데몬 스트라이크 사용자 BattleUnitCtr이 없습니다.");
		}
		
		List<GameObject> targetList = new List<GameObject>();
		
		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject goTarget = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr targetBUC = goTarget.GetComponent<BattleUnitCtr>();
			
			if(targetBUC.unitTeam != attBUC.unitTeam &&
			   targetBUC.unitLife != State.UNIT_LIFE.DEAD)
			{
				targetList.Add(goTarget);
			}
		}
		
		return targetList;
	}

	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		// With an empty target list the effect is still spawned, carrying an empty list.
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		
		List<Model.AttackObjectInfo> attackObjectInfoList = new List<Model.AttackObjectInfo>();

		for(int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			
			Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();

			float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
			attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
				
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;

			// Each target's record asks for five shots. Damage per record is scaled by the level's
			// value1 percent and by the attack buff.
			attackInfo.shot_cnt = 5;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;

			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;

			attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
			attackInfo.skillInfo = aSkillInfo;

			attackObjectInfoList.Add(attackInfo);
		}

		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221075) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		Skill_A_221075 sa = go.AddComponent<Skill_A_221075>();
		sa.aoiList = attackObjectInfoList;

		while(go != null)
			yield return null;
	}

	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(go_Attacker == null)
			yield break;
		
		if(go_Target_List.Count == 0)
			yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		
		for(int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];

			// Dead targets are skipped before anything else. The immunity check then comes before
			// the stun roll, so an immune unit always shows the cancel effect.
			if(go_Target.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
				continue;

			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			
			if(buc.NotifyDebuffImunity())
			{
				StartCoroutine(ShowBuffCancelEffect(go_Target));
			}
			else
			{
				int stunPer = Random.Range(0,100);
				
				// A stun lands when the 0 to 99 roll is at most value2. For example, a value2 of
				// 25 succeeds on 26 of 100 rolls.
				if(aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 < stunPer)
					continue;
				
				float shockTime = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3;

				if(buc.unitType == State.UNIT_TYPE.RAID_BOSS)
				{
					buc.ShowBuffMessage(State.BUFF_TYPE.TIME_REMAIN_DOWN);
					
					// Raid bosses still get the stun but for half the time: a value3 of 4 becomes
					// 2.
					shockTime *= 0.5f;
				}

				Model.BuffAndStaters bas = new Model.BuffAndStaters();
				bas.buffType = State.BUFF_TYPE.STUN;
				bas.isStun = true;
				bas.buffCount = shockTime; 
				bas.originSkill = aSkillInfo._skillInfo;
				
				GameObject[] skillList;
				
				if(buc.unitTeam == State.UNIT_TEAM.P1)
					skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goStackSkillListP1;
				else
					skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goStackSkillListP2;

				// Every stacked skill owned by the stunned unit is marked stunned, removed from
				// the stack and set back to IDLE. Empty slots are skipped.
				for(int j = 0; j < skillList.Length; j++)
				{
					GameObject tmp = skillList[j];
				
					if(tmp == null)
						continue;

					A_SkillInfo tagetASI = tmp.GetComponent<A_SkillInfo>();
					
					if(tagetASI._battleUnitCtr == buc)
					{
						tagetASI.SetStun();

						if(tagetASI._battleUnitCtr.unitTeam == State.UNIT_TEAM.P1)
						{
							// For P1 the icon animation is awaited before removal. This pauses the
							// whole coroutine, so later targets are processed only after the
							// animation ends.
							yield return StartCoroutine(tagetASI.skillIconBattleCtr.UseSkillIconAni());
							
							BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP1SkillInStack(tagetASI);

							tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
						}
						else
						{
							// P2 skills of a raid boss are marked stunned but stay in the stack.
							if(buc.unitType != State.UNIT_TYPE.RAID_BOSS)
							{
								BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP2SkillInStack(tagetASI);

								tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
							}
						}
					}
				}

				// The stun buff is applied only after the stack has been cleared.
				buc.ShowBuffMessage(bas.buffType);
				
				buc.GetBuff(bas);
			}
		}
	}

	IEnumerator ShowBuffCancelEffect(GameObject go_Target)
	{
		BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
		
		GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
		
		GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
		
		go.transform.parent = go_Target.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		
		while(goExplosion != null)
		{
			yield return null;
		}
		
		targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
	}
}
