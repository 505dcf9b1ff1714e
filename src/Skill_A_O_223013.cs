/*
 * Projectile effect: once attackObjectInfo is assigned, it caches the target's BattleUnitCtr,
 * detaches, and tweens to the target's position plus tfAttackRandPos over 0.1 seconds. It then
 * shows "Expo" and sends damage through the cached component. It destroys itself when Expo is gone
 * or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.SqliteClient;
using Holoville.HOTween;
using Model;

public class Skill_A_O_223013 : MonoBehaviour {
	GameObject goExpo;
	
	#region Properties
	public AttackObjectInfo attackObjectInfo { get; set; }
	#endregion
	
	#region MonoBehaviour
	void Awake()
	{
		goExpo = transform.FindChild("Expo").gameObject;
		goExpo.SetActive(false);
	}
	#endregion
	
	#region Action
	IEnumerator Start()
	{
		while (attackObjectInfo == null) {
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				Destroy (this.gameObject);
				yield break;
			}
			
			yield return null;	
		}
		
		// Fetched before the tween so the later check can test the component itself; a destroyed
		// component compares equal to null.
		BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
		
		// Detaching makes localPosition equal world position, so the tween below aims at world
		// coordinates.
		transform.parent = null;
		
		#region Projectile
		Vector3 targetPos = new Vector3(attackObjectInfo.go_Target.transform.position.x,
                                        attackObjectInfo.go_Target.transform.position.y,
                                        attackObjectInfo.go_Target.transform.position.z) +
							attackObjectInfo.tfAttackRandPos;
		
		TweenParms parms = new TweenParms();
		parms.Prop ("localPosition", targetPos);
		Tweener tweener = HOTween.To (transform, 0.1f, parms);
		while (!tweener.isComplete) {
			yield return null;	
		}
		
		#endregion Projectile
		
		goExpo.SetActive(true);
		
		/* Damage Send */
		if(attackObjectInfo.go_Target != null && targetBuc != null)
		{
			targetBuc.AttackObjectReceived(attackObjectInfo);
		}
		
		while (goExpo != null) 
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
