/*
 * Runs one multi-target skill: once a caller assigns attackObjectInfoList, it spawns a
 * Skill_A_O_223007 effect under each target, 0.05 seconds apart, and hands each effect its own
 * AttackObjectInfo. It then waits until every spawned effect has destroyed itself or the battle
 * leaves GAMEPLAY, and destroys its own object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.SqliteClient;
using Holoville.HOTween;
using Model;

public class Skill_A_223007 : MonoBehaviour {

    #region Properties
	public List<AttackObjectInfo> attackObjectInfoList { get; set; }
	#endregion
	
    #region Action
	IEnumerator Start()
	{
		// Polls each frame until the list is assigned; if the battle leaves GAMEPLAY first, the
		// skill object removes itself without spawning anything.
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
		
		
		List<GameObject> effectList = new List<GameObject>();
		
		for (int i = 0; i < attackObjectInfoList.Count; i++) 
		{
			AttackObjectInfo aoi = attackObjectInfoList[i];
			
			GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O_223007) as GameObject;
			go.transform.parent = aoi.go_Target.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			Skill_A_O_223007 sao = go.AddComponent<Skill_A_O_223007>();
			sao.attackObjectInfo = aoi;
			
			effectList.Add(go);
			
			yield return new WaitForSeconds(0.05f);
		}
		
		while (true) 
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				
				break;
			}
			
			
			int cnt = 0;
			for (int i = 0; i < effectList.Count; i++) 
			{
				GameObject effect = effectList[i];
				
				if(effect == null){
					cnt++;	
				}
			}
			
			// Destroyed effects compare equal to null, so cnt equals the list size once all have
			// finished; with three effects, cnt must reach 3.
			if(cnt == effectList.Count){
				break;	
			}
			
			yield return null;
		}
		
		Destroy (gameObject);
	}
    #endregion
	
}
