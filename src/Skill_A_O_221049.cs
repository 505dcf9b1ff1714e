/*
 * Plays a two-stage attack effect and reports the hit to the target. It waits each frame for
 * attackObjectInfo to be assigned, then tweens to the target's position plus tfAttackRandPos in
 * 0.1 seconds. Next it shows the "Ready" child and waits until that child is destroyed. Then it
 * shows "Expo" and passes attackObjectInfo to the target's BattleUnitCtr. It destroys itself once
 * Expo is gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class Skill_A_O_221049 : MonoBehaviour 
{
	GameObject goExpo = null;
	GameObject goReady = null;
	
	public Model.AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake()
	{
		goReady = this.transform.FindChild("Ready").gameObject;
		goExpo = this.transform.FindChild("Expo").gameObject;
		
		goExpo.SetActive(false);
		goReady.SetActive(false);
	}
	
	
	IEnumerator Start () 
	{
		// If the battle leaves GAMEPLAY before attackObjectInfo arrives, the effect removes
		// itself.
		while(attackObjectInfo == null)
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				UnityEngine.GameObject.Destroy(this.gameObject);
				yield break;
			}
			
			yield return null;
		}
		
		var targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
		// With no parent, localPosition is the world position, so the tween below can move
		// straight to a world-space target.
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
		
		goReady.SetActive(true);

		// A destroyed GameObject compares equal to null in Unity, so this loop ends only once
		// Ready is destroyed; nothing here destroys it.
		while(goReady != null)
		{
			yield return null;	
		}
		
		goExpo.SetActive(true);
		targetBuc.AttackObjectReceived(attackObjectInfo);
		
		while(goExpo != null)
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;
			
			yield return null;	
		}
		UnityEngine.GameObject.Destroy(this.gameObject);
	}
}
