/*
 * Implements a skill that hits every living enemy for a share of that enemy's own hp, ignoring
 * defence. GetTarget collects the units of other teams in all_Unit_List that are not DEAD.
 * ActiveEffectA turns each target that is still present and alive into an ATTACK_SKILL record. It
 * hands those records to a Skill_A_224006 effect spawned at a fixed battle position and waits
 * until that effect is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_224006 : I_SkillInfo {
	
	#region implemented abstract members of I_SkillInfo	
	
	public SkilId_224006() : base() {
	}
	
	public override List<GameObject> GetTarget (GameObject go){
		
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		// Returns null, not an empty list, when the caster has no BattleUnitCtr.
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
		
		int skillLevel = 1;
		
		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();
		
		for(int i = 0; i < go_Target_List.Count; i++){
			GameObject go_Target = go_Target_List[i];
			
			// Null and DEAD entries are skipped, so the record list can be shorter than the target
			// list, or even empty; the effect is still spawned in that case.
			if(go_Target == null){
				continue;
			}
			
			BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();
			
			if(targetBuc.unitLife == State.UNIT_LIFE.DEAD){
				continue;
			}
			
			AttackObjectInfo attackInfo = new AttackObjectInfo();
			// atk is value1 percent of the target's card hp; hp 8000 with value1 10 gives 800.
			// Crit comes from the card of aSkillInfo._battleUnitCtr, not from go_Attacker.
			attackInfo.atk = targetBuc._cardInfo.hp * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel -1].value1 * 0.01f);
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.isDefenceIgnore = true;
			attackInfo.tfAttackRandPos = new Vector3(0,0,0);
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			
			attackInfo.skillInfo = aSkillInfo;
			attackInfo.isHP_Half_Damage = true;
			attackInfoList.Add(attackInfo);
		}
		GameObject go = GameObject.Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_224006) as GameObject;
		// The effect is parented to element 4 of battleBgManager.p1_Position rather than to the
		// attacker or a target.
		go.transform.parent = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[4].transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		
		Skill_A_224006 sa = go.AddComponent<Skill_A_224006>();
		
		sa.attackObjectInfoList = attackInfoList;
		
		// Yields each frame until the effect object is destroyed, which Unity's == reports as
		// null.
		while(go != null){
			yield return null;
		}
	}


	#endregion
	
}
