/*
 * Per-target effect for Skill_A_223010: shows the "Sub" explosion and waits until it is destroyed
 * or the battle leaves GAMEPLAY. It then sends attackObjectInfo to the target's
 * AttackObjectReceived and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.SqliteClient;
using Holoville.HOTween;
using Model;

public class Skill_A_O_223010 : MonoBehaviour {
	
	GameObject goExplosion;
	/// <summary>
	/// Public field rather than a property; Start waits until it is non-null.
	/// </summary>
	public AttackObjectInfo attackObjectInfo;
	
	void Awake()
	{
		goExplosion = transform.FindChild("Sub").gameObject;
		goExplosion.SetActive(false);
	}
	
	IEnumerator Start()
	{
		while (attackObjectInfo == null) {
			yield return null;	
		}
		
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			Destroy (this.gameObject);
			yield break;
		}
		
		goExplosion.SetActive(true);
		
		while (goExplosion != null) 
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				break;
			}
			
			yield return null;
		}
		
		/* Damage Send */
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }
		
		Destroy (gameObject);
		
	}
	
}
