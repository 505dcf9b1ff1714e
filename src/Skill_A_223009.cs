/*
 * Plays a ready animation, then spawns a Skill_A_O_223009 effect on every target in
 * attackObjectInfoList and revives one randomly chosen target that was already DEAD. It waits for
 * its list, checks that the first attacker is alive, and waits for the "Sub" child to be
 * destroyed. It then does the spawning and revival in one frame, and stays until all spawned
 * effects are gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.SqliteClient;
using Holoville.HOTween;
using Model;

public class Skill_A_223009 : MonoBehaviour {
	/// <summary>
	/// Child "Sub", hidden in Awake and shown once the attacker check passes; its destruction is
	/// the signal to continue.
	/// </summary>
	GameObject goReady;

    #region Properties
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }
	#endregion
	
    #region MonoBehaviour
    void Awake()
    {
        goReady = transform.FindChild("Sub").gameObject;
        goReady.SetActive(false);
    }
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
		
		goReady.SetActive(true);
		
		// Unity reports a destroyed object as null, so this loop ends only once the Sub child has
		// been destroyed; it has no battle-state exit.
		while (goReady != null) {
			yield return null;	
		}
		
		List<GameObject> goEffectList = new List<GameObject>();
		List<GameObject> goDeadUnitList = new List<GameObject>();
		
		/* HP Up */
		for (int i = 0; i < attackObjectInfoList.Count; i++) 
		{
			AttackObjectInfo aoi = attackObjectInfoList[i];
			BattleUnitCtr targetBuc = aoi.go_Target.GetComponent<BattleUnitCtr>();
			// Dead targets are collected here, in the same pass that spawns their effects, so the
			// rebirth choice uses each unit's state at this moment.
			if(targetBuc.unitLife == State.UNIT_LIFE.DEAD){
				goDeadUnitList.Add(aoi.go_Target);	
			}
			
			GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223009) as GameObject;
			go.transform.parent = aoi.go_Target.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			Skill_A_O_223009 sao = go.AddComponent<Skill_A_O_223009>();
			sao.attackObjectInfo = aoi;
			goEffectList.Add(go);
			
		}

		int totalDeadUnit = goDeadUnitList.Count;
		// The int overload of Random.Range excludes the upper bound, so with 3 dead units the
		// index is 0, 1 or 2; the guard below skips the call when there are none.
		int rebirthUnitNum = UnityEngine.Random.Range(0, totalDeadUnit);
		
		if(totalDeadUnit > 0){
			goDeadUnitList[rebirthUnitNum].GetComponent<BattleUnitCtr>().UnitRebirthForSkill();
		}
		
		while (true)
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				break;
			}
			
			int cnt = 0;
			for (int i = 0; i < goEffectList.Count; i++) 
			{
				GameObject goEffect = goEffectList[i];
				
				if(goEffect == null){
					cnt++;	
				}
			}
			
			if(cnt == goEffectList.Count){
				break;	
			}
			
			yield return null;
		}
		
		
		Destroy (gameObject);
		
	}
    #endregion

}
