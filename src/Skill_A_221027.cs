/*
 * Marks the target, then drops shots on it. After waiting for the info and checking that the
 * attacker is alive, it places a Skill_A_T_221027 marker at the target under the UI root and waits
 * 1.2 s. It then spawns shot_cnt Skill_A_O_221027 bullets 0.05 s apart and destroys itself once
 * every bullet is gone or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Model;
using State;

public class Skill_A_221027 : MonoBehaviour
{
	Transform tranUIRoot;
	public AttackObjectInfo attackObjectInfo { get; set; }

	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
	}

	// Use this for initialization
	IEnumerator Start()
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

		BattleUnitCtr attackerBuc = attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>();
		
		if(attackerBuc.unitLife == UNIT_LIFE.DEAD)
		{
			Destroy(gameObject);
			yield break;
		}

		GameObject goTagetEffect = Instantiate(PrefabManager.Ins.PF_Skill_A_T_221027) as GameObject;
		goTagetEffect.transform.parent = tranUIRoot;
		goTagetEffect.transform.position = attackObjectInfo.go_Target.transform.position;
		goTagetEffect.transform.localScale = Vector3.one;
		goTagetEffect.AddComponent<Skill_A_T_221027>();

		// The marker shows alone for 1.2 s before any bullet exists. After that, for example, 4
		// shots spawn at 0, 0.05, 0.1 and 0.15 s, and the last wait ends at 0.2 s.
		yield return new WaitForSeconds(1.2f);

		List<GameObject> goBulletList = new List<GameObject>();
		for(int i = 0; i < attackObjectInfo.shot_cnt; i++)
		{
			GameObject goBullet = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221027) as GameObject;
			goBullet.transform.parent = tranUIRoot;
			goBullet.transform.localPosition = Vector3.zero;
			goBullet.transform.localScale = Vector3.one;
			goBullet.AddComponent<Skill_A_O_221027>().attackObjectInfo = attackObjectInfo;
			goBulletList.Add(goBullet);

			yield return new WaitForSeconds(0.05f);
		}

		while(true)
		{
			if(BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
				break;
		
			int cnt = 0;
			for(int i = 0; i < goBulletList.Count; i++)
			{
				GameObject go = goBulletList[i];
				if(go == null)
					cnt++;
			}
			
			if(cnt == goBulletList.Count)
				break;
			
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
