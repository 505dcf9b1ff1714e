/*
 * Fires shot_cnt rounds of projectiles, one per entry of attackObjectInfoList in each round and
 * 0.15 seconds apart. It destroys itself once all of them are gone or the battle leaves gameplay.
 * The list is assigned after creation, so Start polls for it each frame. Projectiles are children
 * of this object, offset 100 units right for team P1 and left otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Skill_A_221105 : MonoBehaviour
{
    // 발사체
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

        // The shot count comes from the first entry only. If it is zero or less, no projectile
        // spawns and the wait loop below ends at once.
        int shootCnt = attackObjectInfoList.First().shot_cnt;

		List<GameObject> goAttackList = new List<GameObject>();

        // 샷 횟수
        for (int j = 0; j < shootCnt; j++)
        {
            // 타겟
            int i = 0;
            // For example, shot_cnt 2 with 3 targets gives 6 projectiles over about 0.9 seconds,
            // in target order repeated twice.
            while (i < attackObjectInfoList.Count)
            {
                Model.AttackObjectInfo aoi = attackObjectInfoList[i];

                GameObject goAttack = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221105) as GameObject;
                goAttack.transform.parent = transform;

                if(attackerBuc.unitTeam == State.UNIT_TEAM.P1)
                    goAttack.transform.localPosition = Vector3.right * 100;
                else
                    goAttack.transform.localPosition = Vector3.left * 100;

                goAttack.transform.localScale = Vector3.one;

                goAttack.AddComponent<Skill_A_O_221105>().attackObjectInfo = aoi;

                goAttackList.Add(goAttack);

                yield return new WaitForSeconds(0.15f);

                i++;
            }
		}

		while (goAttackList.Count(x => x == null) != goAttackList.Count)
		{
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;

			yield return 0;
		}

		Destroy(gameObject);
	}
}
