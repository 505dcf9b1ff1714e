////
///스킬 신의 가호
///
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Skill that targets only its caster. ActiveEffectA heals the caster by a percentage of max hp
/// through an effect object. ActiveEffectB grants a barrier one second after it starts.
/// </summary>
public class SkilId_223019 : I_SkillInfo {

	#region implemented abstract members of I_SkillInfo

	public SkilId_223019 ()
	{
	}
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();									//공격자 공유 변수 캐싱
		// Returns null without a BattleUnitCtr; otherwise it returns a one-element list holding
		// the caster.
		if(battleUnitCtr == null)
		{
			print("battleUnitCtr == null");
			return null;																								//스킬 사용자 BattleUnitCtr이 없습니다. 
		}

		return new List<GameObject>(){go};
	}
	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)yield break;

		int skillLevel = aSkillInfo._skillInfo.skill_lv;

		GameObject go_Target = go_Target_List[0];

		Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();

		//타격정보 넣기
		float value = go_Target.GetComponent<BattleUnitCtr>()._cardInfo.hp * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
		// The heal is max hp × value1 percent, truncated. With hp 850 and value1 15: 127.5 becomes
		// 127.
		attackInfo.heal = (int)value; 
		attackInfo.shot_cnt = 1;
		attackInfo.attackType = State.ATTACK_TYPE.HEAL_SKILL;
		attackInfo.tfAttackRandPos = Vector3.zero;

		attackInfo.go_Target = go_Target; 					            	//atack정보에 타겟정보 넣기
		attackInfo.go_Attacker = go_Attacker; 

		attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;

		attackInfo.skillInfo = aSkillInfo;

		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223019) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		// The new component receives the heal info, and the loop below waits until the effect
		// object is destroyed.
		go.AddComponent<Skill_A_223019>().attackObjectInfo = attackInfo;
		while(go != null)
		{
			yield return null;
		}
	}
	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)yield break;

		int skillLevel = aSkillInfo._skillInfo.skill_lv;

		GameObject go_Target = go_Target_List[0];

		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();				//체력 회복 용 캐싱
		
		//Barrier
		yield return new WaitForSeconds(1f);
		// The buff is built only after the one-second wait, so the barrier arrives a second after
		// ActiveEffectB starts.
		Model.BuffAndStaters buffAndStaters = new Model.BuffAndStaters();
		{
			//넘겨줄 버프메세지에 정보 넣기
			buffAndStaters.buffType = State.BUFF_TYPE.BARRIER;
			// value2 sets the barrier's count.
			buffAndStaters.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2;								//버프 지속 시간
			// The barrier amount is value3 percent of max hp, kept as a float. With value3 20 and
			// hp 1000, it is 200.
			buffAndStaters.barrier = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3 * 0.01f * buc._cardInfo.hp;	//배리어 회복량 지정
			buffAndStaters.originSkill = aSkillInfo._skillInfo;

			//타겟 캐싱
			buc.ShowBuffMessage(buffAndStaters.buffType);
			//버프 메세지 넘기기
			buc.GetBuff(buffAndStaters);
		}
	}

	#endregion
}
