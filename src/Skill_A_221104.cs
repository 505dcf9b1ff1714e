/*
 * Spawns one projectile per entry of attackObjectInfoList, half a second apart, then destroys
 * itself once all of them are gone. The list is assigned from outside after creation, so Start
 * polls for it each frame and quits if the battle leaves gameplay. Each projectile carries its
 * entry in a Skill_A_O_221104.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Skill_A_221104 : MonoBehaviour
{
	public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }

	IEnumerator Start ()
	{
		while (attackObjectInfoList == null)
		{
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				Destroy(gameObject);
				yield break;
			}

			yield return 0;
		}

		if (attackObjectInfoList.Count == 0)
		{
			Destroy(gameObject);
			yield break;
		}

		// The first entry's attacker stands for all entries, and a missing or dead attacker
		// cancels the skill.
		GameObject go_Attacker = attackObjectInfoList.First().go_Attacker;

		if (go_Attacker == null)
		{
			Destroy(gameObject);
			yield break;
		}

		BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr>();

		if (attackerBuc == null)
		{
			Destroy(gameObject);
			yield break;
		}

		if (attackerBuc.unitLife == State.UNIT_LIFE.DEAD)
		{
			Destroy(gameObject);
			yield break;
		}

        // 발사체 리스트
		List<GameObject> goAttackList = new List<GameObject>();

        int i = 0;
        // With 3 targets, projectiles appear at 0, 0.5 and 1.0 seconds, each 50 units above its
        // own target.
        while (i < attackObjectInfoList.Count)
        {
			Model.AttackObjectInfo aoi = attackObjectInfoList[i];

			GameObject goAttack = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221104) as GameObject;
			goAttack.transform.parent = aoi.go_Target.transform;
            goAttack.transform.localPosition = Vector3.up * 50;
			goAttack.transform.localScale = Vector3.one;

			goAttack.AddComponent<Skill_A_O_221104>().attackObjectInfo = aoi;

			goAttackList.Add(goAttack);

            yield return new WaitForSeconds(0.5f);

            i++;
		}

		// Destroyed objects compare equal to null, so this waits until every projectile has
		// destroyed itself.
		while (goAttackList.Count(x => x == null) != attackObjectInfoList.Count)
		{
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;

			yield return 0;
		}

		Destroy(gameObject);
	}
}
