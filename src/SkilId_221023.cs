/*
 * Defines a skill that takes its targets from the caster's LineChoice, hits each five times, and
 * may raise the target's skill cooldown. ActiveEffectA turns the targets into attack records,
 * passes them through aoiList to a Skill_A_221023 component on a prefab spawned under the
 * attacker, and waits until that object is destroyed. ActiveEffectB rolls for each target. It
 * either applies SKILL_COOLTIME_UP or, for an immune target, plays the cancel visual from
 * ShowBuffCancelEffect. value1 drives both the hit's damage percentage and the cooldown ratio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221023 : I_SkillInfo {

	public SkilId_221023()
	{
	}


	public override List<GameObject> GetTarget( GameObject go )
	{
		BattleUnitCtr suicideBUC = go.GetComponent<BattleUnitCtr>();
		if(suicideBUC == null)
			print ("battleUnitCtr == null");

		// Target selection is left entirely to the caster's BattleUnitCtr.LineChoice.
		return  suicideBUC.LineChoice();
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
			attackObjectInfoList.Add(attackInfo);
		}
		
		GameObject go = UnityEngine.Object.Instantiate(PrefabManager.Ins.PF_Skill_A_221023) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		Skill_A_221023 sa = go.AddComponent<Skill_A_221023>();
		// This component receives its attack records through the field aoiList.
		sa.aoiList = attackObjectInfoList;
		while(go != null) {
			yield return null;
		}
	}


	/// <summary>
	/// Checks no battle state and no unit type, so any target that passes the roll can receive the
	/// debuff, raid bosses included.
	/// </summary>
	public override IEnumerator ActiveEffectB( GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(go_Attacker == null || go_Target_List.Count == 0)
			yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		for(int i=0; i< go_Target_List.Count; ++i) {
			GameObject go_Target = go_Target_List[i];
			BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();

			// The roll is 0 to 99, and the effect proceeds when the roll is at most value2.
			int ratio = UnityEngine.Random.Range(0, 100);
			if(ratio > aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value2)
				continue;

			if(targetBuc.NotifyDebuffImunity()){
				StartCoroutine( ShowBuffCancelEffect(go_Target) );
			}else{
				Model.BuffAndStaters bas = new Model.BuffAndStaters();
				bas.buffType = State.BUFF_TYPE.SKILL_COOLTIME_UP;		
				// value1 becomes a negative fraction, so value1 30 gives -0.3. GetBuff decides how
				// that ratio is applied.
				bas.skillCoolTimeRatio = aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1 * -0.01f;
				bas.originSkill = aSkillInfo._skillInfo;
				targetBuc.ShowBuffMessage(bas.buffType);
				targetBuc.GetBuff(bas);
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
		// The immunity message waits until the Sub child of the spawned effect is destroyed.
		while(goExplosion != null) {
			yield return null;
		}
		targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
	}	
}
