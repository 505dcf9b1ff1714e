/*
 * Heals the one living ally with the lowest curhp-to-hp ratio, then shows a debuff-cancellation
 * message on it. GetTarget returns a one-element list, or null when no teammate is alive.
 * ActiveEffectA spawns an effect object under the attacker that carries a single heal record, and
 * waits until that object is destroyed. ActiveEffectB waits one second and then only displays the
 * message on the first target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
using System.Linq;

public class SkilId_223004 : I_SkillInfo
{
	public SkilId_223004()
	{
	}

	public override List<GameObject> GetTarget(GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		if (battleUnitCtr == null)
			return null;

		List<GameObject> target_List = new List<GameObject>();

		// FirstOrDefault gives the living teammate with the lowest ratio, the caster included, or
		// null when none is alive.
		GameObject mainTarget_GO = BattleDataManager.Ins.all_Unit_List.Where(r => r.GetComponent<BattleUnitCtr>().unitTeam == battleUnitCtr.unitTeam && r.GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD).OrderBy(r => r.GetComponent<BattleUnitCtr>()._cardInfo.curhp / r.GetComponent<BattleUnitCtr>()._cardInfo.hp).FirstOrDefault();

		if (mainTarget_GO == null)
			return null;
		
		target_List.Add(mainTarget_GO);
		return target_List;
	}

	public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			yield break;
		}
		if (go_Attacker == null || go_Target_List[0] == null)
			yield break; 
		int skillLevel = aSkillInfo._skillInfo.skill_lv;

		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223004) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;	

		AttackObjectInfo attackInfo = new AttackObjectInfo();
		// Heal is the target's max hp times value1 percent for the current level; hp 800 with
		// value1 20 gives 160.
		float heal = go_Target_List[0].GetComponent<BattleUnitCtr>()._cardInfo.hp * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
		attackInfo.heal = (int)heal;
		attackInfo.shot_cnt = 1;
		attackInfo.attackType = State.ATTACK_TYPE.HEAL_SKILL;
		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Target = go_Target_List[0];
		attackInfo.go_Attacker = go_Attacker;
		attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
		attackInfo.skillInfo = aSkillInfo;

		Skill_A_O_223004 sa = go.AddComponent<Skill_A_O_223004>();
		sa.attackObjectInfo = attackInfo;
			
		// Keeps the skill running until the spawned effect object has been destroyed.
		while (go != null)
		{
			yield return null;
		}
		yield break;
	}

	public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			yield break;
		}
		if (go_Attacker == null || go_Target_List.Count == 0)
			yield break; 

		// After a one-second delay, only the message is shown; this method builds and applies no
		// buff record.
		yield return new WaitForSeconds (1);

		BattleUnitCtr buc = go_Target_List[0].GetComponent<BattleUnitCtr> ();
		buc.ShowBuffMessage (State.BUFF_TYPE.DEBUFF_CANCELLATION);
	}
}
