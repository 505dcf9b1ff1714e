/*
 * Single-target skill built like its neighbours. GetTarget feeds LineChoice into RandomAttack for
 * one target, and ActiveEffectA sends a one-shot AttackObjectInfo through an effect spawned on the
 * attacker. ActiveEffectB makes the first target bleed, and it also null-checks the target list.
 * Both coroutines end early outside GAMEPLAY or without an attacker or targets. Raid bosses only
 * get an IMMUNITY message. Immune units get the immunity animation played inline, so this
 * coroutine itself waits for it before showing IRON_CURTAIN.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221026 : I_SkillInfo
{
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr buc = go.GetComponent<BattleUnitCtr>();
		if (buc == null) {
			Debug.Log ("battleUnitCtr = null");
			return null;
		}
		List<GameObject> targetList = new List<GameObject>();
		GameObject target = buc.RandomAttack(buc.LineChoice());

		if (target == null) {
			Debug.Log ("battleUnitCtr == null");
			return null;
		}
		targetList.Add (target);

		return targetList;
	}

	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
			yield break;
		}
		if (go_Attacker == null || go_Target_List.Count == 0) {
			yield break;
		}

		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		GameObject go_Target = go_Target_List[0];
		AttackObjectInfo attackInfo = new AttackObjectInfo ();
		float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
		// value1 is a percent of the card's attack, read from the 1-based level row: level 3 uses
		// skillLevelInfo[2].
		attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);
		attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
		attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
		attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
		attackInfo.shot_cnt = 1;
		attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;

		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Target = go_Target;
		attackInfo.go_Attacker = go_Attacker;
		attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
		attackInfo.skillInfo = aSkillInfo;

		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221026) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		Skill_A_221026 sa = go.AddComponent<Skill_A_221026>();
		sa.attackObjectInfo = attackInfo;
		// A destroyed Unity object compares equal to null, so this loop ends when the spawned
		// effect is removed.
		while(go != null){
			yield return null;
		}
	}

	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
			yield break;
		}
		if (go_Attacker == null || go_Target_List == null || go_Target_List.Count == 0) {
			yield break;
		}

		GameObject go_Target = go_Target_List [0];

		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr> ();
		if (buc.unitType == State.UNIT_TYPE.RAID_BOSS) {
			buc.ShowBuffMessage (State.BUFF_TYPE.IMMUNITY);
			yield break;
		}

		if (buc.NotifyDebuffImunity ()) {
			GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
			GameObject goExplosion = go.transform.FindChild ("Sub").gameObject;
			go.transform.parent = go_Target.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			// The wait happens inside this coroutine, so the caller only resumes after the Sub
			// child is gone and the IRON_CURTAIN message has been shown.
			while(goExplosion != null){
				yield return null;
			}
			buc.ShowBuffMessage (State.BUFF_TYPE.IRON_CURTAIN);
			yield break;
		}

		BuffAndStaters bas = new BuffAndStaters ();
		bas.buffType = State.BUFF_TYPE.BLEEDING;
		// Bleeding lasts a fixed count of 8 whatever the skill level. Damage per tick is 1% of
		// target hp, so hp 800 gives 8.
		bas.buffCount = 8f;
		bas.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
		bas.originSkill = aSkillInfo._skillInfo;

		buc.ShowBuffMessage (bas.buffType);
		buc.GetBuff (bas);		
	}
}
