/*
 * Spawns a Skill_A_O_223014 effect under every target in attackObjectInfoList in a single frame.
 * It first waits for the list and checks that the first entry's attacker exists and is not DEAD.
 * It then stays until no spawned effect is left or the battle leaves GAMEPLAY, and destroys
 * itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.SqliteClient;
using Holoville.HOTween;
using Model;

public class Skill_A_223014 : MonoBehaviour {
    #region Properties
	public List<AttackObjectInfo> attackObjectInfoList { get; set; }
	#endregion
	
    #region Action
	IEnumerator Start()
	{
		while (attackObjectInfoList == null)
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				Destroy (this.gameObject);
				yield break;
			}
			
			yield return null;
		}
		
		//Attacker Dead Check
		if(attackObjectInfoList[0].go_Attacker == null){
			Destroy(gameObject);
			yield break;
		}
		
		if(attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD){
			Destroy(gameObject);
			yield break;
		}

		List<GameObject> goEffectList = new List<GameObject>();

		for (int i = 0; i < attackObjectInfoList.Count; i++)
		{
			AttackObjectInfo aoi = attackObjectInfoList[i];

            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223014) as GameObject;
			go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            Skill_A_O_223014 sao = go.AddComponent<Skill_A_O_223014>();
			sao.attackObjectInfo = aoi;
			
			goEffectList.Add(go);
		}
		
		// LINQ Count with a predicate counts the live effects, and destroyed ones compare equal to
		// null. The loop ends when that count reaches 0, and at once for an empty list.
		while (goEffectList.Count(effect => effect != null) != 0)
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				break;
			}
			
			yield return null;
		}
		
		Destroy (gameObject);
	}
    #endregion
	
}
