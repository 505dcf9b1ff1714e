/*
 * Self-targeted buff skill. GetTarget returns just the caster. ActiveEffectA spawns the effect on
 * the attacker with a zero-heal BUFF attack record for the first target. ActiveEffectB gives that
 * target a MIRROR_WALL buff built from the skill's level data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_224008 : I_SkillInfo {

	
	#region implemented abstract members of I_SkillInfo

	public SkilId_224008(){

	}

	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr goBUC = go.GetComponent<BattleUnitCtr>();
		if( goBUC == null){
			print("battleUnitCtr == null");
			return null;
		}
		
		// The caster is its own only target, so both effect methods read index 0.
		return new List<GameObject>{go};
	}


	public override IEnumerator ActiveEffectA( GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		if(go_Attacker == null || go_Target_List.Count==0) yield break;

		GameObject go_Target = go_Target_List[0];
		
		
		GameObject go = Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_224008) as GameObject;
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
		
		
		Skill_A_224008 sa = go.AddComponent<Skill_A_224008>();
		sa.attackObjectInfo = attackInfo;
		// Loops until the spawned effect object is destroyed, keeping the coroutine alive as long
		// as the effect exists.
		while(go!=null){
			yield return null;
		}
	}


	public override IEnumerator ActiveEffectB( GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		if(go_Attacker == null || go_Target_List.Count==0) yield break;
		
		// skillLevel is fixed at 1, so entry 0 of skillLevelInfo is always the one used.
		int skillLevel = 1;
		GameObject go_Target = go_Target_List[0];
		if(go_Target == null) yield break;

		BuffAndStaters bas = new BuffAndStaters();
		bas.buffType = State.BUFF_TYPE.MIRROR_WALL;
		// value2 is a percentage scaled to a fraction, so 25 becomes 0.25 reflected; value1 is
		// stored unchanged as the buff count.
		bas.damageReflection = aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value2*0.01f;
		bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1;
		bas.originSkill = aSkillInfo._skillInfo;
		
		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
		// The buff message is shown before GetBuff applies the buff.
		buc.ShowBuffMessage(bas.buffType);
		buc.GetBuff(bas);

	}

	#endregion
}
