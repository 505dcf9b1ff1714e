/*
 * Implements a single-target skill that puts reload disturbance and damage over time on one enemy.
 * GetTarget asks the caster's BattleUnitCtr for a random enemy from the line it chooses and wraps
 * it in a one-element list. ActiveEffectA spawns a Skill_A_224005 effect on that enemy with one
 * BUFF record and waits until the effect is destroyed. ActiveEffectB then applies both buffs, with
 * strength read from skillLevelInfo[0].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_224005 : I_SkillInfo {
	
	#region implemented abstract members of I_SkillInfo	
	
	public SkilId_224005() : base() {
	}
	
	public override List<GameObject> GetTarget (GameObject go){
		
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		// Returns null, not an empty list, when the caster has no BattleUnitCtr.
		if(battleUnitCtr == null){
			Debug.Log("battleUnitCtr == null");
			return null; 
		}
		//敌军随机单体
		List<GameObject> go_Target_List = new List<GameObject>();
		
		GameObject target_Go = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());
		
		// When RandomAttack finds no target, this also returns null rather than an empty list.
		if(target_Go == null){
			Debug.Log("battleUnitCtr == null");
			return null; 
		}
		go_Target_List.Add(target_Go);
		
		return go_Target_List;
	}
	
	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List,A_SkillInfo aSkillInfo)
	{	
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
			yield break;
		}
		if(go_Attacker == null || go_Target_List.Count == 0){
			yield break;
		}
		
		// Only the first element is used; GetTarget builds a list of exactly one.
		GameObject go_Target = go_Target_List[0];
			
		AttackObjectInfo attackInfo = new AttackObjectInfo();
		attackInfo.heal = 0;
		attackInfo.shot_cnt = 1;
		attackInfo.attackType = State.ATTACK_TYPE.BUFF;
		attackInfo.tfAttackRandPos = new Vector3(0,0,0);
		attackInfo.go_Target = go_Target_List[0];
		attackInfo.go_Attacker = go_Attacker;
		attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
		attackInfo.skillInfo = aSkillInfo;
	
		GameObject go_Skill = GameObject.Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_224005) as GameObject;
		// Unlike the all-enemy skills, the effect is parented to the target, so it plays at the
		// target's position.
		go_Skill.transform.parent = go_Target.transform;
		go_Skill.transform.localPosition = Vector3.zero;
		
		go_Skill.transform.localScale = Vector3.one;
		Skill_A_224005 sa = go_Skill.AddComponent<Skill_A_224005>();
		sa.attackObjectInfo = attackInfo;
		
		// Waits frame by frame until the effect object is destroyed, which Unity reports as null.
		while(go_Skill != null){
			yield return null;
		}
	}

	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List,A_SkillInfo aSkillInfo)
	{	
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
			yield break;
		}
		if(go_Attacker == null){
			yield break;
		}
		
		int skillLevel = 1;

		// Reads element 0 without a count check, so this path expects a non-empty list such as the
		// one GetTarget returns.
		GameObject go_Target = go_Target_List[0];
		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
		
		BuffAndStaters bas1 = new BuffAndStaters();
		bas1.buffType = State.BUFF_TYPE.RELOAD_DISTURB;
		// Both buffs take value1 from skillLevelInfo[0] as their count, because skillLevel is
		// fixed at 1.
		bas1.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value1;
		bas1.originSkill = aSkillInfo._skillInfo;
		
		BuffAndStaters bas2 = new BuffAndStaters();
		bas2.buffType = State.BUFF_TYPE.DOT_DAMAGE;
		bas2.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value1;
		// The damage is a share of the target's own card hp. For example, hp 10000 and value2 5
		// give (int)(10000 × 0.05) = 500; the int cast drops any fraction.
		bas2.damageOverTime = (int)(buc._cardInfo.hp * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value2 * 0.01f));
		bas2.originSkill = aSkillInfo._skillInfo;
		
		// Both messages are shown before either buff is applied, and the DOT buff is added before
		// the reload buff.
		buc.ShowBuffMessage(bas1.buffType);
		buc.ShowBuffMessage(bas2.buffType);
		buc.GetBuff(bas2);
		buc.GetBuff(bas1);
	}
	
	#endregion
	
}
