/*
 * Heals every living ally in front-row slots L1_1, L1_2 and L1_3, then grants each an IRON_CURTAIN
 * buff. GetTarget returns null only when the caster lacks a BattleUnitCtr. When no front-row ally
 * is alive it returns an empty list, and both effect coroutines then stop at their Count check.
 * ActiveEffectA spawns one effect object holding a heal record per target and waits for its
 * destruction. ActiveEffectB waits a quarter second and then applies a buff record to each target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_223006 : I_SkillInfo
{
	public SkilId_223006()
	{
	}

	public override List<GameObject> GetTarget(GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		if (battleUnitCtr == null)
		{
			Debug.Log("battleUnitCtr = null");
			return null;
		}

		// 앞줄 아군 전부 회복, 방패막

		List<GameObject> target_List = new List<GameObject>();

		for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject unit_GO = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr unit_BUC = unit_GO.GetComponent<BattleUnitCtr>();

			// The caster itself qualifies when it is alive and stands in the front row.
			if (battleUnitCtr.unitTeam == unit_BUC.unitTeam && unit_BUC.unitLife != State.UNIT_LIFE.DEAD)
			{
				if (unit_BUC.unitPosition == State.UNIT_POSITION.L1_1 || unit_BUC.unitPosition == State.UNIT_POSITION.L1_2 ||
					unit_BUC.unitPosition == State.UNIT_POSITION.L1_3)
				{
					target_List.Add(unit_GO);
				}
			}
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
			// Heal is max hp times value1 percent; hp 900 with value1 30 gives 270.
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
	
		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223006) as GameObject;
		go.transform.parent = go_Attacker.transform;			
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;	
		var skill_Effect = go.AddComponent<Skill_A_223006> ();
		skill_Effect.attackObjectInfoList = attackInfoList;
		// Waits frame by frame until the effect object no longer exists.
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

		// A quarter-second pause comes before the buff messages appear.
		yield return new WaitForSeconds(0.25f);
		for (int i = 0; i < go_Target_List.Count; i++) {
			GameObject go_Target = go_Target_List [i];
			BuffAndStaters bas = new BuffAndStaters ();
			bas.buffType = State.BUFF_TYPE.IRON_CURTAIN;
			// Only the duration is set, from value2; this buff record gets no percentage field.
			bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2;
			bas.originSkill = aSkillInfo._skillInfo;
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr> ();
			buc.ShowBuffMessage (State.BUFF_TYPE.IRON_CURTAIN);
			buc.GetBuff (bas);
			BattleUnitCtr casterBUC = go_Attacker.GetComponent<BattleUnitCtr> ();
		}
	}
}
