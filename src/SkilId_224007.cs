/*
 * Picks every living unit not on the caster's team and hits each one with a skill attack scaled
 * from that target's own card HP. GetTarget builds the list from BattleDataManager's unit list.
 * ActiveEffectA turns each still-living entry into an AttackObjectInfo and hands the batch to a
 * Skill_A_224007 component on a spawned effect. It then keeps the coroutine running until that
 * effect object is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_224007 : I_SkillInfo {

	
	#region implemented abstract members of I_SkillInfo

	public SkilId_224007(){

	}

	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr goBUC = go.GetComponent<BattleUnitCtr>();

		if( goBUC == null){
			print("battleUnitCtr == null");
			return null;
		}
		List<GameObject> goUnitList = new List<GameObject>();

		// Units whose team differs from the caster's and that are not DEAD are kept; null is
		// returned only when the caster lacks a BattleUnitCtr.
		for(int i=0; i<BattleDataManager.Ins.all_Unit_List.Count; i++){
			GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
			if(targetBUC.unitTeam != goBUC.unitTeam 
			   && targetBUC.unitLife != State.UNIT_LIFE.DEAD){
				goUnitList.Add(go_Target);
			}
		}
		
		return goUnitList;
	}


	public override IEnumerator ActiveEffectA( GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		if(go_Attacker == null || go_Target_List.Count==0) yield break;

		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();

		for(int i=0; i<go_Target_List.Count; i++){
			GameObject go_Target = go_Target_List[i];
			if(go_Target == null) continue;
			BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();
			if(targetBuc.unitLife == State.UNIT_LIFE.DEAD) continue;
			
			AttackObjectInfo attackInfo = new AttackObjectInfo();
			// Damage comes from the target's hp, not the attacker's: hp 1000 gives 20000, and a
			// caster bufAttackPercentage of 0.1 raises it to 22000.
			attackInfo.atk = targetBuc._cardInfo.hp*20;
			attackInfo.atk += (attackInfo.atk*aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage);
			attackInfo.cri = 0;
			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.skillInfo = aSkillInfo;
			attackInfo.isHP_Half_Damage = true;
			attackInfo.isDefenceIgnore = true;
			attackInfoList.Add(attackInfo);
		}
				
		GameObject go = Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_224007) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		Skill_A_224007 sa = go.AddComponent<Skill_A_224007>();
		sa.attackObjectInfoList = attackInfoList;

		// A destroyed GameObject compares equal to null in Unity, so this loop waits until the
		// effect object is destroyed.
		while(go != null){
			yield return null;
		}
	}

	#endregion
}
