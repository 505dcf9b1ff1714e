/*
 * Hits every living enemy with a skill attack scaled from each target's own card HP, ignoring
 * defence and flagged for half-HP damage. GetTarget collects the other team's living units.
 * ActiveEffectA builds one AttackObjectInfo per living target and places a single effect near
 * battleBgManager's p1_Position[4]. It tells the effect whether P1 cast it, then waits until the
 * effect object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_224011 : I_SkillInfo {

	
	#region implemented abstract members of I_SkillInfo

	public SkilId_224011(){

	}

	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr goBUC = go.GetComponent<BattleUnitCtr>();
		
		if( goBUC == null){
			// Returns null when the caster has no BattleUnitCtr, after logging an error.
			Debug.LogError("스킬 진형파괴 사용자 BattleUnitCtr이 없습니다.");
			return null;
		}
		
		List<GameObject> goUnitList = new List<GameObject>();
		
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
		
		BattleUnitCtr attackBuc = go_Attacker.GetComponent<BattleUnitCtr>();

		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();

		for(int i=0; i<go_Target_List.Count; i++){
			GameObject go_Target = go_Target_List[i];
			if(go_Target == null) continue;
			BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();
			if(targetBuc.unitLife == State.UNIT_LIFE.DEAD) continue;
			
			AttackObjectInfo attackInfo = new AttackObjectInfo();
			// A target with hp 500 gives 10000, and a caster bufAttackPercentage of 0.5 makes it
			// 15000.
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
		
		
		GameObject go = Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_224011) as GameObject;
		// For both teams, the effect is parented to p1_Position[4] and placed 330 units up; a P1
		// caster also shifts it 100 units to the right.
		if(attackBuc.unitTeam == State.UNIT_TEAM.P2){
			go.transform.parent = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[4].transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.up*330f;
		}
		else{
			go.transform.parent = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[4].transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.up*330f + Vector3.right*100f;
		}

		Skill_A_224011 sa = go.AddComponent<Skill_A_224011>();

		// isUsePlayer is true only for a P1 caster.
		if(attackBuc.unitTeam == State.UNIT_TEAM.P1){
			sa.isUsePlayer = true;
		}
		else{
			sa.isUsePlayer = false;
		}

		sa.attackObjectInfoList = attackInfoList;
		// Waits until the effect object is destroyed.
		while(go != null){
			yield return null;
		}
	}

	#endregion
}
