/*
 * Fires a burst from this object. After waiting for the attack info and checking that the attacker
 * exists and is alive, it spawns shot_cnt Skill_A_O_221025 bullets as children, 0.05 s apart and
 * all sharing the same info. It then stays alive until every bullet has destroyed itself or
 * gameplay ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using State;
using Model;
using Holoville.HOTween;

public class Skill_A_221025 : MonoBehaviour
{
	public AttackObjectInfo attackObjectInfo { get; set; }

	// Use this for initialization
	IEnumerator Start ()
	{
		while(attackObjectInfo == null)
		{
			if(BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
			{
				Destroy(gameObject);
				yield break;
			}
			yield return null;
		}

		if(attackObjectInfo.go_Attacker == null)
		{
			Destroy(gameObject);
			yield break;
		}
		
		if(attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>().unitLife == UNIT_LIFE.DEAD)
		{
			Destroy(gameObject);
			yield break;
		}

		List<GameObject> attackList = new List<GameObject>();

		for(int i = 0; i < attackObjectInfo.shot_cnt; i++)
		{
			GameObject goAttack = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221025) as GameObject;
			goAttack.transform.parent = transform;
			goAttack.transform.localPosition = Vector3.zero;
			goAttack.transform.localScale = Vector3.one;
			goAttack.AddComponent<Skill_A_O_221025>().attackObjectInfo = attackObjectInfo;
			attackList.Add(goAttack);
			yield return new WaitForSeconds(0.05f);
		}
	
		// cnt is reset before each wait so every frame recounts from zero; with shot_cnt 0 the
		// list is empty and the loop exits at once.
		int cnt = 0;
		while(true)
		{
			if(BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
				break;

			for(int i = 0; i < attackList.Count; i++)
			{
				GameObject goBullet = attackList[i];
				if(goBullet == null)
					cnt++;
			}

			if(cnt == attackList.Count)
				break;
			cnt = 0;
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
