/*
 * Defines a skill that targets every living enemy, fires four shots at each, and may add a
 * damage-over-time debuff. GetTarget collects opposing units that are not DEAD. ActiveEffectA
 * builds one attack record per target with shot_cnt 4, passes them to a Skill_A_221021 component
 * on a spawned prefab, and waits for that object to be destroyed. ActiveEffectB stops outside
 * GAMEPLAY, skips raid bosses and immune targets, and then rolls for the debuff, while
 * ShowDebuffImunityEffect plays the immunity visual. Level data is read from
 * skillLevelInfo[skill_lv - 1].
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221021 : I_SkillInfo {

	public SkilId_221021()
	{
	}
	
	public override List<GameObject> GetTarget( GameObject go )
	{
		BattleUnitCtr greenEarth_BUC = go.GetComponent<BattleUnitCtr>();
		if(greenEarth_BUC == null)
		{
			Debug.LogError("스킬 지원사격 사용자 BattleUnitCtr이 없습니다.");
		}
		List<GameObject> goList = new List<GameObject>();
		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject go1 = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr buf = go1.GetComponent<BattleUnitCtr>();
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
			// value1 is a percentage of the caster's card atk, and the buff ratio is then added on
			// top of that product rather than on the base atk.
			attackInfo.atk = key * (((float)aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1) * 0.01f);
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 4;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.attributeType  = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
			attackInfo.skillInfo = aSkillInfo;
			attackObjectInfoList.Add(attackInfo);
		}
		
		GameObject go = UnityEngine.Object.Instantiate(PrefabManager.Ins.PF_Skill_A_221021) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		Skill_A_221021 sa = go.AddComponent<Skill_A_221021>();
		sa.attackObjectInfoList = attackObjectInfoList;
		// Yields each frame until the spawned effect object is destroyed, which ties this
		// coroutine's end to the visual.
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

			if(buc.unitType == State.UNIT_TYPE.RAID_BOSS)
			{
				buc.ShowBuffMessage(State.BUFF_TYPE.IMMUNITY);
				continue;
			}
			// Immunity is tested before the roll, so an immune target shows the effect whether or
			// not the roll would have passed.
			if(buc.NotifyDebuffImunity()){
				StartCoroutine(ShowDebuffImunityEffect(go_Target));
				continue;
			}
			// The roll is 0 to 99, and the debuff lands when value2 is at least the roll. A value2
			// of 99 or more always lands, and a negative value2 never does.
			int stunPer = UnityEngine.Random.Range(0, 100);
			if(aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value2 < stunPer)
				continue;
			
			Model.BuffAndStaters bas = new Model.BuffAndStaters();
			bas.buffType = State.BUFF_TYPE.DOT_DAMAGE;
			// The tick count is fixed at 8 at every level, and each tick is one percent of the
			// target's hp, truncated.
			bas.buffCount = 8;
			bas.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
			bas.originSkill = aSkillInfo._skillInfo;
			buc.ShowBuffMessage(bas.buffType);
			buc.GetBuff(bas);
		}		
	}


	private IEnumerator ShowDebuffImunityEffect( GameObject go_Target )
	{
		BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
		
		GameObject go = UnityEngine.Object.Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
		GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
		go.transform.parent = go_Target.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		// Waits until the Sub child is destroyed before showing the immunity message.
		while(goExplosion != null) {
			yield return null;
		}
		targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
	}

}
