/*
 * Defines a skill that targets every living unit on the opposing team, hits each target once, and
 * may then make it bleed. GetTarget builds the target list from BattleDataManager's unit list.
 * ActiveEffectA turns that list into one attack record per target, hands the batch to a
 * Skill_A_221020 component on a spawned prefab, and waits until that object is gone. ActiveEffectB
 * rolls a chance for each target, and ShowBuffCancelEffect plays the visual for a target that
 * reports debuff immunity. Per-level numbers come from skillLevelInfo[skill_lv - 1], so skill_lv
 * must be at least 1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221020 : I_SkillInfo {

	public SkilId_221020()
	{
	}

	public override List<GameObject> GetTarget( GameObject go )
	{
		BattleUnitCtr greenEarth_BUC = go.GetComponent<BattleUnitCtr>();
		if(greenEarth_BUC == null)
		{
			Debug.LogError("스킬 제노사이드 커터 사용자 BattleUnitCtr이 없습니다.");
		}
		List<GameObject> goList = new List<GameObject>();
		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject go1 = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr buf = go1.GetComponent<BattleUnitCtr>();
			// Keeps units whose team differs from the caster's and that are not DEAD, so the
			// result is empty when no such unit exists.
			if(buf.unitTeam != greenEarth_BUC.unitTeam  && buf.unitLife != State.UNIT_LIFE.DEAD)
			{
				goList.Add(go1);
			}
		}
		return goList;
	}

	public override IEnumerator ActiveEffectA( GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)
			yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		List<Model.AttackObjectInfo> attackObjectInfoList = new List<Model.AttackObjectInfo>();
		for(int i=0; i< go_Target_List.Count; ++i) {
			GameObject go_Target = go_Target_List[i];
			Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
			float key = aSkillInfo._battleUnitCtr._cardInfo.atk;
			// Damage is the caster's atk scaled by value1 as a percentage, then raised by the
			// attack buff ratio. For example, atk 1000 with value1 150 gives 1500, and a 0.2 buff
			// makes it 1800.
			attackInfo.atk = key * (((float)aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1) * 0.01f);
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.attributeType  = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
			attackInfo.skillInfo = aSkillInfo;
			attackObjectInfoList.Add(attackInfo);
		}
		
		GameObject go = UnityEngine.Object.Instantiate(PrefabManager.Ins.PF_Skill_A_221020) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		Skill_A_221020 sa = go.AddComponent<Skill_A_221020>();
		sa.attackObjectInfoList = attackObjectInfoList;
		// Unity reports a destroyed object as null, so this yields once per frame until the effect
		// object is destroyed.
		while(go != null) {
			yield return null;
		}
	}

	
	public override IEnumerator ActiveEffectB( GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(go_Attacker == null || go_Target_List.Count == 0)
			yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		for(int i=0; i< go_Target_List.Count; ++i) {
			GameObject go_Target = go_Target_List[i];
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

			// Raid bosses never bleed and only show the immunity message.
			if(buc.unitType == State.UNIT_TYPE.RAID_BOSS)
			{
				buc.ShowBuffMessage(State.BUFF_TYPE.IMMUNITY);
				continue;
			}


			// Range on ints excludes 100, so the roll is 0 to 99. The bleed goes ahead when the
			// roll is at most value2, so value2 of 30 passes on 31 rolls in 100.
			int percentage = UnityEngine.Random.Range(0, 100);
			if(percentage > aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value2)
				continue;

			if(buc.NotifyDebuffImunity()){
				StartCoroutine(ShowBuffCancelEffect(go_Target));
			}else{
				Model.BuffAndStaters bas = new Model.BuffAndStaters();
				bas.buffType = State.BUFF_TYPE.BLEEDING;
				bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value3;
				// Each tick deals one percent of the target's own hp, truncated, so hp 2550 gives
				// 25.
				bas.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
				bas.originSkill = aSkillInfo._skillInfo;
				buc.ShowBuffMessage(bas.buffType);
				buc.GetBuff(bas);
			}
		}
	}

	private IEnumerator ShowBuffCancelEffect( GameObject go_Target )
	{
		BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
		
		GameObject go = UnityEngine.Object.Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
		GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
		go.transform.parent = go_Target.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		// The immunity message appears only after the child named Sub has been destroyed.
		while(goExplosion != null) {
			yield return null;
		}
		targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
	}

}
