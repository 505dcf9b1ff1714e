/*
 * Implements a skill that lowers the defence of every living enemy. GetTarget collects each unit
 * in BattleDataManager's all_Unit_List that is on a different team from the caster and is not
 * DEAD. ActiveEffectA turns that list into BUFF-type records, hands them to a spawned
 * Skill_A_224001 effect, and waits until the effect object is gone. ActiveEffectB then waits one
 * second and gives each target a DEFENCE_DOWN buff; a target that reports debuff immunity gets
 * ShowBuffCancelEffect instead. Both coroutines stop at once outside the GAMEPLAY battle state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_224001 : I_SkillInfo {
	
	#region implemented abstract members of I_SkillInfo	
	
	public SkilId_224001() : base() {
	}
	
	public override List<GameObject> GetTarget (GameObject go){
		
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		// Returns null, not an empty list, when the caster has no BattleUnitCtr. An empty list
		// means no living enemy was found.
		if(battleUnitCtr == null){
			print("battleUnitCtr == null");
			return null; 
		}
		//敌军全体
		List<GameObject> go_Target_List = new List<GameObject>();
		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++){
			
			GameObject target_Go = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr target_BattleUnitCtr = target_Go.GetComponent<BattleUnitCtr>();
			
			if(target_BattleUnitCtr.unitTeam != battleUnitCtr.unitTeam
			   && target_BattleUnitCtr.unitLife != State.UNIT_LIFE.DEAD)
			{
				go_Target_List.Add(target_Go);
			}
		}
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
		
		
		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();
		
		for(int i = 0; i < go_Target_List.Count; i++){
			GameObject go_Target = go_Target_List[i];
			// Makes one record per target, typed BUFF, with heal 0, one shot and no position
			// offset; no atk value is set here.
			AttackObjectInfo aoi = new AttackObjectInfo();
			aoi.heal = 0;
			aoi.shot_cnt = 1;
			
			aoi.attackType = State.ATTACK_TYPE.BUFF;
			aoi.tfAttackRandPos = new Vector3(0,0,0);
			aoi.go_Target = go_Target;
			aoi.go_Attacker = go_Attacker;
			aoi.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
			aoi.skillInfo = aSkillInfo;
			attackInfoList.Add(aoi);
		}
		
		GameObject go_Skill = GameObject.Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_224001) as GameObject;
		// The effect is parented to the attacker and reset to local origin and unit scale, so it
		// plays from the attacker's position.
		go_Skill.transform.parent = go_Attacker.transform;
		go_Skill.transform.localPosition = 
				Vector3.zero;
		go_Skill.transform.localScale = Vector3.one;
		Skill_A_224001 sa = go_Skill.AddComponent<Skill_A_224001>();
		sa.attackObjectInfoList = attackInfoList;
		
		// Unity's == treats a destroyed object as null, so this loop keeps the coroutine alive,
		// one frame per step, until the spawned effect object is destroyed.
		while(go_Skill != null){
			yield return null;
		}
		
	}
	
	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List,A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
			yield break;
		}
		if(go_Attacker == null || go_Target_List.Count == 0){
			yield break;
		}
		
		// skillLevel is fixed at 1, so every value below is read from skillLevelInfo[0].
		int skillLevel = 1;
		yield return new WaitForSeconds(1.0f);
		
		for(int i = 0; i < go_Target_List.Count; i++){
			GameObject go_Target = go_Target_List[i];
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			//无效判定
			if(buc.NotifyDebuffImunity()){
				StartCoroutine(ShowBuffCancelEffect(go_Target));
			}else{
				BuffAndStaters bas = new BuffAndStaters();
				bas.buffType = State.BUFF_TYPE.DEFENCE_DOWN;
				// value2 is a percentage turned into a negative fraction; for example, value2 = 20
				// gives deffencePercentage -0.2. value1 is used unchanged as the buff count.
				bas.deffencePercentage = - (aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value2 * 0.01f);
				bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value1;
				bas.originSkill = aSkillInfo._skillInfo;
				
				buc.ShowBuffMessage(bas.buffType);
				buc.GetBuff(bas);
			}
		}
	}
	
	IEnumerator ShowBuffCancelEffect(GameObject go_Target){
		
		BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
		
		// Spawns the cancel effect on the target and waits until its child named "Sub" has been
		// destroyed. Only then does it show the IRON_CURTAIN message, so the message follows the
		// effect.
		GameObject go = GameObject.Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
		GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
		go.transform.parent = go_Target.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		
		while(goExplosion != null){
			yield return null;
		}
		
		targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
	}
	#endregion
	
}
