/*
 * Heals up to two living allies whose curhp divided by hp is lowest. GetTarget picks them from the
 * battle's unit list, and the caster counts if it is alive. ActiveEffectA builds one heal record
 * per given target, hands the records to a spawned effect object and stays suspended until that
 * object is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
using System.Linq;

public class SkilId_223003 : I_SkillInfo {
	public SkilId_223003() {
	}

	public override List<GameObject> GetTarget(GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		if (battleUnitCtr == null)return null;

		List<GameObject> target_List = new List<GameObject>();

		// Keeps units on the caster's team that are not DEAD and sorts them ascending by curhp
		// divided by hp, so the most injured unit comes first.
		List<GameObject> mainTarget_List = BattleDataManager.Ins.all_Unit_List.Where(r => r.GetComponent<BattleUnitCtr>().unitTeam == battleUnitCtr.unitTeam && r.GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD).OrderBy(r=> r.GetComponent<BattleUnitCtr>()._cardInfo.curhp/r.GetComponent<BattleUnitCtr>()._cardInfo.hp).ToList ();

		if(mainTarget_List.Count==0)return null;

		// One or two candidates are all returned; with three or more, GetRange(0,2) keeps only the
		// first two.
		if(mainTarget_List.Count<3) {
			target_List = mainTarget_List;

		}else {
			target_List = mainTarget_List.GetRange(0,2);
		}
		return target_List;
	}

	public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
			yield break;
		}
		if(go_Attacker == null || go_Target_List.Count == 0)yield break; 
		int skillLevel = aSkillInfo._skillInfo.skill_lv; 

		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();
		for(int i = 0; i<go_Target_List.Count;i++)
		{
			GameObject go_Target = go_Target_List[i];
			AttackObjectInfo attackInfo = new AttackObjectInfo();
			// The heal is a percent of max hp taken from the entry for skill_lv - 1, so level 1
			// reads index 0; hp 1000 with value1 15 gives 150 after truncation.
			float heal = go_Target.GetComponent<BattleUnitCtr>()._cardInfo.hp * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1*0.01f);
			attackInfo.heal = (int)heal;
			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.HEAL_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker =go_Attacker;
			attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
			attackInfo.skillInfo = aSkillInfo;
			attackInfoList.Add(attackInfo);
		}

		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223003) as GameObject;
		go.transform.parent = go_Attacker.transform;			
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		var skill_Effect = go.AddComponent<Skill_A_223003> ();
		skill_Effect.attackObjectInfoList = attackInfoList;
		// The loop ends once Unity reports the effect object destroyed.
		while (go != null) {
			yield return null;
		}		
		yield break;
	}	
}
