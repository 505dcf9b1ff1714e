/*
 * Self-targeted defensive skill. GetTarget returns the caster alone. ActiveEffectA spawns the
 * effect on the attacker with a zero-heal BUFF record and waits until it is destroyed.
 * ActiveEffectB gives the first target an IRON_CURTAIN buff and a DEFENCE_UP buff of equal length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_224010 : I_SkillInfo {

	
	#region implemented abstract members of I_SkillInfo

	public SkilId_224010(){

	}

	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr goBUC = go.GetComponent<BattleUnitCtr>();
		
		if( goBUC == null){
			print("battleUnitCtr == null");
			return null;
		}
		
		return new List<GameObject>{go};
	}


	public override IEnumerator ActiveEffectA( GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		if(go_Attacker == null || go_Target_List.Count==0) yield break;
		

		// Only the first target is used; for the list GetTarget builds, that target is the caster.
		GameObject go_Target = go_Target_List[0];
		
		
		GameObject go = Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_O_224010) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		AttackObjectInfo attackInfo = new AttackObjectInfo();
		attackInfo.heal = 0;
		attackInfo.shot_cnt = 1;
		attackInfo.attackType = State.ATTACK_TYPE.BUFF;
		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Target = go_Target;
		attackInfo.go_Attacker = go_Attacker;
		attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
		attackInfo.skillInfo = aSkillInfo;
		
		
		Skill_A_O_224010 sa = go.AddComponent<Skill_A_O_224010>();
		sa.attackObjectInfo = attackInfo;
		// Runs until the spawned effect object is destroyed.
		while(go!=null){
			yield return null;
		}
	}


	public override IEnumerator ActiveEffectB( GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		if(go_Attacker == null || go_Target_List.Count==0) yield break;
		
		// skillLevel stays 1, so entry 0 of skillLevelInfo supplies both buffs; value1 is the
		// shared buff count.
		int skillLevel = 1;
		GameObject go_Target = go_Target_List[0];

		BuffAndStaters bas_A = new BuffAndStaters();
		bas_A.buffType = State.BUFF_TYPE.IRON_CURTAIN;
		bas_A.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1;
		bas_A.originSkill = aSkillInfo._skillInfo;
		
		BuffAndStaters bas_B = new BuffAndStaters();
		bas_B.buffType = State.BUFF_TYPE.DEFENCE_UP;
		// value2 is read as a percentage, so 30 gives a deffencePercentage of 0.3.
		bas_B.deffencePercentage = aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value2*0.01f;
		bas_B.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1;
		bas_B.originSkill = aSkillInfo._skillInfo;
		
		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
		// Both messages are shown first, then both buffs are applied in the same order.
		buc.ShowBuffMessage(bas_A.buffType);
		buc.ShowBuffMessage(bas_B.buffType);

		buc.GetBuff(bas_A);
		buc.GetBuff(bas_B);
	}

	#endregion
}
