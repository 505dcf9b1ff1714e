/*
 * Flies a bullet sprite from its spawn point to the target plus a small random offset, and saves
 * that offset into the shared attack info. On arrival it hides the bullet, emits one explosion
 * particle, reports the hit to the target's BattleUnitCtr and shakes the camera. It destroys
 * itself when the explosion stops playing or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_O_221105 : MonoBehaviour {
	private UISprite sprBullet;
	private ParticleSystem parExplo;
	private ParticleSystem bulletTail;
	private Transform tranUIRoot;
	
	public Model.AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake() {
		// Needs an active object named "UIRoot" in the scene, or Find returns null and the next
		// step throws.
		tranUIRoot = GameObject.Find("UIRoot").transform;
		parExplo = transform.FindChild("Sub2").particleSystem;
		sprBullet = transform.FindChild("Sub1").GetComponent<UISprite>();
		bulletTail = sprBullet.transform.FindChild("Tail").particleSystem;
		bulletTail.gameObject.SetActive(false);
		sprBullet.alpha = 0;
	}
	
	IEnumerator Start() {
		while(attackObjectInfo == null){ yield return null; }
		if(attackObjectInfo.go_Target == null){ Destroy(gameObject); yield break; }
		transform.parent = tranUIRoot;
		// The offset ranges over ±0.1 in x and ±0.2 in y; z stays 0.
		Vector3 rndPos = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.2f, 0.2f), 0f);
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
		// Stored so the other attack objects that share this info (Skill_A_O_222002 and 222003 add
		// tfAttackRandPos to the target position) land on the same point.
		attackObjectInfo.tfAttackRandPos = rndPos;
		float angle = Common.ContAngle(gameObject.transform.position, targetPos);
		sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
		// Mathf.Deg2Rad converts degrees to radians; startRotation is in radians while the sprite
		// uses degrees.
		bulletTail.startRotation = Mathf.Deg2Rad * (365 - angle);
		TweenParms parms = new TweenParms();
		
		parms.Prop("position",targetPos);
		parms.Ease(EaseType.Linear);
		
		Tweener tweener;
		
		// Only this 0.3s movement tween is kept, and its completion drives everything after the
		// flight.
		tweener = HOTween.To(gameObject.transform , 0.3f , parms);
		
		// Reusing parms with NewProp drops the position property, so the sprite fades to alpha 1
		// in 0.015s after a 0.04s delay, just after launch.
		parms.NewProp("alpha",1f);
		parms.Delay(0.04f);
		HOTween.To(sprBullet, 0.015f, parms );
		bulletTail.gameObject.SetActive(true);
		
		while(!tweener.isComplete){ yield return null; };
		// The bullet is hidden at impact so that only the explosion remains visible.
		sprBullet.alpha = 0;
		parExplo.Emit(1);
		if(attackObjectInfo.go_Target != null){
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		
		BattleDataManager.Ins.battleManager.shakeCamera.DoShakeFor221017();
		
		// Keeps the object alive until the explosion particles finish, unless the battle ends
		// first.
		while(parExplo.isPlaying){
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){ break; }
			yield return null;
		}
		Destroy(gameObject);
	}
}
