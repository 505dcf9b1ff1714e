/*
 * Defines a skill that targets the living units of the other team and then lowers attack on those
 * whose card attribute is 130303. GetTarget builds the target list from
 * BattleDataManager.Ins.all_Unit_List. ActiveEffectA plays a Skill_A_223030 effect for those
 * targets and waits for it. ActiveEffectB then applies the debuff, or shows a cancel effect for
 * immune units. Both effect methods stop at once unless the battle state is GAMEPLAY.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

public class SkilId_223030 : I_SkillInfo {

	public SkilId_223030 ()
	{
	}

	/// <summary>
	/// Returns null when go has no BattleUnitCtr. Otherwise it returns a new list, possibly empty,
	/// of units on another team that are not DEAD.
	/// </summary>
	public override List<GameObject>GetTarget(GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		if(battleUnitCtr == null)
		{
			print("battleUnitCtr == null");
			return null;
		}

		List<GameObject> go_List = new List<GameObject>();
		for(int i=0; i<BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject targetGO = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr target_BattleUnitCtr = targetGO.GetComponent<BattleUnitCtr>();

			if(target_BattleUnitCtr.unitTeam != battleUnitCtr.unitTeam && 
			   target_BattleUnitCtr.unitLife != State.UNIT_LIFE.DEAD)
			{
				go_List.Add(targetGO);
			}
		}

		return go_List;
	}
	
	public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo )
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;

		if(go_Attacker == null || go_Target_List.Count == 0)
		{
			yield break;
		}

		// Each entry has zero heal and the BUFF attack type, so it only carries the target,
		// attacker and skill data to the spawned component.
		List<AttackObjectInfo> aoiList = new List<AttackObjectInfo>();
		for(int i=0; i<go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			AttackObjectInfo aoi = new AttackObjectInfo();
			aoi.go_Target = go_Target;
			aoi.go_Attacker = go_Attacker;
			aoi.attackType = State.ATTACK_TYPE.BUFF;
			aoi.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
			aoi.heal = 0;
			aoi.shot_cnt = 1;
			aoi.tfAttackRandPos = Vector3.zero;
			
			aoi.skillInfo = aSkillInfo;
			aoiList.Add(aoi);
		}

		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223030) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		Skill_A_223030 sa = go.AddComponent<Skill_A_223030>();
		sa.attackObjectInfoList = aoiList;

		
		// Unity's overloaded null check becomes true once the effect object is destroyed, so this
		// coroutine ends only after the effect does.
		while(go != null)
		{
			yield return null;
		}
	}
	
	public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List,A_SkillInfo aSkillInfo )
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;

		if(go_Attacker == null)
		{
			yield break;
		}

		// skill_lv is used as a 1-based index into skillLevelInfo, so it must be between 1 and the
		// number of level entries. It is read before the 0.5 second wait.
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		yield return new WaitForSeconds(0.5f);
		// If no target has attribute 130303, the attacker shows a FAIL message and no target is
		// touched.
		int totalTarget = go_Target_List.Count(target => target.GetComponent<BattleUnitCtr>()._cardInfo.attribute == 130303);

		if(totalTarget == 0)
		{	
			BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr>();
			attackerBuc.ShowBuffMessage(State.BUFF_TYPE.FAIL);
			yield break;
		}

		for(int i=0; i<go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

			if(buc._cardInfo.attribute != 130303)
				continue;

			// The cancel effect is started but not awaited, so the loop moves on to the next
			// target at once.
			if(buc.NotifyDebuffImunity())
				StartCoroutine(ShowBuffCancelEffect(go_Target));
			else
			{
				BuffAndStaters bas = new BuffAndStaters();
				bas.buffType = State.BUFF_TYPE.ATTACK_DOWN;
				// value2 is a percent turned into a negative fraction, so value2 = 30 gives -0.3.
				// value1 is used as buffCount unchanged.
				bas.attackPercentage = -(float)aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value2 * 0.01f;
				bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1;
				bas.originSkill = aSkillInfo._skillInfo;

				buc.ShowBuffMessage(bas.buffType);
				buc.GetBuff(bas);
			}
			
		}
	}
	
	
	/// <summary>
	/// Parents the buff-show prefab to the target and waits until its child named Sub is destroyed.
	/// Only then does it show IRON_CURTAIN on the target.
	/// </summary>
	IEnumerator ShowBuffCancelEffect(GameObject go_Target)
	{
		
		BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
		
		GameObject go1 = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
		GameObject go1_Sub = go1.transform.FindChild("Sub").gameObject;
		
		go1.transform.parent = go_Target.transform;
		go1.transform.localScale = Vector3.one;
		go1.transform.localPosition = Vector3.zero;
		
		while(go1_Sub != null)
		{
			yield return null;
		}
		
		
		targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);

	}
}
