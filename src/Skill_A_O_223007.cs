/*
 * Per-target effect for Skill_A_223007: after attackObjectInfo is assigned, it tweens its own
 * transform toward the target over 0.1 seconds and shows the "Sub" explosion. It then passes
 * attackObjectInfo to the target's BattleUnitCtr.AttackObjectReceived and destroys itself once the
 * explosion child is gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.SqliteClient;
using Holoville.HOTween;
using Model;

public class Skill_A_O_223007 : MonoBehaviour {
	GameObject goExpo;
	
	#region Properties
	public AttackObjectInfo attackObjectInfo { get; set; }
	#endregion
	
	#region MonoBehaviour
	void Awake()
	{
		goExpo = transform.FindChild("Sub").gameObject;
		goExpo.SetActive(false);
	}
	#endregion
	
    #region Action
	IEnumerator Start()
	{
		// This wait has no battle-state exit; the state is checked once, after the info arrives.
		while (attackObjectInfo == null) {
			yield return null;	
		}
		
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			Destroy (this.gameObject);
			yield break;
		}
		
		#region Projectile
		// Target world position plus the per-hit offset tfAttackRandPos. This object is still
		// parented to the target, so the value is applied as a local position.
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
