/*
 * Throws a spinning projectile at a point near the target, then hides it and shows a hit effect.
 * Start waits for attackObjectInfo and records a small random offset from the target's position.
 * It runs two tweens together: an endless spin on the bullet sprite and a 0.4 s linear move of the
 * whole object. When the move completes, it stops the trail emission, kills the spin, shows the
 * explosion and notifies the target's BattleUnitCtr. It destroys itself after the explosion is
 * gone or gameplay ends.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;
using Model;

public class Skill_A_O_221005 : MonoBehaviour {
	private UISprite sprBullet;
	private GameObject goExplo;
	private ParticleSystem effect;
	
	public AttackObjectInfo attackObjectInfo {
		get;
		set;
	}
	
	private void Awake() {
		sprBullet = transform.FindChild ("Sub1").GetComponent<UISprite> ();
		goExplo = transform.FindChild ("Sub2").gameObject;
		effect = sprBullet.transform.FindChild ("Effect").GetComponent<ParticleSystem> ();
		sprBullet.alpha = 0;
		goExplo.SetActive (false);
	}
	
	private IEnumerator Start() {
		while(attackObjectInfo == null) {
			yield return null;
		}
		if(attackObjectInfo.go_Target == null) {
			Destroy(this.gameObject);
			yield break;
		}
		Vector3 rndPos = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.2f, 0.2f), 0f);
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
		// The offset is stored on the shared info, so code receiving the hit can see where the
		// shot landed relative to the target.
		attackObjectInfo.tfAttackRandPos = rndPos;
		
		TweenParms parmsLoop = new TweenParms ();
		TweenParms parms = new TweenParms ();
		// Loops(-1) repeats the spin forever, restarting every 0.1 s, so it never completes by
		// itself and must be killed explicitly.
		parmsLoop.Loops (-1, LoopType.Restart);
		parmsLoop.Ease (EaseType.Linear);
		parmsLoop.Prop ("localEulerAngles", new Vector3 (0f, 0f, 364.5f)); 
		parms.Ease (EaseType.Linear); 
		parms.Prop ("position", targetPos); 
		Tweener tweenerSpin = HOTween.To (sprBullet.transform, 0.1f, parmsLoop); 
		Tweener tweenerMove = HOTween.To (transform, 0.4f, parms); 
		
		sprBullet.alpha = 1;
		
		while(!tweenerMove.isComplete) {
			yield return null;
		}
		
		// The particle effect is a child of the bullet sprite, so its emission is turned off here
		// to stop the trail once the bullet is hidden.
		effect.enableEmission = false;
		sprBullet.alpha = 0;
		goExplo.SetActive (true);
		// Killing the infinite spin tween stops it from driving the sprite's rotation after the
		// shot has landed.
		tweenerSpin.Kill ();
		
		if (attackObjectInfo.go_Target != null) {
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		
		// The loop ends when the explosion object is destroyed or the battle state leaves
		// GAMEPLAY, and only then is the projectile destroyed.
		while(goExplo != null) {
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				break;
			}
			yield return null;
		}
		Destroy(gameObject);
	}	
}
