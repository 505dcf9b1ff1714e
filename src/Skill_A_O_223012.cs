/*
 * Projectile effect: once attackObjectInfo is assigned, it detaches from its parent and tweens to
 * the target's position plus tfAttackRandPos over 0.1 seconds. It plays "Ready" until that child
 * is destroyed, then shows "Expo" and sends damage to the target. It destroys itself when Expo is
 * gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.SqliteClient;
using Holoville.HOTween;
using Model;

public class Skill_A_O_223012 : MonoBehaviour {
	GameObject goExpo;
	GameObject goReady;
	
	#region Properties
	public AttackObjectInfo attackObjectInfo { get; set; }
	#endregion
	
	#region MonoBehaviour
	void Awake()
	{
		goReady = transform.FindChild("Ready").gameObject;
		goExpo = transform.FindChild("Expo").gameObject;
		goExpo.SetActive(false);
		goReady.SetActive(false);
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
		
		// With no parent, localPosition equals world position, so the tween below lands on the
		// target's world position.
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
		
		goReady.SetActive(true);
		
		// No battle-state exit here; the wait lasts until the Ready child is destroyed.
		while (goReady != null) {
			yield return null;	
		}
		
		goExpo.SetActive(true);
		
		/* Damage Send */
		if(attackObjectInfo.go_Target != null)
		{
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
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
