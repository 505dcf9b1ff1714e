/*
 * Implements a skill that lowers attack, but only on enemies whose card attribute equals 130301.
 * GetTarget gathers every living unit of another team from all_Unit_List. ActiveEffectA builds a
 * BUFF record for each of them, hands the list to a spawned Skill_A_224002 effect, and waits until
 * that object is destroyed. ActiveEffectB waits half a second, then applies ATTACK_DOWN to the
 * matching targets or plays the immunity cancel effect on them. When no target matches, the caster
 * shows a FAIL message instead.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_224002 : I_SkillInfo {
	
	#region implemented abstract members of I_SkillInfo	
	
	public SkilId_224002() : base() {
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
		
		// Every target from GetTarget gets a record here, whether or not its attribute matches;
		// the attribute filter is applied only in ActiveEffectB.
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
		
		GameObject go_Skill = GameObject.Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_224002) as GameObject;
		// Parenting to the attacker at local origin and unit scale makes the effect play from the
		// attacker's position.
		go_Skill.transform.parent = go_Attacker.transform;
		
		go_Skill.transform.localPosition = Vector3.zero;
		
		go_Skill.transform.localScale = Vector3.one;
		Skill_A_224002 sa = go_Skill.AddComponent<Skill_A_224002>();
		sa.attackObjectInfoList = aoiList;
		
		// Because a destroyed Unity object compares equal to null, this waits frame by frame until
		// the spawned effect is destroyed.
		while(go_Skill != null){
			yield return null;
		}
	}
	
	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List,A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
			yield break;
		}
		// Unlike ActiveEffectA, an empty target list is let through here. It yields a count of
		// zero below and so leads to the FAIL message.
		if(go_Attacker == null){
			yield break;
		}
		int skillLevel = 1;
		yield return new WaitForSeconds(0.5f);
		
		// Counts targets whose card attribute is 130301. For example, three targets with one match
		// give 1, and only that one is changed in the loop.
		int totalTarget = go_Target_List.Count(target => target.GetComponent<BattleUnitCtr>()._cardInfo.attribute == 130301);
		
		if(totalTarget == 0){
			go_Attacker.GetComponent<BattleUnitCtr>().ShowBuffMessage(State.BUFF_TYPE.FAIL);
		}else{
			for(int i = 0; i < go_Target_List.Count; i++){
				
				
				GameObject go_Target = go_Target_List[i];
				BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
				
				// Non-matching targets are skipped silently, using the same test as the count
				// above.
				if(buc._cardInfo.attribute != 130301){
					continue;
				}
				//无效判定
				if(buc.NotifyDebuffImunity()){
					// The cancel effect runs as its own coroutine, so the loop moves on to the
					// next target without waiting for it.
					StartCoroutine(ShowBuffCancelEffect(go_Target));
				}else{
					BuffAndStaters bas = new BuffAndStaters();
					bas.buffType = State.BUFF_TYPE.ATTACK_DOWN;
					// The float cast and the 0.01 factor turn the percentage into a negative
					// fraction; value2 = 15 gives attackPercentage -0.15. value1 becomes the buff
					// count, and skillLevel 1 reads index 0.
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

		// Attaches the cancel effect to the target and waits until its "Sub" child is destroyed.
		// Only then does the target show the IRON_CURTAIN message.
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
