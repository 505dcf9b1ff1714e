/*
 * Enemy-wide silence skill. GetTarget collects every living unit on the other team. ActiveEffectA
 * spawns one effect under the attacker, carrying a zero-attack BUFF record per target, and waits
 * for it to be destroyed. ActiveEffectB rolls, for each living target, a chance to apply a SILENCE
 * buff that also marks stun, and pulls that unit's queued active skills out of its team's skill
 * stack. Units reporting debuff immunity get a cancel effect instead of the roll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_224009 : I_SkillInfo {

	
	#region implemented abstract members of I_SkillInfo

	public SkilId_224009(){

	}

	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr goBUC = go.GetComponent<BattleUnitCtr>();
		
		if( goBUC == null){
			print("battleUnitCtr == null");
			return null;
		}
		
		List<GameObject> goUnitList = new List<GameObject>();

		
		for(int i=0; i<BattleDataManager.Ins.all_Unit_List.Count; i++){
			GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr ttte = go_Target.GetComponent<BattleUnitCtr>();
			if(ttte.unitTeam != goBUC.unitTeam 
			   && ttte.unitLife != State.UNIT_LIFE.DEAD){
				goUnitList.Add(go_Target);
			}
		}
		
		return goUnitList;
	}


	public override IEnumerator ActiveEffectA( GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		if(go_Attacker == null || go_Target_List.Count==0) yield break;
		
		
		List<AttackObjectInfo> aoiList = new List<AttackObjectInfo>();
		
		// Every entry gets a record, with cri copied from the caster's card and atk left at zero.
		for(int i=0; i<go_Target_List.Count; i++){
			GameObject go_Target = go_Target_List[i];
			
			AttackObjectInfo attackInfo = new AttackObjectInfo();
			attackInfo.atk = 0;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.BUFF;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
			attackInfo.skillInfo = aSkillInfo;
			
			aoiList.Add(attackInfo);
		}
		
		GameObject go = Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_224009) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		Skill_A_224009 sa = go.AddComponent<Skill_A_224009>();
		sa.attackObjectInfoList = aoiList;
		
		while(go != null){
			yield return null;
		}
	}

	
	
	public override IEnumerator ActiveEffectB( GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		if(go_Attacker == null || go_Target_List.Count==0) yield break;
		
		int skillLevel = 1;
		for(int i=0; i<go_Target_List.Count; i++){
			GameObject go_Target = go_Target_List[i];
			if(go_Target == null) continue;
			BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
			if(targetBUC.unitLife == State.UNIT_LIFE.DEAD) continue;
			// An immune target is skipped once its cancel effect has started, so no roll is made
			// for it.
			if(targetBUC.NotifyDebuffImunity()){
				StartCoroutine(ShowBuffCancelEffect(go_Target));
				continue;
			}

			// Random.Range with ints returns 0 to 99; with value1 of 30, rolls 0 through 30 pass,
			// so 31 of 100 outcomes apply the silence.
			int ratio = Random.Range(0, 100);

			if(ratio > aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1) continue;

			float silenceTime = aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value2;
			
			// Raid bosses get half the duration, so a value2 of 6 becomes 3.
			if(targetBUC.unitType == State.UNIT_TYPE.RAID_BOSS){
				silenceTime *= 0.5f;
			}

			
			Model.BuffAndStaters bas = new Model.BuffAndStaters();
			bas.buffType = State.BUFF_TYPE.SILENCE;
			bas.isStun = true;
			bas.buffCount = silenceTime;
			bas.originSkill = aSkillInfo._skillInfo;
			
			List<GameObject> skillList;
			if(targetBUC.unitTeam == State.UNIT_TEAM.P1){
				skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP1;
			}
			else{
				skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP2;
			}

			// Scans the target team's active skill list for entries owned by this target. Each
			// match is stunned if it is not already, removed from its team's stack and set back to
			// IDLE. On P1, the icon animation and a stack refresh also run.
			int ii=0;
			for(;ii < skillList.Count ;ii++){
				GameObject tmp = skillList[ii];
				if(tmp == null) continue;
				A_SkillInfo tagetASI = tmp.GetComponent<A_SkillInfo>();
				if(tagetASI._battleUnitCtr == targetBUC){
					if(tagetASI.stateSkillCast != State.SKILL_STATE.STUN){
						tagetASI.SetStun();
					}
					if(tagetASI._battleUnitCtr.unitTeam == State.UNIT_TEAM.P1){
						StartCoroutine(tagetASI.skillIconBattleCtr.UseSkillIconAni());
						BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP1SkillInStack(tagetASI);
						tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
						StartCoroutine(BattleDataManager.Ins.battleManager.battleSkillControl.UpdateSkillStackP1());
					}
					else{
						BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP2SkillInStack(tagetASI);
						tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
					}
				}
			}
			
			targetBUC.ShowBuffMessage(bas.buffType);
			targetBUC.GetBuff(bas);
		}
	}

	/// <summary>
	/// Spawns the buff-show prefab on the target, waits until its Sub child is destroyed, then
	/// shows the IRON_CURTAIN message on the target.
	/// </summary>
	IEnumerator ShowBuffCancelEffect(GameObject go_Target){
		BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
		GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
		GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
		go.transform.parent = go_Target.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		// Waiting on the Sub child rather than the root means the message appears as soon as that
		// child is gone.
		while(goExplosion != null){
			yield return null;
		}
		targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
	}

	#endregion
}
