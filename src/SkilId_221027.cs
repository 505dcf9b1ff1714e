/*
 * Single-target skill. GetTarget picks one unit via RandomAttack over the LineChoice result.
 * ActiveEffectA sends a five-shot attack through an effect spawned on the attacker, and
 * ActiveEffectB lowers the same target's reload gauge. Both coroutines do nothing outside GAMEPLAY
 * or with a null attacker or an empty target list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221027 : I_SkillInfo
{
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr buc = go.GetComponent<BattleUnitCtr>();
		if (buc == null) {
			Debug.Log ("battleUnitCtr == null");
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
		// Attack is card atk times value1 percent, then raised by the buff fraction: atk 600 with
		// value1 200 and a buff of 0 gives 1200.
		attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);
		attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
		attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
		attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
		attackInfo.shot_cnt = 5;
		attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;

		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Target = go_Target;
		attackInfo.go_Attacker = go_Attacker;
		attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
		attackInfo.skillInfo = aSkillInfo;

		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221027) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;

		go.AddComponent<Skill_A_221027>().attackObjectInfo = attackInfo;

		// Keeps the coroutine alive until the effect object is destroyed, so a caller yielding on
		// it waits for the whole effect.
		while(go != null){
			yield return null;
		}

	}

	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
			yield break;
		}
		if (go_Attacker == null || go_Target_List.Count == 0) {
			yield break;
		}
		// skill_lv counts from 1, since its row is skillLevelInfo[skill_lv - 1].
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		GameObject go_Target = go_Target_List [0];
		BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr> ();
		// value2 is a percent that is turned negative: value2 25 yields -0.25, which
		// ReloadGaugeControll receives as the gauge change.
		float reloadRatio = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2 * -0.01f;
		go_Target.GetComponent<BattleUnitCtr> ().battleUnitBottomInfoCtr.ReloadGaugeControll (reloadRatio);
		targetBuc.ShowBuffMessage (State.BUFF_TYPE.GAUGE_DOWN);
	}
}
