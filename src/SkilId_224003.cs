/*
 * Implements a skill that lowers attack only on enemies whose card attribute equals 130302.
 * GetTarget lists every unit of another team that is not DEAD. ActiveEffectA sends one BUFF record
 * per listed enemy to a spawned Skill_A_224003 effect and waits until that object is destroyed.
 * ActiveEffectB waits half a second, then gives ATTACK_DOWN to the matching enemies, with a cancel
 * effect for immune ones. If none match, the caster shows FAIL.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_224003 : I_SkillInfo {
	
	#region implemented abstract members of I_SkillInfo	
	
	public SkilId_224003() : base() {
	}
	
	public override List<GameObject> GetTarget (GameObject go){
		
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		// Returns null, not an empty list, when the caster has no BattleUnitCtr; callers must tell
		// these two cases apart.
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
		
		// Records are built for all listed enemies, matching or not; the attribute check only
		// happens in ActiveEffectB.
		List<AttackObjectInfo> aoiList = new List<AttackObjectInfo>();
		
		for(int i = 0; i < go_Target_List.Count; i++){
			GameObject go_Target = go_Target_List[i];
			AttackObjectInfo aoi = new AttackObjectInfo();
			aoi.go_Target = go_Target;
			aoi.go_Attacker = go_Attacker;
			aoi.attackType = State.ATTACK_TYPE.BUFF;
			aoi.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
			aoi.heal = 0;
			aoi.shot_cnt = 1;
			aoi.tfAttackRandPos = new Vector3(0,0,0);
			aoi.skillInfo = aSkillInfo;
			aoiList.Add(aoi);
		}
		
		GameObject go_Skill = GameObject.Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_224003) as GameObject;
		// The effect sits under the attacker at its local origin and unit scale.
		go_Skill.transform.parent = go_Attacker.transform;
		
		go_Skill.transform.localPosition = Vector3.zero;
		
		go_Skill.transform.localScale = Vector3.one;
		Skill_A_224003 sa = go_Skill.AddComponent<Skill_A_224003>();
		sa.attackObjectInfoList = aoiList;
		
		// Unity reports a destroyed object as null here, so the coroutine finishes one frame after
		// the effect object is destroyed.
		while(go_Skill != null){
			yield return null;
		}
	}
	
	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List,A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
			yield break;
		}
		// The target list may be empty here. That gives a count of zero below, and the caster then
		// shows FAIL.
		if(go_Attacker == null){
			yield break;
		}
		int skillLevel = 1;
		yield return new WaitForSeconds(0.5f);
		
		// Counts how many targets carry card attribute 130302; for example, two of four matching
		// gives 2.
		int totalTarget = go_Target_List.Count(target => target.GetComponent<BattleUnitCtr>()._cardInfo.attribute == 130302);
		
		if(totalTarget == 0){
			go_Attacker.GetComponent<BattleUnitCtr>().ShowBuffMessage(State.BUFF_TYPE.FAIL);
		}else{
			for(int i = 0; i < go_Target_List.Count; i++){
				
				
				GameObject go_Target = go_Target_List[i];
				BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
				
				// This uses the same attribute test as the count, so only the counted targets are
				// processed.
				if(buc._cardInfo.attribute != 130302){
					continue;
				}
				//无效判定
				if(buc.NotifyDebuffImunity()){
					// Immune targets get their cancel effect in a separate coroutine that runs
					// alongside this loop.
					StartCoroutine(ShowBuffCancelEffect(go_Target));
				}else{
					BuffAndStaters bas = new BuffAndStaters();
					bas.buffType = State.BUFF_TYPE.ATTACK_DOWN;
					// Worked example: value2 = 30 gives attackPercentage -(30 × 0.01) = -0.3, and
					// value1 = 2 gives a buff count of 2. Both come from skillLevelInfo[0],
					// because skillLevel is 1.
					bas.attackPercentage = - ((float)aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value2 * 0.01f);
					bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value1;
					bas.originSkill = aSkillInfo._skillInfo;
					
					buc.ShowBuffMessage(bas.buffType);
					buc.GetBuff(bas);
				}
			}
		}
	}
	
	IEnumerator ShowBuffCancelEffect(GameObject go_Target){
		
		BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
		
		// Spawns the cancel effect under the target and waits until its "Sub" child is destroyed.
		// It then shows IRON_CURTAIN on the target.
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
