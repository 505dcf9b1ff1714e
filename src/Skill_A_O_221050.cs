/*
 * Plays the same effect as the Ready/Expo variant but with no Ready stage. It waits for
 * attackObjectInfo, then tweens to the target's position plus tfAttackRandPos in 0.1 seconds. It
 * then shows "Expo", reports the hit to the target's BattleUnitCtr, and destroys itself once Expo
 * is gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class Skill_A_O_221050 : MonoBehaviour 
{
	GameObject goExpo = null;
	
	public Model.AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake()
	{
		goExpo = this.transform.FindChild("Expo").gameObject;
		
		goExpo.SetActive(false);
	}
	
	IEnumerator Start()
	{
		// The battle state is checked only once, after this loop, not on every waiting frame.
		while(attackObjectInfo == null)
		{
			yield return null;
		}

		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			UnityEngine.GameObject.Destroy(this.gameObject);
			yield break;
		}
		
		var targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
		// Detaching makes localPosition equal the world position, which is what the tween below
		// sets.
		this.transform.parent = null;
		
		var targetPos = new Vector3(attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z) + 
			attackObjectInfo.tfAttackRandPos;
				
		var parms = new TweenParms();
		parms.Prop("localPosition", targetPos);
		var tweener = HOTween.To(this.transform, 0.1f, parms);
		
		while(tweener.isComplete == false)
		{
			yield return null;	
		}
		goExpo.SetActive(true);
		targetBuc.AttackObjectReceived(attackObjectInfo);
		
		// The hit has already been reported, so leaving GAMEPLAY only cuts the explosion short.
		while(goExpo != null)
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;
			
			yield return null;	
		}
		UnityEngine.GameObject.Destroy(this.gameObject);
	}
}
