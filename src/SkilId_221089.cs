/*
 * Grants an attack buff to allies of one card attribute, paired with a visual effect. GetTarget
 * lists every teammate in all_Unit_List that is not DEAD. ActiveEffectA makes a BUFF-type
 * AttackObjectInfo per target, gives them to a Skill_A_221089 component on a prefab parented to
 * the attacker, and waits for that prefab's destruction. ActiveEffectB pauses half a second, then
 * applies ATTACK_UP to targets whose card attribute is 130301.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221089 : I_SkillInfo {

	public SkilId_221089()
	{

	}

	/// <summary>
	/// Returns null if the caster lacks BattleUnitCtr. Otherwise it returns living teammates
	/// including the caster.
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
		
		// 히트 애니매이션 리스트
		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();

		for (int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			
			// 히트 애니매이션 셋팅
			AttackObjectInfo attackInfo = new AttackObjectInfo();
			
			// No damage or heal is carried: each entry only marks a neutral BUFF hit on its
			// target.
			attackInfo.heal = 0;
			attackInfo.shot_cnt = 1;
			
			attackInfo.attackType = State.ATTACK_TYPE.BUFF;
			
			attackInfo.tfAttackRandPos = Vector3.zero;
			
			
			attackInfo.go_Target = go_Target;
			
			attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.skillInfo = aSkillInfo;
			
			attackInfoList.Add(attackInfo);
			
		}
		
		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221089) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		Skill_A_221089 sa = go.AddComponent<Skill_A_221089>();
		sa.attackObjectInfoList = attackInfoList;
		
		
		// The loop ends once Unity's null check sees the effect destroyed, checking once per
		// frame.
		while(go != null)
		{
			yield return null;
		}

	}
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
		
		// Level 1 reads skillLevelInfo entry 0, and the buffs start only after the 0.5 second
		// wait.
		int skillLevel = (int)aSkillInfo._skillInfo.skill_lv;


		// 0.5초 딜레이
		yield return new WaitForSeconds(0.5f);
		
		for (int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			
			// 버프 객체 생성
			BuffAndStaters tBuff = new BuffAndStaters();
			
			// value2 percent becomes attackPercentage, so 40 gives 0.4, and value1 becomes the
			// buff count.
			tBuff.buffType = State.BUFF_TYPE.ATTACK_UP;
			
			// 공격력 버프
			tBuff.attackPercentage = (aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value2) * 0.01f;
			
			// 버프 시간
			tBuff.buffCount = (aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value1);
			
			
			// 룬의 효과가 정의된 스킬의 데이터
			tBuff.originSkill = aSkillInfo._skillInfo;
			
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			
			// Only a card attribute of exactly 130301 receives the message and buff. Every other
			// target is skipped.
			if(buc._cardInfo.attribute != 130301)
			{
				continue;
			}

			// 버프 enum 과 버프 값 전달
			buc.ShowBuffMessage(tBuff.buffType);
			buc.GetBuff(tBuff);
			
		}
		
	}
}
