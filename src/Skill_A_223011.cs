/*
 * Spawns Skill_A_O_223011 effects for two lists. Each entry of healObjectInfoList gets one flagged
 * isHeal, all in the same frame; each entry of attackObjectInfoList then gets one flagged as an
 * attack, 0.05 seconds apart. Before that it waits for a list to be assigned and cancels if the
 * first attack entry's attacker is missing or DEAD. It destroys itself when all spawned effects
 * are gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.SqliteClient;
using Holoville.HOTween;
using Model;

public class Skill_A_223011 : MonoBehaviour {
    #region Property
    UISprite sprBattleBackGround;
	public List<AttackObjectInfo> attackObjectInfoList { get; set; }
	public List<AttackObjectInfo> healObjectInfoList { get; set; }
	#endregion
	
    #region MonoBehaviour
	void Awake()
	{
		// Looked up by scene object name when the component wakes; GameObject.Find returns null
		// when no object has that name.
		sprBattleBackGround = GameObject.Find("SprBattleBackGround").GetComponent<UISprite>();
	}
    #endregion

    #region Action
	IEnumerator Start()
	{
		// The loop exits as soon as either list is non-null, while the code below reads both
		// lists.
		while (attackObjectInfoList == null && healObjectInfoList == null) {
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
		
		/* Heal Attack */
		for (int i = 0; i < healObjectInfoList.Count; i++) 
		{
			AttackObjectInfo aoi = healObjectInfoList[i];
			
			GameObject goHeal = Instantiate (PrefabManager.Ins.PF_Skill_A_O_223011) as GameObject;
			goHeal.transform.parent = aoi.go_Target.transform;
			goHeal.transform.localPosition = Vector3.zero;
			goHeal.transform.localScale = Vector3.one;
			Skill_A_O_223011 sao1 = goHeal.AddComponent<Skill_A_O_223011>();
			sao1.attackObjectInfo = aoi;
			// Heal effects are created back to back with no delay between them, unlike the attack
			// effects below.
			sao1.isHeal = true;
			
			effectList.Add(goHeal);
			
		} 
		
		/* Normal Attack */
		for (int i = 0; i < attackObjectInfoList.Count; i++) 
		{
			AttackObjectInfo aoi = attackObjectInfoList[i];
			
			GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O_223011) as GameObject;
			go.transform.parent = aoi.go_Target.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			Skill_A_O_223011 sao = go.AddComponent<Skill_A_O_223011>();
			sao.attackObjectInfo = aoi;
			sao.isHeal = false;
			
			
			// The effect is added to the list after the 0.05-second wait; if it was destroyed
			// during that wait, it is added as null and already counts as finished.
			yield return new WaitForSeconds(0.05f);
			
			effectList.Add(go);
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
			
			if(cnt == effectList.Count){
				break;	
			}
			
			yield return null;
		}
		
		Destroy (gameObject);
	}
    #endregion
}
