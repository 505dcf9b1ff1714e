/*
 * Defines a skill that picks up to three random living enemies, hits each five times, and then
 * lowers their defence. GetTarget keeps opposing units that are not DEAD and trims that list at
 * random. ActiveEffectA builds one attack record per target, hands them to a Skill_A_221024
 * component on a prefab under the attacker, and waits until that object is destroyed.
 * ActiveEffectB applies DEFENCE_DOWN to every non-immune target with no chance roll, and
 * ShowBuffCancelEffect plays the visual for immune ones. Per-level numbers come from
 * skillLevelInfo[skill_lv - 1].
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221024 : I_SkillInfo {

	public SkilId_221024()
	{
	}

	public override List<GameObject> GetTarget( GameObject go )
	{
		BattleUnitCtr greenEarth_BUC = go.GetComponent<BattleUnitCtr>();
		if(greenEarth_BUC == null)
		{
			Debug.LogError("스킬 캐틀링건 사용자 BattleUnitCtr이 없습니다.");
		}
		State.UNIT_TEAM unitTeam = greenEarth_BUC.unitTeam;
		List<GameObject> goList = new List<GameObject>();
		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject go1 = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr buf = go1.GetComponent<BattleUnitCtr>();
			if(buf.unitTeam != unitTeam  && buf.unitLife != State.UNIT_LIFE.DEAD)
			{
				goList.Add(go1);
			}
		}
		// Three or fewer enemies are returned as they are.
		if(goList.Count < 4)
		{
			return goList;
		}
		else
		{
			// Removes random entries until three remain, so six enemies lose three. The survivors
			// keep their relative order.
			while(goList.Count != 3)
			{
				int rand = UnityEngine.Random.Range(0, goList.Count);
				GameObject goTemp = goList[rand];
				goList.Remove(goTemp);
			}
			return goList;
		}
	}

	
	public override IEnumerator ActiveEffectA( GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)
			yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		List<Model.AttackObjectInfo> attackInfoList = new List<Model.AttackObjectInfo>();
		for(int i=0; i< go_Target_List.Count; ++i) {
			GameObject go_Target = go_Target_List[i];
			Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
			float key = aSkillInfo._battleUnitCtr._cardInfo.atk;
			// value1 is a percentage of card atk, and the buff ratio is then added on top of that
			// product.
			attackInfo.atk = key * (((float)aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1) * 0.01f);
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 5;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.attributeType  = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
			attackInfo.skillInfo = aSkillInfo;
			attackInfoList.Add(attackInfo);
		}
		
		GameObject go = UnityEngine.Object.Instantiate(PrefabManager.Ins.PF_Skill_A_221024) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		Skill_A_221024 sa = go.AddComponent<Skill_A_221024>();
		sa.attackObjectInfoList = attackInfoList;
		// Unity treats a destroyed object as null, so this loop ends once the effect object is
		// destroyed.
		while(go != null) {
			yield return null;
		}
	}
	
	
	public override IEnumerator ActiveEffectB( GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)
			yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		for(int i=0; i< go_Target_List.Count; ++i) {
			GameObject go_Target = go_Target_List[i];
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

			// Immune targets get only the cancel visual and receive no debuff.
			if(buc.NotifyDebuffImunity()){
				StartCoroutine(ShowBuffCancelEffect(go_Target));
				continue;
			}

			Model.BuffAndStaters bas = new Model.BuffAndStaters();
			bas.buffType = State.BUFF_TYPE.DEFENCE_DOWN;
			// The defence change is value3 as a negative fraction and lasts value2 counts. For
			// example, value3 20 and value2 3 give -0.2 for 3 counts.
			bas.deffencePercentage = -(((float)aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value3) * 0.01f);
			bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value2;
			bas.originSkill = aSkillInfo._skillInfo;
			buc.ShowBuffMessage(bas.buffType);
			buc.GetBuff(bas);
		}
		// The coroutine lasts half a second after all debuffs are applied, so a caller waiting on
		// it resumes 0.5 s later.
		yield return new WaitForSeconds(0.5f);
	}
	
	
	private IEnumerator ShowBuffCancelEffect( GameObject go_Target )
	{
		BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
		
		GameObject go = UnityEngine.Object.Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
		GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
		go.transform.parent = go_Target.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		// Holds back the immunity message until the Sub child has been destroyed.
		while(goExplosion != null) {
			yield return null;
		}
		targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
	}
}
