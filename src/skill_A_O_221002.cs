/*
 * Fires a single projectile sprite from the spawn point to a slightly randomised point near the
 * target and then plays a hit effect. Start waits for an external caller to assign
 * attackObjectInfo, tweens the whole object to the target while fading the bullet in, and then
 * hides the bullet and shows the explosion child. It reports the hit to the target's BattleUnitCtr
 * and destroys itself once the explosion is gone or the battle leaves gameplay.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model;

public class Skill_A_O_221002 : MonoBehaviour {
	private UISprite sprBullet;
	private GameObject goExplo;
	private Transform tranUIRoot;
	
	public AttackObjectInfo attackObjectInfo {
		get;
		set;
	}
	
	private void Awake() {
		tranUIRoot = GameObject.Find ("UIRoot").transform;
		goExplo = transform.FindChild ("Sub2").gameObject;
		sprBullet = transform.FindChild ("Sub1").GetComponent<UISprite> ();
		sprBullet.alpha = 0;
		goExplo.SetActive (false);
	}
	
	private IEnumerator Start() {
		// The coroutine runs from the first frame even if the spawner has not yet assigned
		// attackObjectInfo, so it polls each frame until it is set.
		while(attackObjectInfo == null) {
			yield return null;
		}
		if(attackObjectInfo.go_Target == null) {
			Destroy(this.gameObject);
			yield break;
		}
		
		transform.parent = tranUIRoot;
		// The offset is up to ±0.1 in x and ±0.2 in y, in world units, so repeated shots do not
		// all land on one spot.
		Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0f);
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
		attackObjectInfo.tfAttackRandPos = rndPos;
		sprBullet.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, Common.ContAngle (gameObject.transform.position, targetPos)));
		
		TweenParms parms = new TweenParms ();
		parms.Prop ("position", targetPos); 
		parms.Ease (EaseType.Linear); 
		Tweener tweener = HOTween.To (gameObject.transform, 0.15f, parms); 
		
		// The same parameters are reused with the position property swapped for alpha. The bullet
		// therefore fades in within 0.015 s after a 0.04 s delay, well before the 0.15 s flight
		// ends.
		parms.NewProp ("alpha", 1f);
		parms.Delay (0.04f);
		HOTween.To (sprBullet, 0.015f, parms); 
		
		while(!tweener.isComplete) {
			yield return null;
		}
		sprBullet.alpha = 0;
		goExplo.SetActive (true);
		
		if (attackObjectInfo.go_Target != null) {
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		
		// Exits once the explosion object has been destroyed or the battle state is no longer
		// GAMEPLAY, so the projectile never outlives a finished fight.
		while(goExplo != null) {
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				break;
			}
			yield return null;
		}
		Destroy(gameObject);
	}	
}
