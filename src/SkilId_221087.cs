using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Skill that raises the caster's own attack.
/// </summary>
public class SkilId_221087 : I_SkillInfo {
	
	public SkilId_221087()
	{
		
	}
	
	public override List<GameObject> GetTarget(GameObject go)
	{
		BattleUnitCtr me = go.GetComponent<BattleUnitCtr>();
		
		if(me == null)
		{
			print("battleUnitCtr == null");
			return null;
		}
		
		// The target is always the caster alone, as long as it has a BattleUnitCtr.
		return new List<GameObject>{ go as GameObject };
	}


	/// <summary>
	/// 본인에게 공격력 증가 - 데미지 증가!!!!!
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

		// Only the first entry is used, which is the caster from GetTarget.
		GameObject go_Target = go_Target_List[0];

		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221087) as GameObject;

		go.transform.parent = go_Target.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		AttackObjectInfo attackInfo = new AttackObjectInfo();

		attackInfo.heal = 0;
		attackInfo.shot_cnt = 1;
		
		attackInfo.attackType = State.ATTACK_TYPE.BUFF;
		
		attackInfo.tfAttackRandPos = Vector3.zero;
		
		// go_Attacker is not set on this info, unlike the other skills.
		attackInfo.go_Target = go_Target;

		attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
		attackInfo.skillInfo = aSkillInfo;
		
		Skill_A_O_221087 sa = go.AddComponent<Skill_A_O_221087>();
		sa.attackObjectInfo = attackInfo;
		
		//スキル　エフェクトが終わるまでーーーーーーーーーーー
		while(go != null)
		{
			yield return null;
		}

	}


	/// <summary>
	/// 본인에게 공격력 증가(20) - 데미지 증가!!!!!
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

		// The buff goes to go_Attacker, not to the target list. The list only has to be non-empty.
		BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr>();
		
		// 공격력 버프 객체 생성
		BuffAndStaters tBuff = new BuffAndStaters();
		
		tBuff.buffType = State.BUFF_TYPE.ATTACK_UP;
		
		// 공격력 버프
		tBuff.attackPercentage = (aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value2) * 0.01f;
		
		// 버프 시간
		tBuff.buffCount = (aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value1);
		
		
		// 룬의 효과가 정의된 스킬의 데이터
		tBuff.originSkill = aSkillInfo._skillInfo;

		
		// 버프 enum 과 버프 값 전달
		attackerBuc.ShowBuffMessage(tBuff.buffType);
		attackerBuc.GetBuff(tBuff);
	}
}
