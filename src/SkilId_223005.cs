/*
 * Heals up to two of the most injured living allies, then gives each a defence-up buff. GetTarget
 * ranks living teammates by curhp divided by hp and keeps at most two. ActiveEffectA spawns one
 * effect object holding a heal record per target and waits for it to be destroyed. ActiveEffectB
 * builds a separate buff record for each target, shows its message and hands the record to that
 * unit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
using System.Linq;

public class SkilId_223005 : I_SkillInfo {
	public SkilId_223005() {
	}

	public override List<GameObject> GetTarget(GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		if (battleUnitCtr == null)return null;

		List<GameObject> target_List = new List<GameObject>();

		List<GameObject> mainTarget_List = BattleDataManager.Ins.all_Unit_List.Where(r => r.GetComponent<BattleUnitCtr>().unitTeam == battleUnitCtr.unitTeam && r.GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD).OrderBy(r=> r.GetComponent<BattleUnitCtr>()._cardInfo.curhp/r.GetComponent<BattleUnitCtr>()._cardInfo.hp).ToList ();

		if(mainTarget_List.Count==0)return null;

		// Fewer than three candidates are kept whole; otherwise only the two most injured are
		// kept.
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
			// For example, hp 1200 with value1 10 yields 120, cast down to int.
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

		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223005) as GameObject;
		go.transform.parent = go_Attacker.transform;			
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		var skill_Effect = go.AddComponent<Skill_A_223005> ();
		skill_Effect.attackObjectInfoList = attackInfoList;
		// Suspends each frame until the effect object is destroyed.
		while (go != null) {
			yield return null;
		}		
		yield break;
	}	
	public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
			yield break;
		}
		if(go_Attacker == null || go_Target_List.Count == 0)yield break; 
		int skillLevel = aSkillInfo._skillInfo.skill_lv; 
		for (int i = 0; i < go_Target_List.Count; i++) {
			GameObject go_Target = go_Target_List[i];
			// A new record is made for each target, so no two units share one buff instance.
			BuffAndStaters bas = new BuffAndStaters ();
			bas.buffType = State.BUFF_TYPE.DEFENCE_UP;
			// value3 is a whole-number percent turned into a fraction, so 25 becomes 0.25. value2
			// sets buffCount, and both come from entry skill_lv - 1.
			bas.deffencePercentage = (float)aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value3*0.01f;
			bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2;
			bas.originSkill = aSkillInfo._skillInfo;
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr> ();
			// The message is shown first, then GetBuff receives the record.
			buc.ShowBuffMessage (bas.buffType);
			buc.GetBuff (bas);
		}
	}
}
